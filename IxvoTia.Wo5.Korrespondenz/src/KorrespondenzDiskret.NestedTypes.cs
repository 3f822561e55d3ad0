/*
 * Nested types and menu handlers of the correspondence window. Two click handlers flip
 * IsQuietEmail by inverting the clicked menu item's current check state. SearchConfigMemento
 * stores the window's search settings: a BitVector32 header records which optional fields follow,
 * so writing and reading must keep the same field order. The enums define layout styles,
 * combinable call types, text insertion modes and the correspondence kinds with their attribute
 * metadata.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.Korrespondenz

{
    /// <summary>
    /// Maskenfenster, in dem eine Maske diskret bearbeitet wird.
    /// </summary>
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
    {
        #region bool isQuietEmail
        /// <summary>
        /// Sets IsQuietEmail to the opposite of the item's Checked value at click time; the sender
        /// is cast to KryptonContextMenuItem through Cast.Do.
        /// </summary>
        private void OnQuietEmailMenuItemClick(object s, System.EventArgs args)
        {
            var contextMenuItem = Cast<KryptonContextMenuItem>.Do(s);
            IsQuietEmail = !(contextMenuItem.Checked);
        }
        /// <summary>
        /// Applies the same inversion as OnQuietEmailMenuItemClick, for the context-menu entry.
        /// </summary>
        private void OnQuietEmailContextMenuItemClick(object s, System.EventArgs args)
        {
            var contextMenuItem = Cast<KryptonContextMenuItem>.Do(s);
            IsQuietEmail = !(contextMenuItem.Checked);
        }
        #endregion

        public class KurzBriefBusinessClass : BusinessClassBase
        {
            public KurzBriefBusinessClass()
            {
            }
        }

        #region Search Config
        /// <summary>
        /// Memento holding the last search inputs as raw byte arrays, a nested mask search Memento
        /// and the quiet e-mail flag.
        /// </summary>
        sealed class SearchConfigMemento : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
        {
            public override Type MementoOwnerType
            {
                get { return typeof(KorrespondenzDiskret); }
            }

            internal byte[] LetzterAnEmpfaenger;
            internal byte[] LetzterInhalt;
            internal byte[] StandardBrief;
            internal byte[] AnEmpfaenger;
            internal byte[] Korrespondenz;
            internal Memento MaskSearchState;
            internal bool QuietEmail;

            /// <summary>
            /// Each mask is a distinct power of two, so every flag has its own bit in the
            /// BitVector32; for example, LetzterInhalt present with QuietEmail on gives 2 + 64 =
            /// 66.
            /// </summary>
            const int HasLetzterAnEmpfaenger = 1;
            const int HasLetzterInhalt = 2;
            const int HasStandardBrief = 4;
            const int HasAnEmpfaenger = 8;
            const int HasKorrespondenz = 16;
            const int HasMaskSearchState = 32;
            const int IsQuietEmail = 64;

            /// <summary>
            /// A byte array counts as present only when it is non-null and non-empty, so an empty
            /// array is not written and reads back as null.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                var bv = new BitVector32();
                bv[HasLetzterAnEmpfaenger] = (LetzterAnEmpfaenger != null) && (LetzterAnEmpfaenger.Length != 0);
                bv[HasLetzterInhalt] = (LetzterInhalt != null) && (LetzterInhalt.Length != 0);
                bv[HasStandardBrief] = (StandardBrief != null) && (StandardBrief.Length != 0);
                bv[HasAnEmpfaenger] = (AnEmpfaenger != null) && (AnEmpfaenger.Length != 0);
                bv[HasKorrespondenz] = (Korrespondenz != null) && (Korrespondenz.Length != 0);
                bv[HasMaskSearchState] = MaskSearchState != null;
                bv[IsQuietEmail] = QuietEmail;

                return bv;
            }

            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                var ser = GetSerializationContext();
                // The header goes first because DeserializeOwnedData reads it first and uses its
                // bits to decide which payloads follow.
                writer.WriteOptimized(ser);
                if (ser[HasLetzterAnEmpfaenger])
                {
                    writer.Write(LetzterAnEmpfaenger);
                }
                if (ser[HasLetzterInhalt])
                {
                    writer.Write(LetzterInhalt);
                }
                if (ser[HasStandardBrief])
                {
                    writer.Write(StandardBrief);
                }
                if (ser[HasAnEmpfaenger])
                {
                    writer.Write(AnEmpfaenger);
                }
                if (ser[HasKorrespondenz])
                {
                    writer.Write(Korrespondenz);
                }
                if (ser[HasMaskSearchState])
                {
                    // The mask state is written as an object rather than a byte array, so
                    // DeserializeOwnedData reads it back with ReadObject and casts it to Memento.
                    writer.WriteObject(MaskSearchState);
                }
            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                var ser = reader.ReadOptimizedBitVector32();
                // QuietEmail travels only as a header bit with no payload; fields whose bit is
                // clear keep whatever value they already had.
                QuietEmail = ser[IsQuietEmail];
                if (ser[HasLetzterAnEmpfaenger])
                {
                    LetzterAnEmpfaenger = reader.ReadByteArray();
                }
                if (ser[HasLetzterInhalt])
                {
                    LetzterInhalt = reader.ReadByteArray();
                }
                if (ser[HasStandardBrief])
                {
                    StandardBrief = reader.ReadByteArray();
                }
                if (ser[HasAnEmpfaenger])
                {
                    AnEmpfaenger = reader.ReadByteArray();
                }
                if (ser[HasKorrespondenz])
                {
                    Korrespondenz = reader.ReadByteArray();
                }
                if (ser[HasMaskSearchState])
                {
                    MaskSearchState = Cast<Memento>.Do(reader.ReadObject());
                }
            }

            /// <summary>
            /// Yields MaskSearchState as the only nested data, and yields nothing when it is null.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (MaskSearchState != null)
                {
                    yield return new NestedDataGetter(() => MaskSearchState);
                }
            }
        }
        #endregion

        #region Enumerationen

        enum LayoutStyle { none, simple, detailed }

        /// <summary>
        /// The values are separate bits, so they can be combined: 3 means both EigeneDaten and
        /// BenutzerDaten.
        /// </summary>
        [Flags]
        private enum Local_CallType
        {
            EigeneDaten = 1,
            BenutzerDaten = 2
        }

        /// <summary>
        /// NichtEinfügen is the first member and therefore has the value 0, which makes it the
        /// default of an uninitialised EinfuegeOption.
        /// </summary>
        enum EinfuegeOption
        {
            NichtEinfügen,
            AmAnfangEinfuegen,
            Ersetzen,
            AmEndeEinfuegen
        }

        /// <summary>
        /// For each kind, DefaultValue holds a key string, EnumDisplayText holds a display name and
        /// Description holds an action name: "Print", "SendAsEMail" or "SendAsFax".
        /// </summary>
        internal enum KorrespondenzTyp
        {
            /// <summary>
            /// None carries null in all three attributes, so it has no key, display text or action.
            /// </summary>
            [DefaultValue((string)null)]
            [EnumDisplayText((string)null)]
            [Description((string)null)]
            None = 0,
            [DefaultValue("KIT.KorrespondenzDiskret.Print+Brief")]
            [EnumDisplayText("Brief")]
            [Description("Print")]
            Brief = 1,
            [DefaultValue("KIT.KorrespondenzDiskret.Print+Kurzbrief")]
            [EnumDisplayText("Kurzbrief")]
            [Description("Print")]
            Kurzbrief = 2,
            [DefaultValue("KIT.KorrespondenzDiskret.Print+EMail")]
            [EnumDisplayText("EMail")]
            [Description("SendAsEMail")]
            Email = 3,
            [DefaultValue("KIT.KorrespondenzDiskret.Print+Fax")]
            [EnumDisplayText("Fax")]
            [Description("SendAsFax")]
            Fax = 4
        }
        #endregion 
    }
}
