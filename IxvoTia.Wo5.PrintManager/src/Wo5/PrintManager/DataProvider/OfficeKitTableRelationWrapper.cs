/*
 * Wraps one DataRelation for the reporting engine. Table and relation names are passed through
 * unchanged. Column names go through the provider's column translation and report the first
 * translated name of the relation's first parent or child column; further key columns are not
 * reported.
 */
using System.Data;
using evrilix.Reporting.DataProviders;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    internal class OfficeKitTableRelationWrapper : ITableRelation
    {
        private DataRelation _DataRelation;
        /// <summary>
        /// OfficeKitTableRowWrapper also reads this to reach the provider for child and parent
        /// tables.
        /// </summary>
        internal OfficeKitDataProvider owner;

        public OfficeKitTableRelationWrapper(OfficeKitDataProvider owner, DataRelation dataRelation)
        {
            _DataRelation = dataRelation;
            this.owner = owner;
        }

        public string ChildColumnName
        {
            get { return owner.TranslateColumn2LL(_DataRelation.ChildColumns[0]).LLColumns[0].ColumnName; }
        }

        public string ChildTableName
        {
            get
            {
                return _DataRelation.ChildTable.TableName;
            }
        }

        public string ParentColumnName
        {
            get { return owner.TranslateColumn2LL(_DataRelation.ParentColumns[0]).LLColumns[0].ColumnName; }
        }

        public string ParentTableName
        {
            get
            {
                return _DataRelation.ParentTable.TableName;
            }
        }

        public string RelationName
        {
            get
            {
                return _DataRelation.RelationName;
            }
        }

        public System.Data.DataRelation DataRelation
        {
            get { return _DataRelation; }
        }
    }
}
