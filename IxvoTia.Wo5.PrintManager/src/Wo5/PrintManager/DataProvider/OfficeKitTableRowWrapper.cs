/*
 * Wraps one DataRow for the reporting engine. Columns are built by the owning table wrapper on
 * first request and then kept, and RawValue lets column wrappers read a cell by its DataColumn.
 * GetParentRow finds the parent DataRow through the relation's DataRelation and hands it to the
 * parent table's wrapper from the relation's provider.
 */
using System.Collections.ObjectModel;
using System.Data;
using evrilix.Reporting.DataProviders;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    internal class OfficeKitTableRowWrapper : ITableRow
    {
        private DataRow _DataRow;
        private WeakRef<OfficeKitTableWrapperCommon> ownerRef;
        internal OfficeKitTableWrapperCommon owner { get { return ownerRef.TypedTarget; } }

        public OfficeKitTableRowWrapper(OfficeKitTableWrapperCommon owner, DataRow dataRow)
        {
            _DataRow = dataRow;
            ownerRef = new WeakRef<OfficeKitTableWrapperCommon>(owner);
        }

        ReadOnlyCollection<ITableColumn> _Columns = null;
        public ReadOnlyCollection<ITableColumn> Columns
        {
            get
            {
                if (this._Columns == null)
                    _Columns = owner.GetDataRowColumns(this);
                return _Columns;
            }
        }

        public ITable GetChildTable(ITableRelation relation)
        {
            var r = (OfficeKitTableRelationWrapper)relation;

            return r.owner.GetTable(relation.ChildTableName);
        }

        /// <summary>
        /// The relation must be an OfficeKitTableRelationWrapper, or the cast throws
        /// InvalidCastException. A row without a parent passes null on to GetDataRow.
        /// </summary>
        public ITableRow GetParentRow(ITableRelation relation)
        {
            var r = (OfficeKitTableRelationWrapper)relation;

            var parentTable = (OfficeKitTableWrapper)r.owner.GetTable(relation.ParentTableName);

            return parentTable.GetDataRow(this._DataRow.GetParentRow(r.DataRelation));
        }

        public bool SupportsGetParentRow
        {
            get { return true; }
        }

        public string TableName
        {
            get
            {
                return owner.TableName;
            }
        }

        internal object RawValue(DataColumn dataColumn)
        {
            return _DataRow[dataColumn];
        }
    }
}
