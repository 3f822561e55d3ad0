/*
 * Copies imported article data into TVorgangDetail rows. For each row an ArtikelRowCopyJob finds
 * and caches the target columns by name, and an ArtikelRowImportValid sees every mapped value,
 * turns text into decimals or lookup IDs and notes which fields arrived. SetValidateStandardValues
 * reads those notes, so item validation for a row has to run before it; it then picks the detail
 * type, fills MWSt and Einheit from the session where needed and adds the row to its table.
 * Grouping is not supported and the mapping validator is built from empty column lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Vorgang.ArtikelImport
{
    internal sealed class ArtikelImportWorker : ImportWorkerForms
    {
        internal ArtikelImportSession Session { get { return (ArtikelImportSession)base.Session; } }
        /// <summary>
        /// Detail types that count as article lines; when the import supplies a type, only rows of
        /// these types receive the session's MWSt and Einheit defaults.
        /// </summary>
        private static TVorgangDetailTyp_FixedChoice.ID[] ArtikelTypen = { TVorgangDetailTyp_FixedChoice.ID.DefaultTyp };

        public ArtikelImportWorker(ArtikelImportSession Session)
            : base(Session)
        {
            NeedsSyncFields = false;
        }

        protected override ImportWorker.GroupHandler GetGroupHandler()
        {
            return ImportWorker.GroupHandler.GroupsNotSupported();
        }

        protected override ImportWorker.MappingInfosValid GetMappingListValidator()
        {
            return ArtikelMappingInfosValid.Create(this);
        }

        protected override bool SetValidateStandardValues(RowCopyJob RCJ)
        {
            var RCJ2 = (ArtikelRowCopyJob)RCJ;
            var NR = RCJ2.NewTargetRows[0];
            // Every target table is visited, but only the one named TVorgangDetail is completed
            // and gets its new row added.
            for (int Index = 0; Index < RCJ.TargetTables.Length; Index++)
            {
                var CurrTable = RCJ2.TargetTables[Index];
                var CurrNR = RCJ2.NewTargetRows[Index];

                if (CurrTable.TableName == "TVorgangDetail")
                {
                    var Validator = (ArtikelRowImportValid)RCJ2.ImportValidator;
                    // A row that brings an Einheit, Anzahl or MWSt value counts as an article line
                    // and gets defaults.
                    bool forceDefault = Validator.EinheitChecked || Validator.AnzahlChecked || Validator.MWStChecked || Validator.MWStChecked;

                    // Without a usable imported type the type is derived: a row with Anzahl 3
                    // becomes DefaultTyp, a row carrying only text columns becomes Infozeile. With
                    // an imported type the flags above are discarded and only membership in
                    // ArtikelTypen decides, so an imported Infozeile with an Anzahl gets no
                    // defaults.
                    if (!Validator.ArtikelTypChecked)
                        CurrNR[RCJ2.ArtikelTypColumn] = forceDefault ? (int)TVorgangDetailTyp_FixedChoice.ID.DefaultTyp : (int)TVorgangDetailTyp_FixedChoice.ID.Infozeile;
                    else
                        forceDefault = Array.Exists(ArtikelTypen, a => a == (TVorgangDetailTyp_FixedChoice.ID)CurrNR[RCJ2.ArtikelTypColumn]);

                    // The session rate fills MWSt only when the row did not bring its own value.
                    if (!Validator.MWStChecked && forceDefault)
                        CurrNR[RCJ2.MWStColumn] = Session.MWSt;

                    // Einheit is defaulted only when the session has one; a null session unit
                    // leaves the column untouched.
                    if (!Validator.EinheitChecked && Session.Einheit != null && forceDefault)
                        CurrNR[RCJ2.EinheitColumn] = Session.Einheit;

                    // The completed row is added to its table here, before the base class checks
                    // standard values.
                    CurrTable.Rows.Add(CurrNR);
                }
            }

            return base.SetValidateStandardValues(RCJ2);
        }

        protected override ImportWorker.RowImportValid GetRowImportValidator(RowCopyJob RCJ)
        {
            // A new validator per call starts with all flags false, so the flags read later
            // reflect only the values mapped through this instance.
            return new ArtikelRowImportValid((ArtikelRowCopyJob)RCJ);
        }

        protected override RowCopyJob CreateRowCopyJob()
        {
            return new ArtikelRowCopyJob();
        }

        protected override bool HandleSync(IDbAccessHelpers Db, RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync)
        {
            return base.HandleSync(Db, RCJ, ListForSimpleSync);
        }

        protected override bool HandleAmbigousSync(IDbAccessHelpers Db, RowCopyJob RCJ, Dictionary<DataRow, object[]> ListForMultiSync)
        {
            return base.HandleAmbigousSync(Db, RCJ, ListForMultiSync);
        }

        private sealed class ArtikelMappingInfosValid : ImportWorker.MappingInfosValid
        {
            public static ArtikelMappingInfosValid Create(ArtikelImportWorker Owner)
            {
                // The returned target tables are discarded; the validator is then built with empty
                // target and source column arrays.
                Owner.Session.Mapping.GetMappingTargetTables(Owner.Session.FillDataSet);
                var TargetColumns = new DataColumn[0];
                var SourceColumns = new DataColumn[0];

                return new ArtikelMappingInfosValid(TargetColumns, SourceColumns);
            }

            private ArtikelMappingInfosValid(DataColumn[] Target, DataColumn[] Source)
                : base(Target, Source) { }

            public override bool IsCollectionValid
            {
                get
                {
                    return base.IsCollectionValid;
                }
            }

            public override bool IsItemValid(ImportWorker.MappingListItem Item)
            {
                return base.IsItemValid(Item);
            }

        }

        /// <summary>
        /// Per-row validator that converts mapped values by target column and records in the
        /// Checked flags which fields received a usable value.
        /// </summary>
        private sealed class ArtikelRowImportValid : ImportWorker.RowImportValid
        {
            private ArtikelRowCopyJob RowCopyJob;
            /// <summary>
            /// Each flag starts false and is only ever set to true within this class, so once set
            /// it stays set for this validator.
            /// </summary>
            public bool BerechnungsGruppeChecked { get; set; }
            public bool MWStChecked { get; set; }
            public bool EinheitChecked { get; set; }
            public bool ArtikelTypChecked { get; set; }
            public bool AnzahlChecked { get; set; }
            public bool PreisChecked { get; set; }
            public bool AbzugChecked { get; set; }
            /// <summary>
            /// Lookup tables and their Bezeichnung columns, cached until a different data set is
            /// passed in.
            /// </summary>
            private DataColumn DC_GruppeBezeichnung;
            private DataTable T_BerechnungsGruppe;
            private DataColumn DC_TypBezeichnung;
            private DataTable T_ArtikelTyp;

            public ArtikelRowImportValid(ArtikelRowCopyJob RCJ)
            {
                RowCopyJob = RCJ;
            }

            public override bool IsCollectionValid
            {
                get
                {
                    return base.IsCollectionValid;
                }
            }
            /// <summary>
            /// Picks a branch by comparing the item's target column with the columns resolved by
            /// the row job, adjusts the value, and always hands the item on to the base check,
            /// which receives the converted value.
            /// </summary>
            public override bool IsItemValid(ImportWorker.MappingJob Item)
            {
                if (Item.TargetColumn.Equals(RowCopyJob.BerechnungsGruppeColumn))
                {
                    // A name that matches a row yields its int key and sets the flag; any other
                    // text falls back to the Brutto enum value, which is not an int, so the flag
                    // stays false.
                    Item.Value = GetBerechnungsGruppe(Item.ValueString, (FastSerializableDataSet)RowCopyJob.TargetTables[0].DataSet);
                    if (Item.Value is int)
                        BerechnungsGruppeChecked = true;
                }
                else if (Item.TargetColumn.Equals(RowCopyJob.MWStColumn))
                {
                    // Any non-null value marks MWSt as supplied, even text that none of the
                    // parsers accept, which then stays a string. Text is tried as a plain decimal
                    // in the current culture, then in percent format, then by stripping to a
                    // number, using the settings from SettingsManager.GetSettings(false); "19" is
                    // already accepted by the first parser.
                    if (Item.Value != null && !(Item.Value is DBNull))
                    {
                        MWStChecked = true;
                        if (Item.Value is string)
                        {
                            decimal val;
                            if (decimal.TryParse(Item.ValueString, out val))
                                Item.Value = val;
                            else if (FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.Percent, SettingsManager.GetSettings(false), out val))
                                Item.Value = val;
                            else if (FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.StripToFloat, SettingsManager.GetSettings(false), out val))
                                Item.Value = val;
                        }
                    }
                }
                else if (Item.TargetColumn.Equals(RowCopyJob.AbzugColumn))
                {
                    // Abzug follows the same rules and parser order as MWSt, including the percent
                    // format.
                    if (Item.Value != null && !(Item.Value is DBNull))
                    {
                        AbzugChecked = true;
                        if (Item.Value is string)
                        {
                            decimal val;
                            if (decimal.TryParse(Item.ValueString, out val))
                                Item.Value = val;
                            else if (FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.Percent, SettingsManager.GetSettings(false), out val))
                                Item.Value = val;
                            else if (FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.StripToFloat, SettingsManager.GetSettings(false), out val))
                                Item.Value = val;
                        }
                    }
                }
                else if (Item.TargetColumn.Equals(RowCopyJob.EinheitColumn))
                {
                    // Einheit is only flagged; its value is passed on unchanged.
                    if (Item.Value != null && !(Item.Value is DBNull))
                    {
                        EinheitChecked = true;
                    }
                }
                else if (Item.TargetColumn.Equals(RowCopyJob.ArtikelTypColumn))
                {
                    // An unknown type name turns the value into null and leaves the flag false, so
                    // the worker derives the type instead.
                    Item.Value = GetArtikelTyp(Item.ValueString, (FastSerializableDataSet)RowCopyJob.TargetTables[0].DataSet);
                    if (Item.Value is int)
                        ArtikelTypChecked = true;
                }
                else if (Item.TargetColumn.Equals(RowCopyJob.AnzahlColumn))
                {
                    // Anzahl is only flagged; its value is passed on unchanged.
                    if (Item.Value != null && !(Item.Value is System.DBNull))
                    {
                        AnzahlChecked = true;
                    }
                }
                else if (Item.TargetColumn.Equals(RowCopyJob.PreisColumn) || Item.TargetColumn.Equals(RowCopyJob.NettoColumn) ||
                    Item.TargetColumn.Equals(RowCopyJob.BruttoColumn))
                {
                    // Preis, Netto and Brutto share one flag; their text is tried as a plain
                    // decimal, then in float format, then stripped to a number.
                    if (Item.Value != null && !(Item.Value is DBNull))
                    {
                        PreisChecked = true;
                        if (Item.Value is string)
                        {
                            decimal val;
                            if (decimal.TryParse(Item.ValueString, out val))
                                Item.Value = val;
                            else if (FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.Float, SettingsManager.GetSettings(false), out val))
                                Item.Value = val;
                            else if (FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.StripToFloat, SettingsManager.GetSettings(false), out val))
                                Item.Value = val;
                        }
                    }
                }
                return base.IsItemValid(Item);
            }

            /// <summary>
            /// Maps a Bezeichnung to the key of the matching row in TBerechnungsGruppe_FixedChoice,
            /// falling back to the Brutto group when the trimmed text is empty or matches nothing.
            /// </summary>
            private object GetBerechnungsGruppe(string valString, FastSerializableDataSet Set)
            {
                // Re-resolves the lookup table and column whenever the row job's data set differs
                // from the cached one.
                if (T_BerechnungsGruppe == null || T_BerechnungsGruppe.DataSet != Set)
                {
                    T_BerechnungsGruppe = ((DataSet)Set).Tables["TBerechnungsGruppe_FixedChoice"];
                    DC_GruppeBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_BerechnungsGruppe);
                }

                valString = valString.Trim();
                if (!string.IsNullOrEmpty(valString))
                {
                    var GruppeBezeichnung = valString;
                    // Overlong text is cut to the column's MaxLength and right-trimmed so it can
                    // match a stored name; with MaxLength 10, "Brutto Gruppe A" becomes "Brutto
                    // Gru".
                    if (GruppeBezeichnung.Length > DC_GruppeBezeichnung.MaxLength)
                        GruppeBezeichnung = GruppeBezeichnung.Substring(0, DC_GruppeBezeichnung.MaxLength).TrimEnd();
                    // Single quotes are doubled so the text stays one literal in the DataTable
                    // filter expression.
                    DataRow[] DR = T_BerechnungsGruppe.Select(string.Format("[{0}]='{1}'", DC_GruppeBezeichnung, GruppeBezeichnung.Replace("'", "''")));
                    if (DR.Length > 0)
                        return (int)DR[0][DbManager.EnsurePrimaryKey(T_BerechnungsGruppe, false)[0]];
                }
                return TBerechnungsGruppe_FixedChoice.ID.Brutto;
            }

            /// <summary>
            /// Same lookup as GetBerechnungsGruppe against TVorgangDetailTyp_FixedChoice, except
            /// that it returns null when the text is empty or no row matches.
            /// </summary>
            private object GetArtikelTyp(string valString, FastSerializableDataSet Set)
            {
                if (T_ArtikelTyp == null || T_ArtikelTyp.DataSet != Set)
                {
                    T_ArtikelTyp = ((DataSet)Set).Tables["TVorgangDetailTyp_FixedChoice"];
                    DC_TypBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_ArtikelTyp);
                }

                valString = valString.Trim();
                if (!string.IsNullOrEmpty(valString))
                {
                    var TypBezeichnung = valString;
                    if (TypBezeichnung.Length > DC_TypBezeichnung.MaxLength)
                        TypBezeichnung = TypBezeichnung.Substring(0, DC_TypBezeichnung.MaxLength).TrimEnd();
                    DataRow[] DR = T_ArtikelTyp.Select(string.Format("[{0}]='{1}'", DC_TypBezeichnung, TypBezeichnung.Replace("'", "''")));
                    if (DR.Length > 0)
                        return (int)DR[0][DbManager.EnsurePrimaryKey(T_ArtikelTyp, false)[0]];
                }
                return null;
            }
        }

        /// <summary>
        /// Row job that finds each target column by name in the first target table on first access
        /// and keeps it; the cache is never cleared, so TargetTables has to be set before the first
        /// access.
        /// </summary>
        public sealed class ArtikelRowCopyJob : RowCopyJob
        {
            private DataColumn _MWStColumn;
            public DataColumn MWStColumn { get { return _MWStColumn ?? (_MWStColumn = DataColumnParser.FindColumn("MWSt", TargetTables[0])); } }
            private DataColumn _ArtikelTypColumn;
            public DataColumn ArtikelTypColumn { get { return _ArtikelTypColumn ?? (_ArtikelTypColumn = DataColumnParser.FindColumn("Typ", TargetTables[0])); } }
            private DataColumn _AnzahlColumn;
            public DataColumn AnzahlColumn { get { return _AnzahlColumn ?? (_AnzahlColumn = DataColumnParser.FindColumn("Anzahl", TargetTables[0])); } }
            private DataColumn _BerechnungsGruppeColumn;
            public DataColumn BerechnungsGruppeColumn { get { return _BerechnungsGruppeColumn ?? (_BerechnungsGruppeColumn = DataColumnParser.FindColumn("Gruppe", TargetTables[0])); } }
            private DataColumn _EinheitColumn;
            public DataColumn EinheitColumn { get { return _EinheitColumn ?? (_EinheitColumn = DataColumnParser.FindColumn("Einheit", TargetTables[0])); } }
            private DataColumn _PreisColumn;
            public DataColumn PreisColumn { get { return _PreisColumn ?? (_PreisColumn = DataColumnParser.FindColumn("Preis", TargetTables[0])); } }
            private DataColumn _NettoColumn;
            public DataColumn NettoColumn { get { return _NettoColumn ?? (_NettoColumn = DataColumnParser.FindColumn("Netto", TargetTables[0])); } }
            private DataColumn _BruttoColumn;
            public DataColumn BruttoColumn { get { return _BruttoColumn ?? (_BruttoColumn = DataColumnParser.FindColumn("Brutto", TargetTables[0])); } }
            private DataColumn _AbzugColumn;
            public DataColumn AbzugColumn { get { return _AbzugColumn ?? (_AbzugColumn = DataColumnParser.FindColumn("Abzug", TargetTables[0])); } }
        }
    }
}
