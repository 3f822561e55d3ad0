/*
 * Drives the row-by-row bank statement import. CreateRowCopyJob supplies a job that finds the six
 * target columns by name. GetRowImportValidator wraps each job in a validator that records which
 * columns received values and converts date and amount text before the base check.
 * SetValidateStandardValues adds the new TBankauszug row to its table before the base validation.
 * Grouping is not supported, sync fields are switched off, and the mapping list validator gets no
 * target or source columns.
 */
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;

namespace IxvoTia.Wo5.Buchhaltung.BankauszugImport {
	internal sealed class BankauszugImportWorker : ImportWorkerForms {

		private static TVorgangDetailTyp_FixedChoice.ID[] ArtikelTypen = new TVorgangDetailTyp_FixedChoice.ID[] {
			TVorgangDetailTyp_FixedChoice.ID.Artikel,
			TVorgangDetailTyp_FixedChoice.ID.Eigenleistung,
			TVorgangDetailTyp_FixedChoice.ID.Leer,
			TVorgangDetailTyp_FixedChoice.ID.Mourservice,
			TVorgangDetailTyp_FixedChoice.ID.Pfand,
			TVorgangDetailTyp_FixedChoice.ID.Schnitzelservice
		};

		public BankauszugImportWorker(BankauszugImportSession Session)
			: base(Session) {
			// Matches the mapping, which reports no existing rows to sync against.
			NeedsSyncFields = false;
		}

		internal new BankauszugImportSession Session {
			get { return (BankauszugImportSession)base.Session; }
		}

		protected override ImportWorker.GroupHandler GetGroupHandler() {
			return ImportWorker.GroupHandler.GroupsNotSupported(); ;
		}

		protected override ImportWorker.MappingInfosValid GetMappingListValidator() {
			return BankauszugMappingInfosValid.Create(this);
		}

		/// <summary>
		/// NewTargetRows[i] belongs to TargetTables[i]. The cast requires the job to come from
		/// CreateRowCopyJob below.
		/// </summary>
		protected override bool SetValidateStandardValues(ImportWorker.RowCopyJob RCJ) {
			BankauszugRowCopyJob RCJ_C = (BankauszugRowCopyJob)RCJ;
			DataRow impRow = RCJ_C.NewTargetRows[0];
			for (int i = 0; i < RCJ.TargetTables.Length; i++) {
				DataTable targetTable = RCJ_C.TargetTables[i];
				DataRow tRow = RCJ_C.NewTargetRows[i];

				// The table is matched by name, so new rows for any other target table are not
				// added here.
				if (targetTable.TableName == "TBankauszug") {
					targetTable.Rows.Add(tRow);
				}

			}
			return base.SetValidateStandardValues(RCJ);
		}

		protected override ImportWorker.RowImportValid GetRowImportValidator(ImportWorker.RowCopyJob RCJ) {
			return new BankauszugRowImportValid((BankauszugRowCopyJob)RCJ);
		}







		private sealed class BankauszugMappingInfosValid : ImportWorker.MappingInfosValid {

			/// <summary>
			/// Loads the mapping's target tables from the session's fill data set, then passes
			/// empty target and source column lists to the base validator.
			/// </summary>
			public static BankauszugMappingInfosValid Create(BankauszugImportWorker Owner) {
				var bmap = Owner.Session.Mapping;
				bmap.GetMappingTargetTables(Owner.Session.FillDataSet);
				var Target = new DataColumn[] {  };
				var Source = new DataColumn[] {  };
				return new BankauszugMappingInfosValid(Target, Source);
			}

			private BankauszugMappingInfosValid(DataColumn[] Target, DataColumn[] Source)
				: base(Target, Source) {
			}

			public override bool IsCollectionValid {
				get {
					return base.IsCollectionValid;
				}
			}

			public override bool IsItemValid(ImportWorker.MappingListItem Item) {
				return base.IsItemValid(Item);
			}
		}

		/// <summary>
		/// Per-row validator. It flags which of the six bank statement columns received a value
		/// that is neither null nor DBNull. The flags belong to this instance, so they cover only
		/// the jobs of the one row copy job it was created for.
		/// </summary>
		private sealed class BankauszugRowImportValid : ImportWorker.RowImportValid {

			private BankauszugRowCopyJob RowCopyJob;

			public BankauszugRowImportValid(BankauszugRowCopyJob RCJ) {
				this.RowCopyJob = RCJ;
			}

			public override bool IsCollectionValid {
				get {
					return base.IsCollectionValid;
				}
			}

			/// <summary>
			/// Target columns are compared with the columns the row copy job found in its first
			/// target table. A job for any other column goes straight to the base check.
			/// </summary>
			public override bool IsItemValid(ImportWorker.MappingJob Item) {
				if (Item.TargetColumn.Equals(RowCopyJob.DatumColumn)) {
					if (Item.Value != null && !(Item.Value is System.DBNull)) {
						DatumChecked = true;
						DateTime dt;
						// Only string values are parsed, with the current culture's date formats.
						// On success the text is replaced by the DateTime. Otherwise the text is
						// left for the base check, and a value that is already a DateTime is kept
						// unchanged.
						if (Item.Value is string && DateTime.TryParse(Item.ValueString, out dt)) {
							Item.Value = dt;
						}
					}
				} else
					if (Item.TargetColumn.Equals(RowCopyJob.VerwendungszweckColumn)) {
						if (Item.Value != null && !(Item.Value is System.DBNull)) {
							VerwendungszweckChecked = true;
						}
					} else
						if (Item.TargetColumn.Equals(RowCopyJob.Empfaenger1Column)) {
							if (Item.Value != null && !(Item.Value is System.DBNull)) {
								Empfaenger1Checked = true;
							}
						} else
							if (Item.TargetColumn.Equals(RowCopyJob.Empfaenger2Column)) {
								if (Item.Value != null && !(Item.Value is System.DBNull)) {
									Empfaenger2Checked = true;
								}
							} else
				if (Item.TargetColumn.Equals(RowCopyJob.BetragColumn)) {
					if (Item.Value != null && !(Item.Value is System.DBNull)) {
						BetragChecked = true;
						decimal bet;
						// Currency text is parsed with the settings from
						// SettingsManager.GetSettings(). On success the string is replaced by the
						// decimal, otherwise the string stays as it is.
						if (Item.Value is string && FloatFormatHelpers.TryParse(Item.ValueString, FormatTyp.Currency, SettingsManager.GetSettings(), out bet)) {
							Item.Value = bet;
						}
					}
				} else
					if (Item.TargetColumn.Equals(RowCopyJob.WaehrungColumn)) {
						if (Item.Value != null && !(Item.Value is System.DBNull)) {
							WaehrungChecked = true;
						}
					}

				// Every job, flagged or not, still passes through the base validation, whose
				// result is returned.
				return base.IsItemValid(Item);
			}

			/// <summary>
			/// IsItemValid only ever sets these flags to true and never clears them.
			/// </summary>
			public bool DatumChecked { get; set; }

			public bool VerwendungszweckChecked { get; set; }

			public bool Empfaenger1Checked { get; set; }

			public bool Empfaenger2Checked { get; set; }

			public bool BetragChecked { get; set; }

			public bool WaehrungChecked { get; set; }
		}

		/// <summary>
		/// Row copy job that looks up each target column by name in the first target table on first
		/// access and caches it. A lookup that returns null is not cached, so the search repeats on
		/// the next access.
		/// </summary>
		public sealed class BankauszugRowCopyJob : ImportWorker.RowCopyJob {

			private DataColumn _DatumColumn;
			private DataColumn _VerwendungszweckColumn;
			private DataColumn _Empfaenger1Column;
			private DataColumn _Empfaenger2Column;
			private DataColumn _BetragColumn;
			private DataColumn _WaehrungColumn;

			public DataColumn DatumColumn {
				get {
					if (_DatumColumn == null) {
						_DatumColumn = DataColumnParser.FindColumn("Datum", base.TargetTables[0]);
					}
					return _DatumColumn;
				}
			}

			public DataColumn VerwendungszweckColumn {
				get {
					if (_VerwendungszweckColumn == null) {
						_VerwendungszweckColumn = DataColumnParser.FindColumn("Verwendungszweck", base.TargetTables[0]);
					}
					return _VerwendungszweckColumn;
				}
			}

			public DataColumn Empfaenger1Column {
				get {
					if (_Empfaenger1Column == null) {
						// These names must match the columns created by
						// TargetAccess_OffenePostenAbgleich, including the umlauts in Empfänger
						// and Währung.
						_Empfaenger1Column = DataColumnParser.FindColumn("Empfänger 1", base.TargetTables[0]);
					}
					return _Empfaenger1Column;
				}
			}

			public DataColumn Empfaenger2Column {
				get {
					if (_Empfaenger2Column == null) {
						_Empfaenger2Column = DataColumnParser.FindColumn("Empfänger 2", base.TargetTables[0]);
					}
					return _Empfaenger2Column;
				}
			}

			public DataColumn BetragColumn {
				get {
					if (_BetragColumn == null) {
						_BetragColumn = DataColumnParser.FindColumn("Betrag", base.TargetTables[0]);
					}
					return _BetragColumn;
				}
			}

			public DataColumn WaehrungColumn {
				get {
					if (_WaehrungColumn == null) {
						_WaehrungColumn = DataColumnParser.FindColumn("Währung", base.TargetTables[0]);
					}
					return _WaehrungColumn;
				}
			}

		}

		protected override bool HandleSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync) {
			return base.HandleSync(Db, RCJ, ListForSimpleSync);
		}

		protected override bool HandleAmbigousSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, object[]> ListForMultiSync) {
			return base.HandleAmbigousSync(Db, RCJ, ListForMultiSync);
		}

		/// <summary>
		/// Supplies the job type that SetValidateStandardValues and GetRowImportValidator cast to.
		/// Any other job type would make those casts throw InvalidCastException.
		/// </summary>
		protected override ImportWorker.RowCopyJob CreateRowCopyJob() {
			return new BankauszugRowCopyJob();
		}
	}
}
