// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): Befehle und Schaltflächen
// (KryptonCommand, KryptonButton, KryptonCheckButton, KryptonDropButton, KryptonColorButton) und die
// Zusatzknöpfe in Eingabefeldern und Köpfen (ButtonSpec, ButtonSpecAny, ButtonSpecHeaderGroup).
// Ersetzt die gezeichneten Krypton-Schaltflächen durch Windows-Forms-Buttons.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Ein Befehl, den Schaltflächen und Menüeinträge auslösen und dessen Zustand sie zeigen.</summary>
	public class KryptonCommand : Component, INotifyPropertyChanged
	{
		private string _Text = "", _ExtraText = "", _TextLine1 = "", _TextLine2 = "";
		private Image _ImageSmall, _ImageLarge;
		private Color _ImageTransparentColor = Color.Empty;
		private Keys _ShortcutKeys = Keys.None;
		private string _ShortcutKeyDisplayString;
		private bool _ShowShortcutKeys = true;
		private bool _Enabled = true, _Visible = true, _Checked;
		private CheckState _CheckState = CheckState.Unchecked;

		/// <summary>Wird beim Ausführen des Befehls ausgelöst.</summary>
		public event EventHandler Execute;

		public event PropertyChangedEventHandler PropertyChanged;

		private void Set<T>(ref T field, T value, string name)
		{
			if (EqualityComparer<T>.Default.Equals(field, value)) return;
			field = value;
			OnPropertyChanged(new PropertyChangedEventArgs(name));
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}

		public string Text { get => _Text; set => Set(ref _Text, value ?? "", "Text"); }
		public string ExtraText { get => _ExtraText; set => Set(ref _ExtraText, value ?? "", "ExtraText"); }
		public string TextLine1 { get => _TextLine1; set => Set(ref _TextLine1, value ?? "", "TextLine1"); }
		public string TextLine2 { get => _TextLine2; set => Set(ref _TextLine2, value ?? "", "TextLine2"); }
		public Image ImageSmall { get => _ImageSmall; set => Set(ref _ImageSmall, value, "ImageSmall"); }
		public Image ImageLarge { get => _ImageLarge; set => Set(ref _ImageLarge, value, "ImageLarge"); }
		public Color ImageTransparentColor { get => _ImageTransparentColor; set => Set(ref _ImageTransparentColor, value, "ImageTransparentColor"); }
		public Keys ShortcutKeys { get => _ShortcutKeys; set => Set(ref _ShortcutKeys, value, "ShortcutKeys"); }
		public string ShortcutKeyDisplayString { get => _ShortcutKeyDisplayString; set => Set(ref _ShortcutKeyDisplayString, value, "ShortcutKeyDisplayString"); }
		public bool ShowShortcutKeys { get => _ShowShortcutKeys; set => Set(ref _ShowShortcutKeys, value, "ShowShortcutKeys"); }
		public bool Enabled { get => _Enabled; set => Set(ref _Enabled, value, "Enabled"); }
		// Meldet jedes Setzen: die Fenster zeigen so die im Designer verborgenen Schaltflächen ihres Befehls (InitializeNavigation).
		public bool Visible { get => _Visible; set { _Visible = value; OnPropertyChanged(new PropertyChangedEventArgs("Visible")); } }
		public object Tag { get; set; }

		public bool Checked
		{
			get => _Checked;
			set
			{
				if (_Checked == value) return;
				_Checked = value;
				_CheckState = value ? CheckState.Checked : CheckState.Unchecked;
				OnPropertyChanged(new PropertyChangedEventArgs("Checked"));
				OnPropertyChanged(new PropertyChangedEventArgs("CheckState"));
			}
		}

		public CheckState CheckState
		{
			get => _CheckState;
			set
			{
				if (_CheckState == value) return;
				_CheckState = value;
				_Checked = value != CheckState.Unchecked;
				OnPropertyChanged(new PropertyChangedEventArgs("CheckState"));
				OnPropertyChanged(new PropertyChangedEventArgs("Checked"));
			}
		}

		/// <summary>Führt den Befehl aus, wenn er freigegeben ist.</summary>
		public void PerformExecute()
		{
			if (Enabled) OnExecute(EventArgs.Empty);
		}

		protected virtual void OnExecute(EventArgs e)
		{
			Execute?.Invoke(this, e);
		}

		/// <summary>Der Text, den ein angebundenes Element zeigt.</summary>
		internal string DisplayText => !string.IsNullOrEmpty(_Text) ? _Text : _TextLine1;
	}

	/// <summary>Die Bilder eines Knopfes je Zustand.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ButtonImageStates
	{
		internal event EventHandler Changed;
		private Image _ImageNormal, _ImageDisabled, _ImagePressed, _ImageTracking;
		private Image _ImageCheckedNormal, _ImageCheckedPressed, _ImageCheckedTracking;

		private void Set(ref Image f, Image v) { if (f == v) return; f = v; Changed?.Invoke(this, EventArgs.Empty); }

		public Image ImageNormal { get => _ImageNormal; set => Set(ref _ImageNormal, value); }
		public Image ImageDisabled { get => _ImageDisabled; set => Set(ref _ImageDisabled, value); }
		public Image ImagePressed { get => _ImagePressed; set => Set(ref _ImagePressed, value); }
		public Image ImageTracking { get => _ImageTracking; set => Set(ref _ImageTracking, value); }
		public Image ImageCheckedNormal { get => _ImageCheckedNormal; set => Set(ref _ImageCheckedNormal, value); }
		public Image ImageCheckedPressed { get => _ImageCheckedPressed; set => Set(ref _ImageCheckedPressed, value); }
		public Image ImageCheckedTracking { get => _ImageCheckedTracking; set => Set(ref _ImageCheckedTracking, value); }
	}

	/// <summary>Text und Bild einer Schaltfläche, eines Etiketts oder eines Kopfes.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ButtonValues
	{
		internal event EventHandler Changed;
		private string _Text = "", _ExtraText = "", _Heading = "", _Description = "";
		private Image _Image;
		private Color _ImageTransparentColor = Color.Empty;

		public ButtonValues()
		{
			ImageStates = new ButtonImageStates();
			ImageStates.Changed += (s, e) => OnChanged();
		}

		private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

		public string Text { get => _Text; set { if (_Text == (value ?? "")) return; _Text = value ?? ""; OnChanged(); } }
		public string ExtraText { get => _ExtraText; set { if (_ExtraText == (value ?? "")) return; _ExtraText = value ?? ""; OnChanged(); } }
		public string Heading { get => _Heading; set { if (_Heading == (value ?? "")) return; _Heading = value ?? ""; OnChanged(); } }
		public string Description { get => _Description; set { if (_Description == (value ?? "")) return; _Description = value ?? ""; OnChanged(); } }
		public Image Image { get => _Image; set { if (_Image == value) return; _Image = value; OnChanged(); } }
		public Color ImageTransparentColor { get => _ImageTransparentColor; set { _ImageTransparentColor = value; OnChanged(); } }
		public ButtonImageStates ImageStates { get; }
	}

	/// <summary>Ein Zusatzknopf in einem Eingabefeld, Kopf oder Fenster.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class ButtonSpec : Component
	{
		internal event EventHandler Changed;
		private string _Text = "", _ToolTipTitle = "", _ToolTipBody = "", _ExtraText = "";
		private Image _Image, _ToolTipImage;
		private bool _Visible = true;
		private ButtonEnabled _Enabled = ButtonEnabled.Container;
		private KryptonCommand _KryptonCommand;

		protected ButtonSpec()
		{
			ImageStates = new ButtonImageStates();
			ImageStates.Changed += (s, e) => OnChanged();
			UniqueName = Guid.NewGuid().ToString("N").ToUpperInvariant();
		}

		/// <summary>Wird beim Klick auf den Knopf ausgelöst.</summary>
		public event EventHandler Click;

		internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

		public string Text { get => _Text; set { _Text = value ?? ""; OnChanged(); } }
		public string ExtraText { get => _ExtraText; set { _ExtraText = value ?? ""; OnChanged(); } }
		public Image Image { get => _Image; set { _Image = value; OnChanged(); } }
		public ButtonImageStates ImageStates { get; }
		public Color ImageTransparentColor { get; set; } = Color.Empty;
		public PaletteButtonStyle Style { get; set; } = PaletteButtonStyle.Inherit;
		public PaletteButtonSpecStyle Type { get; set; } = PaletteButtonSpecStyle.Generic;
		public PaletteButtonOrientation Orientation { get; set; } = PaletteButtonOrientation.Inherit;
		public string UniqueName { get; set; }
		public bool Visible { get => _Visible; set { _Visible = value; OnChanged(); } }
		public ButtonEnabled Enabled { get => _Enabled; set { _Enabled = value; OnChanged(); } }
		public string ToolTipTitle { get => _ToolTipTitle; set { _ToolTipTitle = value ?? ""; OnChanged(); } }
		public string ToolTipBody { get => _ToolTipBody; set { _ToolTipBody = value ?? ""; OnChanged(); } }
		public Image ToolTipImage { get => _ToolTipImage; set { _ToolTipImage = value; OnChanged(); } }
		public LabelStyle ToolTipStyle { get; set; } = LabelStyle.ToolTip;
		public object Tag { get; set; }

		/// <summary>Ein angebundener Befehl: sein Text, Bild und Zustand gelten, der Klick führt ihn aus.</summary>
		public KryptonCommand KryptonCommand
		{
			get => _KryptonCommand;
			set
			{
				if (_KryptonCommand == value) return;
				if (_KryptonCommand != null) _KryptonCommand.PropertyChanged -= Command_PropertyChanged;
				_KryptonCommand = value;
				if (_KryptonCommand != null) _KryptonCommand.PropertyChanged += Command_PropertyChanged;
				OnChanged();
			}
		}

		private void Command_PropertyChanged(object sender, PropertyChangedEventArgs e) { OnChanged(); }

		internal string EffectiveText => _KryptonCommand != null ? _KryptonCommand.DisplayText : _Text;
		internal Image EffectiveImage => _KryptonCommand?.ImageSmall ?? _Image ?? ImageStates.ImageNormal;
		internal bool EffectiveVisible => _Visible && (_KryptonCommand == null || _KryptonCommand.Visible);
		internal bool EffectiveEnabled(bool container)
		{
			if (_KryptonCommand != null && !_KryptonCommand.Enabled) return false;
			return _Enabled == ButtonEnabled.True || (_Enabled == ButtonEnabled.Container && container);
		}

		/// <summary>Löst den Klick aus (und den angebundenen Befehl).</summary>
		public void PerformClick()
		{
			OnClick(EventArgs.Empty);
		}

		protected virtual void OnClick(EventArgs e)
		{
			Click?.Invoke(this, e);
			_KryptonCommand?.PerformExecute();
		}
	}

	/// <summary>Ein frei verwendbarer Zusatzknopf.</summary>
	public class ButtonSpecAny : ButtonSpec { }

	/// <summary>Ein Zusatzknopf im Kopf einer Kopfgruppe.</summary>
	public class ButtonSpecHeaderGroup : ButtonSpec { }

	/// <summary>Die Zusatzknöpfe eines Steuerelements.</summary>
	public class ButtonSpecCollection<T> : Collection<T> where T : ButtonSpec
	{
		internal event EventHandler Changed;

		public void AddRange(T[] specs)
		{
			foreach (var s in specs) Add(s);
		}

		/// <summary>Der Zusatzknopf mit diesem UniqueName; null, wenn es keinen gibt.</summary>
		public T this[string uniqueName]
		{
			get
			{
				foreach (var s in this)
					if (s.UniqueName == uniqueName) return s;
				return null;
			}
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		protected override void SetItem(int index, T item)
		{
			base.SetItem(index, item);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>Zeigt die Zusatzknöpfe eines Steuerelements als kleine Buttons an dessen rechtem Rand.</summary>
	internal sealed class ButtonSpecHost<T> where T : ButtonSpec
	{
		private readonly Control _Owner;
		private readonly Func<bool> _AllowToolTips;
		private readonly Action _Geklickt;
		private readonly Dictionary<T, Button> _Buttons = new Dictionary<T, Button>();
		private ToolTip _ToolTip;

		/// <param name="geklickt">nach dem Klick eines Knopfes (z. B. das Click des Steuerelements, wie Krypton es für seine Knöpfe meldet)</param>
		public ButtonSpecHost(Control owner, ButtonSpecCollection<T> specs, Func<bool> allowToolTips, Action geklickt = null)
		{
			_Owner = owner;
			_AllowToolTips = allowToolTips;
			_Geklickt = geklickt;
			Specs = specs;
			specs.Changed += (s, e) => Rebuild();
			owner.EnabledChanged += (s, e) => Refresh();
		}

		public ButtonSpecCollection<T> Specs { get; }

		/// <summary>Die Breite der sichtbaren Knöpfe am rechten Rand.</summary>
		public int Breite
		{
			get
			{
				int breite = 0;
				foreach (var kv in _Buttons)
					if (kv.Key.EffectiveVisible) breite += kv.Value.Width;
				return breite;
			}
		}

		private void Rebuild()
		{
			foreach (var kv in new List<KeyValuePair<T, Button>>(_Buttons))
			{
				if (!Specs.Contains(kv.Key))
				{
					kv.Key.Changed -= Spec_Changed;
					_Owner.Controls.Remove(kv.Value);
					kv.Value.Dispose();
					_Buttons.Remove(kv.Key);
				}
			}
			foreach (var spec in Specs)
			{
				if (_Buttons.ContainsKey(spec)) continue;
				// Each spec becomes a plain flat WinForms Button, 20 pixels wide and docked to the
				// owner's right edge. The host never reads Style, Orientation, ExtraText,
				// ImageTransparentColor, ToolTipImage, ToolTipStyle or any ImageStates image
				// except ImageNormal. Krypton instead draws each spec itself from those palette
				// and image settings.
				var b = new Button
				{
					Dock = DockStyle.Right,
					Width = 20,
					FlatStyle = FlatStyle.Flat,
					TabStop = false,
					Cursor = Cursors.Default,
					ImageAlign = ContentAlignment.MiddleCenter,
				};
				b.FlatAppearance.BorderSize = 0;
				var s = spec;
				b.Click += (o, e) => { s.PerformClick(); _Geklickt?.Invoke(); };
				spec.Changed += Spec_Changed;
				_Buttons[spec] = b;
				_Owner.Controls.Add(b);
			}
			Refresh();
		}

		private void Spec_Changed(object sender, EventArgs e) { Refresh(); }

		/// <summary>Das Zeichen eines Knopfes ohne Bild und Text, nach seiner Art.</summary>
		private static string Glyph(PaletteButtonSpecStyle type)
		{
			// Only DropDown and FormCheckForErrors get a fallback character here. A spec of any
			// other Type that has no image and no text shows an empty button, whereas Krypton
			// draws a built-in palette image for types such as Close or Context.
			switch (type)
			{
				case PaletteButtonSpecStyle.DropDown: return "\u25BE";
				case PaletteButtonSpecStyle.FormCheckForErrors: return "!";
				default: return "";
			}
		}

		public void Refresh()
		{
			foreach (var kv in _Buttons)
			{
				var spec = kv.Key;
				var b = kv.Value;
				b.Image = spec.EffectiveImage;
				b.Text = b.Image != null ? "" : !string.IsNullOrEmpty(spec.EffectiveText) ? spec.EffectiveText : Glyph(spec.Type);
				b.Visible = spec.EffectiveVisible;
				b.Enabled = spec.EffectiveEnabled(_Owner.Enabled);
				string tip = string.IsNullOrEmpty(spec.ToolTipBody) ? spec.ToolTipTitle : (string.IsNullOrEmpty(spec.ToolTipTitle) ? spec.ToolTipBody : spec.ToolTipTitle + "\n" + spec.ToolTipBody);
				if (_AllowToolTips() && !string.IsNullOrEmpty(tip))
				{
					if (_ToolTip == null) _ToolTip = new ToolTip();
					_ToolTip.SetToolTip(b, tip);
				}
				else
				{
					_ToolTip?.SetToolTip(b, null);
				}
			}
		}
	}

	/// <summary>Bindet eine Schaltfläche an einen KryptonCommand und wendet ihre Paletten je Zustand an.</summary>
	internal static class ButtonBehaviour
	{
		public static void ApplyCommand(ButtonBase b, KryptonCommand cmd, ButtonValues values)
		{
			if (cmd != null)
			{
				b.Text = cmd.DisplayText;
				if (cmd.ImageSmall != null) b.Image = cmd.ImageSmall;
				b.Enabled = cmd.Enabled;
			}
			else
			{
				b.Text = values.Text;
				b.Image = values.Image ?? values.ImageStates.ImageNormal;
			}
		}
	}

	/// <summary>Eine Schaltfläche mit Krypton-Stil, Paletten je Zustand und optionalem Befehl.</summary>
	public class KryptonButton : Button, VisualControlBase
	{
		private KryptonCommand _KryptonCommand;
		private KryptonContextMenu _KryptonContextMenu;
		private bool _Tracking, _Pressed, _Updating;
		// Ob die Textfarbe aus einer Palette stammt, und die eigene davor (ein Zustand ohne Textfarbe nimmt sie wieder).
		private bool _PaletteForeColor;
		private Color _OwnForeColor;

		public KryptonButton()
		{
			Values = new ButtonValues();
			Values.Changed += (s, e) => UpdateFromValues();
			StateCommon = new PaletteTripleRedirect();
			StateNormal = new PaletteTriple();
			StateDisabled = new PaletteTriple();
			StateTracking = new PaletteTriple();
			StatePressed = new PaletteTriple();
			OverrideDefault = new PaletteTripleRedirect();
			OverrideFocus = new PaletteTripleRedirect();
			StateCheckedNormal = new PaletteTriple();
			StateCheckedTracking = new PaletteTriple();
			foreach (var p in new PaletteTriple[] { StateCommon, StateNormal, StateDisabled, StateTracking, StatePressed, OverrideDefault, OverrideFocus, StateCheckedNormal, StateCheckedTracking })
				p.Changed += (s, e) => ApplyPalette();
			UseVisualStyleBackColor = true;
		}

		public ButtonValues Values { get; }
		/// <summary>
		/// ButtonStyle is only stored in this stub and never changes how the button looks. Krypton
		/// chooses the button's palette styling from it.
		/// </summary>
		public ButtonStyle ButtonStyle { get; set; } = ButtonStyle.Standalone;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public PaletteTripleRedirect StateCommon { get; }
		public PaletteTriple StateNormal { get; }
		public PaletteTriple StateDisabled { get; }
		public PaletteTriple StateTracking { get; }
		public PaletteTriple StatePressed { get; }
		public PaletteTripleRedirect OverrideDefault { get; }
		public PaletteTripleRedirect OverrideFocus { get; }
		public PaletteTriple StateCheckedNormal { get; }
		public PaletteTriple StateCheckedTracking { get; }

		/// <summary>Ein angebundener Befehl: Text, Bild und Freigabe kommen von ihm, der Klick führt ihn aus.</summary>
		public KryptonCommand KryptonCommand
		{
			get => _KryptonCommand;
			set
			{
				if (_KryptonCommand == value) return;
				if (_KryptonCommand != null) _KryptonCommand.PropertyChanged -= Command_PropertyChanged;
				_KryptonCommand = value;
				if (_KryptonCommand != null) _KryptonCommand.PropertyChanged += Command_PropertyChanged;
				UpdateFromValues();
			}
		}

		/// <summary>Das Kontextmenü, das ein Rechtsklick zeigt.</summary>
		public virtual KryptonContextMenu KryptonContextMenu
		{
			get => _KryptonContextMenu;
			set => _KryptonContextMenu = value;
		}

		private void Command_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (InvokeRequired) { BeginInvoke((PropertyChangedEventHandler)Command_PropertyChanged, sender, e); return; }
			// Ein unsichtbarer Befehl verbirgt seine Schaltfläche (so blenden die Fenster die Schaltflächen der Basis aus).
			if (e.PropertyName == "Visible") Visible = ((KryptonCommand)sender).Visible;
			UpdateFromValues();
		}

		/// <summary>Zeigt den Text: der Wert aus Values, sonst der des Steuerelements.</summary>
		public override string Text
		{
			get => base.Text;
			set
			{
				base.Text = value;
				if (!_Updating && _KryptonCommand == null) { _Updating = true; Values.Text = value; _Updating = false; }
			}
		}

		protected virtual void UpdateFromValues()
		{
			if (_Updating) return;
			_Updating = true;
			try
			{
				ButtonBehaviour.ApplyCommand(this, _KryptonCommand, Values);
				if (Image != null && !string.IsNullOrEmpty(Text))
				{
					ImageAlign = ContentAlignment.MiddleLeft;
					TextImageRelation = TextImageRelation.ImageBeforeText;
				}
			}
			finally { _Updating = false; }
		}

		/// <summary>
		/// Krypton bricht den Text einer Schaltfläche um; Mono auch, zeigt aber nur die Zeilen, die ganz in die Fläche 4 Punkte
		/// innerhalb des Rahmens passen: in der Knopfleiste (34 Punkte hoch) blieb von „Aktuelle Version setzen“ nur die erste
		/// Zeile, von „Summen und Nettoerlöse neu berechnen ...“ (Umsatzliste) nur „Summen und“. Ist eine Schaltfläche für mehrere
		/// Zeilen angelegt (mindestens zwei hoch) und braucht ihr umbrochener Text mehr, wird sie so hoch wie er; eine einzeilige
		/// bleibt, wie sie ist.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, Math.Max(height, TextHeight(width, height)), specified);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			HoeheNachText();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			HoeheNachText();
		}

		/// <summary>Nach neuem Text oder neuer Schrift: die Schaltfläche wächst, wenn der umbrochene Text mehr braucht.</summary>
		private void HoeheNachText()
		{
			int hoehe = TextHeight(Width, Height);
			if (Height < hoehe) Height = hoehe;
		}

		/// <summary>Die Höhe, die der Text umbrochen in dieser Breite braucht; 0 bei einer einzeiligen Schaltfläche.</summary>
		private int TextHeight(int width, int height)
		{
			int breite = width - 8 - (Image != null ? Image.Width : 0);
			if (string.IsNullOrEmpty(Text) || breite <= 0) return 0;
			var flags = TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;
			if (height < 2 * TextRenderer.MeasureText(Text, Font, new Size(int.MaxValue, 0), flags).Height) return 0;
			return TextRenderer.MeasureText(Text, Font, new Size(breite, 0), flags).Height + 8;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			_KryptonCommand?.PerformExecute();
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			_Pressed = false;
			ApplyPalette();
			if (mevent.Button == MouseButtons.Right)
			{
				var menu = KryptonContextMenu;
				if (menu != null) menu.Show(PointToScreen(mevent.Location));
			}
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			base.OnMouseDown(mevent);
			if (mevent.Button == MouseButtons.Left) { _Pressed = true; ApplyPalette(); }
		}

		protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); _Tracking = true; ApplyPalette(); }
		protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); _Tracking = false; _Pressed = false; ApplyPalette(); }
		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); ApplyPalette(); }
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); ApplyPalette(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); ApplyPalette(); }

		/// <summary>Ob die Schaltfläche im gedrückten (eingerasteten) Zustand gezeichnet wird.</summary>
		protected virtual bool IsCheckedState => false;

		/// <summary>Übernimmt die Farben des aktuellen Zustands.</summary>
		protected void ApplyPalette()
		{
			PaletteTriple state;
			// While the button is checked, pressing it falls back to StateCheckedTracking because
			// this stub has no checked-pressed palette. Krypton's check button has its own
			// StateCheckedPressed for that case.
			if (!Enabled) state = StateDisabled;
			else if (IsCheckedState) state = _Tracking || _Pressed ? StateCheckedTracking : StateCheckedNormal;
			else state = _Pressed ? StatePressed : _Tracking ? StateTracking : StateNormal;
			// OverrideDefault is never consulted here, so a button that is the form's default
			// button gets no extra styling. Krypton applies OverrideDefault on top of the state
			// palette for the default button. Only the Back and Content parts of the triples take
			// effect in this stub.
			PaletteTriple focus = Focused ? (PaletteTriple)OverrideFocus : null;
			PaletteBack[] backs = { focus?.Back, state.Back, StateCommon.Back };
			bool any = false;
			foreach (var b in backs) if (b != null && !b.Color1.IsEmpty) any = true;
			if (any)
			{
				UseVisualStyleBackColor = false;
				PaletteApply.Back(this, backs);
			}
			PaletteContent[] contents = { focus?.Content, state.Content, StateCommon.Content };
			bool paletteForeColor = Array.Exists(contents, c => c != null && !c.EffectiveColor.IsEmpty);
			if (paletteForeColor && !_PaletteForeColor)
				_OwnForeColor = ForeColor;
			else if (!paletteForeColor && _PaletteForeColor)
				ForeColor = _OwnForeColor;
			_PaletteForeColor = paletteForeColor;
			PaletteApply.Content(this, contents);
		}
	}

	/// <summary>Eine Schaltfläche, die eingerastet bleibt.</summary>
	public class KryptonCheckButton : KryptonButton
	{
		private bool _Checked;

		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get => _Checked;
			set
			{
				if (_Checked == value) return;
				_Checked = value;
				if (KryptonCommand != null) KryptonCommand.Checked = value;
				ApplyPalette();
				OnCheckedChanged(EventArgs.Empty);
			}
		}

		protected override bool IsCheckedState => _Checked;

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			CheckedChanged?.Invoke(this, e);
		}

		protected override void OnClick(EventArgs e)
		{
			Checked = !Checked;
			base.OnClick(e);
		}

		protected override void UpdateFromValues()
		{
			base.UpdateFromValues();
			if (KryptonCommand != null && KryptonCommand.Checked != _Checked) Checked = KryptonCommand.Checked;
			if (_Checked && Values.ImageStates.ImageCheckedNormal != null) Image = Values.ImageStates.ImageCheckedNormal;
		}
	}

	/// <summary>Angaben zum Aufklappen eines Menüs an einer Schaltfläche.</summary>
	public class ContextPositionMenuArgs : CancelEventArgs
	{
		public ContextPositionMenuArgs(KryptonContextMenu kcm, KryptonContextMenuPositionH positionH, KryptonContextMenuPositionV positionV)
		{
			KryptonContextMenu = kcm;
			PositionH = positionH;
			PositionV = positionV;
		}

		public KryptonContextMenu KryptonContextMenu { get; set; }
		public KryptonContextMenuPositionH PositionH { get; set; }
		public KryptonContextMenuPositionV PositionV { get; set; }
	}

	/// <summary>Eine Schaltfläche mit Aufklapp-Teil, der ein Kontextmenü zeigt.</summary>
	public class KryptonDropButton : KryptonButton
	{
		private const int DropWidth = 16;

		/// <summary>Wird vor dem Aufklappen ausgelöst; der Empfänger kann das Menü füllen oder abbrechen.</summary>
		public event EventHandler<ContextPositionMenuArgs> DropDown;

		/// <summary>True: nur der rechte Teil klappt auf, der Rest klickt. False: die ganze Fläche klappt auf.</summary>
		public bool Splitter { get; set; } = true;

		protected virtual void OnDropDown(ContextPositionMenuArgs e)
		{
			DropDown?.Invoke(this, e);
		}

		private bool _DropClick;

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			_DropClick = mevent.Button == MouseButtons.Left && (!Splitter || mevent.X >= Width - DropWidth);
			base.OnMouseDown(mevent);
		}

		protected override void OnClick(EventArgs e)
		{
			if (_DropClick || !Splitter)
			{
				_DropClick = false;
				PerformDropDown();
				return;
			}
			base.OnClick(e);
		}

		/// <summary>Klappt das Menü unter der Schaltfläche auf.</summary>
		private void PerformDropDown()
		{
			var args = new ContextPositionMenuArgs(KryptonContextMenu, KryptonContextMenuPositionH.Left, KryptonContextMenuPositionV.Below);
			OnDropDown(args);
			if (args.Cancel) return;
			var menu = args.KryptonContextMenu ?? KryptonContextMenu;
			if (menu != null) menu.Show(RectangleToScreen(ClientRectangle), args.PositionH, args.PositionV);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			// Pfeil des Aufklapp-Teils
			int x = Width - DropWidth / 2 - 4, y = Height / 2 - 2;
			using (var br = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				pevent.Graphics.FillPolygon(br, new[] { new Point(x, y), new Point(x + 8, y), new Point(x + 4, y + 4) });
			if (Splitter)
				using (var pen = new Pen(SystemColors.ControlDark))
					pevent.Graphics.DrawLine(pen, Width - DropWidth, 4, Width - DropWidth, Height - 5);
		}
	}

	/// <summary>Angaben zu einer gewählten Farbe.</summary>
	public class ColorEventArgs : EventArgs
	{
		public ColorEventArgs(Color color) { Color = color; }
		public Color Color { get; }
	}

	/// <summary>Die Texte des Farbmenüs einer Farbschaltfläche.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PaletteColorButtonStrings
	{
		public string MoreColors { get; set; } = "More Colors...";
		public string NoColor { get; set; } = "No Color";
		public string RecentColors { get; set; } = "Recent Colors";
		public string StandardColors { get; set; } = "Standard Colors";
		public string ThemeColors { get; set; } = "Theme Colors";
	}

	/// <summary>Eine Schaltfläche, die eine Farbe wählen lässt und die gewählte zeigt.</summary>
	public class KryptonColorButton : KryptonButton
	{
		private Color _SelectedColor = Color.Red;

		public event EventHandler<ColorEventArgs> SelectedColorChanged;

		public PaletteColorButtonStrings Strings { get; } = new PaletteColorButtonStrings();
		public bool VisibleMoreColors { get; set; } = true;

		public Color SelectedColor
		{
			get => _SelectedColor;
			set
			{
				if (_SelectedColor == value) return;
				_SelectedColor = value;
				Invalidate();
				OnSelectedColorChanged(new ColorEventArgs(value));
			}
		}

		protected virtual void OnSelectedColorChanged(ColorEventArgs e)
		{
			SelectedColorChanged?.Invoke(this, e);
		}

		/// <summary>Ein Klick öffnet das Farbmenü: Standardfarben, keine Farbe, weitere Farben.</summary>
		protected override void OnClick(EventArgs e)
		{
			// The menu offers a fixed list of nine standard colors plus No Color and, optionally,
			// More Colors. Strings.ThemeColors and Strings.RecentColors are never shown. Krypton's
			// color menu also has theme and recent color sections.
			var menu = new ContextMenuStrip();
			menu.Items.Add(new ToolStripLabel(Strings.StandardColors));
			foreach (var c in new[] { Color.Black, Color.White, Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.Orange, Color.Purple, Color.Gray })
			{
				var col = c;
				var bmp = new Bitmap(16, 16);
				using (var g = Graphics.FromImage(bmp)) g.Clear(col);
				menu.Items.Add(col.Name, bmp, (s, a) => SelectedColor = col);
			}
			menu.Items.Add(Strings.NoColor, null, (s, a) => SelectedColor = Color.Empty);
			if (VisibleMoreColors)
				menu.Items.Add(Strings.MoreColors, null, (s, a) =>
				{
					using (var dlg = new ColorDialog { Color = SelectedColor })
						if (dlg.ShowDialog(FindForm()) == DialogResult.OK) SelectedColor = dlg.Color;
				});
			menu.Closed += (s, a) => BeginInvoke((Action)menu.Dispose);
			menu.Show(this, new Point(0, Height));
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if (_SelectedColor.IsEmpty) return;
			using (var br = new SolidBrush(_SelectedColor))
				pevent.Graphics.FillRectangle(br, 4, Height - 7, Width - 8, 4);
		}
	}
}
