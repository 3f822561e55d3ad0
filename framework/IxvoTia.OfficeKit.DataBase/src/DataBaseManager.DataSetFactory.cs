using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using SimmoTech.Utils.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IxvoTia.OfficeKit.DataBase
{
    partial class DataBaseManager
    {
        /// <summary>
        /// Repräsentiert eine InstanzTemplate zur GetDataSet-Aufruf. (Eine DataSetFactory entsteht pro Connection bzw. Plugin)
        /// </summary>
        [Serializable]
        protected sealed partial class DataSetFactory : DataSetFactoryBase, IMementoOwner
        {
            /// <summary>
            /// Erzeugt eine DataSetFactory mit bestimmter Connection.
            /// </summary>
            /// <param name="Db">Connection</param>
            public DataSetFactory(IDbAccessHelpers Db)
            {
                this.Db = Db;
            }

            internal IDbAccessHelpers Db;

            /// <summary>
            /// Lädt eine Datenbank zusammen mit allen nötigen Attributen.
            /// </summary>
            /// <param name="MainTableCondition">Zusätzlicher Condition für den MainTable. Null wenn kein zusätlicher Condition gefordertist.</param>
            /// <param name="Sorting">Sortierung der Zeilen des MainTables. Durch die Sortierung ergibt sich Reihenfolge des entstehenden DataTables im DataSet. null erzeugt ein unsortiertes resultat, was jedoch aus Performancegründen zu unterlassen ist.</param>
            /// <param name="allChoices">true hat zur folge dass auch die Tabellen hierarchisch unter einer ChoiceTable mit gelesen werden.</param>
            /// <returns>Das geladene DataSet.</returns>
            public override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> MainTableCondition, SORT Sorting, bool allChoices)
            {
                // Builds a new helper tree for this call and destroys it half a second later on a
                // background task, so work still using it can finish first.
                IRefreshTableHelper first = null;
                try
                {
                    return GetDataSet(ref first, MainTableCondition, Sorting, allChoices);
                }
                finally
                {
                    if (first != null)
                    {
                        // The delay is not awaited; GetDataSet returns before Destroy runs, and
                        // any exception from Destroy stays on the task.
                        Task.Delay(500).ContinueWith(task =>
                        {
                            first.Destroy();
                        });
                    }
                }
            }

            /// <summary>
            /// Lädt eine Datenbank zusammen mit allen nötigen Attributen.
            /// </summary>
            /// <param name="first">DataSetFactory.TableHelper -ähnliches Konstrukt enthält die Information der zu ladenden Daten.</param>
            /// <param name="Condition">Zusätzlicher Condition für den MainTable. Null wenn kein zusätlicher Condition gefordertist.</param>
            /// <param name="Sorting">Sortierung der Zeilen des MainTables. Durch die Sortierung ergibt sich Reihenfolge des entstehenden DataTables im DataSet. null erzeugt ein unsortiertes resultat, was jedoch aus Performancegründen zu unterlassen ist.</param>
            /// <param name="allChoices">true hat zur folge dass auch die Tabellen hierarchisch unter einer ChoiceTable mit gelesen werden.</param>
            /// <returns>Das geladene DataSet.</returns>
            public FastSerializableDataSet GetDataSet(ref IRefreshTableHelper first, SqlConditionObject<bool> Condition, SORT Sorting, bool allChoices)
            {
                // Locks Db to keep building the tree and filling from the shared connection to one
                // caller at a time.
                lock (Db)
                {
                    FastSerializableDataSet result = new FastSerializableDataSet();
                    if (first == null)
                    {
                        first = (IRefreshTableHelper)BuildFillTree(Db, result, allChoices, Tables);
                    }
                    else
                    {
                        // An existing tree is reused: every helper gets an empty table in the new
                        // result and is marked not loaded, so Fill loads it again.
                        foreach (TableHelper hi in (IEnumerable)first)
                        {
                            SetEmptyTable(hi, result);
                            hi.isLoaded = false;
                        }
                    }
                    IDbAccessHelpers FillDb = ((TableHelper)first).Db;
                    // Registered before the using block. Disposing FillDb at the end of the block
                    // is expected to undo this registration.
                    FillDb.RegisterBackgroundJob();
                    using (FillDb)
                    {
                        FillDb.OpenRegisterTransaction();
                        try
                        {
                            Fill((TableHelper)first, Condition, Sorting);
                        }
                        finally
                        {
                            // Always closes the transaction, even when Fill throws; the argument
                            // true is fixed regardless of success.
                            FillDb.CloseUnregisterTransaction(true);
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Ermittelt die Ladeinformationen eines DataSets.
            /// </summary>
            /// <param name="Sorting">Sortierung der Zeilen des MainTables. Durch die Sortierung ergibt sich Reihenfolge des entstehenden DataTables im DataSet. null erzeugt ein unsortiertes resultat, was jedoch aus Performancegründen zu unterlassen ist.</param>
            /// <param name="allChoices">true hat zur folge dass auch die Tabellen hierarchisch unter einer ChoiceTable mit gelesen werden.</param>
            /// <param name="Mode">Art des Ladens.</param>
            /// <returns>Die Ladeinformationen des DataSets.</returns>
            public DbManager.DataSetInfos GetDataSetLoaderInfos(SORT Sorting, bool allChoices, DbManager.GetDataSetMode Mode)
            {
                // Same pattern as GetDataSet: a temporary tree that is destroyed after a delay.
                IRefreshTableHelper first = null;
                try
                {
                    return GetDataSetLoaderInfos(ref first, Sorting, allChoices, Mode);
                }
                finally
                {
                    if (first != null)
                    {
                        Task.Delay(500).ContinueWith(task =>
                        {
                            first.Destroy();
                        });
                    }
                }
            }
        }
    }
}
