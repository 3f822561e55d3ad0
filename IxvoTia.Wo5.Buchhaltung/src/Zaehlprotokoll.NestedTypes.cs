/*
 * Provides the print-time lock session and the saved grid layout state for the Zaehlprotokoll
 * window. A LockAndSaveSession takes the Kassenbericht row that is current in the window's binding
 * source, together with its Zählprotokoll rows, Kassenbuch position rows and parent Kassenbuch
 * row. On construction it either stamps a new lock date or checks that an already locked report is
 * unchanged. The caller calls SaveBeforePrint when NeedsPersisting is set, then reads
 * IsAllowed2PrintDocument, and disposes the session afterwards. KassenberichtMemento holds the
 * layout mementos of the two grids and serializes them.
 */
using System;
using System.Windows.Forms;
using System.Data;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using Application = System.Windows.Forms.Application;
using DataColumn = System.Data.DataColumn;
using SimmoTech.Utils.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Business;

namespace IxvoTia.Wo5.Buchhaltung
{
	public partial class Zaehlprotokoll : KitModelessWindow
	{
		#region Subclasses
		public class LockAndSaveSession: IDisposable
		{
			private readonly Zaehlprotokoll Owner;
			private readonly DataRow DR;
			private readonly FastSerializableDataSet PrintDataSet;
			private readonly DataRow[] ZaehlProtRows;
			private readonly DataRow[] KassenBuchPosRows;
			private readonly DataRow KassenBuchRow;
			public readonly bool IsPreview;

			public LockAndSaveSession(Zaehlprotokoll Owner, FastSerializableDataSet PrintDataSet, bool IsPreview)
			{
				this.IsPreview = IsPreview;
				this.Owner = Owner;
				this.PrintDataSet = PrintDataSet;
				// Requires BS.Current to be a DataRowView whose row has a parent Kassenbuch row;
				// Init dereferences that parent row.
				DR = ((DataRowView)Owner.BS.Current).Row;
				ZaehlProtRows = DR.GetChildRows("TKassenbericht_TZaehlprotokoll");
				KassenBuchPosRows = DR.GetChildRows(Owner.relKBericht2KBPositionen);
				KassenBuchRow = DR.GetParentRow("TKassenBuch_TKassenbericht");

				// Starts empty because the check methods append to it with +=.
				ErrorMessage = string.Empty;
				Init();
			}
			public DateTime LockDate { get; private set;}
			public bool WasAlreadyLocked { get; private set; }
			public bool NeedsPersisting { get; private set; }
			private DataColumn _colDatumSperrung = default;
			private void Init()
			{
				LockedAndSaved = false;
				var KassenBuchTable = KassenBuchRow.Table;
				var KassenBuchLockColumn = DataColumnParser.FindColumn("DatumSperrung", KassenBuchTable);
				DateTime? tmp = null;
				// The helper reports whether the report is locked and, through tmp, its existing
				// lock date. A preview of an unlocked report leaves LockDate at default(DateTime).
				WasAlreadyLocked = KassenBuchSperrHelper.IsKassenberichtGesperrt((FastSerializableDataSet)(object)DR.Table.DataSet, (int)DR[DbManager.EnsurePrimaryKey(DR.Table, false)[0]], out tmp, false);
				if (tmp.HasValue)
				{
					LockDate = tmp.Value;
				}
				
				if (!WasAlreadyLocked)
				{
					if (!IsPreview)
					{
						LockDate = DbAccessHelpers.Db_Now_Short;
						// The date is also written into the first row of the print data, so the
						// printed document shows the lock date before anything is saved.
						DR[Owner.colDatumSperrung] = LockDate;
						PrintDataSet.Tables[0].Rows[0][Owner.colDatumSperrung.ColumnName] = LockDate;
						LockRelatedKassenBuchPositions();
						NeedsPersisting = true;
					}
				}
				else
				{
					NeedsPersisting = false;
					// All three checks run, so ErrorMessage can collect several messages at once.
					CheckKassenbericht();
					CheckZaehlprotokoll();
					CheckKassenBuchPositions();
				}

			}
			/// <summary>
			/// Check if the already locked Kassenbericht is unchanged
			/// </summary>
			private void CheckKassenbericht()
			{
				// Any state other than Unchanged counts as a change, including Added, Modified and
				// Deleted.
				KassenBerichtUnchanged = (DR.RowState == DataRowState.Unchanged);
				if (!KassenBerichtUnchanged)
				{
					ErrorMessage += "In einem gesperrten Kassenbericht darf es keine ungespeicherten Änderungen geben!" + Environment.NewLine;
				}
			}
			/// <summary>
			/// Check if the Zaehlprotokoll related to an already locked Kassenbericht is unchanged
			/// </summary>
			private void CheckZaehlprotokoll()
			{
				var tmpBool = true;
				foreach (var r in ZaehlProtRows)
				{
					if (r.RowState != DataRowState.Unchanged)
					{
						tmpBool = false;
						ErrorMessage += "In einem gesperrten Kassenbericht darf es keine ungespeicherten Änderungen im zugehörigen Zählprotokoll geben!" + Environment.NewLine;
						break;
					}
				}
				ZaehlprotokollUnchanged = tmpBool;
			}
			/// <summary>
			/// Check if the Kassenbuch position rows related to an already locked Kassenbericht are unchanged
			/// </summary>
			private void CheckKassenBuchPositions()
			{
				var tmpBool = true;
				var tmpBool2 = true;
				foreach (var r in KassenBuchPosRows)
				{
					if (r.RowState != DataRowState.Unchanged)
					{
						// A modified position row is still accepted if every column that differs
						// between its Original and Current versions is one of the names returned
						// by GetAddedColumnNames. Without both owners, every modification is
						// rejected.
						bool IsExceptOnlyAddedColumns = true;
						if ((Owner != null) && (Owner.Owner != null))
						{
							var ColNames = Owner.Owner.GetAddedColumnNames();

							var RowChanges = DataSetHelpers.FindDifferences(DataSetHelpers.CompareRowVersions(r, DataRowVersion.Original, DataRowVersion.Current));
							for (int i = 0; i < RowChanges.Length; i++)
							{
								ColumnCompareInfo compareInfo = RowChanges[i];
								if (!Array.Exists(ColNames, name => name == compareInfo.ColumnName))
								{
									IsExceptOnlyAddedColumns = false;
									break;
								}
							}
						}
						else
						{
							IsExceptOnlyAddedColumns = false;
						}

						if (!IsExceptOnlyAddedColumns)
						{
							tmpBool = false;
							ErrorMessage += "In einem gesperrten offene Laden-Kassenbuch Kassenbericht darf es keine ungespeicherten Änderungen in zugehörigen offene Laden-Kassenbuch Kassenbuch-Positionszeilen geben!" + Environment.NewLine;
							// The loop stops at the first offending row, so the lock checks below
							// are skipped for any rows that follow it.
							break;
						}
					}
					if (r[colDatumSperrung] as DateTime?==null)
					{
						tmpBool2 = false;
						ErrorMessage += "Es gibt ungesperrte zugehörige offene Laden-Kassenbuch Kassenbuch-Positionszeilen zum am " + this.LockDate.ToString() + " gesperrten Kassenbericht! Dies ist nicht zulässig!" + Environment.NewLine;
						break;
					}
					// A position locked after the report does not stop the loop. For example, a
					// report locked at 10:00 and a row locked at 10:05 sets InvalidData and moves
					// on to the next row.
					if (LockDate < (DateTime)r[colDatumSperrung])
					{
						InvalidData = true;
						ErrorMessage += "Im Kassenbericht dürfen die zugehörigen offene Laden-Kassenbuch Kassenbuch-Positionszeilen nicht später als der Kassenbericht gesperrt worden sein!" + Environment.NewLine;
					}
				}
				KassenBuchPosUnchangedAndLocked = tmpBool & tmpBool2; 
			}

			public bool InvalidData { get; private set; }
			public string ErrorMessage { get; private set; }
			public bool KassenBerichtUnchanged { get; private set; }
			public bool ZaehlprotokollUnchanged { get; private set; }
			public bool KassenBuchPosUnchangedAndLocked { get; private set; }
			public bool LockedAndSaved { get; private set; }
			public bool IsAllowed2PrintDocument
			{
				get
				{
					// A preview of an unlocked report gives false, because LockedAndSaved is only
					// set by SaveBeforePrint. A freshly locked report prints only after a
					// successful save. An already locked one needs all three checks to pass and no
					// invalid lock date.
					return (!InvalidData) && 
						(
							(WasAlreadyLocked && KassenBerichtUnchanged && ZaehlprotokollUnchanged && KassenBuchPosUnchangedAndLocked) ||
							( !WasAlreadyLocked && LockedAndSaved)
						);
				}
			}
			/// <summary>
			/// Looked up lazily on the position table named by the relation's child table. This
			/// column can differ from Owner.colDatumSperrung, which is used on the report row.
			/// </summary>
			private DataColumn colDatumSperrung
			{
				get
				{
					if (_colDatumSperrung == null)
					{
						_colDatumSperrung = DataColumnParser.FindColumn("DatumSperrung", Owner.relKBericht2KBPositionen.ChildTable);
					}
					return _colDatumSperrung;
				}
			}
			/// <summary>
			/// Lock RelatedKassenBuchPositions
			/// </summary>
			private void LockRelatedKassenBuchPositions()
			{
				foreach (var r in KassenBuchPosRows)
				{
					// Only positions that have no lock date get the report's date. Positions that
					// are already locked keep their own date.
					if (r[colDatumSperrung] as DateTime? == null)
					{
						r[colDatumSperrung] = LockDate;
					}
					else if (LockDate < (DateTime)r[colDatumSperrung])
					{
						InvalidData = true;
						// Assigns instead of appending, so this replaces any earlier message.
						ErrorMessage = "Im Kassenbericht dürfen die zugehörigen offene Laden-Kassenbuch Kassenbuchzeilen nicht später als der Kassenbericht gesperrt worden sein!";
					}
					// Runs once for each position row inside the loop, and not at all when the
					// report has no positions.
					Owner.rth.ZeilenSperren(LockDate);
				}
			}
			/// <summary>
			/// run just before the document is passed to Printing. 
			/// </summary>
			public bool SaveBeforePrint()
			{
				// Success depends only on the owner's save result. On failure, the message is
				// appended to whatever the checks already reported.
				if (Owner.SaveCurrentKassenBuchChanges())
				{
					LockedAndSaved = true;
				}
				else
				{
					LockedAndSaved = false;
					ErrorMessage += @"Das offene Laden-Kassenbuch konnte nicht gespeichert werden!";
				}
				return LockedAndSaved;
			}
			private void Exit()
			{
				// Updates the owner window's start amount display only when printing was allowed
				// or the save succeeded.
				if (IsAllowed2PrintDocument || LockedAndSaved)
				{
					Owner.Owner.LockStartAmountInGUI();
				}
			}
			public void Dispose()
			{
				Exit();
			}
		}
		#endregion
		#region locals
		/// <summary>
		/// Tells apart printing the Zählprotokoll or the Tagesbericht, either on paper or as a PDF.
		/// </summary>
		private enum Local_CallType_Print
		{
			Print_Zaehlprotokoll = 1,
			Print_Zaehlprotokoll_AsPDF = 2,
			Print_Tagesbericht = 3,
			Print_Tagesbericht_AsPDF = 4
		}
		#endregion
		#region States
		/// <summary>
		/// The values start at 1, so default(KassenberichtState), which is 0, matches none of the
		/// named states.
		/// </summary>
		public enum KassenberichtState
		{
			Vague = 1,
			Exist_Locked = 2,
			Exist_Editable = 3,
			NotExist_Locked = 4,
			NotExist_CannotCreate = 5,
			NotExist_CanCreate = 6,
			NotExist_MustLockExisting = 7
		}

		#endregion
		#region NestedTypes
#pragma warning disable CA2231 // Laden »Gleichheit« überschreiben

		private class KassenberichtMemento : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
		{
			private const int HasZaehlProtGrid = 1;
			private const int HasKassPosGrid   = 1;

			public KassenberichtMemento() : base()
			{
				IsDirty = false;
			}
			public override Type MementoOwnerType
			{
				get
				{
					return typeof(Zaehlprotokoll);
				}
			}
			/// <summary>
			/// A null argument leaves the stored memento unchanged. IsDirty is raised only when a
			/// new reference differs from the stored one, and once raised it stays set until
			/// serialization. Returns this, so calls can be chained.
			/// </summary>
			public KassenberichtMemento SetSettings(IMemento ZaehlProtGrid, IMemento KassPosGrid)
			{
				if (ZaehlProtGrid != null)
				{
					this.IsDirty |= (this.ZaehlProtGrid != ZaehlProtGrid);
					this.ZaehlProtGrid = ZaehlProtGrid;
				}
				if (KassPosGrid != null)
				{
					this.IsDirty |= (this.KassPosGrid != KassPosGrid);
					this.KassPosGrid = KassPosGrid;
				}
				return this;
			}
			public IMemento ZaehlProtGrid { get; private set; }
			public IMemento KassPosGrid { get; private set; }
			public bool IsDirty { get; private set; }

			/// <summary>
			/// Yields getters, so each grid memento is read only when the caller evaluates it.
			/// </summary>
			public override IEnumerable<NestedDataGetter> GetNestedData()
			{
				yield return new NestedDataGetter(() => ZaehlProtGrid );
				yield return new NestedDataGetter(() => KassPosGrid   );
			}

			#region ISerializationEx Members

			private BitVector32 GetSerializationFlags()
			{
				BitVector32 Flags = new BitVector32();
				Flags[HasZaehlProtGrid] = (this.ZaehlProtGrid != null);
				Flags[HasKassPosGrid]   = Flags[HasKassPosGrid] || (this.KassPosGrid   != null);
				return Flags;
			}

			/// <summary>
			/// Writes the flag set first and then the present mementos in a fixed order.
			/// DeserializeOwnedData must read them back in the same order. Both methods clear
			/// IsDirty.
			/// </summary>
			public void SerializeOwnedData(SerializationWriter writer, object context)
			{
				BitVector32 Flags = GetSerializationFlags();
				writer.WriteOptimized(Flags);
				if (Flags[HasZaehlProtGrid])
				{
					writer.WriteObject(this.ZaehlProtGrid);
				}
				if (Flags[HasKassPosGrid])
				{
					writer.WriteObject(this.KassPosGrid);
				}
				this.IsDirty = false;
			}

			public void DeserializeOwnedData(SerializationReader reader, object context)
			{
				// Null or non-IMemento objects come back as null through the as cast.
				BitVector32 Flags = reader.ReadOptimizedBitVector32();
				if (Flags[HasZaehlProtGrid])
				{
					this.ZaehlProtGrid = reader.ReadObject() as IMemento;
				}
				if (Flags[HasKassPosGrid])
				{
					this.KassPosGrid = reader.ReadObject() as IMemento;
				}
				this.IsDirty = false;
			}

			#endregion

		}
#pragma warning restore CA2231 // Laden »Gleichheit« überschreiben

		#endregion
	}
}
