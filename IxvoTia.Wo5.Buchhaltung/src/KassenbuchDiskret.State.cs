/*
 * Holds the saved view state and clipboard payloads of the discrete cash book window.
 * KassenbuchDiskretState is the top-level memento: it bundles optional grid and search mementos
 * and writes them through a flag header, so a reader restores only what a writer actually stored.
 * KassenbuchDiskretSearchStates keeps two lookup byte arrays and merges a static and a user copy
 * by checking one of them. ClipboardRowData carries a DataTable through both the fast
 * SerializationWriter path and .NET ISerializable by wrapping the first inside the second.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Data;
using SimmoTech.Utils.Serialization;
using SqlString = System.String;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using WO5Constants = IxvoTia.Wo5.Constants;
using Wo5Base = IxvoTia.OfficeKit;
using KitBase = IxvoTia.OfficeKit;
using Wo5GUITools = IxvoTia.OfficeKit.GUITools;
using GUIBase = IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Data;
using Microsoft.Win32;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit;
using static IxvoTia.OfficeKit.Shared.Calculations;

namespace IxvoTia.Wo5.Buchhaltung
    {
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
        {
        /// <summary>
        /// Shared by all instances of the window, so it is created once per type.
        /// </summary>
        private static System.Text.RegularExpressions.Regex StartingNumber = new RegularExpression.StartingNumber();
        #region State
        /// <summary>
        /// Top-level memento for the window; each nested memento may be null and is then neither
        /// written nor reported as nested data.
        /// </summary>
        private sealed class KassenbuchDiskretState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
            {
            internal Memento PositionenGridState;
            internal Memento KassenbuchDiskretSearchStates;
            internal Memento HistoryGridState;

            /// <summary>
            /// Defaults to true, so a state built in code keeps extra descriptions on until
            /// deserialization sets it from the flags.
            /// </summary>
            internal bool UseExtraDescriptionValues = true;

            public override Type MementoOwnerType
                {
                get
                    {
                    return typeof(KassenbuchDiskret);
                    }
                }

            #region Serialization

            #region IOwnedDataSerializableAndRecreatable Member

            /// <summary>
            /// BitVector32 indexes by bit mask here, so these values must stay distinct powers of
            /// two; reusing or changing one would misread states already written.
            /// </summary>
            private const int HasPositionenGridState = 1;
            private const int HasKassenbuchDiskretSearchStates = 2;
            private const int HasExtraDescriptionValues = 4;
            private const int HasHistoryGridState = 8;

            /// <summary>
            /// Records which optional parts exist, plus the UseExtraDescriptionValues value itself,
            /// which is stored only as this bit and never written separately.
            /// </summary>
            private System.Collections.Specialized.BitVector32 GetSerializationContext()
                {
                return new System.Collections.Specialized.BitVector32
                {
                    [HasPositionenGridState] = this.PositionenGridState != null,
                    [HasKassenbuchDiskretSearchStates] = this.KassenbuchDiskretSearchStates != null,
                    [HasExtraDescriptionValues] = this.UseExtraDescriptionValues,
                    [HasHistoryGridState] = this.HistoryGridState != null,

                };
                }
            /// <summary>
            /// Writes the flag vector first and then the present mementos in a fixed order;
            /// DeserializeOwnedData must read them in the same order (positions, search states,
            /// history).
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
                {
                var db32 = this.GetSerializationContext();
                writer.WriteOptimized(db32);
                if (db32[HasPositionenGridState])
                    writer.WriteObject(this.PositionenGridState);
                if (db32[HasKassenbuchDiskretSearchStates])
                    writer.WriteObject(this.KassenbuchDiskretSearchStates);

                if (db32[HasHistoryGridState])
                    writer.WriteObject(this.HistoryGridState);
                }
            /// <summary>
            /// The bool comes straight from its flag; a missing memento flag leaves that field at
            /// its current value, null for a fresh instance. A stored object that is not a Memento
            /// also ends up as null through the as cast.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
                {
                var db32 = reader.ReadOptimizedBitVector32();
                this.UseExtraDescriptionValues = db32[HasExtraDescriptionValues];
                if (db32[HasPositionenGridState])
                    this.PositionenGridState = reader.ReadObject() as Memento;
                if (db32[HasKassenbuchDiskretSearchStates])
                    this.KassenbuchDiskretSearchStates = reader.ReadObject() as Memento;
                if (db32[HasHistoryGridState])
                    this.HistoryGridState = reader.ReadObject() as Memento;
                }

            /// <summary>
            /// Yields a getter only for non-null mementos, matching what SerializeOwnedData writes.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
                {
                if (this.PositionenGridState != null)
                    yield return new NestedDataGetter(() => this.PositionenGridState);
                if (this.KassenbuchDiskretSearchStates != null)
                    yield return new NestedDataGetter(() => this.KassenbuchDiskretSearchStates);
                if (this.HistoryGridState != null)
                    yield return new NestedDataGetter(() => this.HistoryGridState);
                }
            #endregion
            #endregion
            }

        /// <summary>
        /// Search-related memento holding two lookup blobs as raw bytes.
        /// </summary>
        private sealed class KassenbuchDiskretSearchStates : Memento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
            {
            internal byte[] MWSt_Lookup;
            internal byte[] Verwendung_Lookup;

            public override Type MementoOwnerType
                {
                get
                    {
                    return typeof(KassenbuchDiskret);
                    }
                }

            #region Serialization

            #region IOwnedDataSerializableAndRecreatable Member

            private const int HasMWSt_Lookup = 1;
            private const int HasVerwendung_Lookup = 2;

            private System.Collections.Specialized.BitVector32 GetSerializationContext()
                {

                // An empty array counts as absent, so after a round trip an empty array comes back
                // as null.
                return new System.Collections.Specialized.BitVector32
                {
                    [HasMWSt_Lookup] = this.MWSt_Lookup != null && this.MWSt_Lookup.Length > 0,
                    [HasVerwendung_Lookup] = this.Verwendung_Lookup != null && this.Verwendung_Lookup.Length > 0
                };
                }
            /// <summary>
            /// Arrays are written only when their flag is set, so the reader relies on the flags to
            /// know how many byte arrays follow.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
                {
                var db32 = this.GetSerializationContext();
                writer.WriteOptimized(db32);
                if (db32[HasMWSt_Lookup])
                    writer.Write(this.MWSt_Lookup);
                if (db32[HasVerwendung_Lookup])
                    writer.Write(this.Verwendung_Lookup);
                }
            public void DeserializeOwnedData(SerializationReader reader, object context)
                {
                var db32 = reader.ReadOptimizedBitVector32();
                if (db32[HasMWSt_Lookup])
                    this.MWSt_Lookup = reader.ReadByteArray();
                if (db32[HasVerwendung_Lookup])
                    this.Verwendung_Lookup = reader.ReadByteArray();
                }
            #endregion
            
            /// <summary>
            /// Always yields null, so no separate user part is kept for this state.
            /// </summary>
            public static KassenbuchDiskret.KassenbuchDiskretSearchStates SeperateUserFromStaticState(KassenbuchDiskret.KassenbuchDiskretSearchStates FullState)
                {
                // no user changes are stored, all is accesed laizy
                return null;
                }
            /// <summary>
            /// Either side being null returns the other, and both null returns null.
            /// </summary>
            public static Memento MergeStaticWithUserState(KassenbuchDiskret.KassenbuchDiskretSearchStates Static, KassenbuchDiskret.KassenbuchDiskretSearchStates User)
                {
                // Fallback 1
                if (Static == null)
                    return User;
                // Fallback 2
                if (User == null)
                    return Static;
                // Only MWSt_Lookup decides: a user state with MWSt_Lookup of length 3 wins even if
                // its Verwendung_Lookup is empty, while a user state with an empty MWSt_Lookup
                // loses even if its Verwendung_Lookup is filled.
                if (User.MWSt_Lookup != null && User.MWSt_Lookup.Length > 0)
                    return User;
                return Static;
                }

            /// <summary>
            /// Exposes both arrays through getter/setter pairs so the memento framework can read
            /// and replace them by reference to the fields.
            /// </summary>
            public override IEnumerable<Memento.Accessor> GetInternalData()
                {
                yield return new Memento.Accessor(() => MWSt_Lookup, (byte[] data) => MWSt_Lookup = data);
                yield return new Memento.Accessor(() => Verwendung_Lookup, (byte[] data) => Verwendung_Lookup = data);
                }

            public override IEnumerable<NestedDataGetter> GetNestedData()
                {
                yield break;
                }
            #endregion
            }
        /// <summary>
        /// Row payload for the clipboard; SourceTable points into a DataSet that is serialized
        /// whole.
        /// </summary>
        [Serializable]
        private sealed class ClipboardRowData : ISerializable, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
            {
            public System.Data.DataTable SourceTable;

            public ClipboardRowData()
                {
                }

            #region Serialization
            #region ISerializable Member
            private const int HasData = 1;

            /// <summary>
            /// Data counts as present only when Select() returns at least one row, so a table with
            /// no rows is written as just the flag vector.
            /// </summary>
            private System.Collections.Specialized.BitVector32 GetContext()
                {
                return new System.Collections.Specialized.BitVector32
                {
                    [HasData] = SourceTable != null && SourceTable.Select().Length > 0
                };
                }
            /// <summary>
            /// Stores the table name before the whole owning DataSet so that DeserializeOwnedData
            /// can pick the same table out of the rebuilt set.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
                {
                var db32 = GetContext();
                writer.WriteOptimized(db32);
                if (db32[HasData])
                    {
                    writer.WriteOptimized(SourceTable.TableName); // Remember table ID for reverse lookup
                    SimmoTech.Utils.Data.AdoNetHelper.SerializeDataSet(SourceTable.DataSet, writer);
                    }
                }
            /// <summary>
            /// Rebuilds the DataSet into a new FastSerializableDataSet and looks the table up by
            /// its saved name; without the flag SourceTable stays null.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
                {
                var db32 = reader.ReadOptimizedBitVector32();
                if (db32[HasData])
                    {
                    var sourceTable = reader.ReadOptimizedString();
                    var NewDataSet = AdoNetHelper.DeserializeDataSet(new SimmoTech.Utils.Data.FastSerializableDataSet(), reader);
                    SourceTable = NewDataSet.Tables[sourceTable];
                    }
                }

            /// <summary>
            /// ISerializable constructor: the whole payload is one byte array under the key "_",
            /// read back through the same DeserializeOwnedData logic.
            /// </summary>
            private ClipboardRowData(SerializationInfo info, StreamingContext context)
                {
                byte[] saBytes = (byte[])info.GetValue("_", typeof(byte[]));
                using (SerializationReader reader = new SerializationReader(saBytes))
                    {
                    DeserializeOwnedData(reader, context);
                    }
                }
            /// <summary>
            /// Counterpart of the constructor above: runs the fast writer and stores its bytes
            /// under "_", so both serialization paths share one format.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
                {
                using (var reader = new SerializationWriter())
                    {
                    SerializeOwnedData(reader, context);
                    info.AddValue("_", reader.ToArray());
                    }
                }
            #endregion
            #endregion
            #region ISerializationDataNesting Member

            /// <summary>
            /// Nothing here is exposed to the memento framework, so the clipboard data takes no
            /// part in state merging.
            /// </summary>
            public IEnumerable<Memento.Accessor> GetInternalData()
                {
                yield break;
                }

            public IEnumerable<NestedDataGetter> GetNestedData()
                {
                yield break;
                }

            #endregion
            }
        #endregion
        }
    }
