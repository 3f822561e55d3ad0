using System;
using System.Collections.Generic;
using evrilix.ListLabel12;
using System.Text.RegularExpressions;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Security;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL12PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter, IKitServiceService, IPrintServiceInfos, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling, System.Windows.Forms.IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>, IDisposable
    {
        internal sealed partial class ReportContainer : LLReportContainerBase
        {
            private sealed partial class CodePullupHelper
            {
                public sealed class VariableInfo
                {
                    public string Name;
                    public int Number;
                    public string Formula;
                    public Match MatchInfo;

                    /// <summary>
                    /// The match must come from ParseLine or an equivalent pattern. int.Parse
                    /// throws if the Num group is empty or too large for an int.
                    /// </summary>
                    public VariableInfo(Match m)
                    {
                        MatchInfo = m;

                        Name = m.Groups["Name"].Value;
                        Number = int.Parse(m.Groups["Num"].Value);
                        Formula = m.Groups["Value"].Value;
                    }
                    /// <summary>
                    /// This copy takes only Name and Formula. Number stays 0 and MatchInfo stays
                    /// null.
                    /// </summary>
                    public VariableInfo(VariableInfo VI)
                    {
                        Name = VI.Name;
                        Formula = VI.Formula;
                    }
                }

                public delegate string ModifyLineCallback(string Line, string Block, string Identifier, string OldVersion);

                private static Regex ParseLine = new Regex(@"^\sUser(?<Num>\d+)=@(?<Name>(?<Prefix>X_|_)?(G(?<Group>[0-9][0-9])_)?((?<Type>(SÜ|SpaltenÜberschrift|SB|SpaltenBreite|FB|FeldBreite|FT|FeldBezeichnung|Bool|Boolwert))_)?(?<DispName>\w+));(?<Value>.*)", RegexOptions.ExplicitCapture);
            }

            private sealed class LogoSetupHelper
            {
                public bool New_LogoBreite;
                public bool New_LogoHoehe;
                public bool New_LogoAutoSize;

                public List<CodePullupHelper.VariableInfo> LogoBreiteInfo;
                public List<CodePullupHelper.VariableInfo> LogoHoeheInfo;
                public List<CodePullupHelper.VariableInfo> LogoAutoSize;

                public int? GUILogoBreite_override;
                public int? GUILogoHoehe_override;
                public bool? GUILogoAutoSize_override;


                /// <summary>
                /// Reset to false for each new helper. The flags begin false and the lists and
                /// overrides begin null, which stands for nothing found and nothing overridden.
                /// </summary>
                public bool Inkonsistent;

                public LogoSetupHelper()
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
        }

        internal sealed class ReportContainerPack : LLReportContainerPackBase
        {
            /// <summary>
            /// Each flag marks one optional field in the serialized pack; reading and writing must
            /// test the same bits in the same order, or the stream goes out of step.
            /// </summary>
            private const int HasReports = 1 << 0;
            private const int HasProjectType = 1 << 1;
            private const int HasPrintPluginFriendlyName = 1 << 2;
            private const int HasPrintPluginCreationID = 1 << 3;

            public LlProject ProjectType = LlProject.List;
            public string PrintPluginFriendlyName;

            public ReportContainerPack()
            {
            }

            public override Type MementoOwnerType => typeof(LL12PrintAdapter);

            #region Serialization

            private System.Collections.Specialized.BitVector32 GetSerializationContext()
            {
                // A field is written only when it differs from its default, so a default pack
                // serializes to just the bit vector. Reports that are null and reports with zero
                // length both clear HasReports and serialize alike.
                return new System.Collections.Specialized.BitVector32 { [HasReports] = Reports != null && Reports.Length > 0, [HasProjectType] = ProjectType != LlProject.List, [HasPrintPluginFriendlyName] = !string.IsNullOrEmpty(PrintPluginFriendlyName), [HasPrintPluginCreationID] = !string.IsNullOrEmpty(PrintPluginCreationID) };
            }

            public override void SerializeOwnedData(SimmoTech.Utils.Serialization.SerializationWriter writer, object context)
            {
                System.Collections.Specialized.BitVector32 bv = GetSerializationContext();

                writer.WriteOptimized(bv);

                if (bv[HasReports])
                    writer.WriteTypedArray(Reports);

                if (bv[HasProjectType])
                    writer.WriteOptimized((int)ProjectType);

                if (bv[HasPrintPluginFriendlyName])
                    writer.WriteOptimized(PrintPluginFriendlyName);

                if (bv[HasPrintPluginCreationID])
                    writer.WriteOptimized(PrintPluginCreationID);
            }

            public override void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
            {
                // Fields whose bit is clear are left untouched, so they keep whatever the
                // constructor set, for example ProjectType stays List.
                System.Collections.Specialized.BitVector32 bv = reader.ReadOptimizedBitVector32();

                if (bv[HasReports])
                    Reports = (LLReportContainerBase[])reader.ReadTypedArray();

                if (bv[HasProjectType])
                    ProjectType = (LlProject)reader.ReadOptimizedInt32();

                if (bv[HasPrintPluginFriendlyName])
                    PrintPluginFriendlyName = reader.ReadOptimizedString();

                if (bv[HasPrintPluginCreationID])
                    PrintPluginCreationID = reader.ReadOptimizedString();
            }

            #endregion

            /// <summary>
            /// Two packs are equal when their serialized bytes match, not when their references or
            /// field values match one by one. Anything that SerializeOwnedData leaves out has no
            /// effect on equality.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                // The exact type check makes the cast further down always succeed, since obj then
                // has this same runtime type.
                if (obj.GetType() != this.GetType()) return false;

                byte[] me = null, other = null;

                using (SimmoTech.Utils.Serialization.SerializationWriter writer = new SimmoTech.Utils.Serialization.SerializationWriter())
                {
                    this.SerializeOwnedData(writer, null);
                    me = writer.ToArray();
                }

                using (SimmoTech.Utils.Serialization.SerializationWriter writer = new SimmoTech.Utils.Serialization.SerializationWriter())
                {
                    ((SimmoTech.Utils.Serialization.IOwnedDataSerializable)obj).SerializeOwnedData(writer, null);
                    other = writer.ToArray();
                }

                return CryptingHelpers.ByteArraysEqual(me, other);
            }

            /// <summary>
            /// Built from the same bytes as Equals, so equal packs always give equal hash codes.
            /// </summary>
            public override int GetHashCode()
            {
                SimmoTech.Utils.Serialization.SerializationWriter w = new SimmoTech.Utils.Serialization.SerializationWriter();
                this.SerializeOwnedData(w, null);


                // Seeding with the type hash keeps packs of different types apart even when their
                // bytes are identical.
                uint hash_code = (uint)GetType().GetHashCode();

                byte[] hash_data = w.ToArray();
                    
                int i = 0;
                // Bytes are folded in big-endian groups of four. For bytes 01 02 03 04, the word
                // 0x01020304 is XORed into the hash.
                for (; i <= hash_data.Length - 4; i += 4)
                {
                    hash_code ^= (uint)hash_data[i + 3] | ((uint)hash_data[i + 2] << 8) | ((uint)hash_data[i + 1] << 16) | ((uint)hash_data[i + 0] << 24);
                }
                
                int j = 0;
                // Up to three leftover bytes fill the word from its top byte down. For two
                // leftover bytes AA BB, the value 0xAABB0000 is XORed in.
                while (i < hash_data.Length)
                {
                    hash_code = hash_code ^ ((uint)hash_data[i]) << ((3 - j) * 8);
                    i++;
                    j++;
                }

                // The cast only reinterprets the bits, so hashes at or above 0x80000000 come out
                // negative.
                return unchecked((int)hash_code);
            }


            /// <summary>
            /// Null entries in Reports are skipped, so nested data never yields a null container.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (Reports != null)
                    foreach (var item in Reports)
                        if (item != null)
                            yield return new NestedDataGetter(() => item);
            }
        }

        private delegate KitPrintJobResult PerformPrintJobHandler(IOperationFeedback Feedback);
    }

#if LL21
    internal sealed class OKListLabel21 : global::evrilix.Reporting.ListLabel
    {
        public override string ToString()
        {
            // Only argument {1}, Core, is shown. The NewLine passed as {0} never appears in the
            // result.
            return string.Format("{1}", Environment.NewLine, Core);
        }

        protected override void PrintReportFromRelationalDataSourceNewMode(global::evrilix.Reporting.DataProviders.IDataProvider dataSource, string projectFile, bool showFileSelect, global::evrilix.Reporting.LlPrintMode printMode, global::evrilix.Reporting.LlBoxType boxType, string dialogTitle, bool showPrintOptions, string tempPath)
        {
            base.PrintReportFromRelationalDataSourceNewMode(dataSource, projectFile, showFileSelect, printMode, boxType, dialogTitle, showPrintOptions, tempPath);
        }
    }
#endif
}
