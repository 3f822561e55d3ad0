#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace IxvoTia.OfficeKit.GUIBase.BaseForms {
	public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IxvoTia.OfficeKit.Memento.IMementoOwner {
        #region Initialization of the Singleton

        /// <summary>
        /// Loads the desired DataSet
        /// </summary>
        /// <param name="DataSetKey">The key of the DataSet wanted by the child</param>
        /// <param name="RowsToGetInNewSet">If Masters are provided take those Rows</param>
        /// <param name="UseArraySorting">If TRUE the new set will be ordered the same like RowsToGetInNewSet</param>
        /// <returns>The loaded DataSet, or null if no rows were given</returns>
        /// Assumption: At least RowsToGetInNewSet[0].Table points to the typed to load table
        protected SimmoTech.Utils.Data.FastSerializableDataSet Get_SpecialDS(string DataSetKey, System.Data.DataRow[] RowsToGetInNewSet, bool UseArraySorting) {
            // An empty array returns null without opening a session; a null array throws here.
            // Only element 0 decides the table, so all rows must come from the same typed table.
            if (RowsToGetInNewSet.Length > 0) {
                Dictionary<int, int> order; //Key is PK and Value is order. Set if sorting should be applied afterwards.
                string DataSetURL; string FilterConfigName;
                
                GetDataSetAccessStrings(DataSetKey, out DataSetURL, out FilterConfigName);

                if (DbSession4DataSetURL == null) DbSession4DataSetURL = new Dictionary<string, IxvoTia.OfficeKit.Plugin.DbManager.ISession>();
                // One session per DataSetURL is opened lazily and then reused for later calls;
                // they are only released in Dispose.
                if (!DbSession4DataSetURL.TryGetValue(DataSetURL, out var session)) {
                    session = IxvoTia.OfficeKit.Plugin.DbManager.CreateSession((IxvoTia.OfficeKit.Plugin.DbManager)ObjectBag.DataBaseManager, DataSetURL, IxvoTia.OfficeKit.Data.Conditions.Sorting.SORT.Empty);
                    DbSession4DataSetURL[DataSetURL] = session;
                }

                //Create LITERALS for Values to be taken as the FK_VALUE for the axis parameter
                IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>[] Literals = new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>[RowsToGetInNewSet.Length];
                {
                    var Table = RowsToGetInNewSet[0].Table;
                    // Only the first primary key column is used, so the key must be a single int
                    // column; the cast throws for any other type.
                    var pkcolumn = IxvoTia.OfficeKit.Plugin.DbManager.EnsurePrimaryKey(Table)[0];
                    if (UseArraySorting) {
                        // Maps each key to its position in the input, e.g. keys 17, 4, 9 give
                        // 17→0, 4→1, 9→2. A duplicate key keeps its last position.
                        order = new Dictionary<int, int>();
                        for (int i = 0; i < RowsToGetInNewSet.Length; i++) {
                            int pk = (int)RowsToGetInNewSet[i][pkcolumn];
                            Literals[i] = new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>(pk);
                            order[pk] = i;
                        }
                    } else {
                        order = null;
                        for (int i = 0; i < RowsToGetInNewSet.Length; i++) {
                            Literals[i] = new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>((int)RowsToGetInNewSet[i][pkcolumn]);
                        }
                    }
                }

                //Search on PK, which is the FK_VALUE it represents the axis in a group in DataSetKey
                IxvoTia.OfficeKit.Data.Conditions.Compare.IN<int> cond = new IxvoTia.OfficeKit.Data.Conditions.Compare.IN<int>(
                    new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(((IxvoTia.OfficeKit.DataBase.DataTableTyping.AnyTable)(Activator.CreateInstance(IxvoTia.OfficeKit.DataBase.DataTableTyping.AnyTable.CreateTypedTable(RowsToGetInNewSet[0].Table.Namespace)))).FullyQualifiedPrimaryKey),
                    new IxvoTia.OfficeKit.Data.Conditions.SqlConditionObjectArray<int>(Literals)
                );
                // The query returns rows in database order, not in input order; the sorting step
                // below restores the input order.
                var DS = session.GetDataSet(cond);

                if (UseArraySorting) {
                    //Set sorting with OrderByWrapper within ArraySortingHelper
                    SortingHelper ArraySortingHelper = new SortingHelper(order);
                    IxvoTia.Wo5.GUITools.OKBindingSource bs = new IxvoTia.Wo5.GUITools.OKBindingSource(DS.Tables[0], null);
                    ArraySortingHelper.BindingSourceToSort = bs;
                    ArraySortingHelper.CalculateSorting();
                }
                return DS;
            }
            else {
                return null;
            }
        }

		#endregion

		#region Handles Filtering

		/// <summary>
		/// CAN be overriden by descendands
		/// </summary>
        /// <param name="Manager">Zusätzliche Infos ÜBER das QueryObject</param>
        /// <param name="FilterInfo">Das QueryObject</param>
        /// <returns>ob es erlaubt sein soll Filter Kontextmenü aufzumachen</returns>
		protected virtual bool filteredDataSetManager_IsFilterContextMenuVisibleQuery(IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager Manager, IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.DataTableFilterInfo FilterInfo)
        {
            return true;
		}

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // Bindings are released first, while the sessions they rely on are still open.
                foreach (string DataSetURL in DataSetKey2BindingSourceToDataGridMappings.Keys) {
                    UnbindForReninitialization(DataSetURL);
                }
                if (components != null) {
					components.Dispose();
				}

                // A failure while releasing the refresh services is swallowed so that the
                // remaining cleanup still runs.
                try {
                    this.DisposeLoaderHelperRefreshServices();
                }
                catch {
                }
                if (this.DataInitSync != null) {
                    this.DataInitSync.Close();this.DataInitSync = null;
                }
                if (this.Wo5MasterDetailFiltered_Created != null) {
                    this.Wo5MasterDetailFiltered_Created.Close();this.Wo5MasterDetailFiltered_Created = null;
                }
            }
            // Sessions are released whether or not disposing is true. A failure on one session is
            // traced and the loop moves on to the next. The dictionary is set to null, so a second
            // Dispose does not dispose the sessions again.
            if (DbSession4DataSetURL != null) {
                foreach (var session in DbSession4DataSetURL.Values) {
                    try {
                        session.Dispose();
                    }
                    catch (Exception Exp) {
                        System.Diagnostics.Trace.WriteLine("ERROR: Failed to Dispose DbSession from " + nameof(DbSession4DataSetURL));
                        System.Diagnostics.Trace.WriteLine(Exp.Message);
                        System.Diagnostics.Trace.WriteLine(Exp.StackTrace);
                    }
                }
                DbSession4DataSetURL = null;
            }
            // The base class is disposed last, after this class has released its own sessions.
            base.Dispose(disposing);
        }

		#endregion
    }
}
