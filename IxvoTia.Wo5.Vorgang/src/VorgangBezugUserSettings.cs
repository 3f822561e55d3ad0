/*
 * Keeps the three option flags of VorgangBezug as bits in one BitVector32 and serializes them
 * compactly. The writer first stores an optimized context vector whose HasBooleans bit records
 * whether any flag is set, and writes the flag bits only in that case. MementoOwnerType ties the
 * memento to VorgangBezug.
 */
using System;
using System.Collections.Specialized;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.Vorgang
{
  public sealed partial class VorgangBezug : KryptonForm
  {
    private sealed class VorgangBezugUserSettings : NeitherNestedNorInternalDataMemento , IOwnedDataSerializableAndRecreatable
    {
      public VorgangBezugUserSettings() : base() { }

      /// <summary>
      /// The masks 0x01, 0x02 and 0x04 each select one bit for the BitVector32 indexer.
      /// </summary>
      private BitVector32 Booleans;
      private const Int32 cEmptyLine = 0x01;
      private const Int32 cDescription = 0x02;
      private const Int32 cKopfFußtextUebernahme = 0x04;

      /// <summary>
      /// This mask applies to the separate context vector, so sharing the value 0x01 with
      /// cEmptyLine does not clash.
      /// </summary>
      private const Int32 HasBooleans = 0x01;

      public Boolean UseEmptyLine
      {
        get { return Booleans[cEmptyLine]; }
        set { Booleans[cEmptyLine] = value; }
      }

      public Boolean UseDescription
      {
        get { return Booleans[cDescription]; }
        set { Booleans[cDescription] = value; }
      }

      public Boolean UseKopfFußtextUebernahme
      {
        get { return Booleans[cKopfFußtextUebernahme]; }
        set { Booleans[cKopfFußtextUebernahme] = value; }
      }

      /// <summary>
      /// For example, with only UseDescription set, Data is 2 and HasBooleans is true; with all
      /// flags false, Data is 0 and only the context is written.
      /// </summary>
      private BitVector32 GetSerializationContext()
      {
        BitVector32 Context = new BitVector32();
        Context[HasBooleans] = Booleans.Data != 0;

        return Context;
      }

      public void SerializeOwnedData(SerializationWriter writer, object context)
      {
        BitVector32 SerializationContext = this.GetSerializationContext();

        writer.WriteOptimized(SerializationContext);

        if (SerializationContext[HasBooleans])
          writer.Write(Booleans);
      }

      /// <summary>
      /// The reads must follow the writer's order. When HasBooleans is clear, Booleans keeps its
      /// default, so all flags read as false.
      /// </summary>
      public void DeserializeOwnedData(SerializationReader reader, object context)
      {
        BitVector32 SerializationContext = reader.ReadOptimizedBitVector32();

        if (SerializationContext[HasBooleans])
          Booleans = reader.ReadBitVector32();
      }

      public override Type MementoOwnerType
      {
        get { return typeof(VorgangBezug); }
      }
    }
  }
}
