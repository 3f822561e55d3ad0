/*
 * Adapts the generic forms import worker to article data by supplying the article group handler,
 * the row-copy job and a row validator. While items are validated, the validator turns the text
 * mapped to the MWSt and Einheit columns into keys of their fixed-choice tables, adding missing
 * entries where it can. It also records whether each lookup gave a key. SetValidateStandardValues
 * reads those flags and uses the session's MWSt and Einheit for the ones left open. It then adds
 * each new row to its table and links child rows to the new article row. The row-copy job looks up
 * its target columns by name on first use and caches them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using SimmoTech.Utils.Data;
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.Wo5.Datenpflege.DATANORMImport
{
    internal sealed class ArtikelDATANORMWorker : ImportWorkerForms
    {
        public ArtikelDATANORMWorker(ArtikelDATANORMSession Session) : base(Session) { }
        internal new ArtikelDATANORMSession Session { get { return (ArtikelDATANORMSession)base.Session; } }
        /// <summary>
        /// Groups are read from the session's fill data set and limited to the group IDs selected
        /// there.
        /// </summary>
        protected override ImportWorker.GroupHandler GetGroupHandler()
        {
            return new ArtikelGroupHandler(Session.FillDataSet, Session.SelectedGroupIDs);
        }
        protected override MappingInfosValid GetMappingListValidator()
        {
            return ArtikelMappingInfosValid.Create(this);
        }
        /// <summary>
        /// NewTargetRows runs parallel to TargetTables, and entry 0 is the article row that the
        /// child rows get as parent. A null entry means no row for that table, and the loop moves
        /// on; unknown table names are skipped too.
        /// </summary>
        protected override bool SetValidateStandardValues(ImportWorker.RowCopyJob RCJ)
        {
            ArtikelRowCopyJob ARCJ = (ArtikelRowCopyJob)RCJ;
            DataRow TargetRow = ARCJ.NewTargetRows[0];
            for (int j = 0; j < RCJ.TargetTables.Length; j++)
            {
                DataTable TargetTable = ARCJ.TargetTables[j];
                DataRow NewTargetRow = ARCJ.NewTargetRows[j];

                object obj;
                switch (TargetTable.TableName)
                {
                    case "TArtikel":
                        NewTargetRow[ARCJ.TouchDateColumn] = ARCJ.TouchDate;
                        NewTargetRow[ARCJ.ArtikelTypColumn] = 1;
                        obj = NewTargetRow[ARCJ.NachkommaStellenColumn];
                        // Decimal places come from the session only when the mapping left the cell
                        // empty.
                        if (obj == null || obj is DBNull)
                            NewTargetRow[ARCJ.NachkommaStellenColumn] = Session.Nachkommastellen;
                        ArtikelRowImportValid ExtTargetRow = (ArtikelRowImportValid)ARCJ.ImportValidator;
                        // Each flag is true only when the validator resolved the mapped text to a
                        // key; otherwise the session's choice is written.
                        if (!ExtTargetRow.MWStChecked)
                            NewTargetRow["MWSt_FixedChoiceID"] = Session.MWSt;
                        if (!ExtTargetRow.EinheitChecked)
                            NewTargetRow["Einheit_FixedChoiceID"] = Session.Einheit;
                        TargetTable.Rows.Add(NewTargetRow);
                        break;
                    case "TArtikelZusaetze":
                        if (NewTargetRow == null)
                            continue;
                        TargetTable.Rows.Add(NewTargetRow);
                        // SetParentRow copies the article row's key into the child's foreign key,
                        // so the child follows that row.
                        NewTargetRow.SetParentRow(TargetRow);
                        obj = NewTargetRow["Gewicht"];
                        // A weight from the source is kept and only an empty cell gets 0; continue
                        // here has the same effect as break.
                        if (obj != null && !(obj is DBNull))
                            continue;
                        NewTargetRow["Gewicht"] = 0;                        
                        break;
                    case "TArtikelEinkauf":
                        if (NewTargetRow == null)
                            continue;
                        TargetTable.Rows.Add(NewTargetRow);
                        NewTargetRow.SetParentRow(TargetRow);
                        break;
                    case "TArtikelPreisVK":
                        if (NewTargetRow == null)
                            continue;
                        // The price group comes from the table's position: the price table at
                        // index 3 gets group 1 and the one at index 4 gets group 2.
                        int ag = j - 2;
                        TargetTable.Rows.Add(NewTargetRow);
                        // The group key is set before the parent lookup below, since that relation
                        // finds the price-group row through this key.
                        NewTargetRow["_ArtikelPreisgruppe_FixedChoiceID"] = ag;
                        NewTargetRow.SetParentRow(TargetRow);                        
                        obj = NewTargetRow["_vprc_Prozentualer Aufschlag"];
                        // An empty markup is filled with the Prozent value of the matching
                        // price-group row.
                        if (obj == null || obj is DBNull)
                            NewTargetRow["_vprc_Prozentualer Aufschlag"] = NewTargetRow.GetParentRow("TArtikelPreisVK_TArtikelPreisgruppe_FixedChoice")["Prozent"];
                        break;
                    default:
                        continue;
                }
            }
            return base.SetValidateStandardValues(RCJ);
        }
        protected override RowImportValid GetRowImportValidator(RowCopyJob RCJ)
        {
            return new ArtikelRowImportValid((ArtikelRowCopyJob)RCJ);
        }
        protected override RowCopyJob CreateRowCopyJob()
        {
            return new ArtikelRowCopyJob();
        }

        /// <summary>
        /// Passes the names of the article group assignment table, its key columns, and the group
        /// fixed-choice table with its display column to the shared group handling.
        /// </summary>
        private sealed class ArtikelGroupHandler : StdALLEGroupHandler
        {
            public ArtikelGroupHandler(FastSerializableDataSet FillDataSet, int[] SelectedGroupIDs) :
                base(FillDataSet, SelectedGroupIDs, "TArtikelGruppenZuordnung", "ArtikelID", "ArtikelGruppe_FixedChoiceID", "TArtikelGruppe_FixedChoice", "Bezeichnung") { }
        }

        private sealed class ArtikelMappingInfosValid : ImportWorker.MappingInfosValid
        {
            public static ArtikelMappingInfosValid Create(ArtikelDATANORMWorker Owner)
            {
                Owner.Session.Mapping.GetMappingTargetTables(Owner.Session.FillDataSet);
                DataColumn[] Target = new DataColumn[0];
                DataColumn[] Source = new DataColumn[0];

                return new ArtikelMappingInfosValid(Target, Source);
            }

            private ArtikelMappingInfosValid(DataColumn[] Target, DataColumn[] Source) : 
                base(Target, Source) { }
            public override bool IsCollectionValid
            {
                get
                {
                    return base.IsCollectionValid;
                }
            }
            public override bool IsItemValid(MappingListItem Item)
            {
                return base.IsItemValid(Item);
            }
        }

        /// <summary>
        /// Belongs to one row-copy job. The fixed-choice tables and their columns are cached and
        /// fetched again only when a different data set comes in.
        /// </summary>
        private sealed class ArtikelRowImportValid : RowImportValid
        {
            private ArtikelRowCopyJob RowCopyJob;
            private DataColumn DC_MWStBezeichnung;
            private DataColumn DC_MWStWert;
            private DataTable T_MWStFC;

            private DataColumn DC_EinheitBezeichnung;
            private DataTable T_EinheitFC;

            public ArtikelRowImportValid(ArtikelRowCopyJob RCJ)
            {
                this.RowCopyJob = RCJ;
            }
            /// <summary>
            /// Only ever set to true here; both stay false when a lookup gives no key, which makes
            /// SetValidateStandardValues use the session defaults.
            /// </summary>
            public bool MWStChecked { get; set; }
            public bool EinheitChecked { get; set; }
            public override bool IsCollectionValid
            {
                get
                {
                    return base.IsCollectionValid;
                }
            }
            /// <summary>
            /// Replaces the mapped text of the MWSt or Einheit item with a fixed-choice key or null
            /// before the base check; other items go straight to the base class.
            /// </summary>
            public override bool IsItemValid(MappingJob Item)
            {
                if (Item.TargetColumn.Equals(RowCopyJob.MWStColumn))
                {
                    Item.Value = GetMWSt(Item.ValueString, (FastSerializableDataSet)RowCopyJob.TargetTables[0].DataSet);
                    if (Item.Value is int)
                        MWStChecked = true;
                }
                else
                {
                    if (Item.TargetColumn.Equals(RowCopyJob.EinheitColumn))
                    {
                        Item.Value = GetEinheit(Item.ValueString, (FastSerializableDataSet)RowCopyJob.TargetTables[0].DataSet);
                        if (Item.Value is int)
                            EinheitChecked = true;
                    }
                }
                return base.IsItemValid(Item);
            }

            /// <summary>
            /// Resolves a VAT text to a key of TArtikelMWSt_FixedChoice. Numeric input is looked up
            /// by Wert and added when missing, while other text only matches an existing
            /// Bezeichnung. Whitespace-only input, or empty input with UseEmptyMWSt, falls back to
            /// the row with key 1 if it exists.
            /// </summary>
            private object GetMWSt(string valString, FastSerializableDataSet Set)
            {
                bool originalStringFilled = !string.IsNullOrEmpty(valString);

                valString = valString.Trim();
                double? localDoubleValue;
                localDoubleValue = null;
                // With a percent sign the number is read as a percentage, so "19 %" gives 0.19.
                // Without it the value is taken as is, trying the current culture first and then
                // the invariant one: in a German culture "0,19" and "0.19" both give 0.19, while
                // "19" stays 19.
                if (valString.Contains("%"))
                {                    
                    double val;
                    if (double.TryParse(valString.Replace("%", "").Trim(), out val))
                        localDoubleValue = val / 100.0;
                }
                else
                {
                    double val;
                    if (double.TryParse(valString.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out val)
                        || double.TryParse(valString.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                        localDoubleValue = val;
                }

                if (T_MWStFC == null || T_MWStFC.DataSet != Set)
                {
                    T_MWStFC = Set.Tables["TArtikelMWSt_FixedChoice"];

                    DC_MWStBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_MWStFC);
                    DC_MWStWert = DataColumnParser.FindColumn("Wert", T_MWStFC);
                }

                if (localDoubleValue != null)
                {
                    // The number is formatted with the invariant culture because DataTable
                    // expressions expect a point as decimal separator.
                    string Filter = string.Format("[{0}]={1}", DC_MWStWert.ColumnName, ((double)localDoubleValue).ToString(CultureInfo.InvariantCulture.NumberFormat));
                    DataRow[] Rows = T_MWStFC.Select(Filter);
                    if (Rows.Length == 0)
                    {
                        // A missing rate becomes a new row labeled as a percentage, e.g. 0.19
                        // becomes 19% because 0.##% scales by 100 and drops trailing zeros; its
                        // key is read after Rows.Add.
                        DataRow newRow = T_MWStFC.NewRow();
                        T_MWStFC.Rows.Add(newRow);

                        newRow[DC_MWStWert.ColumnName] = (double)localDoubleValue;
                        newRow["Geloescht"] = false;
                        newRow[DC_MWStBezeichnung.ColumnName] = ((double)localDoubleValue).ToString("0.##%");
                        return (int)newRow[DbManager.EnsurePrimaryKey(T_MWStFC)[0]];
                    }
                    return (int)Rows[0][DbManager.EnsurePrimaryKey(T_MWStFC)[0]];
                }
                else
                {
                    if (!string.IsNullOrEmpty(valString))
                    {
                        // Text longer than the column allows is cut to its MaxLength with trailing
                        // blanks removed, so it can match a stored label; single quotes are
                        // doubled for the filter literal.
                        string trimmedString = valString.Length > DC_MWStBezeichnung.MaxLength ? valString.Substring(0, DC_MWStBezeichnung.MaxLength).TrimEnd() : valString;

                        string QuotedBezeichnung = string.Format("[{0}]='{1}'", DC_MWStBezeichnung.ColumnName, trimmedString.Replace("'", "''"));
                        DataRow[] SelectedRows = T_MWStFC.Select(QuotedBezeichnung);
                        if (SelectedRows.Length > 0)
                            return (int)(SelectedRows[0][DbManager.EnsurePrimaryKey(T_MWStFC)[0]]);
                        return null;
                    }
                    else
                    {
                        // originalStringFilled was taken before trimming, so a filled original
                        // reaching this branch means the input held only whitespace.
                        if (originalStringFilled || (valString != null && RowCopyJob.UseEmptyMWSt))
                        {
                            DbManager.EnsurePrimaryKey(T_MWStFC);
                            if (T_MWStFC.Rows.Find(1) != null)
                                return 1;
                        }
                        return null;
                    }
                }
            }

            /// <summary>
            /// Resolves a unit text to a key of TArtikelEinheit_FixedChoice. Unlike MWSt, any
            /// unknown non-empty text is added as a new unit, so a null result only comes from
            /// blank input.
            /// </summary>
            private object GetEinheit(string valString, FastSerializableDataSet Set)
            {
                bool originalStringFilled = !string.IsNullOrEmpty(valString);

                if (T_EinheitFC == null || T_EinheitFC.DataSet != Set)
                {
                    T_EinheitFC = Set.Tables["TArtikelEinheit_FixedChoice"];
                    DC_EinheitBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_EinheitFC);
                }

                valString = valString.Trim();
                if (!string.IsNullOrEmpty(valString))
                {
                    string trimmedString = valString.Length > DC_EinheitBezeichnung.MaxLength ? valString.Substring(0, DC_EinheitBezeichnung.MaxLength).TrimEnd() : valString;

                    string QuotedBezeichnung = string.Format("[{0}]='{1}'", DC_EinheitBezeichnung, trimmedString.Replace("'", "''"));
                    DataRow[] SelectedRows = T_EinheitFC.Select(QuotedBezeichnung);
                    if (SelectedRows.Length > 0)
                        return (int)SelectedRows[0][DbManager.EnsurePrimaryKey(T_EinheitFC)[0]];
                    else
                    {
                        DataRow newRow = T_EinheitFC.NewRow();
                        T_EinheitFC.Rows.Add(newRow);

                        newRow[DC_EinheitBezeichnung] = trimmedString;
                        newRow["Geloescht"] = false;
                        return (int)newRow[DbManager.EnsurePrimaryKey(T_EinheitFC)[0]];
                    }
                }
                else
                {
                    if (originalStringFilled || (valString != null && RowCopyJob.UseEmptyEinheit))
                    {
                        DbManager.EnsurePrimaryKey(T_EinheitFC);
                        if (T_EinheitFC.Rows.Find(1) != null)
                            return 1;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// The column properties look up their column in the first target table on first access and
        /// keep it for later calls.
        /// </summary>
        public sealed class ArtikelRowCopyJob : RowCopyJob
        {
            private DataColumn _TouchDateColumn;
            private DataColumn _ArtikelTypColumn;
            private DataColumn _NachkommaStellenColumn;
            private DataColumn _MWStColumn;
            private DataColumn _EinheitColumn;

            public DataColumn TouchDateColumn { get { if (_TouchDateColumn == null) _TouchDateColumn = DataColumnParser.FindColumn("TouchDate", base.TargetTables[0]); return _TouchDateColumn; } }
            public DataColumn ArtikelTypColumn { get { if (_ArtikelTypColumn == null) _ArtikelTypColumn = DataColumnParser.FindColumn("ArtikelTyp", base.TargetTables[0]); return _ArtikelTypColumn; } }
            public DataColumn NachkommaStellenColumn { get { if (_NachkommaStellenColumn == null) _NachkommaStellenColumn = DataColumnParser.FindColumn("Nachkommastellen", base.TargetTables[0]); return _NachkommaStellenColumn; } }
            public DataColumn MWStColumn { get { if (_MWStColumn == null) _MWStColumn = DataColumnParser.FindColumn("MWSt", base.TargetTables[0]); return _MWStColumn; } }
            public DataColumn EinheitColumn { get { if (_EinheitColumn == null) _EinheitColumn = DataColumnParser.FindColumn("Einheit", base.TargetTables[0]); return _EinheitColumn; } }

            /// <summary>
            /// These let the validator use the fixed-choice row with key 1 for an empty Einheit or
            /// MWSt value.
            /// </summary>
            public bool UseEmptyEinheit { get; set; }
            public bool UseEmptyMWSt { get; set; }
        }

        protected override bool HandleSync(IDbAccessHelpers Db, RowCopyJob RCJ,
            Dictionary<DataRow, object> ListForSimpleSync)
        {            
            return base.HandleSync(Db, RCJ, ListForSimpleSync);
        }

        protected override bool HandleAmbigousSync(IDbAccessHelpers Db, RowCopyJob RCJ,
            Dictionary<DataRow, object[]> ListForMultiSync)
        {                                   
            return base.HandleAmbigousSync(Db, RCJ, ListForMultiSync);

        }
    }
}
