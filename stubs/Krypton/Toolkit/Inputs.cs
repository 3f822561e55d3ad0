// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): die Eingabefelder
// (KryptonTextBox, KryptonRichTextBox, KryptonComboBox, KryptonNumericUpDown, KryptonCheckBox,
// KryptonRadioButton, KryptonListBox, KryptonCheckedListBox). Ersetzt die Krypton-Hüllen um die
// Windows-Forms-Felder: jedes ist hier selbst das Windows-Forms-Feld mit Paletten und Zusatzknöpfen.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Ein Krypton-Steuerelement, das ein Windows-Forms-Feld enthält.</summary>
	public interface IContainedInputControl
	{
		Control ContainedControl { get; }
	}

	/// <summary>Ein Listeneintrag, der seinen Text und sein Bild selbst nennt.</summary>
	public interface IContentValues
	{
		Image GetImage(PaletteState state);
		Color GetImageTransparentColor(PaletteState state);
		string GetShortText();
		string GetLongText();
	}

	/// <summary>Inhaltswerte eines Etiketts, Kontrollkästchens oder Optionsfeldes.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class LabelValues : ButtonValues { }

	/// <summary>Gemeinsames Verhalten der Eingabefelder: Paletten je Zustand (normal, aktiv, gesperrt).</summary>
	internal sealed class InputPaletteBehaviour
	{
		private readonly Control _Control;
		private readonly PaletteDouble _Common, _Normal, _Active, _Disabled;
		private readonly Func<bool> _AlwaysActive;
		private bool _Active2;
		private int _InitCount;

		/// <summary>Zwischen BeginInit und EndInit werden Palettenänderungen erst am Ende übernommen.</summary>
		public void BeginInit() { _InitCount++; }

		public void EndInit()
		{
			if (_InitCount > 0) _InitCount--;
			Apply();
		}

		public InputPaletteBehaviour(Control c, PaletteDouble common, PaletteDouble normal, PaletteDouble active, PaletteDouble disabled, Func<bool> alwaysActive)
		{
			_Control = c; _Common = common; _Normal = normal; _Active = active; _Disabled = disabled; _AlwaysActive = alwaysActive;
			foreach (var p in new[] { common, normal, active, disabled }) if (p != null) p.Changed += (s, e) => Apply();
			c.GotFocus += (s, e) => { _Active2 = true; Apply(); };
			c.LostFocus += (s, e) => { _Active2 = false; Apply(); };
			c.EnabledChanged += (s, e) => Apply();
		}

		public void Apply()
		{
			if (_InitCount > 0) return;
			PaletteDouble state = !_Control.Enabled ? _Disabled : (_Active2 || _AlwaysActive()) ? _Active : _Normal;
			PaletteApply.Back(_Control, state?.Back, _Normal?.Back, _Common?.Back);
			PaletteApply.Content(_Control, (state as PaletteTriple)?.Content, (_Normal as PaletteTriple)?.Content, (_Common as PaletteTriple)?.Content);
		}
	}

	/// <summary>Ein Textfeld mit Krypton-Paletten und Zusatzknöpfen am rechten Rand.</summary>
	public class KryptonTextBox : TextBox, VisualControlBase, IContainedInputControl, ISupportInitialize
	{
		public void BeginInit() { _Palette.BeginInit(); }
		public void EndInit() { _Palette.EndInit(); }

		private readonly InputPaletteBehaviour _Palette;
		private readonly ButtonSpecHost<ButtonSpecAny> _Specs;

		public KryptonTextBox()
		{
			StateCommon = new PaletteTriple();
			StateNormal = new PaletteTriple();
			StateActive = new PaletteTriple();
			StateDisabled = new PaletteTriple();
			_Palette = new InputPaletteBehaviour(this, StateCommon, StateNormal, StateActive, StateDisabled, () => AlwaysActive);
			ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>();
			_Specs = new ButtonSpecHost<ButtonSpecAny>(this, ButtonSpecs, () => AllowButtonSpecToolTips);
		}

		public PaletteTriple StateCommon { get; }
		public PaletteTriple StateNormal { get; }
		public PaletteTriple StateActive { get; }
		public PaletteTriple StateDisabled { get; }
		public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }
		public bool AllowButtonSpecToolTips { get; set; }
		public bool AlwaysActive { get; set; } = true;
		public InputControlStyle InputControlStyle { get; set; } = InputControlStyle.Standalone;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);
		public KryptonContextMenu KryptonContextMenu { get; set; }

		/// <summary>Die Hintergrundfarbe, die die aufgelöste Palette für Stil und Zustand nennt.</summary>
		public Color GetBackColor1(PaletteBackStyle style, PaletteState state) => GetResolvedPalette().GetBackColor1(style, state);

		/// <summary>Die Textfarbe, die die aufgelöste Palette für Stil und Zustand nennt.</summary>
		public Color GetContentShortTextColor1(PaletteContentStyle style, PaletteState state) => GetResolvedPalette().GetContentShortTextColor1(style, state);

		/// <summary>Das enthaltene Windows-Forms-Textfeld (hier das Feld selbst).</summary>
		public TextBox TextBox => this;
		public Control ContainedControl => this;

		/// <summary>
		/// Der Text; null ist wie unter .NET der leere Text (Monos Feld meldete für null an einem leeren Feld TextChanged: eine Bindung
		/// ohne Wert machte so beim ersten Zeigen die Artikelmaske geändert).
		/// </summary>
		public override string Text { get => base.Text; set => base.Text = value ?? string.Empty; }

		/// <summary>
		/// Der Mauszeiger des Steuerelements, getrennt von dem des enthaltenen Textfelds (Control.Cursor): eine
		/// Ableitung, die beim Setzen auch TextBox.Cursor setzt, ruft sich so nicht selbst auf.
		/// </summary>
		public new virtual Cursor Cursor { get => base.Cursor; set => base.Cursor = value; }

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			if (mevent.Button == MouseButtons.Right && KryptonContextMenu != null)
				KryptonContextMenu.Show(PointToScreen(mevent.Location));
		}
	}

	/// <summary>Ein RTF-Feld mit Krypton-Paletten.</summary>
	public class KryptonRichTextBox : RichTextBox, VisualControlBase, IContainedInputControl, ISupportInitialize
	{
		public void BeginInit() { _Palette.BeginInit(); }
		public void EndInit() { _Palette.EndInit(); }

		private readonly InputPaletteBehaviour _Palette;

		public KryptonRichTextBox()
		{
			StateCommon = new PaletteTriple();
			StateNormal = new PaletteTriple();
			StateActive = new PaletteTriple();
			StateDisabled = new PaletteTriple();
			_Palette = new InputPaletteBehaviour(this, StateCommon, StateNormal, StateActive, StateDisabled, () => AlwaysActive);
		}

		public PaletteTriple StateCommon { get; }
		public PaletteTriple StateNormal { get; }
		public PaletteTriple StateActive { get; }
		public PaletteTriple StateDisabled { get; }
		public bool AlwaysActive { get; set; } = true;
		public InputControlStyle InputControlStyle { get; set; } = InputControlStyle.Standalone;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);
		public KryptonContextMenu KryptonContextMenu { get; set; }

		/// <summary>Das enthaltene Windows-Forms-RTF-Feld (hier das Feld selbst).</summary>
		public RichTextBox RichTextBox => this;
		public Control ContainedControl => this;

		/// <summary>
		/// Der RTF-Inhalt; wie im Windows-RTF-Feld steht die Einfügemarke nach dem Setzen am Anfang. Monos Feld ließ sie am Ende, und
		/// endete der Text ohne Absatzmarke bei gesetzter Schrift, warf beim Anlegen des Fensters die Abfrage der Ausrichtung
		/// (NullReferenceException in Document.ParagraphStart: ein gespeicherter, ganz überschriebener Mahntext öffnete nicht wieder).
		/// Wie dort schließt die letzte Absatzmarke vor dem Ende des RTF den letzten Absatz ab, und Rtf schreibt jeden Absatz mit seiner
		/// Absatzmarke: Monos Feld machte beim Setzen aus ihr einen weiteren, leeren Absatz (ein Text wuchs bei jedem Speichern um einen)
		/// und schrieb nach einem über SelectedText ersetzten Text den letzten Absatz ohne sie.
		/// </summary>
		public new string Rtf
		{
			get { string rtf = base.Rtf; return Regex.Matches(rtf, @"\\par\b").Count < Lines.Length ? rtf.Insert(rtf.LastIndexOf('}'), "\\par\n") : rtf; }
			set { base.Rtf = value == null ? value : Regex.Replace(value, @"\\par(?=(\s*\})+[\s\0]*$)", ""); Select(0, 0); }
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			if (mevent.Button == MouseButtons.Right && KryptonContextMenu != null)
				KryptonContextMenu.Show(PointToScreen(mevent.Location));
		}
	}

	/// <summary>Ein Auswahlfeld mit Krypton-Paletten und Zusatzknöpfen.</summary>
	public class KryptonComboBox : ComboBox, VisualControlBase, IContainedInputControl, ISupportInitialize
	{
		public void BeginInit() { _Palette.BeginInit(); }
		public void EndInit() { _Palette.EndInit(); }

		private readonly InputPaletteBehaviour _Palette;
		private readonly ButtonSpecHost<ButtonSpecAny> _Specs;

		public KryptonComboBox()
		{
			StateCommon = new PaletteListState();
			StateNormal = new PaletteListState();
			StateActive = new PaletteListState();
			StateDisabled = new PaletteListState();
			StateTracking = new PaletteListState();
			_Palette = new InputPaletteBehaviour(this, StateCommon.ComboBox, StateNormal.ComboBox, StateActive.ComboBox, StateDisabled.ComboBox, () => AlwaysActive);
			FormattingEnabled = true;
			ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>();
			_Specs = new ButtonSpecHost<ButtonSpecAny>(this, ButtonSpecs, () => AllowButtonSpecToolTips, () =>
			{
				_KnopfKlick = true;
				try { OnClick(EventArgs.Empty); }
				finally { _KnopfKlick = false; }
			});
		}

		/// <summary>
		/// Wie bei Krypton, wo das Auswahlfeld ein inneres Steuerelement ist: Click der Combobox kommt von ihren Knöpfen
		/// (ButtonSpecs), nicht vom Klick in das Auswahlfeld.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (_KnopfKlick)
				base.OnClick(e);
		}
		private bool _KnopfKlick;

		/// <summary>
		/// Mono legt Text und Pfeil der Liste über die ganze Breite des Auswahlfelds und ordnet bei einer Größenänderung die Knöpfe
		/// (ButtonSpecs) nicht neu an: der Bearbeiten-Knopf des OKCombobox lag als Quadrat über dem Pfeil (die Liste öffnete sich mit
		/// der Maus nicht) oder mitten über dem Text. Wie bei Krypton stehen die Knöpfe rechts neben dem Pfeil: Text und Pfeil enden vor ihnen.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			PerformLayout();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			PerformLayout();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			PerformLayout();
		}

		private static readonly FieldInfo _Textbereich = typeof(ComboBox).GetField("text_area", BindingFlags.NonPublic | BindingFlags.Instance);
		private static readonly FieldInfo _Pfeilbereich = typeof(ComboBox).GetField("button_area", BindingFlags.NonPublic | BindingFlags.Instance);
		private static readonly FieldInfo _Textfeld = typeof(ComboBox).GetField("textbox_ctrl", BindingFlags.NonPublic | BindingFlags.Instance);

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (_Textbereich == null || _Pfeilbereich == null || DropDownStyle == ComboBoxStyle.Simple)
				return;
			var textRect = (Rectangle)_Textbereich.GetValue(this);
			int weg = textRect.Width - (ClientSize.Width - _Specs.Breite);
			if (weg == 0)
				return;
			var pfeilRect = (Rectangle)_Pfeilbereich.GetValue(this);
			textRect.Width -= weg;
			pfeilRect.X -= weg;
			_Textbereich.SetValue(this, textRect);
			_Pfeilbereich.SetValue(this, pfeilRect);
			if (_Textfeld?.GetValue(this) is Control feld)
				feld.Width -= weg;
			Invalidate();
		}

		public PaletteListState StateCommon { get; }
		public PaletteListState StateNormal { get; }
		public PaletteListState StateActive { get; }
		public PaletteListState StateDisabled { get; }
		public PaletteListState StateTracking { get; }
		public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }
		public bool AllowButtonSpecToolTips { get; set; }
		public bool AlwaysActive { get; set; } = true;
		public InputControlStyle InputControlStyle { get; set; } = InputControlStyle.Standalone;
		public ButtonStyle DropButtonStyle { get; set; } = ButtonStyle.InputControl;
		public PaletteBackStyle DropBackStyle { get; set; } = PaletteBackStyle.InputControlStandalone;
		public ButtonStyle ItemStyle { get; set; } = ButtonStyle.ListItem;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);
		public KryptonContextMenu KryptonContextMenu { get; set; }

		protected override void OnFormat(ListControlConvertEventArgs e)
		{
			base.OnFormat(e);
			ContentText.Format(e);
		}

		/// <summary>Das enthaltene Windows-Forms-Auswahlfeld (hier das Feld selbst).</summary>
		public ComboBox ComboBox => this;
		public Control ContainedControl => this;

		/// <summary>Die Datenquelle der Liste; abgeleitete Felder können sie ergänzen.</summary>
		public new virtual object DataSource
		{
			get => base.DataSource;
			set => base.DataSource = value;
		}
	}

	/// <summary>Ein Zahlenfeld mit Krypton-Paletten und Zusatzknöpfen.</summary>
	public class KryptonNumericUpDown : NumericUpDown, VisualControlBase, IContainedInputControl
	{
		private readonly InputPaletteBehaviour _Palette;
		private readonly ButtonSpecHost<ButtonSpecAny> _Specs;

		public KryptonNumericUpDown()
		{
			StateCommon = new PaletteTriple();
			StateNormal = new PaletteTriple();
			StateActive = new PaletteTriple();
			StateDisabled = new PaletteTriple();
			_Palette = new InputPaletteBehaviour(this, StateCommon, StateNormal, StateActive, StateDisabled, () => AlwaysActive);
			ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>();
			_Specs = new ButtonSpecHost<ButtonSpecAny>(this, ButtonSpecs, () => AllowButtonSpecToolTips);
		}

		public PaletteTriple StateCommon { get; }
		public PaletteTriple StateNormal { get; }
		public PaletteTriple StateActive { get; }
		public PaletteTriple StateDisabled { get; }
		public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }
		public bool AllowButtonSpecToolTips { get; set; }
		public bool AlwaysActive { get; set; } = true;
		public InputControlStyle InputControlStyle { get; set; } = InputControlStyle.Standalone;
		public ButtonStyle UpDownButtonStyle { get; set; } = ButtonStyle.InputControl;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Das enthaltene Windows-Forms-Zahlenfeld (hier das Feld selbst).</summary>
		public NumericUpDown NumericUpDown => this;
		public Control ContainedControl => this;

		/// <summary>
		/// Unter Mono reicht das Textfeld des Zahlenfelds unter die Pfeile: rechtsbündiger Text (z.B. die Frist der Mahnungen)
		/// stand verdeckt darunter. Das Textfeld endet darum vor den Pfeilen; stehen sie links (UpDownAlign Left, die Frist der
		/// Grundeinstellungen), beginnt es hinter ihnen (Mono ließ es ebenso unter ihnen beginnen, die Zahl war nicht zu sehen).
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (Controls.Count == 2 && Controls[1] is TextBox Feld)
			{
				if (Feld.Left < Controls[0].Left && Feld.Right > Controls[0].Left)
					Feld.Width = Controls[0].Left - Feld.Left;
				else if (UpDownAlign == LeftRightAlignment.Left && Feld.Left < Controls[0].Right)
					Feld.SetBounds(Controls[0].Right, Feld.Top, Feld.Right - Controls[0].Right, Feld.Height);
			}
		}

		/// <summary>
		/// Unter Mono zählte die erste Änderung des Textes nach dem Betreten nicht als Eingabe: der markierte Text durch eine
		/// Ziffer ersetzt, zeigte das Feld sie, Value blieb der alte Wert (im Briefpapier wurde „Oben“ 5 nicht gespeichert).
		/// Eine Änderung, während das Feld den Fokus hat, ist Eingabe des Benutzers.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (ContainsFocus)
				UserEdit = true;
			base.OnTextChanged(e);
		}
	}

	/// <summary>Gemeinsames Verhalten von Kontrollkästchen und Optionsfeld: Values und Paletten.</summary>
	internal static class CheckLabelBehaviour
	{
		public static void Attach(ButtonBase c, LabelValues values, PaletteContent[] states, Func<bool> updating, Action<bool> setUpdating)
		{
			values.Changed += (s, e) =>
			{
				if (updating()) return;
				setUpdating(true);
				try
				{
					c.Text = string.IsNullOrEmpty(values.ExtraText) ? values.Text : values.Text + " " + values.ExtraText;
					c.Image = values.Image;
					if (c.Image != null) c.TextImageRelation = TextImageRelation.ImageBeforeText;
				}
				finally { setUpdating(false); }
			};
			foreach (var p in states) p.Changed += (s, e) => PaletteApply.Content(c, states);
		}
	}

	/// <summary>Ein Kontrollkästchen mit Krypton-Werten und -Paletten.</summary>
	public class KryptonCheckBox : CheckBox, VisualControlBase, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { PaletteApply.Content(this, StateNormal, StateCommon); }

		private bool _Updating;

		public KryptonCheckBox()
		{
			Values = new LabelValues();
			StateCommon = new PaletteContent();
			StateNormal = new PaletteContent();
			StateDisabled = new PaletteContent();
			CheckLabelBehaviour.Attach(this, Values, new[] { StateNormal, StateCommon }, () => _Updating, v => _Updating = v);
			AutoSize = true;
		}

		public LabelValues Values { get; }
		public PaletteContent StateCommon { get; }
		public PaletteContent StateNormal { get; }
		public PaletteContent StateDisabled { get; }
		public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalControl;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public override string Text
		{
			get => base.Text;
			set { base.Text = value; if (!_Updating) { _Updating = true; Values.Text = value; _Updating = false; } }
		}
	}

	/// <summary>Ein Optionsfeld mit Krypton-Werten und -Paletten.</summary>
	public class KryptonRadioButton : RadioButton, VisualControlBase, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { PaletteApply.Content(this, StateNormal, StateCommon); }

		private bool _Updating;

		public KryptonRadioButton()
		{
			Values = new LabelValues();
			StateCommon = new PaletteContent();
			StateNormal = new PaletteContent();
			StateDisabled = new PaletteContent();
			CheckLabelBehaviour.Attach(this, Values, new[] { StateNormal, StateCommon }, () => _Updating, v => _Updating = v);
			AutoSize = true;
		}

		public LabelValues Values { get; }
		public PaletteContent StateCommon { get; }
		public PaletteContent StateNormal { get; }
		public PaletteContent StateDisabled { get; }
		public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalControl;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public override string Text
		{
			get => base.Text;
			set { base.Text = value; if (!_Updating) { _Updating = true; Values.Text = value; _Updating = false; } }
		}
	}

	/// <summary>Text eines Listeneintrags, der IContentValues kennt: kurzer Text, dahinter ein langer.</summary>
	internal static class ContentText
	{
		public static void Format(ListControlConvertEventArgs e)
		{
			var cv = e.ListItem as IContentValues;
			if (cv == null) return;
			string longText = cv.GetLongText();
			e.Value = string.IsNullOrEmpty(longText) ? cv.GetShortText() : cv.GetShortText() + " \u2013 " + longText;
		}
	}

	/// <summary>Zeichnet die Einträge einer Liste in den Farben ihrer Paletten-Zustände.</summary>
	internal static class ListDrawing
	{
		public static void DrawItem(ListBox list, DrawItemEventArgs e, PaletteListState normal, PaletteListState common,
			PaletteListState tracking, PaletteListState checkedNormal, bool isChecked, bool isTracking)
		{
			if (e.Index < 0) { e.DrawBackground(); return; }
			bool selected = (e.State & DrawItemState.Selected) != 0;
			PaletteListState st = isChecked || selected ? checkedNormal : isTracking ? tracking : normal;
			Color back = First(st.Item.Back.Color1, normal.Item.Back.Color1, common.Item.Back.Color1,
				selected ? SystemColors.Highlight : list.BackColor);
			Color fore = First(st.Item.Content.ShortText.Color1, normal.Item.Content.ShortText.Color1, common.Item.Content.ShortText.Color1,
				selected ? SystemColors.HighlightText : list.ForeColor);
			using (var br = new SolidBrush(back)) e.Graphics.FillRectangle(br, e.Bounds);
			var bounds = e.Bounds;
			var item = list.Items[e.Index];
			string text = list.GetItemText(item);
			var cv = item as IContentValues;
			if (cv != null)
			{
				var state = !list.Enabled ? PaletteState.Disabled : selected ? PaletteState.CheckedNormal : isTracking ? PaletteState.Tracking : PaletteState.Normal;
				var img = cv.GetImage(state);
				if (img != null)
				{
					e.Graphics.DrawImage(img, bounds.Left + 2, bounds.Top + (bounds.Height - Math.Min(img.Height, bounds.Height)) / 2,
						Math.Min(img.Width, bounds.Height), Math.Min(img.Height, bounds.Height));
					bounds = new Rectangle(bounds.Left + Math.Min(img.Width, bounds.Height) + 4, bounds.Top, Math.Max(0, bounds.Width - img.Width - 4), bounds.Height);
				}
			}
			TextRenderer.DrawText(e.Graphics, text, e.Font, bounds, fore,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			e.DrawFocusRectangle();
		}

		private static Color First(params Color[] colors)
		{
			foreach (var c in colors) if (!c.IsEmpty && c.A > 0) return c;
			return Color.Black;
		}
	}

	/// <summary>Eine Liste mit Krypton-Paletten je Zustand.</summary>
	public class KryptonListBox : ListBox, VisualControlBase, IContainedInputControl, ISupportInitialize
	{
		public void BeginInit() { _Palette.BeginInit(); }
		public void EndInit() { _Palette.EndInit(); }

		private readonly InputPaletteBehaviour _Palette;
		private int _TrackIndex = -1;

		public KryptonListBox()
		{
			StateCommon = new PaletteListState();
			StateNormal = new PaletteListState();
			StateActive = new PaletteListState();
			StateDisabled = new PaletteListState();
			StateTracking = new PaletteListState();
			StatePressed = new PaletteListState();
			StateCheckedNormal = new PaletteListState();
			StateCheckedTracking = new PaletteListState();
			OverrideFocus = new PaletteListState();
			_Palette = new InputPaletteBehaviour(this, StateCommon, StateNormal, StateActive, StateDisabled, () => AlwaysActive);
			DrawMode = DrawMode.OwnerDrawFixed;
			FormattingEnabled = true;
		}

		public PaletteListState StateCommon { get; }
		public PaletteListState StateNormal { get; }
		public PaletteListState StateActive { get; }
		public PaletteListState StateDisabled { get; }
		public PaletteListState StateTracking { get; }
		public PaletteListState StatePressed { get; }
		public PaletteListState StateCheckedNormal { get; }
		public PaletteListState StateCheckedTracking { get; }
		public PaletteListState OverrideFocus { get; }
		public bool AlwaysActive { get; set; } = true;
		public PaletteBackStyle BackStyle { get; set; } = PaletteBackStyle.InputControlStandalone;
		public new PaletteBorderStyle BorderStyle { get; set; } = PaletteBorderStyle.InputControlStandalone;
		public ButtonStyle ItemStyle { get; set; } = ButtonStyle.ListItem;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Die enthaltene Windows-Forms-Liste (hier die Liste selbst).</summary>
		public ListBox ListBox => this;
		public Control ContainedControl => this;

		protected override void OnFormat(ListControlConvertEventArgs e)
		{
			base.OnFormat(e);
			ContentText.Format(e);
		}

		protected override void OnDisplayMemberChanged(EventArgs e)
		{
			base.OnDisplayMemberChanged(e);
			ZeileDerDatenquelle();
		}

		protected override void SetItemsCore(System.Collections.IList value)
		{
			base.SetItemsCore(value);
			ZeileDerDatenquelle();
		}

		/// <summary>
		/// Mono leert beim Neuaufbau der Einträge (neuer DisplayMember, Reset der Datenquelle etwa nach dem Speichern) die Auswahl einer
		/// gebundenen Liste mit mehr als einer Zeile; .NET behält die Zeile der Datenquelle.
		/// </summary>
		private void ZeileDerDatenquelle()
		{
			if (SelectedIndex < 0 && DataManager != null && DataManager.Position >= 0 && DataManager.Position < Items.Count)
				SelectedIndex = DataManager.Position;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			ListDrawing.DrawItem(this, e, StateNormal, StateCommon, StateTracking, StateCheckedNormal, false, e.Index == _TrackIndex);
			base.OnDrawItem(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int i = IndexFromPoint(e.Location);
			if (i != _TrackIndex) { _TrackIndex = i; Invalidate(); }
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (_TrackIndex != -1) { _TrackIndex = -1; Invalidate(); }
		}
	}

	/// <summary>Eine Liste mit Kontrollkästchen und Krypton-Paletten je Zustand.</summary>
	public class KryptonCheckedListBox : CheckedListBox, VisualControlBase, IContainedInputControl, ISupportInitialize
	{
		public void BeginInit() { _Palette.BeginInit(); }
		public void EndInit() { _Palette.EndInit(); }

		private readonly InputPaletteBehaviour _Palette;

		public KryptonCheckedListBox()
		{
			StateCommon = new PaletteListState();
			StateNormal = new PaletteListState();
			StateActive = new PaletteListState();
			StateDisabled = new PaletteListState();
			StateTracking = new PaletteListState();
			StatePressed = new PaletteListState();
			StateCheckedNormal = new PaletteListState();
			StateCheckedTracking = new PaletteListState();
			OverrideFocus = new PaletteListState();
			_Palette = new InputPaletteBehaviour(this, StateCommon, StateNormal, StateActive, StateDisabled, () => AlwaysActive);
			FormattingEnabled = true;
		}

		public PaletteListState StateCommon { get; }
		public PaletteListState StateNormal { get; }
		public PaletteListState StateActive { get; }
		public PaletteListState StateDisabled { get; }
		public PaletteListState StateTracking { get; }
		public PaletteListState StatePressed { get; }
		public PaletteListState StateCheckedNormal { get; }
		public PaletteListState StateCheckedTracking { get; }
		public PaletteListState OverrideFocus { get; }
		public bool AlwaysActive { get; set; } = true;
		public PaletteBackStyle BackStyle { get; set; } = PaletteBackStyle.InputControlStandalone;
		public new PaletteBorderStyle BorderStyle { get; set; } = PaletteBorderStyle.InputControlStandalone;
		public ButtonStyle ItemStyle { get; set; } = ButtonStyle.ListItem;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Die enthaltene Windows-Forms-Liste (hier die Liste selbst).</summary>
		public CheckedListBox ListBox => this;
		public Control ContainedControl => this;

		/// <summary>
		/// Legt den Inhalt eines Eintrags fest, bevor er gezeigt wird: ShortText ist der Eintragstext,
		/// ein gesetzter LongText steht dahinter.
		/// </summary>
		protected virtual void OnUpdateContentFromIndex(ViewDrawButton button, FixedContentValue content, int index)
		{
		}

		protected override void OnFormat(ListControlConvertEventArgs e)
		{
			base.OnFormat(e);
			ContentText.Format(e);
			int index = Items.IndexOf(e.ListItem);
			if (index < 0) return;
			var content = new FixedContentValue(Convert.ToString(e.Value), null, null, Color.Empty);
			OnUpdateContentFromIndex(new ViewDrawButton(GetItemChecked(index)), content, index);
			e.Value = string.IsNullOrEmpty(content.LongText) ? content.ShortText : content.ShortText + " \u2013 " + content.LongText;
		}
	}

	/// <summary>Der Knopf, als der ein Listeneintrag gezeichnet wird.</summary>
	public sealed class ViewDrawButton
	{
		internal ViewDrawButton(bool isChecked) { Checked = isChecked; }

		/// <summary>Ob der Eintrag angehakt ist.</summary>
		public bool Checked { get; }
	}

	/// <summary>Fester Inhalt eines Eintrags: kurzer und langer Text, Bild.</summary>
	public class FixedContentValue
	{
		public FixedContentValue() { }

		public FixedContentValue(string shortText, string longText, Image image, Color imageTransparentColor)
		{
			ShortText = shortText;
			LongText = longText;
			Image = image;
			ImageTransparentColor = imageTransparentColor;
		}

		public string ShortText { get; set; }
		public string LongText { get; set; }
		public Image Image { get; set; }
		public Color ImageTransparentColor { get; set; }
	}
}
