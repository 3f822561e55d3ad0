/*
 * Wraps a FastSerializableDataSet as a memento that writes itself to a SerializationWriter. A
 * BitVector32 state comes first, and the data set follows only when its flag is set.
 * DeserializeOwnedData reads the same two parts in the same order. No internal or nested data is
 * exposed to the memento base.
 */
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace IxvoTia.OfficeKit.Framework.Shared.Data
{
  public class DataPersistenceHistoryMemento : Memento.Memento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
  {
    #region Fields and Properties

    FastSerializableDataSet Data;

    #endregion Fields and Properties

    /// <summary>
    /// Bit mask selecting the lowest bit of the BitVector32 state.
    /// </summary>
    const int HasData = 1;

    #region Constructors

    public DataPersistenceHistoryMemento() : base()
    {

    }

    public DataPersistenceHistoryMemento(FastSerializableDataSet Data) : this()
    {
      this.Data = Data;
    }


    #endregion Constructors

    #region Serialization

    /// <summary>
    /// HasData is set only when some table has at least one row, so an empty or row-less set
    /// is written as no data.
    /// </summary>
    private BitVector32 GetSerializationState()
    {
      return new BitVector32
      {
        [HasData] = Data != null && HasAnyRows()
      };
    }

    private bool HasAnyRows()
    {
      foreach (System.Data.DataTable table in Data.Tables)
        if (table.Rows.Count > 0)
          return true;
      return false;
    }

    public void SerializeOwnedData(SerializationWriter writer, object context)
    {
      var state = GetSerializationState();
      writer.WriteOptimized(state);
      if (state[HasData])
        AdoNetHelper.SerializeDataSet(Data, writer);
    }

    /// <summary>
    /// A set that was written without rows comes back as null Data, not as an empty set.
    /// </summary>
    public void DeserializeOwnedData(SerializationReader reader, object context)
    {
      var state = reader.ReadBitVector32();
      if (state[HasData])
        Data = (FastSerializableDataSet)AdoNetHelper.DeserializeDataSet(new FastSerializableDataSet(), reader);
    }

    #endregion Serialization

    #region Memento overrides

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override Type MementoOwnerType
    {

      get
      {
        return typeof(DataPersistenceHistoryMemento);
      }
    }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override IEnumerable<Memento.Memento.Accessor> GetInternalData()
    {
      // No accessors are reported, so the data set travels only through the owned-data
      // serialization.
      yield break;
    }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override IEnumerable<NestedDataGetter> GetNestedData()
    {
      yield break;
    }
    #endregion Memento overrides
  }
}
