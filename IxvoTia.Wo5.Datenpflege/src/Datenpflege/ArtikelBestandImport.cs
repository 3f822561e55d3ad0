/*
 * Imports stock quantities and storage locations for existing articles from a file into an article
 * table and its stock detail table. The session adds a hidden type column and creates the mapping,
 * which matches main rows by article number and reaches stock rows via a left join on the article
 * ID. For each row, the validator turns a location name into a key of the location table and
 * creates missing locations. The worker then adds and links the rows, asks the user to confirm new
 * locations, and in sync implements the balance and keep-location modes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.GUITools;
using IxvoTia.GUITools.ImportFramework;
using System.Data;
using System.IO;
using System.Text;
using SimmoTech.Utils.Data;

using System.Collections;
using System.Globalization;

namespace IxvoTia.Wo5.Datenpflege
{
	#region Import: Mapping

	#region Mapping

	internal class ArtikelBestandImportMapping : ImportMapping
	{
		public ArtikelBestandImportMapping(ArtikelBestandImportSession Owner, String Header)
			: base(Owner, Header)
		{
		}

		/// <summary>
		/// Cached target table descriptions, built on the first call and reused afterwards; the
		/// base method still runs on every call.
		/// </summary>
		TargetTableInfo[] TTInfo;
		
		protected override TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet)
		{
			base.GetMappingTargetTableInfos(FillDataSet);

			if (TTInfo == null)
			{

				// Key of the main table that the detail access joins against.
				FULLYQUALIFIEDFIELD<int> 
					MainTablePrimaryKeyField = new FULLYQUALIFIEDFIELD<int>("TArtikel.ArtikelID");
			
				DataTable 
					TArtikelBestand = FillDataSet.Tables["TArtikelBestand"];
				
				DataRelation 
					RelTArtikel_TArtikelBestand = FillDataSet.Relations["TArtikel_TArtikelBestand"];
				
				// Main rows are identified by the article number column; the two empty arrays add
				// no further identifying columns.
				TargetTableInfo.ColumnPropsDef 
					StdDef = new TargetTableInfo.StdColPropsDef(new String[]{"Artikelnummer"}, new String[0], new String[0]);

				// Index 0 is the main table and index 1 the stock detail table, reached through
				// the relation and a LEFT JOIN on ArtikelID, so articles without a stock row are
				// still matched; the row copy job reads its columns by these indexes.
				TTInfo = new TargetTableInfo[]
				{
					new TargetTableInfo(FillDataSet.Tables[0], StdDef),
					new TargetTableInfo(
						TArtikelBestand, "", 
						new TargetTableInfo.DirectDetailsAccess(
						RelTArtikel_TArtikelBestand, "LEFT JOIN",
						new DBTABLE("TArtikelBestand"), MainTablePrimaryKeyField,
						new FULLYQUALIFIEDFIELD<int>("TArtikelBestand.ArtikelID")))
						};
				
			}
			return TTInfo;
		}
	}

	#endregion

	#region Session

	/// <summary>
	/// Wie ein eingelesener Bestand wirkt: als neuer Bestand gesetzt (Inplace) oder mit dem aktuellen
	/// Bestand verrechnet (Balance).
	/// </summary>
	internal enum BestandValueMode
	{
		Inplace,
		/// <summary>
		/// In HandleSync the imported value is added to the stored quantity instead of replacing
		/// it.
		/// </summary>
		Balance
	}

	/// <summary>
	/// Was ein leerer Lagerort der Importdatei bewirkt: LeaveOut behält den bisherigen Lagerort,
	/// Exception übernimmt den leeren Lagerort (die Lagerinformation wird entfernt).
	/// </summary>
	internal enum BestandNullMode
	{
		Exception,
		LeaveOut
	}

	internal class ArtikelBestandImportSession : 
		ImportSession_GroupSupport
	{
		/// <summary>
		/// Name of the extra import column added in CreateExtraImportColumns.
		/// </summary>
		protected const String ColumnName_TypeColumn = "_Artikeltyp_FixedChoiceID";

		public DataColumn TypeColumn { get; set; }
		public BestandValueMode ValueMode { get; set; }

		public BestandNullMode EmptyMode { get; set; }

		public ArtikelBestandImportSession(TargetAccess TargetAccess)
			: base(TargetAccess)
		{
			TableName_GroupFixedChoice = "TArtikelGruppe_FixedChoice";
			ColumnName_GroupPrimaryKey = "ArtikelGruppe_FixedChoiceID";
		}
		/// <summary>
		/// Keeps the hidden type column out of the columns offered for mapping; TypeColumn must
		/// already be set by CreateExtraImportColumns, otherwise the Equals call has no object.
		/// </summary>
		protected override Boolean UseImportDataSetColumn4Mapping(DataColumn Column)
		{
			return base.UseImportDataSetColumn4Mapping(Column) &&
				TypeColumn.Equals(Column) == false;
		}

		protected override ImportMapping CreateMappingInfrastructure()
		{
			return new ArtikelBestandImportMapping(this, "OfficeFreund - IMPORTMAPPING ARTIKELBESTAND");
		}


		protected override void CreateExtraImportColumns()
		{
			base.CreateExtraImportColumns();
			DataTable MainTable = ImportDataSet.Tables[0];
			// Every imported row gets the value 1 in this column unless the file sets it.
			TypeColumn = new DataColumn(ColumnName_TypeColumn, typeof(Int32));
			TypeColumn.DefaultValue = 1;

			MainTable.Columns.Add(TypeColumn);
			
		}

		public new ArtikelBestandImportMapping Mapping
		{
			get
			{
				return (ArtikelBestandImportMapping)base.Mapping;
			}
		}
	}

	#endregion

	#region Worker

	
	internal class ArtikelBestandImportWorker : ImportWorkerForms
	{
		
		public ArtikelBestandImportWorker(ArtikelBestandImportSession Session)
			: base(Session)
		{
			// New rows are added and existing ones synchronized.
			Session.SynchronizationMode = ImportSyncType.AddAndSync;
			
		}

		/// <summary>
		/// Returns the Session greater than the onL featured in the base class.
		/// </summary>
		internal new ArtikelBestandImportSession Session
		{
			get
			{
				return (ArtikelBestandImportSession)base.Session;
			}
		}
		private sealed class ArtikelGroupHandler : StdALLEGroupHandler
		{
			public ArtikelGroupHandler(FastSerializableDataSet FillDataSet, Int32[] SelectedGroupIDs)
				: base(FillDataSet, SelectedGroupIDs, "TArtikelGruppenZuordnung", "ArtikelID", "ArtikelGruppe_FixedChoiceID", "TArtikelGruppe_FixedChoice", "Bezeichnung")
			{
				// Each import run gets a group name stamped with the current local time in the
				// current culture's format.
				this.Name_ImportGruppe = "Lager aktualisiert (" + DateTime.Now.ToString() + ")";
			}
		}

		protected override ImportWorker.GroupHandler GetGroupHandler()
		{
			// No groups are preselected.
			return new ArtikelGroupHandler(this.Session.FillDataSet, new Int32[0]);
		}

		/// <summary>
		/// Missing sync requirements show the same message as a missing mapping.
		/// </summary>
		protected override void HandleSyncRequirementsNotMet()
		{
			HandleNoMappingAvailable();
		}

		protected override void HandleNoMappingAvailable()
		{
			String
				MsgText = String.Format("Damit Artikelbestände aktualisiert werden können müßen bei der 'Felderzuordnung' mindestens die {0}'ImportFeld-er' für 'Artikelnummer' und 'Bestand' (aus Ihrer zu importierenden Datei) mit den entsprechenden{0}'ZielFeld-ern' (aus der {1} Datenbank) verknüpft werden.", Environment.NewLine, "office freund"),
				MsgTitle = "office freund",
				FullMsg = String.Format("{0}{1}{1}Bitte nehmen Sie jetzt die Verknüpfung vor.", MsgText, Environment.NewLine);

			MessageBox.Show(FullMsg, MsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		private sealed class ArtikelMappingInfosValid : ImportWorker.MappingInfosValid
		{
			public static ArtikelMappingInfosValid Create(ArtikelBestandImportWorker Owner)
			{
				// Makes the mapping build its target tables before validation; no columns are
				// passed as primary or unique keys.
				Owner.Session.Mapping.GetMappingTargetTables(Owner.Session.FillDataSet);
				DataColumn[]
					PK = new DataColumn[0],
					UQ = new DataColumn[0];

				

				return new ArtikelMappingInfosValid(PK, UQ);
			}

			private ArtikelMappingInfosValid(DataColumn[] Target, DataColumn[] Source)
				: base(Target, Source)
			{
			}

			public override Boolean IsCollectionValid
			{
				get
				{
					Boolean ReallyValid = base.IsCollectionValid;
					
					return ReallyValid;
				}
			}

			public override Boolean IsItemValid(ImportWorker.MappingListItem Item)
			{
				Boolean ReallyValid = base.IsItemValid(Item);
				
				return ReallyValid;
			}
		}

		protected override ImportWorker.MappingInfosValid GetMappingListValidator()
		{
			return ArtikelMappingInfosValid.Create(this);
		}

		private sealed class ArtikelBestandRowImportValid : ImportWorker.RowImportValid
		{
			/// <summary>
			/// Shared with the row copy job, whose location column and UseEmptyLager flag steer
			/// GetLager.
			/// </summary>
			ArtikelBestandRowCopyJob RowCopyJob;
			DataColumn DC_LagerBezeichnung;
			DataTable T_LagerFC;

			public ArtikelBestandRowImportValid(ArtikelBestandRowCopyJob RCJ)
			{
				this.RowCopyJob = RCJ;
			}


			public override Boolean IsCollectionValid
			{
				get
				{
					Boolean ReallyValid = base.IsCollectionValid;
					
					return ReallyValid;
				}
			}


			/// <summary>
			/// For the location target column, replaces the imported text with the key returned by
			/// GetLager. It records in LagerChecked whether that key is an Int32, which
			/// SetValidateStandardValues reads later for the same row.
			/// </summary>
			public override Boolean IsItemValid(ImportWorker.MappingJob Item)
			{
				if (Item.TargetColumn.Equals(RowCopyJob.LagerColumn))
				{
					Item.Value = GetLager(Item.ValueString, (FastSerializableDataSet)this.RowCopyJob.TargetTables[0].DataSet);

					this.LagerChecked =
						Item.Value is Int32;
				}

				Boolean ReallyValid = base.IsItemValid(Item);
				
				return ReallyValid;
			}

			/// <summary>
			/// Resolves a location name to a primary key of the location table, or returns null.
			/// The table and its description column are looked up again only when the target data
			/// set changes. Example: "  Halle 2 " is trimmed to "Halle 2", looked up, and created
			/// if absent. "   " trims to empty but was not empty, so it maps to key 1 if such a row
			/// exists. "" maps to key 1 only when UseEmptyLager is set, and null gives null.
			/// </summary>
			private Object GetLager(String valString, FastSerializableDataSet Set)
			{
				Boolean NotEmpty = !String.IsNullOrEmpty(valString);

				if (this.T_LagerFC == null || this.T_LagerFC.DataSet != Set)
				{
					this.T_LagerFC = Set.Tables["TLagerOrt_FixedChoice"];
					this.DC_LagerBezeichnung = DataColumnParser.FindColumn("Bezeichnung", this.T_LagerFC);
				}

				valString = valString != null ? valString.Trim() : null;

				if (!String.IsNullOrEmpty(valString))
				{
					// Cuts names longer than the column allows, e.g. with MaxLength 10 "Hauptlager
					// Nord" becomes "Hauptlager", so the lookup matches the stored, equally cut
					// text.
					String Ok = valString.Length > this.DC_LagerBezeichnung.MaxLength ?
						valString.Substring(0, this.DC_LagerBezeichnung.MaxLength).TrimEnd() :
						valString;

					// Single quotes are doubled for the filter expression, so "O'Brien" is
					// searched as 'O''Brien'.
					DataRow[] DRs = this.T_LagerFC.Select(String.Format("[{0}]='{1}'", this.DC_LagerBezeichnung, Ok.Replace("'", "''")));

					if (DRs.Length > 0)
					{
						return (Int32)DRs[0][DbManager.EnsurePrimaryKey(this.T_LagerFC, false)[0]];
					}
					else
					{
						// Unknown names become new rows in Added state; ValidateCompletedRowImport
						// later lists exactly these rows for confirmation.
						DataRow NewRow = this.T_LagerFC.NewRow();
						this.T_LagerFC.Rows.Add(NewRow);

						NewRow[this.DC_LagerBezeichnung] = Ok;
						NewRow["Geloescht"] = false;
						// Returns the key value held by the new row after it was added to the
						// table.
						return (Int32)NewRow[DbManager.EnsurePrimaryKey(this.T_LagerFC, false)[0]];
					}


				}
				else if (NotEmpty || (valString != null && this.RowCopyJob.UseEmptyLager))
				{
					// Makes sure the table has a primary key, so that Rows.Find can work.
					DbManager.EnsurePrimaryKey(this.T_LagerFC, false);

					return (this.T_LagerFC.Rows.Find(1) != null) ?
						(Object)1 :
						null;
				}
				else
				{
					return null;
				}
			}

			public Boolean LagerChecked
			{
				get;
				set;
			}
			
		}

		public sealed class ArtikelBestandRowCopyJob : ImportWorker.RowCopyJob
		{
			private DataColumn _TouchDateColumn;
			private DataColumn _ArtikelTypColumn;
			private DataColumn _BestandColumn;
			private DataColumn _LagerColumn;

			/// <summary>
			/// Column lookups are done once per job and cached; TouchDate and ArtikelTyp come from
			/// the main table, BestandFrei and LagerOrt from the stock table.
			/// </summary>
			public DataColumn TouchDateColumn
			{
				get
				{
					if (this._TouchDateColumn == null)
					{
						this._TouchDateColumn = DataColumnParser.FindColumn("TouchDate", this.TargetTables[0]);
					}
					return this._TouchDateColumn;
				}
			}

			public DataColumn ArtikelTypColumn
			{
				get
				{
					if (this._ArtikelTypColumn == null)
					{
						this._ArtikelTypColumn = DataColumnParser.FindColumn("ArtikelTyp", this.TargetTables[0]);
					}
					return this._ArtikelTypColumn;
				}
			}

			public DataColumn BestandColumn
			{
				get
				{
					if (this._BestandColumn == null)
					{
						this._BestandColumn = DataColumnParser.FindColumn("BestandFrei", this.TargetTables[1]);
					}
					return this._BestandColumn;
				}
			}

			public DataColumn LagerColumn
			{
				get
				{
					if (this._LagerColumn == null)
					{
						this._LagerColumn = DataColumnParser.FindColumn("LagerOrt", this.TargetTables[1]);
					}
					return this._LagerColumn;
				}
			}

			public System.Boolean UseEmptyBestand
			{
				get;
				set;
			}

			public System.Boolean UseEmptyLager
			{
				get;
				set;
			}
		}

		protected override ImportWorker.RowCopyJob CreateRowCopyJob()
		{
			return new ArtikelBestandRowCopyJob();
		}

		protected override ImportWorker.RowImportValid GetRowImportValidator(ImportWorker.RowCopyJob RCJ)
		{
			return new ArtikelBestandRowImportValid((ArtikelBestandRowCopyJob)RCJ);
		}

		/// <summary>
		/// Fills the standard values of the new rows and adds them to their tables, in the order of
		/// TargetTables.
		/// </summary>
		protected override Boolean SetValidateStandardValues(ImportWorker.RowCopyJob RCJ)
		{
			ArtikelBestandRowCopyJob
				BestandRCJ = (ArtikelBestandRowCopyJob)RCJ;

			DataRow MainRow = BestandRCJ.NewTargetRows[0];
			
			for (Int32 i = 0; i < RCJ.TargetTables.Length; i++)
			{
				DataTable TargetTable = BestandRCJ.TargetTables[i];

				DataRow TargetRow = BestandRCJ.NewTargetRows[i];

				switch (TargetTable.TableName)
				{
					case "TArtikel":
						{
							// Main rows get the job's touch date and article type 1.
							TargetRow[BestandRCJ.TouchDateColumn] = BestandRCJ.TouchDate;
							TargetRow[BestandRCJ.ArtikelTypColumn] = 1;
							
							ArtikelBestandRowImportValid
								Validator = (ArtikelBestandRowImportValid)BestandRCJ.ImportValidator;
							
							TargetTable.Rows.Add(TargetRow);
							break;
						}

					case "TArtikelBestand":
						{
							// A stock row may be absent for this import row; then nothing is
							// added.
							if (TargetRow != null)
							{
								TargetTable.Rows.Add(TargetRow);
								// Links the stock row to the main row after it is in its table.
								TargetRow.SetParentRow(MainRow);
								ArtikelBestandRowImportValid
								Validator = (ArtikelBestandRowImportValid)BestandRCJ.ImportValidator;

								// If the validator did not produce an Int32 key for this row, the
								// location is stored as DBNull.
								if (!Validator.LagerChecked)
								{
									TargetRow[BestandRCJ.LagerColumn] = DBNull.Value;
								}
							}
							
							break;
						}
					
				}
			}
			return base.SetValidateStandardValues(RCJ);
		}

		/// <summary>
		/// Before the import completes, lists every location that this run created and lets the
		/// user cancel. Cancel returns false, so the import is not completed.
		/// </summary>
		protected override Boolean ValidateCompletedRowImport(ImportWorker.RowCopyJob RCJ)
		{
			ArtikelBestandRowCopyJob
				BestandRCJ = (ArtikelBestandRowCopyJob)RCJ;

			
			DataTable
				T_LagerFC = RCJ.TargetTables[0].DataSet.Tables["TLagerOrt_FixedChoice"];
			DataColumn DC_LagerBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_LagerFC);
			
			// Rows in Added state are the locations created by GetLager during this run.
			DataRow[] NewRows = T_LagerFC.Select(null, null, DataViewRowState.Added);

			if (NewRows != null && NewRows.Length > 0)
			{
				StringBuilder
					SB = new StringBuilder().AppendLine("Folgende Lagerorte sind noch nicht vorhanden:").AppendLine();
				foreach (DataRow DR in NewRows)
				{
					SB.Append("- ").AppendLine(DR[DC_LagerBezeichnung].ToString());
				}
				SB.AppendLine()
					.Append("Diese werden in ").Append("office freund")
					.AppendLine(" hinzugefügt, wenn Sie den Vorgang nicht abbrechen.");

				switch (MessageBox.Show(SB.ToString(), "Lager/Bestand: Unbekannte Lagerorte", MessageBoxButtons.OKCancel, MessageBoxIcon.Information))
				{
					case DialogResult.Abort:
					case DialogResult.Cancel:
					case DialogResult.Ignore:
					case DialogResult.None:
					case DialogResult.No:
						{
							return false;
						}
				}
			}


			return base.ValidateCompletedRowImport(RCJ);
		}

		/// <summary>
		/// Runs in two phases around the base sync. First, instructions are stored as XML elements
		/// in each stock row's RowError. After a successful base sync they are applied against the
		/// row's original values and then removed. Only main rows with exactly one related stock
		/// row are handled.
		/// </summary>
		protected override Boolean HandleSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, Object> ListForSimpleSync)
		{
			// LagerLoeschen is true in LeaveOut mode, where an empty imported location keeps the
			// stored one.
			Boolean
				Verrechnen = this.Session.ValueMode == BestandValueMode.Balance,
				LagerLoeschen = this.Session.EmptyMode == BestandNullMode.LeaveOut;

			ArtikelBestandRowCopyJob
				BRCJ = (ArtikelBestandRowCopyJob)RCJ;

			FastSerializableDataSet Target = (FastSerializableDataSet)BRCJ.TargetTables[0].DataSet;

			ImportMapping 
				Mapping = this.Session.Mapping;

			foreach (DataRow item in ListForSimpleSync.Keys)
			{
				DataRow[] subRows = Mapping.TargetRow_GetRelatedRows(Target, item, BRCJ.TargetTables[1], 1);

				if (subRows.Length == 1)
				{
					DataRow
						subRow = subRows[0];

					// True when the location cell is DBNull or empty text.
					Boolean BestandDbNull = String.IsNullOrEmpty(subRow[BRCJ.LagerColumn].ToString());

					subRow.RowError = String.Format(CultureInfo.InvariantCulture, "{0}" +
						(Verrechnen ? "<Calculate Column=\"{1}\" Value=\"{2}\"/>" : "") +
						((LagerLoeschen && BestandDbNull) ? "<Calculate Column=\"{3}\" Value=\"\"/>" : ""),
						subRow.RowError, BRCJ.BestandColumn.ColumnName, subRow[BRCJ.BestandColumn], BRCJ.LagerColumn.ColumnName);

					if (Verrechnen)
					{
						// Clears the quantity before the base sync; the imported value survives
						// only in the XML marker.
						subRow[BRCJ.BestandColumn] = DBNull.Value;
					}


				}

			}

			Boolean Result = base.HandleSync(Db, RCJ, ListForSimpleSync);

			if (Result)
			{
				foreach (DataRow item in ListForSimpleSync.Keys)
				{
					DataRow[] subRows = Mapping.TargetRow_GetRelatedRows(Target, item, BRCJ.TargetTables[1], 1);
					if (subRows.Length == 1)
					{
						DataRow
						subRow = subRows[0];

						if (subRow.HasErrors && subRow.RowError.Contains("<Calc"))
						{
							XmlDocument
								Doc = new XmlDocument();

							// The error text may hold several elements, so it is wrapped in a
							// single root to be parsed.
							Doc.LoadXml("<Errors>" + subRow.RowError + "</Errors>");

							XmlNode Root = Doc.FirstChild;

							#region Werte anpassen

							// Nodes are collected and removed after the loop, because removing
							// them during the indexed walk would shift the remaining children.
							Stack<XmlNode>
								NodesToBeRemoved = new Stack<XmlNode>();

							for (Int32 i = 0; i < Root.ChildNodes.Count; i++)
							{
								XmlNode Node = Root.ChildNodes[i];

								if (Node.Name == "Calculate")
								{
									if (Verrechnen && Node.Attributes["Column"].Value == BRCJ.BestandColumn.ColumnName)
									{
										// New quantity is the original plus the imported value.
										// For example, stored 12 and imported 5 give 17, and a row
										// with no original version counts as 0, giving 5.
										Double
										BValue = XmlConvert.ToDouble(Node.Attributes["Value"].Value),
										DBValue = subRow.HasVersion(DataRowVersion.Original) ? (Double)subRow[BRCJ.BestandColumn, DataRowVersion.Original] : 0;

										NodesToBeRemoved.Push(Node);

										subRow[BRCJ.BestandColumn] = DBValue + BValue;
									}
									else if (LagerLoeschen && Node.Attributes["Column"].Value == BRCJ.LagerColumn.ColumnName)
									{
										NodesToBeRemoved.Push(Node);
										
										if (String.IsNullOrEmpty(Node.Attributes["Value"].Value))
										{
											// Restores the location held before the sync, or
											// DBNull for rows without an original version.
											subRow[BRCJ.LagerColumn] = subRow.HasVersion(DataRowVersion.Original) ?
												subRow[BRCJ.LagerColumn, DataRowVersion.Original] :
												DBNull.Value;
										}
									}

								}

							}

							while (NodesToBeRemoved.Count > 0)
							{
								Root.RemoveChild(NodesToBeRemoved.Pop());
							} 
							#endregion

							// Leaves only the remaining error content, so other error text stays
							// on the row.
							subRow.RowError = Root.InnerXml;
						}
					}
				}
				
			}
			return Result;
		}

		protected override Boolean HandleAmbigousSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, Object[]> ListForMultiSync)
		{
			return base.HandleAmbigousSync(Db, RCJ, ListForMultiSync);
		}
	}

	#endregion

	#endregion
}
