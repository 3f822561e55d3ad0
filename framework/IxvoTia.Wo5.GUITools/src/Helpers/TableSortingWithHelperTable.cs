using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.GUITools.Helpers
{
    /// <summary>
    /// Sorts a bound table through a helper table: each sorted row gets an ascending auto-increment
    /// ID there, and an expression column on the bound table reads that ID back so the binding
    /// source can sort by it.
    /// </summary>
    public class TableSortingWithHelperTable
    {
        // Storage Class members

        private DataColumn[] _SortColumns;

        // Helper Members
        private DataTable _SortHelperTable;

        private DataRelation _SortHelperRelation;

        private DataColumn Col_ID;

        private DataColumn Col_SortRef;



        // Members -- needed to sorted

        private IxvoTia.Wo5.GUITools.OKBindingSource _BindingSourceToSort;

        private DataTable _TableToSort;


        protected DataColumn _SortResultColumn;

        // Implementation Constants
        private const string SortTableHelperName = "_SortHelper";
        private const string SortTableHelper_ID = "ID";
        private const string SortTableHelper_SortRef = "SortRef";

        private const string SortHelperRelationName = "_SortHelperRel";
        private const string SortResultColumnName = "_Sorting"; // Internal member

        #region Properties

        /// <summary>
        /// Die nach ihrer Determiniertheit aufsteigend hinzuzufuegenden Spalten. Keine Modifikation während einer Sortierung vornehmen!
        /// </summary>
        public System.Data.DataColumn[] SortColumns
        {
            get
            {
                return this._SortColumns;
            }
            set
            {
                this._SortColumns = value;
            }
        }

        // Internal members
        /*********************/

        /// <summary>
        /// Helfer-Tabelle für die Relation SortHelper -Einfach-> ParentData. Unbehandelt, NICHT sortieren, übergebliebene Zeilen müssen aber entfernt.
        /// Der Primary Key für die Tabelle wird vorgegeben, die Tabelle muss sich im gleichen DataSet befinden, wie das DataSet, an das BindingSourceToSort angeschlossen ist
        /// </summary>
        /// <value>The sort helper table.</value>
        public System.Data.DataTable SortHelperTable
        {
            get
            {
                return this._SortHelperTable;
            }
        }


        /// <summary>
        /// Gibt die erste Relation zurück, die die Helfertabelle von SortHelperTable an ParentTable bindet.
        /// </summary>
        /// <value>The sort helper relation.</value>
        public System.Data.DataRelation SortHelperRelation
        {
            get
            {
                return this._SortHelperRelation;
            }
        }
        #endregion

        public System.Data.DataColumn SortResultColumn
        {
            get
            {
                // Reading this property builds the infrastructure on demand, or removes it when
                // the setup is no longer valid; it is null until a valid setup exists.
                if( !this.ValidSortInfrastructure )
                    this.RemoveSortInfrastructure();
                else if( !this.HasInitializedSortInfrastructure )
                    this.CreateSortInfrastructure();

                // 1. Beim ersten aufruf erstellt, wenn 1. SortColumns != null && SortColumns.Length != 0 && TableToSort != null
                // 2. Wenn das Binding einlöste und kein Zeiger auf eine Binde-Table gebunden ist, dann fliegt die Sorting-Spalte wieder raus!
                return this._SortResultColumn;
            }
        }

        #region Properties

        /// <summary>
        /// Kennt die Tabelle, auf der sortiert wird. Wenn dieses Objekt nicht gebunden ist und die Helfertabelle existiert, wird sie entfernt.
        /// </summary>
        public IxvoTia.Wo5.GUITools.OKBindingSource BindingSourceToSort
        {
            get
            {
                return this._BindingSourceToSort;
            }
            set
            {
                this._BindingSourceToSort = value;
            }
        }

        public System.Data.DataTable TableToSort
        {
            get
            {
                // Resolved lazily and cached; clearing the binding source also drops the cached
                // table.
                if( this._BindingSourceToSort == null )
                    _TableToSort = null;
                else
                    if( _TableToSort == null )
                _TableToSort = DataTableInBindingSourceTools.GetAttachedDataTable( _BindingSourceToSort );

                return this._TableToSort;
            }
        }



        public bool ValidSortInfrastructure
        {
            get
            {
                // Needs a bound table inside a DataSet, because the helper table and relation live
                // in that DataSet.
                return
                    ( !this.UsesSortColumns || ( ( this.SortColumns != null ) && ( this.SortColumns.Length != 0 ) && this.SortColumnsBelongToSameTable ) ) &&
                    ( ( this.TableToSort != null ) && ( this.TableToSort.DataSet != null ) );
            }
        }

        public bool HasInitializedSortInfrastructure
        {
            get
            {
                return this.ValidSortInfrastructure &&
                    ( this._SortResultColumn != null ) && ( this._SortHelperTable != null ) && ( this._SortHelperRelation != null ) &&
                    ( this.Col_ID != null ) && ( object.ReferenceEquals( this.Col_ID.Table, this._SortHelperTable ) ) &&
                    ( this.Col_SortRef != null ) && ( object.ReferenceEquals( this.Col_SortRef.Table, this._SortHelperTable ) );
            }
        }

        public bool SortColumnsBelongToSameTable
        {
            get
            {
                // Starts from the bound table when there is one; with no table, the first column's
                // table becomes the reference, and a column without a table fails the check.
                DataTable CommonTable = TableToSort;

                foreach( DataColumn column in this.SortColumns )
                {
                    if( CommonTable == null )
                        CommonTable = column.Table;

                    if( ( CommonTable == null ) || ( !object.ReferenceEquals( CommonTable, column.Table ) ) )
                        return false;
                }

                return true;
            }
        }
        #endregion


        /// <summary>
        /// Erstellt die Spalte für die Sortierung, auch die Helfertabelle + Relation, falls sie noch nicht vorhanden sind. Berücksichtigt den automatischen Table => DataSet ZEiger
        /// ACHTUNG - nur erstellen, wenn der ParentCursor an die BindeTable gebunden ist!
        /// </summary>
        private void CreateSortInfrastructure()
        {
            DataTable BindeTable = TableToSort;

            if( BindeTable == null )
                throw new System.NullReferenceException( "TableSorting ist nicht vollständig initialisiert! SortColumns fehlen" );

            #region Helfer Infrastruktur

            // A helper table or relation name that is already taken in the DataSet gets a numeric
            // suffix, so each sorter has its own helper table and relation.
            string HelperTableName = TableSortingWithHelperTable.SortTableHelperName;
            for( int n = 1; BindeTable.DataSet.Tables.Contains( HelperTableName ); n++ )
                HelperTableName = TableSortingWithHelperTable.SortTableHelperName + n;
            string HelperRelationName = SortHelperRelationName;
            for( int n = 1; BindeTable.DataSet.Relations.Contains( HelperRelationName ); n++ )
                HelperRelationName = SortHelperRelationName + n;

            {
                this._SortHelperTable = BindeTable.DataSet.Tables.Add( HelperTableName );

                this.Col_ID = new DataColumn( SortTableHelper_ID, typeof( int ) );
                this.Col_SortRef = new DataColumn( SortTableHelper_SortRef, typeof( int ) );
                this._SortHelperTable.Columns.AddRange( new DataColumn[] { Col_ID, Col_SortRef } );

                this.Col_ID.AutoIncrement = true;

                this._SortHelperTable.PrimaryKey = new DataColumn[] { Col_ID };
           
                // The relation is added without constraints, so helper rows need not match a
                // parent row.
                this._SortHelperRelation = BindeTable.ParentRelations.Add( HelperRelationName, Col_SortRef, IxvoTia.OfficeKit.Plugin.DbManager.EnsurePrimaryKey( BindeTable, /*forceCreate*/ false )[0], /*createConstraints*/ false );
            }
            #endregion

            #region Sortier-Spalte

            this._SortResultColumn = BindeTable.Columns[SortResultColumnName];
            if (this._SortResultColumn == null)
                this._SortResultColumn = BindeTable.Columns.Add(SortResultColumnName, typeof(int));

            // Rows that have no helper row get int.MaxValue and sort after all ranked rows. For
            // example, helper IDs 0,1,2 for three rows and int.MaxValue for a fourth row added
            // later.
            this._SortResultColumn.Expression = string.Format( "IIF(parent({0}).ID IS NULL, {1}, parent({0}).ID)", this._SortHelperRelation.RelationName, int.MaxValue );
            #endregion
        }

        /// <summary>
        /// Entfernt die Relation und löscht die Spalte @from, wenn die Infrastructure nicht vorhanden ist oder valide ist. Nach ggf. (erneutem) Rebinden von BindingSourceToSort muss die Liste dann neu sortiert werden!
        /// ggf. Daten persistieren und Bindings entlösen.
        /// </summary>
        public void RemoveSortInfrastructure()
        {
           
            DataTable BindeTable = TableToSort;

            // Without a bound table, the owning table is taken from the relation, the result
            // column or the first sort column, in that order.
            if( BindeTable == null )
            {
                if( this._SortHelperRelation != null )
                    BindeTable = this._SortHelperRelation.ChildTable;
                else if( this._SortResultColumn != null && this._SortResultColumn.Table != null )
                    BindeTable = this._SortResultColumn.Table;
                else if( ( this._SortColumns != null ) && ( this._SortColumns.Length != 0 ) )
                    BindeTable = this._SortColumns[0].Table;
            }

            if( BindeTable != null )
            {
                if( ( this._SortResultColumn != null ) && ( object.ReferenceEquals( this._SortResultColumn.Table, BindeTable ) ) )
                    BindeTable.Columns.Remove( this._SortResultColumn );

                if( ( this._SortHelperRelation != null ) &&
                    ( BindeTable.DataSet != null ) && ( object.ReferenceEquals( this._SortHelperRelation.DataSet, BindeTable.DataSet ) ) )
                    BindeTable.DataSet.Relations.Remove( this._SortHelperRelation );
            }


            
            // Alles Neu ermitteln, es bleibt nichts übrig
            this._SortColumns = null;
            this._BindingSourceToSort = null;
            this._SortHelperRelation = null;
            this._SortResultColumn = null;
            this._TableToSort = null;
            this.Col_ID = null;
            this.Col_SortRef = null;
            this.SortString = null;

            // The helper table may already be detached from its DataSet, for example after a page
            // switch, and is removed only while it still belongs to one.
            if ( this._SortHelperTable != null && this._SortHelperTable.DataSet != null ) //Im fall eines Seitenswitches wird die Tabelle auf NULL gesetzt Absturzfehler1
                this._SortHelperTable.DataSet.Tables.Remove( this._SortHelperTable );


            this._SortHelperTable = null;
        }


        public event EventHandler Resorted;

        /// <summary>
        /// Sortiert alle Kindzeilen nach den SortColumns, fuegt beim ersten Mal alle noetigen Spalten hinzu. 
        /// </summary>
        public void CalculateSorting()
        {
            CalculateSorting( this.SortString );
        }

        protected string SortString
        {
            get;
            private set;
        }

        /// <summary>
        /// Sortiert alle Kindzeilen nach den SortColumns, fuegt beim ersten Mal alle noetigen Spalten hinzu. Wenn die Argumente ungültig sind, wird überhaupt nichts am Binding verändert.
        /// </summary>
        public void CalculateSorting( string SortString )
        {
            this.SortString = SortString;

            if( SortResultColumn != null )
            {
                DataTable SortHelper = this._SortHelperTable;
                DataTable BindeTable = TableToSort;

                // Constraints are off while the helper is cleared and refilled, and are restored
                // in finally even if sorting throws.
                bool EnforceConstraints = BindeTable.DataSet.EnforceConstraints;
                BindeTable.DataSet.EnforceConstraints = false;
                try
                {
                    SortHelper.Rows.Clear();

                    SortHelper.BeginLoadData();
                    try
                    {
                        // scan sortierte Reihenfolge von SortHelper ein
                        DataRow[] RowsToSort = new DataRow[this._BindingSourceToSort.Count];
                        int i = 0;
                        foreach( DataRowView view in this._BindingSourceToSort )
                            RowsToSort[i++] = view.Row;

                        this.OnBeforeSort();

                        Array.Sort( RowsToSort, this.SortMethod );
                        DataColumn PrimaryKeyColumn = OfficeKit.Plugin.DbManager.EnsurePrimaryKey( BindeTable, /*forceCreate*/ false )[0];

                        foreach( DataRow SortedRow in RowsToSort )
                        {
                            DataRow SortHelperTableRow = SortHelper.NewRow();
                            // Links a helper row to its data row through the primary key; the
                            // auto-increment ID is the rank.
                            SortHelperTableRow[Col_SortRef] = SortedRow[PrimaryKeyColumn];
                            SortHelper.Rows.Add( SortHelperTableRow );
                        }
                    }
                    finally
                    {
                        SortHelper.EndLoadData();
                    }
                    SortHelper.AcceptChanges();
                }
                finally
                {
                    BindeTable.DataSet.EnforceConstraints = EnforceConstraints;
                }

                // Apply the sort only after the helper is filled and accepted, so the expression
                // column already reads the new IDs.
                this._BindingSourceToSort.Sort = this.CreateSortValue4BindingSource( SortString );
            }

            // Raised even when no sorting happened because the setup was invalid.
            if( this.Resorted != null )
                this.Resorted( this, EventArgs.Empty );
        }

        protected virtual void OnBeforeSort()
        {
        }

        protected virtual string CreateSortValue4BindingSource( string SortDirection )
        {
            // The parameter is ignored; the stored SortString supplies the direction, such as
            // "_Sorting DESC" (without brackets: Mono's BindingSource does not strip them).
            return string.Format( "{0} {1}", this._SortResultColumn.ColumnName, this.SortString );
        }



        /// <summary>
        /// Diese Methode führt die Sortierung auf Ebene des managed Clients aus. Implementierung siehe vom Aufruf abgeleitete Klasse. @left und @right EXISTIEREN AUF JEDEN FALL PHYSIKALISCH
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>System.Int32.</returns>
        protected virtual int SortMethod( DataRow left, DataRow right )
        {
            // The default orders by the first primary key column; both rows need a primary key.
            return Comparer<object>.Default.Compare( left[left.Table.PrimaryKey[0]], right[right.Table.PrimaryKey[0]] );
        }

        protected bool UsesSortColumns = true;
    }
}
