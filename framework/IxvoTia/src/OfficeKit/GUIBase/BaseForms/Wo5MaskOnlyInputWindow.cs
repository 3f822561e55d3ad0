using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Basis der Eingabemasken für einen Datensatz (Einzelsatz-Plugins): der Inhaltsbereich (die Seiten des
    /// Navigators oder ein Eingabepanel) neben der Schaltflächenleiste von Wo5MainWindow. Die Maske lädt ihren
    /// Datensatz (WorkingDataSet) über den DataBaseManager, bindet ihn an die Steuerelemente des LateBinders,
    /// merkt Änderungen (IsDirty) und schreibt ihn über denselben Dienst zurück. Als Druckdienst (IPrintRemoter) druckt sie
    /// ihren Datensatz im Auftrag anderer Plugins über ihre eigene Drucksitzung.
    /// </summary>
    public partial class Wo5MaskOnlyInputWindow : Wo5MainWindow, IxvoTia.OfficeKit.Printing.IPrintRemoter
    {
        /// <summary>
        /// Welche Teile des Fensters die Maske zeigt: die Seiten des Navigators (OkNavigatorContent) oder
        /// ein einzelnes Eingabepanel (OkPanelContent). Die Masken nennen das Panel unter vielen Namen.
        /// </summary>
        public enum ViewMode
        {
            Pages = 0,
            Panel = 1,
            CancelEditViewOnly = Panel, Compact = Panel, Detail = Panel, Dialog = Panel, EditorWindow = Panel,
            Fill = Panel, Full = Panel, FullSize = Panel, GridView = Panel, Input = Panel, MaskAndNavigation = Panel,
            Mix = Panel, ModeEntire = Panel, Normal = Panel, OnlyEntries = Panel, OnlyInDialogView = Panel,
            OnlyInputWindow = Panel, Settings = Panel, Standard = Panel, StandardMask = Panel, WithButtonBar = Panel,
        }

        /// <summary>
        /// Wie der Arbeits-DataSet entsteht (je Konfiguration der Maske). Die Masken nennen dieselbe Art unter
        /// verschiedenen Namen.
        /// </summary>
        public enum WorkingDataSetType
        {
            /// <summary>Nicht festgelegt: ein neuer, leerer Datensatz.</summary>
            None = 0,
            Undefined = None, undefined = None, Empty = None, Confirmation = None,
            /// <summary>Ein neuer, leerer Datensatz (GetNewMainRow).</summary>
            Create = 1,
            /// <summary>Den Datensatz mit dem übergebenen Schlüssel bearbeiten.</summary>
            Edit = 2,
            EditExisting = Edit, EditOriginal = Edit, Existing = Edit, ExistieringDataSet = Edit, FromMainKeyWithTimestampCheck = Edit,
            Input = Edit, IntegratedMasterDetail = Edit, Manage = Edit, Own = Edit, ToEdit = Edit, UseExisting = Edit,
            alteringOriginal = Edit, DataSetEditExisting = Edit,
            /// <summary>Neuer Datensatz nach der Vorlage (dem Voreinstellungs-Datensatz, GetTemplateCondition).</summary>
            CreateFromTemplate = 3,
            CreateFromTemplateID = CreateFromTemplate, AsTemplate = CreateFromTemplate, BasedOnTemplate = CreateFromTemplate,
            DataSetFromTemplate = CreateFromTemplate, FromOtherDataSet = CreateFromTemplate, FromTemplateMasterDetail = CreateFromTemplate,
            Neu = CreateFromTemplate, New = CreateFromTemplate, NewFromTemplate = CreateFromTemplate, Template = CreateFromTemplate,
            createFromTemplate = CreateFromTemplate,
            /// <summary>Neuer Datensatz als Kopie des Datensatzes mit dem übergebenen Schlüssel.</summary>
            CreateAsCopy = 4,
            AsCopy = CreateAsCopy, BasedOnExisting = CreateAsCopy, Copy = CreateAsCopy, CopyForEditMasterDetail = CreateAsCopy,
            Copyfrom = CreateAsCopy, CreateAsCopyOfExisting = CreateAsCopy, CreateCopy = CreateAsCopy, CreateFromExistingID = CreateAsCopy,
            DataSetCopy = CreateAsCopy, FromOtherBusinessLogic = CreateAsCopy, NewByCopy = CreateAsCopy, createFromOriginal = CreateAsCopy,
            /// <summary>Den Voreinstellungs-Datensatz selbst bearbeiten (Grundeinstellung); fehlt er, wird er angelegt.</summary>
            EditTemplate = 5,
            Default = EditTemplate, DefaultSetting = EditTemplate, EditSingle = EditTemplate, FreshFromDB = EditTemplate,
            GrundeinstellungenSetting = EditTemplate, OwnData = EditTemplate, Presets = EditTemplate, StandardChoices = EditTemplate,
            Values = EditTemplate, alteringPreset = EditTemplate,
        }

        /// <summary>Die Spalte mit dem angezeigten Namen eines Eintrags in Auswahllisten.</summary>
        protected string ColName_GUI => "GUI_Name";

        protected OKNavigator OkNavigatorContent;
        protected OKPanel OkPanelContent;
        protected OKBorderEdge OkNavigatorControllerContent;
        public IxvoTia.Wo5.GUITools.Controls.OKPersistedGlobalSettings PersistedGlobalSettings;

        private ViewMode _MaskViewMode = ViewMode.Pages;
        private bool _ShowContentWizardController = true;

        public Wo5MaskOnlyInputWindow()
        {
            SuspendLayout();
            OkNavigatorContent = new OKNavigator();
            OkPanelContent = new OKPanel();
            OkNavigatorControllerContent = new OKBorderEdge();
            PersistedGlobalSettings = new IxvoTia.Wo5.GUITools.Controls.OKPersistedGlobalSettings();

            OkNavigatorContent.Name = "OkNavigatorContent";
            OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            OkNavigatorContent.PageBackStyle = PaletteBackStyle.PanelClient;
            OkNavigatorContent.TabIndex = 0;
            OkPanelContent.Name = "OkPanelContent";
            OkPanelContent.PanelBackStyle = PaletteBackStyle.PanelClient;
            OkPanelContent.TabIndex = 0;
            OkNavigatorControllerContent.Name = "OkNavigatorControllerContent";
            OkNavigatorControllerContent.AutoSize = false;
            OkNavigatorControllerContent.Dock = DockStyle.Bottom;
            OkNavigatorControllerContent.Size = new Size(100, 1);
            OkNavigatorControllerContent.TabStop = false;

            OkHeaderGroupMain.Panel.Controls.Add(OkPanelContent);
            OkHeaderGroupMain.Panel.Controls.Add(OkNavigatorContent);
            OkHeaderGroupMain.Panel.Controls.Add(OkNavigatorControllerContent);
            ApplyViewMode();
            ResumeLayout(false);
        }

        #region Ansicht

        /// <summary>Welcher Teil des Inhaltsbereichs gezeigt wird (siehe ViewMode).</summary>
        [Category("KIT.Appearance"), DefaultValue(ViewMode.Pages)]
        public ViewMode MaskViewMode
        {
            get { return _MaskViewMode; }
            set
            {
                _MaskViewMode = value;
                ApplyViewMode();
            }
        }

        /// <summary>Im Seitenmenü des Fensters stehen die Seiten des Navigators.</summary>
        [Category("KIT.Appearance"), DefaultValue(true)]
        public bool CreateTabPagesMenu { get; set; } = true;

        /// <summary>Die Leiste unter den Seiten des Navigators wird gezeigt.</summary>
        [Category("KIT.Appearance"), DefaultValue(true)]
        public bool ShowContentWizardController
        {
            get { return _ShowContentWizardController; }
            set
            {
                _ShowContentWizardController = value;
                ApplyViewMode();
            }
        }

        /// <summary>
        /// Zeigt den Teil des Inhaltsbereichs, den MaskViewMode nennt, über den ganzen Bereich; der andere
        /// wird ausgeblendet.
        /// </summary>
        protected void ApplyViewMode()
        {
            bool Pages = _MaskViewMode == ViewMode.Pages;
            OkNavigatorContent.Visible = Pages;
            OkNavigatorControllerContent.Visible = Pages && _ShowContentWizardController;
            OkPanelContent.Visible = !Pages;
            Control Shown = Pages ? (Control)OkNavigatorContent : OkPanelContent;
            Shown.Dock = DockStyle.Fill;
            Shown.BringToFront();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Die Designer der Masken setzen Lage und Anker der Inhaltsteile; der gezeigte Teil füllt den Bereich.
            ApplyViewMode();
            if (_MaskViewMode == ViewMode.Pages && CreateTabPagesMenu && OkNavigatorContent.Pages.Count > 1)
            {
                CreateAndAttachTabMenuEntries(OkNavigatorContent, (s, e) => OkNavigatorContent.SelectedPage = OkNavigatorContent.Pages[(int)((ToolStripItem)s).Tag]);
                TabPagesMenu.Visible = true;
            }
            else
            {
                TabPagesMenu.Visible = false;
            }
        }

        /// <summary>Richtet die Tastaturführung durch die Kopfgruppen der Maske ein (überschreibbar).</summary>
        protected virtual void InitializeOkHeaderGroupForMaskNavigation()
        {
        }

        /// <summary>
        /// Die Kopfgruppen Groups auf der Seite PageIndex des Navigators (im Panel-Modus: im Panel) in dieser
        /// Reihenfolge: Strg+Bild ab/auf setzt den Fokus auf das erste Steuerelement der nächsten/vorigen Gruppe.
        /// </summary>
        protected void InitializeOkHeaderGroupForMaskNavigation(OKHeaderGroupForMask[] Groups, int PageIndex)
        {
            for (int i = 0; i < Groups.Length; i++)
            {
                OKHeaderGroupForMask Next = Groups[(i + 1) % Groups.Length];
                OKHeaderGroupForMask Previous = Groups[(i + Groups.Length - 1) % Groups.Length];
                Groups[i].TabIndex = i;
                Groups[i].Panel.KeyDown += (s, e) =>
                {
                    if (!e.Control || (e.KeyCode != Keys.PageDown && e.KeyCode != Keys.PageUp))
                        return;
                    OKHeaderGroupForMask Target = e.KeyCode == Keys.PageDown ? Next : Previous;
                    if (_MaskViewMode == ViewMode.Pages && PageIndex < OkNavigatorContent.Pages.Count)
                        OkNavigatorContent.SelectedPage = OkNavigatorContent.Pages[PageIndex];
                    Target.Panel.SelectNextControl(null, true, true, true, true);
                    e.Handled = true;
                };
            }
        }

        #endregion

        /// <summary>Die Angaben dieses Plugins (Ordner, Assembly, Konfiguration, Objekte des Frameworks).</summary>
        protected PluginInfo GetPluginInfo()
        {
            return ((IPluginHelperHandling)this).GetPluginInfo();
        }
    }
}
