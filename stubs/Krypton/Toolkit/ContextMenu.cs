// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): das Kontextmenü
// (KryptonContextMenu) und seine Einträge (KryptonContextMenuItems, -Item, -Heading, -Separator).
// Ersetzt das gezeichnete Krypton-Menü: die Einträge bilden ein Modell, aus dem beim Öffnen ein
// Windows-Forms-ContextMenuStrip gebaut wird.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Grundlage aller Menüeinträge.</summary>
	[ToolboxItem(false)]
	public abstract class KryptonContextMenuItemBase : Component
	{
		public bool Visible { get; set; } = true;
		public object Tag { get; set; }

		/// <summary>Fügt die Windows-Forms-Einträge dieses Eintrags an.</summary>
		internal abstract void AddTo(ToolStripItemCollection target, KryptonContextMenu owner);
	}

	/// <summary>Eine Liste von Einträgen eines Typs.</summary>
	public class TypedCollection<T> : Collection<T> { }

	/// <summary>Eine Liste von Menüeinträgen.</summary>
	public class KryptonContextMenuCollection : TypedCollection<KryptonContextMenuItemBase>
	{
		public void AddRange(KryptonContextMenuItemBase[] items)
		{
			foreach (var i in items) Add(i);
		}

		internal void AddTo(ToolStripItemCollection target, KryptonContextMenu owner)
		{
			foreach (var i in this)
				if (i != null && i.Visible) i.AddTo(target, owner);
		}
	}

	/// <summary>Eine Gruppe von Einträgen, die im Menü untereinander stehen.</summary>
	public class KryptonContextMenuItems : KryptonContextMenuItemBase
	{
		public KryptonContextMenuItems() { }

		public KryptonContextMenuItems(KryptonContextMenuItemBase[] children)
		{
			Items.AddRange(children);
		}

		public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();

		internal override void AddTo(ToolStripItemCollection target, KryptonContextMenu owner)
		{
			Items.AddTo(target, owner);
		}
	}

	/// <summary>Eine Überschrift im Menü.</summary>
	public class KryptonContextMenuHeading : KryptonContextMenuItemBase
	{
		public KryptonContextMenuHeading() : this("Heading") { }

		public KryptonContextMenuHeading(string text) : this(text, "") { }

		public KryptonContextMenuHeading(string text, string extraText)
		{
			Text = text;
			ExtraText = extraText;
		}

		public string Text { get; set; }
		public string ExtraText { get; set; }
		public Image Image { get; set; }

		internal override void AddTo(ToolStripItemCollection target, KryptonContextMenu owner)
		{
			string t = string.IsNullOrEmpty(ExtraText) ? Text : Text + " " + ExtraText;
			var l = new ToolStripLabel(t, Image) { Font = new Font(SystemFonts.MenuFont, FontStyle.Bold) };
			if (owner != null && !owner.HeadingBackColor.IsEmpty) l.BackColor = owner.HeadingBackColor;
			if (owner != null && !owner.HeadingForeColor.IsEmpty) l.ForeColor = owner.HeadingForeColor;
			target.Add(l);
		}
	}

	/// <summary>Eine Trennlinie im Menü.</summary>
	public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
	{
		public bool Horizontal { get; set; } = true;

		internal override void AddTo(ToolStripItemCollection target, KryptonContextMenu owner)
		{
			target.Add(new ToolStripSeparator());
		}
	}

	/// <summary>Ein anklickbarer Menüeintrag, auf Wunsch mit Haken, Befehl und Untermenü.</summary>
	public class KryptonContextMenuItem : KryptonContextMenuItemBase
	{
		private bool _Checked;
		private CheckState _CheckState = CheckState.Unchecked;
		private KryptonCommand _KryptonCommand;

		public KryptonContextMenuItem() : this("Menu Item") { }

		public KryptonContextMenuItem(string initialText) : this(initialText, null, null) { }

		public KryptonContextMenuItem(string initialText, EventHandler clickHandler) : this(initialText, null, clickHandler) { }

		public KryptonContextMenuItem(string initialText, Image initialImage, EventHandler clickHandler)
			: this(initialText, initialImage, clickHandler, Keys.None) { }

		public KryptonContextMenuItem(string initialText, Image initialImage, EventHandler clickHandler, Keys shortcut)
		{
			Text = initialText;
			Image = initialImage;
			ShortcutKeys = shortcut;
			if (clickHandler != null) Click += clickHandler;
		}

		public event EventHandler Click;
		public event EventHandler CheckedChanged;

		public string Text { get; set; }
		public string ExtraText { get; set; }
		public Image Image { get; set; }
		public Color ImageTransparentColor { get; set; } = Color.Empty;
		public bool Enabled { get; set; } = true;
		public bool AutoClose { get; set; } = true;
		public bool CheckOnClick { get; set; }
		public Keys ShortcutKeys { get; set; }
		public string ShortcutKeyDisplayString { get; set; }

		/// <summary>Die Einträge des Untermenüs.</summary>
		public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();

		public bool Checked
		{
			get => _Checked;
			set
			{
				if (_Checked == value) return;
				_Checked = value;
				_CheckState = value ? CheckState.Checked : CheckState.Unchecked;
				if (_KryptonCommand != null) _KryptonCommand.Checked = value;
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public CheckState CheckState
		{
			get => _CheckState;
			set
			{
				if (_CheckState == value) return;
				bool wasChecked = _Checked;
				_CheckState = value;
				_Checked = value != CheckState.Unchecked;
				if (wasChecked != _Checked) CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Ein angebundener Befehl: Text, Bild und Freigabe kommen von ihm, der Klick führt ihn aus.</summary>
		public KryptonCommand KryptonCommand
		{
			get => _KryptonCommand;
			set => _KryptonCommand = value;
		}

		/// <summary>Löst den Klick aus: Haken umschalten, Click-Empfänger, angebundener Befehl.</summary>
		public void PerformClick()
		{
			if (CheckOnClick) Checked = !Checked;
			OnClick(EventArgs.Empty);
		}

		protected virtual void OnClick(EventArgs e)
		{
			Click?.Invoke(this, e);
			_KryptonCommand?.PerformExecute();
		}

		internal override void AddTo(ToolStripItemCollection target, KryptonContextMenu owner)
		{
			var cmd = _KryptonCommand;
			if (cmd != null && !cmd.Visible) return;
			var mi = new ToolStripMenuItem
			{
				Text = cmd != null ? cmd.DisplayText : Text,
				Image = cmd != null && cmd.ImageSmall != null ? cmd.ImageSmall : Image,
				Enabled = Enabled && (cmd == null || cmd.Enabled),
				Checked = cmd != null ? cmd.Checked : Checked,
				ShortcutKeyDisplayString = cmd != null ? cmd.ShortcutKeyDisplayString : ShortcutKeyDisplayString,
				Tag = this,
			};
			Keys keys = cmd != null ? cmd.ShortcutKeys : ShortcutKeys;
			try { mi.ShortcutKeys = keys; } catch (InvalidEnumArgumentException) { }
			if (!ImageTransparentColor.IsEmpty) mi.ImageTransparentColor = ImageTransparentColor;
			if (Items.Count > 0)
			{
				Items.AddTo(mi.DropDownItems, owner);
			}
			else
			{
				mi.Click += (s, e) =>
				{
					// Das Menü gibt die Maus frei, die es beim Drücken genommen hat, bevor der Eintrag ausgeführt wird: unter Mono
					// hielte es sie sonst, und ein Fenster, das der Eintrag modal öffnet, bekäme keinen Mausklick.
					if (mi.Owner != null) mi.Owner.Capture = false;
					PerformClick();
				};
				if (!AutoClose && owner != null) mi.MouseDown += (s, e) => owner.KeepOpenOnce = true;
			}
			target.Add(mi);
		}
	}

	/// <summary>
	/// Ein Kontextmenü aus Krypton-Einträgen. Beim Zeigen (und nach den Opening-Empfängern) baut es
	/// seine Windows-Forms-Einträge aus <see cref="Items"/>.
	/// </summary>
	public class KryptonContextMenu : ContextMenuStrip, IMessageFilter
	{
		private CancelEventHandler _Closing;

		public KryptonContextMenu() { }

		public KryptonContextMenu(IContainer container) : base(container) { }

		/// <summary>Die Krypton-Einträge des Menüs.</summary>
		public new KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();

		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;

		internal Color HeadingBackColor { get; private set; } = Color.Empty;
		internal Color HeadingForeColor { get; private set; } = Color.Empty;
		internal bool KeepOpenOnce { get; set; }

		/// <summary>Wird vor dem Schließen ausgelöst; Cancel hält das Menü offen.</summary>
		public new event CancelEventHandler Closing
		{
			add => _Closing += value;
			remove => _Closing -= value;
		}

		/// <summary>Färbt das Menü in den Farben eines Plug-ins.</summary>
		public void SetContextMenuPluginStyle(PluginColorStyle pcs)
		{
			SetContextMenuPluginStyle(pcs, 0);
		}

		/// <summary>Färbt das Menü in den Farben eines Plug-ins (menuId: welches Menü des Anbieters).</summary>
		public void SetContextMenuPluginStyle(PluginColorStyle pcs, int menuId)
		{
			if (pcs == null) return;
			BackColor = pcs.Heller.A == 255 ? pcs.Heller : Color.White;
			HeadingBackColor = pcs.Dunkel;
			HeadingForeColor = pcs.White;
			foreach (ToolStripItem i in base.Items)
			{
				if (i is ToolStripLabel && !(i is ToolStripStatusLabel)) { i.BackColor = HeadingBackColor; i.ForeColor = HeadingForeColor; }
			}
		}

		private void Build()
		{
			var old = new ToolStripItem[base.Items.Count];
			base.Items.CopyTo(old, 0);
			base.Items.Clear();
			foreach (var i in old) i.Dispose();
			Items.AddTo(base.Items, this);
		}

		private static readonly System.Reflection.FieldInfo _TastaturFang = typeof(Application).GetField("keyboard_capture", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);

		/// <summary>
		/// Mono gibt den Tastaturfang eines gezeigten Menüs beim Schließen nicht zurück: entsorgt (mit seinem Fenster) fragte die
		/// Nachrichtenschleife danach beim nächsten Klick sein Handle ab („Cannot access a disposed object“, z. B. nach dem Kontextmenü
		/// einer Liste auf „Nein“ der Lizenzmeldung, die Maske blieb gesperrt). Das gezeichnete Krypton-Menü hält keinen. Mit dem
		/// Fenster offen entsorgt, wird es nicht geschlossen: auch sein Nachrichtenfilter geht hier.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _TastaturFang?.GetValue(null) == this)
				_TastaturFang.SetValue(null, null);
			if (disposing)
				Application.RemoveMessageFilter(this);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Unter Mono führt nur Application.Run dem Menü mit dem Tastaturfang die Tasten und Klicks zu; die Fenster der Plug-ins bedient
		/// eine Schleife aus DoEvents (KitMainWindow), dort schlossen weder Escape noch ein Klick daneben das Menü. Solange es offen ist,
		/// tut dieser Filter dort, was Application.Run täte: Tasten gehen ans Menü, ein Klick außerhalb der offenen Menüs schließt sie.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			var fang = _TastaturFang?.GetValue(null) as ToolStrip;
			if (fang == null || Application.MessageLoop) return false;
			if (m.Msg >= 0x100 && m.Msg <= 0x107)   // WM_KEYDOWN … WM_SYSDEADCHAR
			{
				m.HWnd = fang.Handle;
				fang.PreProcessMessage(ref m);
				return true;
			}
			if (m.Msg != 0x201 && m.Msg != 0x204 && m.Msg != 0x207) return false;   // Maustaste gedrückt: links, rechts, Mitte
			var pt = Control.FromHandle(m.HWnd)?.PointToScreen(new Point((short)(long)m.LParam, (short)((long)m.LParam >> 16)));
			if (pt == null || !fang.Bounds.Contains(pt.Value) && !Bounds.Contains(pt.Value))
				Close(ToolStripDropDownCloseReason.AppClicked);
			return false;
		}

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			Application.RemoveMessageFilter(this);
			base.OnClosed(e);
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			base.OnOpening(e);
			Build();
			if (base.Items.Count == 0) e.Cancel = true;
		}

		protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
		{
			base.OnClosing(e);
			if (KeepOpenOnce && e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
			{
				KeepOpenOnce = false;
				e.Cancel = true;
				return;
			}
			var ce = new CancelEventArgs(e.Cancel);
			_Closing?.Invoke(this, ce);
			e.Cancel = ce.Cancel;
		}

		/// <summary>Zeigt das Menü an der Mausposition.</summary>
		public new bool Show()
		{
			return Show(Control.MousePosition);
		}

		/// <summary>Zeigt das Menü an der Mausposition.</summary>
		public bool Show(KryptonContextMenuPositionH horz, KryptonContextMenuPositionV vert)
		{
			return Show(Control.MousePosition, horz, vert);
		}

		/// <summary>Zeigt das Menü an einem Bildschirmpunkt.</summary>
		public new bool Show(Point screenPt)
		{
			return Show(screenPt, KryptonContextMenuPositionH.Left, KryptonContextMenuPositionV.Below);
		}

		public bool Show(Point screenPt, KryptonContextMenuPositionH horz, KryptonContextMenuPositionV vert)
		{
			return Show(new Rectangle(screenPt, Size.Empty), horz, vert);
		}

		/// <summary>Zeigt das Menü an einem Bildschirmrechteck.</summary>
		public bool Show(Rectangle screenRect)
		{
			return Show(screenRect, KryptonContextMenuPositionH.Left, KryptonContextMenuPositionV.Below);
		}

		public bool Show(Rectangle screenRect, KryptonContextMenuPositionH horz, KryptonContextMenuPositionV vert)
		{
			return Show(screenRect, horz, vert, false, true);
		}

		private Rectangle _PlaceRect;
		private KryptonContextMenuPositionH _PlaceH;
		private KryptonContextMenuPositionV _PlaceV;
		private bool _PlaceConstrain, _PlacePending;

		/// <summary>
		/// Zeigt das Menü neben einem Bildschirmrechteck: waagrecht links oder rechts bündig, senkrecht
		/// unten bündig oder darunter. Die Opening-Empfänger können das Menü noch füllen.
		/// Gibt false zurück, wenn nichts gezeigt wurde.
		/// </summary>
		public bool Show(Rectangle screenRect, KryptonContextMenuPositionH horz, KryptonContextMenuPositionV vert, bool keyboardActivated, bool constrain)
		{
			_PlaceRect = screenRect; _PlaceH = horz; _PlaceV = vert; _PlaceConstrain = constrain;
			_PlacePending = true;
			Build();
			base.Show(Place(GetPreferredSize(Size.Empty)));
			_PlacePending = false;
			return Visible;
		}

		/// <summary>Nach dem Öffnen (die Größe steht erst jetzt fest) an die gewünschte Stelle rücken.</summary>
		protected override void OnOpened(EventArgs e)
		{
			if (_PlacePending)
			{
				var pt = Place(Size);
				if (pt != Location) Location = pt;
			}
			Application.AddMessageFilter(this);
			base.OnOpened(e);
		}

		private Point Place(Size size)
		{
			var r = _PlaceRect;
			int x, y;
			switch (_PlaceH)
			{
				case KryptonContextMenuPositionH.Right: x = r.Right - size.Width; break;
				default: x = r.Left; break;
			}
			switch (_PlaceV)
			{
				case KryptonContextMenuPositionV.Bottom: y = r.Bottom - size.Height; break;
				default: y = r.Bottom; break;
			}
			if (_PlaceConstrain)
			{
				var wa = Screen.FromRectangle(r).WorkingArea;
				x = Math.Max(wa.Left, Math.Min(x, wa.Right - size.Width));
				y = Math.Max(wa.Top, Math.Min(y, wa.Bottom - size.Height));
			}
			return new Point(x, y);
		}
	}
}
