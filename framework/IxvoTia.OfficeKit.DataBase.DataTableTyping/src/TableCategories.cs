/*
 * Abstract AnyTable bases that fix how rows are deleted. The hard-deleting family forwards delete
 * requests to GetDeleteDataSet_HardDeleting, and the marking family forwards them to
 * GetDeleteDataSet_DeletingByMarking, each with its key type as type argument. The INT classes fix
 * that key type to int, and CategorizedChoiceTable inherits hard deletion.
 */
using System;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    #region HardDeleting No Relation Tables
    /// <summary>
    /// Basisklasse für Tabellenspezifische Klassen
    /// </summary>
    [Serializable]
    public abstract class HardDeletingNoRelationTableType<PrimaryKeyType> : AnyTable
        where PrimaryKeyType : struct
    {
        protected override FastSerializableDataSet GetDeleteDataSet(TableKey[] KeysForDelete)
        {
            return GetDeleteDataSet_HardDeleting<PrimaryKeyType>(KeysForDelete);
        }
    }

    [Serializable]
    public abstract class INTHardDelNoRelTT : HardDeletingNoRelationTableType<int>
    { }

    [Serializable]
    public abstract class CategorizedChoiceTable : INTHardDelNoRelTT
    { }
    #endregion

    #region Primitive Mark Deleted
    [Serializable]
    public abstract class DeletingByMarkingNoRelationTableType<PrimaryKeyType> : AnyTable
        where PrimaryKeyType : struct
    {
        protected override FastSerializableDataSet GetDeleteDataSet(TableKey[] KeysForDelete)
        {
            return GetDeleteDataSet_DeletingByMarking<PrimaryKeyType>(KeysForDelete);
        }
    }
    [Serializable]
    public abstract class INTMarkDelNoRelTT : DeletingByMarkingNoRelationTableType<int>
    { }
    #endregion
}
