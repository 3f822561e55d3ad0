// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): die Tabelle
// (KryptonDataGridView) mit ihren Spalten und Zellen. Ersetzt die Krypton-Tabelle durch die
// Windows-Forms-DataGridView, die die Palettenfarben in ihre Zellstile übernimmt.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Die Stile der Tabellenbereiche.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataGridViewStyles
	{
		public DataGridViewStyle Style { get; set; } = DataGridViewStyle.List;
		public PaletteBackStyle StyleBackground { get; set; } = PaletteBackStyle.GridBackgroundList;
		public GridStyle StyleColumn { get; set; } = GridStyle.List;
		public GridStyle StyleRow { get; set; } = GridStyle.List;
		public GridStyle StyleDataCells { get; set; } = GridStyle.List;
	}

	/// <summary>Eine Tabelle mit Krypton-Paletten für Hintergrund, Kopfzellen und Datenzellen.</summary>
	public class KryptonDataGridView : DataGridView, VisualControlBase
	{
		private bool _HideOuterBorders;

		public KryptonDataGridView()
		{
			StateCommon = new PaletteDataGridViewAll();
			StateNormal = new PaletteDataGridViewAll();
			StateDisabled = new PaletteDataGridViewAll();
			StateTracking = new PaletteDataGridViewAll();
			StatePressed = new PaletteDataGridViewAll();
			StateSelected = new PaletteDataGridViewAll();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled, StateTracking, StatePressed, StateSelected })
				p.Changed += (s, e) => ApplyPalette();
			GridStyles = new DataGridViewStyles();
			HorizontalScrollBar.Scroll += (s, e) => LetzteSpalteGanz();
		}

		public PaletteDataGridViewAll StateCommon { get; }
		public PaletteDataGridViewAll StateNormal { get; }
		public PaletteDataGridViewAll StateDisabled { get; }
		public PaletteDataGridViewAll StateTracking { get; }
		public PaletteDataGridViewAll StatePressed { get; }
		public PaletteDataGridViewAll StateSelected { get; }
		public DataGridViewStyles GridStyles { get; }
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Ohne äußeren Rahmen.</summary>
		public bool HideOuterBorders
		{
			get => _HideOuterBorders;
			set { _HideOuterBorders = value; BorderStyle = value ? BorderStyle.None : BorderStyle.FixedSingle; }
		}

		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); ApplyPalette(); }

		// Mono: betritt die Zelle die neue Zeile einer gebundenen Tabelle, nimmt Monos DataGridView sie heraus und legt über
		// CurrencyManager.AddNew eine eigene an; beim Beenden der Eingabe verwirft es diese wieder (CancelEdit, das Wort war weg,
		// „Index was out of range“ in OnCellEnter), und die Listenereignisse legen weitere Zeilen an. Wie unter .NET steht hier die
		// neue Zeile für den neuen Eintrag der Liste (ohne deren Ereignisse angelegt); verlassen, wird er übernommen, wenn die
		// Zeile eingegeben wurde (die nächste neue Zeile folgt), sonst verworfen.
		internal object _NeuerEintrag;
		// Monos EndEdit macht die eingegebene neue Zeile zur Datenzeile und geht in die nächste neue Zeile (deren Eintrag
		// übernimmt den vorigen); bis die Zeile verlassen ist, verwirft Escape ihn wie unter .NET (ProcessDataGridViewKey).
		private object _BegonnenerEintrag;
		internal static readonly bool _Mono = Type.GetType("Mono.Runtime") != null;

		protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
		{
			if (!_Mono || !(DataSource is BindingSource bs) || !bs.AllowNew) { base.OnUserAddedRow(e); return; }
			// Die Liste hat an der Stelle der neuen Zeile schon einen Eintrag: den neuen Eintrag selbst, oder eine von der Maske
			// eingefügte Zeile, deren Positionswechsel Monos CurrencyManager meldet, bevor das Raster ihre Zeile hat (ein neuer
			// Eintrag hier ließe das Raster eine Zeile hinter der Liste: jeder weitere legte den nächsten an, ohne Ende).
			if (NewRowIndex < bs.Count) return;
			bs.RaiseListChangedEvents = false;
			try
			{
				if (_NeuerEintrag != null) { ((IEditableObject)_NeuerEintrag).EndEdit(); ((ICancelAddNew)bs).EndNew(bs.IndexOf(_NeuerEintrag)); }
				_BegonnenerEintrag = _NeuerEintrag;
				_NeuerEintrag = bs.AddNew();
			}
			finally { bs.RaiseListChangedEvents = true; }
			bs.Position = bs.IndexOf(_NeuerEintrag);
		}

		protected override void OnRowEnter(DataGridViewCellEventArgs e)
		{
			if (_BegonnenerEintrag != null && e.RowIndex != NewRowIndex && DataSource is BindingSource bs && bs.IndexOf(_BegonnenerEintrag) != e.RowIndex) _BegonnenerEintrag = null;
			base.OnRowEnter(e);
		}

		protected override void OnRowLeave(DataGridViewCellEventArgs e)
		{
			if (_NeuerEintrag != null && e.RowIndex == NewRowIndex && DataSource is BindingSource bs)
				NeuenEintragVerwerfen(bs);
			base.OnRowLeave(e);
		}

		private void NeuenEintragVerwerfen(BindingSource bs)
		{
			bs.RaiseListChangedEvents = false;
			// Monos BindingSource verwirft den Eintrag nur an der Stelle, an der er angelegt wurde: kam davor eine Zeile in die Liste
			// („Artikel suchen...“ aus der neuen Zeile), blieb er stehen, und die nächste neue Zeile schrieb in ihn.
			try { int Index = bs.IndexOf(_NeuerEintrag); ((ICancelAddNew)bs).CancelNew(Index); if (Index >= 0 && bs.IndexOf(_NeuerEintrag) == Index) ((IEditableObject)_NeuerEintrag).CancelEdit(); _NeuerEintrag = null; }
			finally { bs.RaiseListChangedEvents = true; }
			// Die Position des CurrencyManagers zeigte noch auf den verworfenen Eintrag.
			typeof(CurrencyManager).GetField("listposition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(bs.CurrencyManager, bs.Count - 1);
		}

		// Mono: GetCellCount(Selected) zählt nur selbst markierte Zellen, nicht die Zellen markierter Zeilen (ganze Zeile
		// markiert: 0, „Zeilen kopieren“ im Kontextmenü der Listen blieb ohne Wirkung); SelectedCells zählt sie wie .NET mit.
		public new int GetCellCount(DataGridViewElementStates includeFilter) =>
			_Mono && includeFilter == DataGridViewElementStates.Selected ? SelectedCells.Count : base.GetCellCount(includeFilter);

		// Mono: ein Klick in eine andere Zeile einer gebundenen Tabelle setzt die Position der Liste, und Monos Antwort darauf
		// (OnListPositionChanged) wählt allein die neue Zeile; Strg+Klick schaltete sie danach wieder ab (keine Zeile gewählt).
		// Wie unter .NET bleibt mit Strg die Auswahl stehen, und nur die geklickte Zeile bzw. Zelle wechselt ihren Zustand.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTestInfo Ziel = HitTest(e.X, e.Y);
			if (!_Mono || !MultiSelect || (ModifierKeys & Keys.Control) == 0 || e.Button != MouseButtons.Left || Ziel.RowIndex < 0 || Ziel.ColumnIndex < 0 || Ziel.Type != DataGridViewHitTestType.Cell)
			{
				base.OnMouseDown(e);
				return;
			}
			bool Zeilen = SelectionMode == DataGridViewSelectionMode.FullRowSelect;
			var Vorher = new System.Collections.Generic.List<DataGridViewElement>();
			if (Zeilen) foreach (DataGridViewRow Zeile in SelectedRows) Vorher.Add(Zeile);
			else foreach (DataGridViewCell Zelle in SelectedCells) Vorher.Add(Zelle);
			DataGridViewElement Geklickt = Zeilen ? (DataGridViewElement)Rows[Ziel.RowIndex] : this[Ziel.ColumnIndex, Ziel.RowIndex];
			bool War = Zeilen ? ((DataGridViewRow)Geklickt).Selected : ((DataGridViewCell)Geklickt).Selected;
			base.OnMouseDown(e);
			foreach (DataGridViewElement Element in Vorher)
				if (Element != Geklickt && Element.DataGridView == this)
					if (Element is DataGridViewRow Zeile) Zeile.Selected = true; else ((DataGridViewCell)Element).Selected = true;
			if (Geklickt.DataGridView != this) return;
			if (Geklickt is DataGridViewRow GeklickteZeile) GeklickteZeile.Selected = !War; else ((DataGridViewCell)Geklickt).Selected = !War;
		}

		// Mono: nach einem eingefügten oder gelöschten Eintrag der gebundenen Liste meldet Monos DataGridView kein DataBindingComplete
		// (.NET nach jeder Änderung der Liste); die Zahl der Datensätze in der Statusleiste (OKGrid) blieb beim alten Stand, nach dem
		// Löschen des letzten Eintrags einer Seite „ein Datensatz vorhanden“. Wie unter .NET folgt es der Änderung.
		private IBindingList _GebundeneListe;

		// Mono: bekommt das Raster seine Quelle, solange es in keinem Fenster steht (BindingContext null), bindet Monos DataGridView
		// sie nicht, und wird es eingehängt, meldet Mono den BindingContext nur schon angelegten Steuerelementen (.NET bindet dann):
		// die Detailliste „Vorgänge“ der Seite Historie (019), deren Seite erst nach dem Laden eingehängt wird, blieb ohne Spalten
		// und Zeilen. Wird das Raster im Fenster angelegt, bindet es die Quelle.
		private bool _OhneBindung;

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (_OhneBindung && BindingContext != null)
			{
				_OhneBindung = false;
				OnBindingContextChanged(EventArgs.Empty);
			}
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			if (!_Mono) return;
			_OhneBindung = DataSource != null && BindingContext == null;
			if (_GebundeneListe != null) _GebundeneListe.ListChanged -= GebundeneListe_ListChanged;
			_GebundeneListe = DataSource as IBindingList;
			if (_GebundeneListe != null) _GebundeneListe.ListChanged += GebundeneListe_ListChanged;
		}

		private void GebundeneListe_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
				OnDataBindingComplete(new DataGridViewBindingCompleteEventArgs(e.ListChangedType));
		}

		// Mono: Tab (auch Return, OKGridBase) und die Pfeile links/rechts gehen zur nächsten Anzeigeposition, auch wenn deren
		// Spalte ausgeblendet ist; dann war keine Zelle mehr aktuell, und die nächste Eingabe ging verloren (Inventurliste:
		// Tab aus MWSt, Netto EK blieb leer). Wie unter .NET geht es zur nächsten sichtbaren Spalte, mit Tab nach der letzten
		// in die erste der nächsten Zeile; gewechselt wird über CurrentCell (Monos Weg: EndEdit, CellValidating).
		protected new bool ProcessTabKey(Keys keyData) =>
			_Mono && CurrentCell != null ? ZurSichtbarenSpalte((keyData & Keys.Shift) == Keys.Shift, true) : base.ProcessTabKey(keyData);

		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (_Mono && CurrentCell != null && e.KeyCode == Keys.Tab) return ProcessTabKey(e.KeyData);
			if (_Mono && CurrentCell != null && (e.KeyData == Keys.Right || e.KeyData == Keys.Left)) { ZurSichtbarenSpalte(e.KeyData == Keys.Left, false); return true; }
			// Monos Escape tut ohne offene Eingabe nichts.
			if (_Mono && e.KeyData == Keys.Escape && !IsCurrentCellInEditMode && _BegonnenerEintrag != null && DataSource is BindingSource bs && bs.IndexOf(_BegonnenerEintrag) == CurrentCellAddress.Y)
			{
				int Spalte = CurrentCellAddress.X;
				_BegonnenerEintrag = null;
				bs.RemoveAt(CurrentCellAddress.Y);
				// Mono lässt danach keine Zelle aktuell; wie unter .NET geht es in die neue Zeile.
				if (CurrentCell == null) CurrentCell = this[Spalte, NewRowIndex];
				return true;
			}
			return base.ProcessDataGridViewKey(e);
		}

		private bool ZurSichtbarenSpalte(bool Zurueck, bool Zeilenwechsel)
		{
			int Schritt = Zurueck ? -1 : 1, Anzeige = CurrentCell.OwningColumn.DisplayIndex, Zeile = CurrentCellAddress.Y;
			DataGridViewColumn Spalte;
			do
			{
				Anzeige += Schritt;
				if (Anzeige < 0 || Anzeige >= Columns.Count)
				{
					if (!Zeilenwechsel) return false;
					Anzeige = Zurueck ? Columns.Count - 1 : 0;
					Zeile += Schritt;
					// Unter .NET folgt der eingegebenen neuen Zeile schon die nächste neue Zeile; Mono legt sie erst mit dem Ende
					// der Eingabe an (sonst ging es aus dem Raster, die Zeile wurde mitten in der Prüfung übernommen).
					if (Zeile == Rows.Count && CurrentCellAddress.Y == NewRowIndex && IsCurrentCellInEditMode) EndEdit();
				}
				if (Zeile < 0 || Zeile >= Rows.Count) return false;
				Spalte = null;
				foreach (DataGridViewColumn S in Columns) if (S.DisplayIndex == Anzeige) Spalte = S;
			}
			while (Spalte == null || !Spalte.Visible);
			CurrentCell = this[Spalte.Index, Zeile];
			return true;
		}

		// Mono: die Tabelle rollt spaltenweise (ab der Anzeigeposition first_col_index), und am rechten Ende der Rollleiste begann
		// sie eine Spalte zu weit links: die letzte Spalte war rechts abgeschnitten (Tages-Adressdruckliste: die rechtsbündige
		// Druckanzahl war nicht zu sehen). Wie unter .NET, das pixelweise rollt, steht am Ende die letzte Spalte ganz in der Tabelle.
		// OnScroll ruft Mono nur, wenn seine erste Spalte wechselt; ist der Überhang schmaler als die erste Spalte (Positionen in
		// „Aufträge (verwalten)“), wechselt sie nie, und die rechten Spalten blieben unerreichbar: darum auch nach jedem Rollen der Leiste.
		private static readonly System.Reflection.FieldInfo _ErsteSpalte = typeof(DataGridView).GetField("first_col_index", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		protected override void OnScroll(ScrollEventArgs e)
		{
			LetzteSpalteGanz();
			base.OnScroll(e);
		}

		private void LetzteSpalteGanz()
		{
			if (_Mono && _ErsteSpalte != null && HorizontalScrollBar.Visible && HorizontalScrollingOffset > HorizontalScrollBar.Maximum - HorizontalScrollBar.LargeChange)
			{
				int Breite = ClientSize.Width - (RowHeadersVisible ? RowHeadersWidth : 0) - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0), Erste = Columns.Count;
				var Spalten = new DataGridViewColumn[Columns.Count];
				Columns.CopyTo(Spalten, 0);
				Array.Sort(Spalten, (A, B) => A.DisplayIndex.CompareTo(B.DisplayIndex));
				for (int Anzeige = Spalten.Length - 1; Anzeige >= 0; Erste = Anzeige--)
					if (Spalten[Anzeige].Visible && (Breite -= Spalten[Anzeige].Width) < 0) break;
				if (Erste < Columns.Count && Erste > (int)_ErsteSpalte.GetValue(this)) { _ErsteSpalte.SetValue(this, Erste); Invalidate(); }
			}
		}

		// Mono: Application.DoEvents (Schleife der Masken, ModalDialogUIHandling) ruft kein PreProcessMessage; Tab, Return und
		// Escape im Eingabefeld einer Zelle kamen nie bei der Tabelle an (die Eingabe blieb offen, die Zelle wechselte nicht,
		// Escape verwarf nichts). Wie unter .NET gehen sie an ProcessDialogKey der Tabelle.
		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			base.OnEditingControlShowing(e);
			if (!_Mono) return;
			e.Control.KeyDown -= EditingControl_DialogKeyDown;
			e.Control.KeyDown += EditingControl_DialogKeyDown;
			_ZelleGeaendert = false;
			_EingabeZelle = CurrentCellAddress;
			e.Control.TextChanged -= EditingControl_TextChanged;
			e.Control.TextChanged += EditingControl_TextChanged;
		}

		// Mono: NotifyCurrentCellDirty merkt sich nichts (IsCurrentCellDirty bleibt false, CurrentCellDirtyStateChanged kommt
		// nie), und CellValidating/CellValidated kommen, bevor die Eingabe in Zelle und Datenquelle steht. Masken, die in
		// CellValidated rechnen (freie Berechnungsliste: Summe und Gesamt), rechneten mit dem alten Wert. Wie unter .NET: eine
		// geänderte Eingabe macht die Zelle „dirty“, und nach CellValidating wird sie übernommen, bevor CellValidated kommt
		// (Monos CommitEdit prüft dabei noch einmal: diese Ereignisse gibt es nur einmal).
		private bool _ZelleGeaendert, _Uebernehmen;
		private Point _EingabeZelle;

		// Nur die Zelle, deren Eingabe offen ist: Mono prüft die verlassene Zelle manchmal erst, wenn die nächste schon die
		// aktuelle ist (ein EndEdit der Maske übernähme die Eingabe dann in die nächste Zelle).
		public new bool IsCurrentCellDirty => _Mono ? _ZelleGeaendert && CurrentCellAddress == _EingabeZelle : base.IsCurrentCellDirty;

		private void EditingControl_TextChanged(object sender, EventArgs e)
		{
			if (_ZelleGeaendert || EditingControl != sender) return;
			_ZelleGeaendert = true;
			OnCurrentCellDirtyStateChanged(EventArgs.Empty);
		}

		private static readonly System.Reflection.FieldInfo _GepruefterText = typeof(DataGridViewCellValidatingEventArgs).GetField("formattedValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			if (_Uebernehmen) return;
			DataGridViewCell Zelle = CurrentCell;
			bool NeueZeile = _NeuerEintrag != null && CurrentCellAddress.Y == NewRowIndex;
			_Bestaetigt = false;
			_Pruefung = true;
			// Mono gibt als FormattedValue den schon geparsten Wert (MWSt: 0.19 statt des getippten „19“; die Nachschlageliste suchte
			// „0.19“ und blieb leer, wenn die Einfügemarke nicht am Ende stand), .NET den Text des Eingabefelds.
			if (_Mono && Zelle != null && Zelle.IsInEditMode) _GepruefterText?.SetValue(e, Zelle.EditedFormattedValue);
			try { base.OnCellValidating(e); }
			finally { _Pruefung = false; }
			// Hat die Suche die Eingabe der neuen Zeile verworfen (CancelEdit), bleibt die Zelle: Monos EndEdit machte sonst die
			// neue Zeile ohne Eintrag zur Datenzeile, und der Wechsel ginge in eine Zelle außerhalb der Tabelle.
			if (NeueZeile && _NeuerEintrag == null) { e.Cancel = true; Focus(); }
			_Pruefzelle = null;
			if (!_Mono || e.Cancel || Zelle == null) return;
			_Pruefzelle = CurrentCell;
			_PruefWert = _Unveraendert;
			if (IsCurrentCellDirty && IsCurrentCellInEditMode)
				Uebernehmen();
			// Nur, was nicht schon übernommen ist: sonst schriebe Mono einen in ColumnChanging abgelehnten Wert noch einmal
			// (Eingangsrechnung: nach „No“ auf die Frage zum Satzwechsel kam sie erneut, ungezeichnet, und die Maske hing).
			else if (Zelle == CurrentCell && Zelle.IsInEditMode)
			{
				object Wert = Zelle.ParseFormattedValue(Zelle.EditedFormattedValue, Zelle.InheritedStyle, null, null);
				if (Wert != _Unveraendert && !Equals(Wert, Zelle.Value)) _PruefWert = Wert;
			}
		}

		private void Uebernehmen()
		{
			_Uebernehmen = true;
			try { if (CommitEdit(DataGridViewDataErrorContexts.Commit)) _ZelleGeaendert = false; }
			finally { _Uebernehmen = false; }
			// Monos DataView meldet einen Wert in einer bearbeiteten Zeile erst bei deren EndEdit (kein ListChanged, Ausdrucksspalten
			// rechnen mit dem alten Wert): Summen, die an ListChanged hängen (Inventurliste), blieben stehen. Die übernommene Zeile
			// wird beendet (nicht der neue Eintrag der Tabelle, der erst beim Verlassen übernommen wird).
			if (!_ZelleGeaendert && DataSource is BindingSource bs && CurrentCellAddress.Y >= 0 && CurrentCellAddress.Y < bs.Count
				&& bs[CurrentCellAddress.Y] is IEditableObject Eintrag && Eintrag != _NeuerEintrag)
				Eintrag.EndEdit();
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			_ZelleGeaendert = false;
			base.OnCellEndEdit(e);
		}

		// Solange CellValidating läuft (die Suche einer Spalte am Eingabefeld), gehören die Tasten der Suche: ein zweites Tab
		// wechselte sonst mitten in der Prüfung die Zelle, und Monos CommitEdit schrieb danach den Text der verlassenen Zelle in
		// die nächste („Couldn't store <Porto> in _vewcy_Einnahme Column. Expected type is Decimal.“). Ebenso, solange die Suche
		// der Spalte offen ist (Alt+Unten, Knopf am Rand der Zelle): Return schloss sonst die Eingabe, bevor die Suche den Satz
		// übernahm (die Zelle blieb leer, die Zeile wechselte).
		private bool _Pruefung;
		private bool TastenDerSuche => _Pruefung || CurrentCell?.OwningColumn is IColumnSearchDropDownHandling Spalte && Spalte.SearchTrigger != null && Spalte.SearchTrigger.Searching;

		private void EditingControl_DialogKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Handled || (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Return && e.KeyCode != Keys.Escape) || EditingControl != sender) return;
			if (TastenDerSuche) { e.Handled = e.SuppressKeyPress = true; _TasteGenommen = _Weitergereicht; return; }
			// Die offene Liste eines Auswahlfelds schließt Escape selbst.
			if (e.KeyCode == Keys.Escape && sender is ComboBox Liste && Liste.DroppedDown) return;
			_Bestaetigt = false;
			_Escape = e.KeyCode == Keys.Escape;
			try { e.Handled = e.SuppressKeyPress = ProcessDialogKey(e.KeyData); }
			finally { _Escape = false; }
			_TasteGenommen = _Weitergereicht && e.Handled;
			if (IsCurrentCellInEditMode) return;
			_ZelleGeaendert = false;
			// Monos CancelEdit gibt den Fokus nicht an die Tabelle zurück (mit dem Eingabefeld war er fort, Tasten gingen ins Leere).
			if (e.KeyCode == Keys.Escape) Focus();
		}

		// Mono: hat die Tabelle selbst den Fokus (die Datumsbox nimmt ihn beim Bearbeiten nicht), reicht ihr ProcessKeyEventArgs
		// die Taste an das Eingabefeld weiter und behandelt sie danach noch einmal selbst: Tab schaltete zwei Zellen weiter
		// (Kassenbuch: vom Datum an „lfd Nummer“ vorbei in die Beschreibung). Wie unter .NET, wo nur das Eingabefeld die Taste
		// bekommt, bleibt es bei dem, was es mit ihr getan hat.
		private bool _Weitergereicht, _TasteGenommen;

		protected override bool ProcessKeyEventArgs(ref Message m)
		{
			_Weitergereicht = _Mono && EditingControl != null;
			try { return base.ProcessKeyEventArgs(ref m); }
			finally { _Weitergereicht = _TasteGenommen = false; }
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_TasteGenommen) e.Handled = e.SuppressKeyPress = true;
			else base.OnKeyDown(e);
		}

		// Mono: Tasten im Eingabefeld gehen zuerst an ProcessKeyPreview der Tabelle; während der Prüfung wechselte ein Pfeil so mitten in
		// der Suche die Zelle (Nachschlageliste MWSt der Rechnung: Pfeil ab übernahm das Getippte in die Zeile und ging in die nächste,
		// die Liste blieb offen). Wie die übrigen Tasten gehören sie dann dem Eingabefeld und seiner Suche (TastenDerSuche).
		protected override bool ProcessKeyPreview(ref Message m) => !(_Mono && TastenDerSuche) && base.ProcessKeyPreview(ref m);

		// Mono: CancelEdit in der neuen Zeile nimmt deren Eintrag über CancelCurrentEdit zurück, und auf dessen ListChanged nahm
		// Monos Tabelle die neue Zeile selbst heraus (die letzte Datenzeile galt dann als neue; eine laufende Navigation zeigte
		// auf eine Zelle außerhalb der Tabelle: Absturz in OnLostFocus). Wie beim Verlassen der Zeile wird der Eintrag vorher
		// ohne Listenereignisse verworfen, beim Abkoppeln des Eingabefelds, das CancelEdit (Escape; eine Suche, die die Eingabe
		// verwirft) wie EndEdit vorausgeht; bei EndEdit kam vorher CellValidated. Die neue Zeile bleibt und legt beim nächsten
		// Bearbeiten einen neuen Eintrag an.
		private bool _Escape, _Bestaetigt, _Verworfen;

		internal void EingabefeldAbgekoppelt()
		{
			if (!_Mono || !(_Escape || TastenDerSuche) || _Bestaetigt || _NeuerEintrag == null || CurrentCellAddress.Y != NewRowIndex || !(DataSource is BindingSource bs)) return;
			NeuenEintragVerwerfen(bs);
			_Verworfen = true;
			_ZelleGeaendert = false;
			InvalidateRow(NewRowIndex);
		}

		// Mono entsorgt das Eingabefeld beim Beenden der Eingabe (.NET nimmt es wieder). X11 gibt die Tasten aber dem Fenster unter dem
		// Zeiger: was nach Tab schon getippt war, gehörte dem Eingabefeld der geklickten Zelle und ging mit ihm verloren (im
		// Scheckeinreicher wurde aus „Tab 123“ 23). Wie unter .NET kommen die Tasten in der nächsten Zelle an (Mono gibt sie dem
		// Fokus): das Eingabefeld wird nur aus der Tabelle genommen und erst beim nächsten Beenden entsorgt.
		private static readonly System.Reflection.FieldInfo _Eingabefeld = typeof(DataGridView).GetField("editingControl", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		private Control _AltesEingabefeld;

		internal void EingabefeldAufheben()
		{
			if (!_Mono || _Eingabefeld == null || EditingControl == null) return;
			_AltesEingabefeld?.Dispose();
			_AltesEingabefeld = EditingControl;
			_Eingabefeld.SetValue(this, null);
			Controls.Remove(_AltesEingabefeld);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _AltesEingabefeld?.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			if (_Verworfen && _NeuerEintrag == null && e.RowIndex == NewRowIndex)
				OnUserAddedRow(new DataGridViewRowEventArgs(Rows[e.RowIndex]));
			// CellValidated einer früheren Eingabe gilt nicht für diese (verwarf eine Suche sie, nahm Mono sonst die letzte Datenzeile heraus).
			_Verworfen = _Bestaetigt = false;
			base.OnCellBeginEdit(e);
		}

		// Mono: CommitEdit liest den Wert des Eingabefelds vor CellValidating und schreibt ihn danach in die dann aktuelle Zelle.
		// Eine Suche in CellValidating legt ihr Ergebnis aber ins Eingabefeld (Nachschlageliste MWSt der Eingangsrechnung: der
		// gewählte Satz kam nicht an, die Zeile rechnete mit dem getippten). Wie unter .NET gilt, was nach CellValidating im
		// Eingabefeld steht, und nur, solange dieselbe Zelle bearbeitet wird und sich ihr Wert damit ändert;
		// KryptonDataGridViewTextBoxCell.SetValue nimmt ihn statt des vorher gelesenen.
		internal static readonly object _Unveraendert = new object();
		internal DataGridViewCell _ZelleNachPruefung;
		internal object _WertNachPruefung;
		private DataGridViewCell _Pruefzelle;
		private object _PruefWert;

		// Mono ruft CellValidated unmittelbar vor dem Schreiben.
		protected override void OnCellValidated(DataGridViewCellEventArgs e)
		{
			if (_Uebernehmen) return;
			_Bestaetigt = true;
			base.OnCellValidated(e);
			_ZelleNachPruefung = _Pruefzelle;
			_WertNachPruefung = _PruefWert;
			_Pruefzelle = null;
		}

		// Die DataGridView führt ihren Zell-Tooltip privat: Mono in tooltip_currently_showing (die
		// Zelle, deren Tooltip gerade steht) und tooltip_window (das ToolTip mit seinem Fenster).
		private static readonly System.Reflection.FieldInfo _TipCell = typeof(DataGridView).GetField("tooltip_currently_showing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		private static readonly System.Reflection.FieldInfo _TipToolTip = typeof(DataGridView).GetField("tooltip_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		private static readonly System.Reflection.FieldInfo _TipWindow = typeof(ToolTip).GetField("tooltip_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		/// <summary>Ob gerade der Tooltip einer Zelle angezeigt wird.</summary>
		public bool ShowingToolTip => _TipCell != null && _TipCell.GetValue(this) != null;

		/// <summary>Holt den angezeigten Zell-Tooltip wieder vor die Tabelle (nach eigenem Zeichnen).</summary>
		public void BringToolTipToFront()
		{
			if (!ShowingToolTip || _TipToolTip == null || _TipWindow == null) return;
			if (_TipToolTip.GetValue(this) is ToolTip Tip && _TipWindow.GetValue(Tip) is Control Window && Window.Visible)
				Window.BringToFront();
		}

		private static Color First(params Color[] colors)
		{
			foreach (var c in colors) if (!c.IsEmpty) return c;
			return Color.Empty;
		}

		private static Color Text(PaletteTriple t) => t.Content.EffectiveColor;

		/// <summary>Übernimmt die Palettenfarben in Hintergrund, Kopf- und Zellstile.</summary>
		protected void ApplyPalette()
		{
			var st = Enabled ? StateNormal : StateDisabled;
			var c = StateCommon;
			Color bg = First(st.Background.Color1, c.Background.Color1);
			if (!bg.IsEmpty) BackgroundColor = Color.FromArgb(255, bg);

			Color cellBack = First(st.DataCell.Back.Color1, c.DataCell.Back.Color1);
			if (!cellBack.IsEmpty) DefaultCellStyle.BackColor = Color.FromArgb(255, cellBack);
			Color cellFore = First(Text(st.DataCell), Text(c.DataCell));
			if (!cellFore.IsEmpty) DefaultCellStyle.ForeColor = cellFore;
			Font cellFont = st.DataCell.Content.EffectiveFont ?? c.DataCell.Content.EffectiveFont;
			if (cellFont != null) DefaultCellStyle.Font = cellFont;

			Color selBack = First(StateSelected.DataCell.Back.Color1);
			if (!selBack.IsEmpty) DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, selBack);
			Color selFore = First(Text(StateSelected.DataCell));
			if (!selFore.IsEmpty) DefaultCellStyle.SelectionForeColor = selFore;

			Color colBack = First(st.HeaderColumn.Back.Color1, c.HeaderColumn.Back.Color1);
			Color colFore = First(Text(st.HeaderColumn), Text(c.HeaderColumn));
			if (!colBack.IsEmpty || !colFore.IsEmpty) EnableHeadersVisualStyles = false;
			if (!colBack.IsEmpty) ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(255, colBack);
			if (!colFore.IsEmpty) ColumnHeadersDefaultCellStyle.ForeColor = colFore;

			Color rowBack = First(st.HeaderRow.Back.Color1, c.HeaderRow.Back.Color1);
			if (!rowBack.IsEmpty) { EnableHeadersVisualStyles = false; RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(255, rowBack); }

			Color grid = First(st.DataCell.Border.Color1, c.DataCell.Border.Color1);
			if (!grid.IsEmpty) GridColor = Color.FromArgb(255, grid);
		}
	}

	/// <summary>
	/// Eine Textzelle der Krypton-Tabelle. Der Nullwert des Stils (leerer Text einer Zelle ohne Wert) wird wie unter .NET zum
	/// DataSourceNullValue; Monos DataGridViewCell parst ihn als Zahl oder Datum und meldet beim Beenden der Bearbeitung einen Fehler.
	/// Eine Zelle vom Typ object parst Mono mit dem Konverter der gebundenen Spalte (MWSt der Eingangsrechnung: double).
	/// </summary>
	public class KryptonDataGridViewTextBoxCell : DataGridViewTextBoxCell
	{
		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			if (ValueType != null && (ValueType.IsValueType || ValueType == typeof(object)) && cellStyle != null && Equals(formattedValue, cellStyle.NullValue))
				return cellStyle.DataSourceNullValue;
			// Unparsbarer Text gibt wie unter .NET eine FormatException (Monos Konverter hüllt sie in eine ArgumentException; die
			// Tabellen zeigten statt „Eingabefehler!“ den „Grid-Fehler“, Wiederholen danach „Unbehandelter Fehler“).
			try { return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter); }
			catch (ArgumentException ex) when (ex.InnerException is FormatException) { throw new FormatException(ex.InnerException.Message, ex.InnerException); }
		}

		// Mono: die neue Zeile steht für den neuen Eintrag der Liste (KryptonDataGridView.OnUserAddedRow); ihre gebundenen Zellen
		// geben wie unter .NET dessen Wert (DBNull statt null: die Nachschlageliste MWSt schrieb den alten Wert null zurück,
		// „Cannot set Column … to be null“, und die Maske stand hinter der ungezeichneten Meldung „Grid-Fehler“).
		protected override object GetValue(int rowIndex)
		{
			object wert = base.GetValue(rowIndex);
			if (wert == null && DataGridView is KryptonDataGridView Tabelle && rowIndex == Tabelle.NewRowIndex && Tabelle._NeuerEintrag is System.Data.DataRowView Eintrag
				&& Eintrag.Row.HasVersion(System.Data.DataRowVersion.Default)
				&& OwningColumn != null && Eintrag.Row.Table.Columns.Contains(OwningColumn.DataPropertyName))
				return Eintrag[OwningColumn.DataPropertyName];
			return wert;
		}

		// Mono: bei CancelEdit in der neuen Zeile wird ihr Eintrag verworfen (KryptonDataGridView.EingabefeldAbgekoppelt).
		public override void DetachEditingControl()
		{
			(DataGridView as KryptonDataGridView)?.EingabefeldAbgekoppelt();
			(DataGridView as KryptonDataGridView)?.EingabefeldAufheben();
			base.DetachEditingControl();
		}

		protected override bool SetValue(int rowIndex, object value)
		{
			// Mono: was CommitEdit nach CellValidating schreibt (KryptonDataGridView.OnCellValidating).
			if (DataGridView is KryptonDataGridView Tabelle && Tabelle._ZelleNachPruefung == this)
			{
				Tabelle._ZelleNachPruefung = null;
				if (Tabelle._WertNachPruefung == KryptonDataGridView._Unveraendert) return false;
				value = Tabelle._WertNachPruefung;
			}
			return base.SetValue(rowIndex, value);
		}
	}

	/// <summary>Eine Tabellenspalte, die in ihren Zellen eine Aufklapp-Suche anbieten kann.</summary>
	public interface IColumnSearchDropDownHandling
	{
		bool IsDropDownSearch { get; set; }
		IColumnSearchTrigger SearchTrigger { get; set; }
	}

	/// <summary>Der Auslöser der Suche einer Spalte.</summary>
	public interface IColumnSearchTrigger
	{
		/// <summary>True, solange die ausgelöste Suche läuft.</summary>
		bool Searching { get; }

		/// <summary>Startet die Suche für die aktuelle Zelle; false, wenn keine gestartet wurde.</summary>
		bool TryTriggerSearch();
	}

	/// <summary>Eine Textspalte der Krypton-Tabelle; kann in ihren Zellen eine Suche anbieten.</summary>
	public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn, IColumnSearchDropDownHandling
	{
		public KryptonDataGridViewTextBoxColumn()
		{
			CellTemplate = new KryptonDataGridViewTextBoxCell();
		}

		/// <summary>Ob die Zellen eine Aufklapp-Suche anbieten.</summary>
		public bool IsDropDownSearch { get; set; }

		/// <summary>Der Auslöser der Spaltensuche, oder null.</summary>
		public IColumnSearchTrigger SearchTrigger { get; set; }

		public override object Clone()
		{
			var c = (KryptonDataGridViewTextBoxColumn)base.Clone();
			c.IsDropDownSearch = IsDropDownSearch;
			c.SearchTrigger = SearchTrigger;
			return c;
		}
	}

	/// <summary>Eine Kontrollkästchen-Spalte der Krypton-Tabelle.</summary>
	public class KryptonDataGridViewCheckBoxColumn : DataGridViewCheckBoxColumn
	{
		public KryptonDataGridViewCheckBoxColumn() { CellTemplate = new KryptonDataGridViewCheckBoxCell(); }
	}

	/// <summary>
	/// Eine Kontrollkästchen-Zelle, die ihren Wert über TrueValue/FalseValue zeigt und setzt wie die Zelle von .NET; die Zelle von
	/// Mono nimmt den Wert selbst als Häkchen (so stand „sichtbar“ in „Menü anpassen“, Hide mit TrueValue false, verkehrt herum).
	/// </summary>
	public class KryptonDataGridViewCheckBoxCell : DataGridViewCheckBoxCell
	{
		private bool Umgesetzt => TrueValue != null && FalseValue != null;

		protected override object GetValue(int rowIndex)
		{
			object wert = base.GetValue(rowIndex);
			return Umgesetzt && wert != null && wert != DBNull.Value ? (object)Equals(wert, TrueValue) : wert;
		}

		// Mono: CommitEdit übernimmt die aktuelle Zelle auch ungeändert und liest dazu ihren Wert (.NET nur eine geänderte). In
		// einer Tabelle mit CellValueNeeded/CellValuePushed (offene Posten, „Gebucht“) schrieb das Verlassen der Zelle das Häkchen
		// zurück, und beim Neuladen der Liste fragte Mono nach dem Wert einer Zeile, die die Datenquelle nicht mehr hatte
		// („Grid-Fehler: Index was out of range“). Ungeändert bleibt die Zelle, wie sie ist.
		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter) =>
			KryptonDataGridView._Mono && IsInEditMode && !EditingCellValueChanged ? KryptonDataGridView._Unveraendert
				: base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);

		protected override bool SetValue(int rowIndex, object value) =>
			value != KryptonDataGridView._Unveraendert && base.SetValue(rowIndex, Umgesetzt && value is bool b ? (b ? TrueValue : FalseValue) : value);
	}

	/// <summary>Eine Schaltflächen-Spalte der Krypton-Tabelle.</summary>
	public class KryptonDataGridViewButtonColumn : DataGridViewButtonColumn
	{
		/// <summary>Der Stil der Zellknöpfe: flach für die Stile ohne eigenen Rahmen.</summary>
		public ButtonStyle ButtonStyle
		{
			get => _ButtonStyle;
			set
			{
				_ButtonStyle = value;
				FlatStyle = value == ButtonStyle.LowProfile || value == ButtonStyle.ListItem || value == ButtonStyle.ButtonSpec ? FlatStyle.Flat : FlatStyle.Standard;
			}
		}
		private ButtonStyle _ButtonStyle = ButtonStyle.Standalone;

		public override object Clone()
		{
			var c = (KryptonDataGridViewButtonColumn)base.Clone();
			c._ButtonStyle = _ButtonStyle;
			return c;
		}
	}

	/// <summary>Eine Verweis-Spalte der Krypton-Tabelle.</summary>
	public class KryptonDataGridViewLinkColumn : DataGridViewLinkColumn { }
}
