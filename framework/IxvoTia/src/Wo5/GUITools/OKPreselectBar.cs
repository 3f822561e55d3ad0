using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Die Vorauswahl einer Verwaltung: eine Auswahlbox mit festen Einschränkungen ("Alle offenen
    /// Posten", "aus diesem Jahr" ...). Jede Vorauswahl hält je DataSet-Schlüssel eine
    /// Where-Bedingung; der Indexer liefert die der gewählten Vorauswahl. Der Knopf in der Box
    /// lädt die Daten sofort neu (ApplyPreselect).
    /// </summary>
    public class OKPreselectBar : UserControl
    {
        /// <summary>Eine Vorauswahl: ihr Text und ihre Bedingungen je DataSet-Schlüssel.</summary>
        [Serializable]
        public class Preselection
        {
            public Preselection(string Text)
            {
                this.Text = Text ?? string.Empty;
                WhereConditions = new Dictionary<string, SqlConditionObject<bool>>();
            }

            public string Text { get; private set; }

            public Dictionary<string, SqlConditionObject<bool>> WhereConditions { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>Die Vorauswahlen der Leiste und welche davon gewählt ist.</summary>
        [Serializable]
        public class SessionInfo
        {
            public SessionInfo() : this(0, null) { }

            public SessionInfo(int SelectionIndex, params Preselection[] Preselections)
            {
                this.SelectionIndex = SelectionIndex;
                this.Preselections = Preselections ?? new Preselection[0];
            }

            public int SelectionIndex { get; set; }

            public Preselection[] Preselections { get; private set; }

            /// <summary>Die Vorauswahlen als Liste (Initialisierer der Verwaltungen).</summary>
            public IList<Preselection> ConditionSource
            {
                get { return Preselections; }
                set { Preselections = value == null ? new Preselection[0] : new List<Preselection>(value).ToArray(); }
            }

            /// <summary>Die gewählte Vorauswahl; null bei einem Index außerhalb der Liste.</summary>
            public Preselection Selected
            {
                get { return SelectionIndex >= 0 && SelectionIndex < Preselections.Length ? Preselections[SelectionIndex] : null; }
            }
        }

        private const int PaddingLeftRight = 8;

        private SessionInfo _SessionState = new SessionInfo(0, null);
        private bool _ShowTopBorder = true;
        private int _PreselectBarHeight = 40;
        private bool Filling;

        public OKCombobox OkComboBoxPreselect;
        public ImageList imgList;

        public OKPreselectBar()
        {
            imgList = new ImageList();
            OkComboBoxPreselect = new OKCombobox();
            OkComboBoxPreselect.Name = "OkComboBoxPreselect";
            OkComboBoxPreselect.DropDownStyle = ComboBoxStyle.DropDownList;
            OkComboBoxPreselect.ShowEditButton = true;
            if (OkComboBoxPreselect.EditButton != null && OkComboBoxPreselect.EditButton.Image != null)
                imgList.Images.Add(OkComboBoxPreselect.EditButton.Image);
            OkComboBoxPreselect.SelectedIndexChanged += OkComboBoxPreselect_SelectedIndexChanged;
            OkComboBoxPreselect.EditButtonClick += OkComboBoxPreselect_EditButtonClick;
            Controls.Add(OkComboBoxPreselect);
            Height = _PreselectBarHeight;
        }

        /// <summary>Die gewählte Vorauswahl wurde vom Benutzer gewechselt.</summary>
        public event EventHandler PreselectChanged;

        /// <summary>Der Knopf der Auswahlbox: die Vorauswahl jetzt anwenden (Daten neu laden).</summary>
        public event OKCombobox.EditButtonClickHandler ApplyPreselect;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PluginColorStyle PCS
        {
            get { return OkComboBoxPreselect.PCS; }
            set { OkComboBoxPreselect.PCS = value; }
        }

        [Category("KIT.Appearance"), Description("Höhe der Leiste.")]
        public int PreselectBarHeight
        {
            get { return _PreselectBarHeight; }
            set
            {
                _PreselectBarHeight = value;
                Height = value;
                PerformLayout();
            }
        }

        [Category("KIT.Appearance"), Description("Oben eine Trennlinie zeichnen.")]
        public bool ShowTopBorder
        {
            get { return _ShowTopBorder; }
            set
            {
                _ShowTopBorder = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Die Vorauswahlen und die gewählte; das Setzen füllt die Auswahlbox, ohne
        /// PreselectChanged auszulösen.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SessionInfo SessionState
        {
            get { return _SessionState; }
            set
            {
                _SessionState = value ?? new SessionInfo(0, null);
                Filling = true;
                try
                {
                    OkComboBoxPreselect.Items.Clear();
                    OkComboBoxPreselect.Items.AddRange(_SessionState.Preselections);
                    OkComboBoxPreselect.SelectedIndex = _SessionState.Selected != null ? _SessionState.SelectionIndex : -1;
                }
                finally
                {
                    Filling = false;
                }
            }
        }

        /// <summary>
        /// Die Bedingung der gewählten Vorauswahl für den DataSet-Schlüssel; ohne Vorauswahl oder ohne
        /// Bedingung für diesen Schlüssel die immer wahre (alle Zeilen), wie sie die Lade-Infos erwarten.
        /// </summary>
        public SqlConditionObject<bool> this[string DataSetKey]
        {
            get
            {
                Preselection Selected = _SessionState.Selected;
                SqlConditionObject<bool> Condition;
                if (Selected != null && Selected.WhereConditions.TryGetValue(DataSetKey, out Condition))
                    return Condition;
                return IxvoTia.OfficeKit.Data.Conditions.Objects.CONST_LITERAL.TRUE_BOOL;
            }
        }

        private void OkComboBoxPreselect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Filling)
                return;
            _SessionState.SelectionIndex = OkComboBoxPreselect.SelectedIndex;
            PreselectChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OkComboBoxPreselect_EditButtonClick(object sender, EventArgs e)
        {
            ApplyPreselect?.Invoke(this, e);
        }

        /// <summary>Die Auswahlbox füllt die Breite und steht senkrecht in der Mitte.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int Top = Math.Max(0, (ClientSize.Height - OkComboBoxPreselect.Height) / 2);
            OkComboBoxPreselect.SetBounds(PaddingLeftRight, Top, Math.Max(0, ClientSize.Width - 2 * PaddingLeftRight), OkComboBoxPreselect.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_ShowTopBorder)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                imgList.Dispose();
            base.Dispose(disposing);
        }
    }
}
