/*
 * Imports persons with their price-group extras and communication data, building on the shared
 * import framework. The worker supplies the framework with person-specific parts: a group handler,
 * a mapping validator, a per-row copy job, and a row validator. The row validator and the copy job
 * share state. While mapped values are checked, the validator records whether a search field and a
 * valid price group were seen. SetValidateStandardValues then reads and sets the same flag when it
 * fills default values, links the detail rows to the person row and hands over to the base class.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxvoTia.Wo5.Datenpflege.ArtikelImport
{
    internal sealed class PersonImportWorker : IxvoTia.GUITools.ImportFramework.ImportWorkerForms
    {
        public PersonImportWorker(PersonImportSession Session)
            : base(Session)
        { }
        /// <summary>
        /// Hides the base Session with the typed PersonImportSession; the cast holds because the
        /// constructor accepts only that type.
        /// </summary>
        internal new PersonImportSession Session { get { return (PersonImportSession)base.Session; } }
        protected override ImportWorker.GroupHandler GetGroupHandler()
        {
            // The group handler gets the session's fill data set and the groups chosen in the
            // session.
            return new PersonGroupHandler(this.Session.FillDataSet, this.Session.SelectedGroupIDs);
        }
        protected override ImportWorker.MappingInfosValid GetMappingListValidator()
        {
            return PersonMappingInfosValid.Create(this);
        }
        protected override bool SetValidateStandardValues(ImportWorker.RowCopyJob RCJ)
        {
            // Both casts hold because CreateRowCopyJob and GetRowImportValidator create exactly
            // these types for this worker.
            var Job = (PersonRowCopyJob)RCJ;
            var Validator = (PersonRowImportValid)Job.ImportValidator;
            // The person row sits at index 0, and the detail rows below are attached to it as
            // children.
            DataRow MainRow = Job.NewTargetRows[0];
            for (int i = 0; i < RCJ.TargetTables.Length; i++)
            {
                DataTable Table = Job.TargetTables[i];
                DataRow Row = Job.NewTargetRows[i];
                switch (Table.TableName)
                {
                    // Person rows always get the job's touch date, the importing user and the
                    // person type taken from the session's extra type column of the imported row.
                    case "TPerson":
                        Row[Job.TouchDateColumn] = Job.TouchDate;
                        Row[Job.BenutzerIDColumn] = RCJ.BenutzerID;
                        Row[Job.PersonTypColumn] = (int)RCJ.ImportedRow[this.Session.TypeColumn];
                        Table.Rows.Add(Row);
                        break;
                    case "TPersonFremdZusaetze":
                        // A row for the extras table is created when the mapping supplied none,
                        // because the price group and rating are always written.
                        if (Row == null)
                            Row = Table.NewRow();
                        // If no mapped value passed the 1 to 5 check, the session's default price
                        // group is written and the flag is set, so the validator's
                        // IsCollectionValid no longer fails on it.
                        if (Validator.PreisgruppeChecked == false)
                        {
                            Row[Job.PreisgruppeColumn] = this.Session.Preisgruppe;
                            Validator.PreisgruppeChecked = true;
                        }
                        // The rating is fixed at 1 for every imported person.
                        Row[Job.BewertungColumn] = 1;
                        Table.Rows.Add(Row);
                        // The row is linked to the person only after it is added, so it sits in
                        // its table as a child of MainRow.
                        Row.SetParentRow(MainRow);
                        break;
                    case "TPersonKommunikationsDaten":
                        // Communication data is optional: without a mapped row, nothing is added
                        // for this table.
                        if (Row != null)
                        {
                            Table.Rows.Add(Row);
                            Row.SetParentRow(MainRow);
                        }
                        break;
                }
            }
            // Runs after the rows are added and linked, so the base validation sees the complete
            // set of rows.
            return base.SetValidateStandardValues(RCJ);
        }
        protected override ImportWorker.RowImportValid GetRowImportValidator(ImportWorker.RowCopyJob RCJ)
        {
            return new PersonRowImportValid((PersonRowCopyJob)RCJ);
        }
        protected override ImportWorker.RowCopyJob CreateRowCopyJob()
        {
            return new PersonRowCopyJob();
        }
        protected override bool HandleSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync)
        {
            // Sync handling is left fully to the base class; this override and the next pass their
            // arguments through unchanged.
            return base.HandleSync(Db, RCJ, ListForSimpleSync);
        }
        protected override bool HandleAmbigousSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, object[]> ListForMultiSync)
        {
            return base.HandleAmbigousSync(Db, RCJ, ListForMultiSync);
        }

        /// <summary>
        /// Passes the base handler the person group-assignment table, its PersonID column, and the
        /// group choice table with its key and Bezeichnung columns.
        /// </summary>
        private sealed class PersonGroupHandler : StdALLEGroupHandler
        {
            public PersonGroupHandler(FastSerializableDataSet FillDataSet, int[] SelectedGroupIDs)
                : base(FillDataSet, SelectedGroupIDs, "TPersonGruppenZuordnung", "PersonID", "PersonGruppe_FixedChoiceID", "TPersonGruppe_FixedChoice", "Bezeichnung")
            { }
        }

        private sealed class PersonMappingInfosValid : ImportWorker.MappingInfosValid
        {
            public static PersonMappingInfosValid Create(PersonImportWorker Owner)
            {
                // Asks the mapping for its target tables with the session's fill data set, but
                // does not use the result; the validator gets empty target and source column
                // arrays.
                Owner.Session.Mapping.GetMappingTargetTables(Owner.Session.FillDataSet);
                DataColumn[] Target = new DataColumn[0];
                DataColumn[] Source = new DataColumn[0];
                return new PersonMappingInfosValid(Target, Source);
            }
            private PersonMappingInfosValid(DataColumn[] Target, DataColumn[] Source)
                : base(Target, Source)
            { }
            public override bool IsCollectionValid { get { return base.IsCollectionValid; } }
            public override bool IsItemValid(ImportWorker.MappingListItem Item)
            {
                return base.IsItemValid(Item);
            }
        }

        /// <summary>
        /// Records, while items are checked, whether a search field is filled and whether a valid
        /// price group came in; a row counts as valid only when both hold.
        /// </summary>
        private sealed class PersonRowImportValid : ImportWorker.RowImportValid
        {
            private PersonRowCopyJob RowCopyJob;
            /// <summary>
            /// Collects the search-field mappings whose value was blank after trimming, for
            /// reporting when no search field is filled.
            /// </summary>
            private List<ImportWorker.MappingJob> InvalidMappings = new List<ImportWorker.MappingJob>();
            public PersonRowImportValid(PersonRowCopyJob RCJ)
            {
                this.RowCopyJob = RCJ;
                this.AvailableForSearch = false;
                this.PreisgruppeChecked = false;
            }
            public override ImportWorker.MappingJob[] GetInvalidMappings()
            {
                // A blank Nachname alone is reported only when Firma and KundenNr are blank too;
                // for example, Nachname "  " with Firma "Meyer" sets AvailableForSearch, so the
                // base list is returned.
                if (this.AvailableForSearch == false)
                    return this.InvalidMappings.ToArray();
                return base.GetInvalidMappings();
            }
            public override bool IsCollectionValid
            {
                get { return base.IsCollectionValid && this.PreisgruppeChecked && this.AvailableForSearch; }
            }
            public override bool IsItemValid(ImportWorker.MappingJob Item)
            {
                // Column lookups go through the copy job's lazily found columns, so these
                // comparisons match the job's target table columns.
                if (Item.TargetColumn.Equals(this.RowCopyJob.NachnameColumn) || Item.TargetColumn.Equals(this.RowCopyJob.FirmaColumn) || Item.TargetColumn.Equals(this.RowCopyJob.KundenNrColumn))
                {
                    if (string.IsNullOrEmpty(Item.ValueString.Trim()) == false)
                        this.AvailableForSearch = true;
                    else
                        this.InvalidMappings.Add(Item);
                }
                else if (Item.TargetColumn.Equals(this.RowCopyJob.PreisgruppeColumn))
                {
                    int Preisgruppe;
                    // Accepts whole numbers 1 to 5: "3" stores 3 and sets the flag, while "0", "6"
                    // or "abc" clear the value to null and leave the flag unchanged.
                    if (int.TryParse(Item.ValueString, out Preisgruppe) && Preisgruppe > 0 && Preisgruppe <= 5)
                    {
                        Item.Value = Preisgruppe;
                        this.PreisgruppeChecked = true;
                    }
                    else
                        Item.Value = null;
                }
                // The base check runs for every item, after any value rewritten above.
                return base.IsItemValid(Item);
            }
            /// <summary>
            /// Set either here from a mapped value or by the worker when it writes the session
            /// default.
            /// </summary>
            public bool PreisgruppeChecked { get; set; }
            public bool AvailableForSearch { get; set; }
        }

        /// <summary>
        /// Finds the target columns on first use and caches them; index 0 of TargetTables is the
        /// person table and index 1 the extras table, so the lookups depend on that order.
        /// </summary>
        public sealed class PersonRowCopyJob : ImportWorker.RowCopyJob
        {
            private DataColumn _TouchDateColumn;
            private DataColumn _PersonTypColumn;
            private DataColumn _PreisgruppeColumn;
            private DataColumn _BewertungColumn;
            private DataColumn _BenutzerIDColumn;
            public DataColumn TouchDateColumn
            {
                get
                {
                    if (this._TouchDateColumn == null)
                        this._TouchDateColumn = DataColumnParser.FindColumn("TouchDate", this.TargetTables[0]);
                    return this._TouchDateColumn;
                }
            }
            public DataColumn PersonTypColumn
            {
                get
                {
                    if (this._PersonTypColumn == null)
                        this._PersonTypColumn = DataColumnParser.FindColumn("PersonTyp", this.TargetTables[0]);
                    return this._PersonTypColumn;
                }
            }
            public DataColumn PreisgruppeColumn
            {
                get
                {
                    if (this._PreisgruppeColumn == null)
                        this._PreisgruppeColumn = DataColumnParser.FindColumn("PersonPreisGruppe", this.TargetTables[1]);
                    return this._PreisgruppeColumn;
                }
            }
            public DataColumn BewertungColumn
            {
                get
                {
                    if (this._BewertungColumn == null)
                        this._BewertungColumn = DataColumnParser.FindColumn("PersonBewertung", this.TargetTables[1]);
                    return this._BewertungColumn;
                }
            }
            public DataColumn BenutzerIDColumn
            {
                get
                {
                    if (this._BenutzerIDColumn == null)
                        this._BenutzerIDColumn = DataColumnParser.FindColumn("Benutzer", this.TargetTables[0]);
                    return this._BenutzerIDColumn;
                }
            }
            /// <summary>
            /// Die Suchfelder, von denen eine Importzeile mindestens eines füllen muss (PersonRowImportValid): Nachname
            /// und Firma der Person, die Kundennummer aus den Zusätzen; gesucht wie die übrigen Spalten.
            /// </summary>
            private object _NachnameColumn, _FirmaColumn, _KundenNrColumn;
            /// <summary>
            /// Typed as object and settable. A set value takes priority, and setting null makes the
            /// next read look the column up again.
            /// </summary>
            public object NachnameColumn { get { return this._NachnameColumn ?? (this._NachnameColumn = DataColumnParser.FindColumn("NachName", this.TargetTables[0])); } set { this._NachnameColumn = value; } }
            public object FirmaColumn { get { return this._FirmaColumn ?? (this._FirmaColumn = DataColumnParser.FindColumn("Firma", this.TargetTables[0])); } set { this._FirmaColumn = value; } }
            public object KundenNrColumn { get { return this._KundenNrColumn ?? (this._KundenNrColumn = DataColumnParser.FindColumn("Nummer", this.TargetTables[1])); } set { this._KundenNrColumn = value; } }
            public PersonRowCopyJob()
            { }
        }
    }
}
