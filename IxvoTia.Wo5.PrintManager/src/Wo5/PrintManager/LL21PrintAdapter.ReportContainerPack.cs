/*
 * Holds the adapter's private enums, the LogoSetupHelper constructor and ReportContainerPack, the
 * memento pack that stores a list of report containers with its project type and print plugin
 * fields. The pack writes a BitVector32 of presence flags first, then only the flagged fields in a
 * fixed order, and reads them back in that same order. Equals and GetHashCode both work on these
 * serialized bytes, so two packs that serialize to the same bytes are equal and hash alike.
 * GetNestedData hands out deferred getters that turn each non-null report into an
 * LL21PrintAdapter.ReportContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Security;
using IxvoTia.Wo5.Constants;
using evrilix.Reporting;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL21PrintAdapter : IDisposable, IxvoTia.OfficeKit.Printing.IPrintAdapter, IxvoTia.OfficeKit.Plugin.IKitServiceService, IxvoTia.OfficeKit.Printing.IPrintServiceInfos, IxvoTia.OfficeKit.Plugin.PluginInterfaces.IPlugin, IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling, IxvoTia.OfficeKit.LifetimeServices.IKitLifetimeHandling, IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>
    {
        // Enums

        #region BerichtsHaupttabelle

        private enum BerichtsHaupttabelle
        {
            /// <summary>
            /// None = 0 is also the value an unassigned field of this enum holds.
            /// </summary>
            None = 0,
            TVorgang_Unknown = 1,
            TVorgang_Netto = 3,
            TVorgang_Brutto = 5,
            TVorgang_Neutral = 7,
            TKorrespondenz = 8,
            TPersonFremd = 10,
            TPersonEigen = 12,
            TPersonVerwaltung = 14,
            Briefpapier = 16,
            TVorgang_Brutto_Bondruck = 17,
            TArtikel = 20,
            Reporting = 22,
            TZahlungsverkehrVorgang = 24
        }

        #endregion

        #region BerichtscontainerSubTable

        private enum BerichtscontainerSubTable
        {
            Unknown = 0,
            Positionen = 1,
            AbzugProz = 2,
            AbzugBetr = 3,
            GesNettotMWstBrutto = 4,
            AbzugNachRechnBetr = 5,
            ZahlungsZielBetrag = 6,
            MWStSkontoAusw = 7,
            Fusstext = 8,
            MWStAuswTeilrechn = 9
        }

        #endregion

        // assoziierter Typ für Bericht-Container für LIST & LABEL

        #region ReportContainer

        internal sealed partial class ReportContainer : LLReportContainerBase
        {
            // LogoSetupHelper

            #region LogoSetupHelper

            private sealed partial class LogoSetupHelper
            {
                /// <summary>
                /// Starts with no new-value flags set, no size infos or GUI overrides, and not
                /// marked inconsistent.
                /// </summary>
                public LogoSetupHelper( )
                {
                    New_LogoBreite = false;
                    New_LogoHoehe = false;
                    New_LogoAutoSize = false;
                    LogoBreiteInfo = null;
                    LogoHoeheInfo = null;
                    LogoAutoSize = null;
                    GUILogoBreite_override = null;
                    GUILogoHoehe_override = null;
                    GUILogoAutoSize_override = null;
                    Inkonsistent = false;
                }
            }

            #endregion
        } // ReportContainer

        #endregion

        // assoziierter Typ für MementoImplementation

        #region ReportContainerPack

        internal sealed class ReportContainerPack : LLReportContainerPackBase
        {
            /// <summary>
            /// Masks for the BitVector32 indexer; each is a distinct power of two, so the flags use
            /// separate bits. A new flag would take 16 and be written and read after the existing
            /// fields, since the reader consumes fields strictly in flag order.
            /// </summary>
            private const int
                HasReports = 1,
                HasProjectType = 2,
                HasPrintPluginFriendlyName = 4,
                HasPrintPluginCreationID = 8;

            public string PrintPluginFriendlyName;

            /// <summary>
            /// List is the default and is not serialized. A pack deserialized into a fresh instance
            /// therefore gets List back when the flag is clear.
            /// </summary>
            public LlProject ProjectType = LlProject.List;

            public ReportContainerPack( )
            {
            }

            /// <summary>
            /// Names the enclosing adapter type as the owner of this memento data.
            /// </summary>
            public override Type MementoOwnerType
            {
                get { return typeof(LL21PrintAdapter); }
            }

            private BitVector32 GetSerializationContext( )
            {
                BitVector32 serializationContext = new BitVector32();

                // An empty array is treated like null and not written. After a round trip into a
                // fresh pack, Reports stays null rather than empty.
                serializationContext[HasReports] = ((Reports != null) && (Reports.Length > 0));
                serializationContext[HasProjectType] = (ProjectType != LlProject.List);
                serializationContext[HasPrintPluginFriendlyName] = (!string.IsNullOrEmpty(PrintPluginFriendlyName));
                serializationContext[HasPrintPluginCreationID] = (!string.IsNullOrEmpty(PrintPluginCreationID));

                return serializationContext;
            }

            public override void SerializeOwnedData(SerializationWriter writer, Object context)
            {
                BitVector32 state = GetSerializationContext();

                // The flags go first so the reader knows which of the optional fields follow.
                writer.WriteOptimized(state);

                if (state[HasReports])
                    writer.WriteTypedArray(Reports);

                if (state[HasProjectType])
                    writer.WriteOptimized((Int32)ProjectType);

                if (state[HasPrintPluginFriendlyName])
                    writer.WriteOptimized(PrintPluginFriendlyName);

                if (state[HasPrintPluginCreationID])
                    writer.WriteOptimized(PrintPluginCreationID);
            }

            public override void DeserializeOwnedData(SerializationReader reader, Object context)
            {
                // Fields are read in exactly the order SerializeOwnedData writes them. A field
                // whose flag is clear keeps whatever value this instance already has.
                BitVector32 state = reader.ReadOptimizedBitVector32();

                if (state[HasReports])
                    Reports = (LLReportContainerBase[])reader.ReadTypedArray();

                if (state[HasProjectType])
                    ProjectType = (LlProject)reader.ReadOptimizedInt32();

                if (state[HasPrintPluginFriendlyName])
                    PrintPluginFriendlyName = reader.ReadOptimizedString();

                if (state[HasPrintPluginCreationID])
                    PrintPluginCreationID = reader.ReadOptimizedString();
            }

            /// <summary>
            /// Equality is decided by the serialized bytes, not by field references. For example, a
            /// pack with an empty Reports array equals one with null Reports, and a null friendly
            /// name equals an empty one.
            /// </summary>
            public override Boolean Equals(object obj)
            {
                if (obj == null)
                    return false;

                // The exact type check ensures obj is a ReportContainerPack before the cast below.
                if (obj.GetType() != GetType())
                    return false;

                using (SerializationWriter own = new SerializationWriter())
                using (SerializationWriter other = new SerializationWriter())
                {
                    this.SerializeOwnedData(own, null);

                    ((IOwnedDataSerializable)obj).SerializeOwnedData(other, null);

                    // Compares the two serialized byte forms as produced with a null context.
                    return IxvoTia.OfficeKit.Security.CryptingHelpers.ByteArraysEqual(own.ToArray(), other.ToArray());
                }
            }

            /// <summary>
            /// Hashes the same bytes Equals compares, so equal packs always get equal hashes.
            /// </summary>
            public override int GetHashCode()
            {
                SerializationWriter serializationWriter = new SerializationWriter();

                SerializeOwnedData(serializationWriter, null);

                // Seeding with the type's hash means an empty serialization still yields a
                // type-specific value.
                uint hash = (uint)GetType().GetHashCode();

                byte[] serializedData = serializationWriter.ToArray();

                int i;

                // XORs the bytes as big-endian 4-byte words. For fewer than 4 bytes, Length - 4 is
                // negative and the loop is skipped. For bytes 01 02 03 04 05, the word 0x01020304
                // is XORed in and i ends at 4.
                for (i = 0; i <= serializedData.Length - 4; i += 4)
                {
                    hash ^= ((uint)serializedData[i + 3]) | (((uint)serializedData[i + 2]) << 8) | (((uint)serializedData[i + 1]) << 16) | (((uint)serializedData[i + 0]) << 24);
                }

                int shift = 0;

                // Tail bytes go into the same high-to-low positions a full word would use. In the
                // example, byte 05 becomes 0x05000000.
                while (i < serializedData.Length)
                {
                    hash ^= ((uint)serializedData[i]) << (8 * (3 - shift));

                    i++;
                    shift++;
                }

                return (int)hash;
            }

            /// <summary>
            /// Each yielded delegate defers the conversion until the caller invokes it. Reports
            /// that already are LL21PrintAdapter.ReportContainer instances are returned unchanged,
            /// and all others are wrapped through its constructor.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData( )
            {
                if (Reports != null)
                {
                    foreach (LLReportContainerBase report in Reports)
                    {
                        // Null entries get no getter, so the number of getters can be smaller than
                        // Reports.Length.
                        if (report == null)
                            continue;

                        // Umwandeln des Berichts in einen darauf spezialisierten Berichtscontainer

                        LL21PrintAdapter.ReportContainer reportContainer = null;

                        // reportContainer is declared inside the loop, so each delegate captures
                        // its own variable along with its own report.
                        yield return delegate
                        {
                            reportContainer = report as LL21PrintAdapter.ReportContainer;

                            return reportContainer ?? new LL21PrintAdapter.ReportContainer(report);
                        };
                    }
                }
            }
        }

        #endregion

        // PerformPrintJobHandler

        #region PerformPrintJobHandler

        private delegate KitPrintJobResult PerformPrintJobHandler(IOperationFeedback Feedback);

        #endregion
    }
}
