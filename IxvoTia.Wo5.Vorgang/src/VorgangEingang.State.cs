/*
 * Nested memento types that capture and restore parts of the input window's state.
 * VorgangEingangState writes a BitVector32 of presence flags, then each nested memento that is
 * set, and reads them back in the same order. VorgangEingangSearchStates does the same for two
 * byte arrays and adds static helpers that split off and merge user and static search states. A
 * private enum names the direction of a calculation between a percentage and a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow, IPluginColorStyleOwner
    {
        private sealed class VorgangEingangState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable
        {
            /// <summary>
            /// Each mask is a distinct single bit, so the BitVector32 indexer reads and sets
            /// exactly one flag per constant.
            /// </summary>
            private const Int32 HasDetailGridState = 0x01;
            private const Int32 HasBezugAufState = 0x02;

            internal Memento DetailGridState;
            internal Memento BezugAufState;
            public Memento VorgangEingangSearchStates;
            public Memento MaskSearchState;

            public VorgangEingangState()
            {
            }

            public override Type MementoOwnerType => typeof(VorgangEingang);

            /// <summary>
            /// The cast to object compares references and bypasses any overloaded equality on
            /// Memento; with only BezugAufState set the vector's data is 0x02.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                return new BitVector32
                {
                    [HasDetailGridState] = (object)DetailGridState != null,
                    [HasBezugAufState] = (object)BezugAufState != null
                };
            }

            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 owneddata = GetSerializationContext();

                // The flags must come first so the reader knows which objects follow, and
                // DetailGridState must precede BezugAufState to match the read order.
                writer.WriteOptimized(owneddata);
                if (owneddata[HasDetailGridState])
                {
                    writer.WriteObject(DetailGridState);
                }
                if (owneddata[HasBezugAufState])
                {
                    writer.WriteObject(BezugAufState);
                }
            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                // A cleared flag leaves its field untouched, and the "as" cast yields null if the
                // stored object is not a Memento.
                BitVector32 owneddata = reader.ReadOptimizedBitVector32();
                if (owneddata[HasDetailGridState])
                {
                    DetailGridState = reader.ReadObject() as Memento;
                }
                if (owneddata[HasBezugAufState])
                {
                    BezugAufState = reader.ReadObject() as Memento;
                }
            }

            /// <summary>
            /// Only non-null nested mementos get a getter; each lambda reads the field when it is
            /// invoked, not when it is yielded.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if ((object)DetailGridState != null)
                    yield return new NestedDataGetter(() => DetailGridState);
                if ((object)BezugAufState != null)
                    yield return new NestedDataGetter(() => BezugAufState);
            }
        }

        private sealed class VorgangEingangSearchStates : Memento, IOwnedDataSerializableAndRecreatable
        {
            private const Int32 HasMWSt_Search = 0x01;
            private const Int32 HasBezugAuf_Search = 0x02;

            public byte[] MWStSearch;
            public byte[] BezugAufSearch;

            public VorgangEingangSearchStates() { }

            public override Type MementoOwnerType => typeof(VorgangEingang);

            /// <summary>
            /// An empty array counts as absent, so it is not written and comes back as null after a
            /// round trip.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                return new BitVector32
                {
                    [HasMWSt_Search] = MWStSearch != null && MWStSearch.Length > 0,
                    [HasBezugAuf_Search] = BezugAufSearch != null && BezugAufSearch.Length > 0
                };
            }
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 owneddata = GetSerializationContext();

                writer.WriteOptimized(owneddata);
                // The cast makes the call bind to the byte array overload declared on
                // BinaryWriter.
                if (owneddata[HasMWSt_Search]) ((BinaryWriter)writer).Write(MWStSearch);
                if (owneddata[HasBezugAuf_Search]) ((BinaryWriter)writer).Write(BezugAufSearch);
            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                BitVector32 owneddata = reader.ReadOptimizedBitVector32();
                if (owneddata[HasMWSt_Search]) MWStSearch = reader.ReadByteArray();
                if (owneddata[HasBezugAuf_Search]) BezugAufSearch = reader.ReadByteArray();
            }

            /// <summary>
            /// A null input gives null; any other input gives a new state with both arrays null, so
            /// no search data is carried over.
            /// </summary>
            public static VorgangEingangSearchStates SeperateUserFromStaticState(VorgangEingangSearchStates FullState)
            {
                if ((object)FullState == null)
                    return null;
                return new VorgangEingangSearchStates();
            }

            /// <summary>
            /// If either side is null the other is returned as is, and both null gives null;
            /// otherwise each array comes from User when non-null, else from Static, so a User
            /// MWStSearch of null with a set Static one keeps the static array.
            /// </summary>
            public static Memento MergeStaticWithUserState(VorgangEingangSearchStates Static, VorgangEingangSearchStates User)
            {
                if ((object)Static == null)
                    return User;
                if ((object)User == null)
                    return Static;
                return new VorgangEingangSearchStates
                {
                    MWStSearch = User.MWStSearch != null ? User.MWStSearch : Static.MWStSearch,
                    BezugAufSearch = User.BezugAufSearch != null ? User.BezugAufSearch : Static.BezugAufSearch
                };
            }

            /// <summary>
            /// Each accessor pairs a getter with a setter that replaces the whole array.
            /// </summary>
            public override IEnumerable<Accessor> GetInternalData()
            {
                yield return new Accessor(() => MWStSearch, (byte[] data) => MWStSearch = data);
                yield return new Accessor(() => BezugAufSearch, (byte[] data) => BezugAufSearch = data);
            }

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                yield break;
            }
        }
        private enum CalculationDirection
        {
            /// <summary>
            /// As the first member, NotSet is the enum's default zero value.
            /// </summary>
            NotSet,
            FromPercentToValue,
            FromValueToPercent
        }
    }
}
