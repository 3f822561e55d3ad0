#region Using Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

#endregion

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// this control is a simple searchbox composed of a textbox and a search button.
    /// </summary>
    public class OKSearchBox : OKTextbox
    {
        #region Fields (3)

        private ButtonSpecAny ButtonSearch;
        private IContainer components;
        /// <summary>
        /// Starts true so the first time the text reaches two or more characters raises one
        /// FastSearchRequest; it is reset only when the text is emptied.
        /// </summary>
        private bool SearchOn2OrMore = true;
        #endregion Fields

        /// <summary>
        /// Search setting (Sucheinstellungen): true starts the search at the second typed character, false only on
        /// Enter or Ctrl+F.
        /// </summary>
        private static bool SearchAutoOpen => (bool)IxvoTia.OfficeKit.Plugin.SettingsManager.GetSetting(IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting.Search_AutoOpen);

        #region Constructors (1)

        public OKSearchBox()
        {
            InitializeComponent();
            AddButtonSearch();
        }

        #endregion Constructors

        #region Delegates

        public delegate void FastSearchRequestHandler(object sender, System.EventArgs e);

        public delegate void SearchRequestHandler(object sender, System.EventArgs e);

        #endregion Delegates

        #region Events (2)

        [Category("KIT.Event")]
        [Description("If the user clicked the SearchButton or STRG+F.")]
        public event SearchRequestHandler SearchRequest;

        /// <summary>
        /// If the user types int the inputtextbox.
        /// </summary>
        [Category("KIT.Event")]
        [Description("If the user types int the inputtextbox.")]
        public event FastSearchRequestHandler FastSearchRequest;

        #endregion

        #region Methods (8)

        protected virtual void OnSearchRequest(object sender, System.EventArgs e)
        {
            if (SearchRequest != null)
            {
                SearchRequest(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Processes STRG+F to start searching immediately.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only Ctrl alone qualifies; Ctrl+Shift+F has different Modifiers and falls through as
            // a normal key.
            // With the search setting "Suche erst bei 'Enter', bzw. 'Strg+F'" Enter starts it as well.
            if (((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.F))
                || ((e.Modifiers == Keys.None) && (e.KeyCode == Keys.Return) && !SearchAutoOpen))
            {
                OnFastSearchRequest(this, e);
                // Handled and SuppressKeyPress stop the F from reaching the text box as a typed
                // character.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Starts the search when two caracters are typed in the input-textbox (unless the search setting waits for Enter).
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(System.EventArgs e)
        {
            // Base runs first so TextChanged subscribers see the change before any fast search is
            // raised.
            base.OnTextChanged(e);
            if (Text.Length < 2)
            {
                // Clearing the box, or typing over its selected text (the first character replaces it), re-arms the
                // two-character trigger, so the next search term fires again.
                SearchOn2OrMore = true;
            }
            else
            {
                // Fires at most once per stretch of two or more characters: typing "ab" fires, "abc" does not.
                if (SearchOn2OrMore && (Text.Length >= 2) && SearchAutoOpen)
                {
                    SearchOn2OrMore = false;
                    OnFastSearchRequest(this, e);
                }
            }
        }


        private void AddButtonSearch()
        {
            ButtonSearch = new ButtonSpecAny();
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The resource names must match the embedded file names exactly, including namespace
            // prefix; a missing stream makes the Bitmap constructor throw and the control fails to
            // construct.
            Bitmap SearchButtonN = new Bitmap(myAssembly.GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.SearchButtonN.png"));
            Bitmap SearchButtonH = new Bitmap(myAssembly.GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.SearchButtonH.png"));
            Bitmap SearchButtonD = new Bitmap(myAssembly.GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.SearchButtonD.png"));
            ButtonSearch.Type = PaletteButtonSpecStyle.Generic;
            ButtonSearch.ImageStates.ImageNormal = SearchButtonN;
            // Pressed reuses the normal image, so only hover and disabled look different.
            ButtonSearch.ImageStates.ImagePressed = SearchButtonN;
            ButtonSearch.ImageStates.ImageTracking = SearchButtonH;
            ButtonSearch.ImageStates.ImageDisabled = SearchButtonD;
            ButtonSearch.Style = PaletteButtonStyle.InputControl;
            ButtonSpecs.Add(ButtonSearch);
            ButtonSearch.Click += ButtonSearch_Click;
        }


        /// <summary>
        /// The event is raised with this control as sender, not the button spec.
        /// </summary>
        private void ButtonSearch_Click(object sender, System.EventArgs e)
        {
            OnSearchRequest(sender, e);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Fires the event FastSearchRequest.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFastSearchRequest(object sender, System.EventArgs e)
        {
            if (FastSearchRequest != null)
            {
                FastSearchRequest(this, e);
            }
        }

        #endregion
    }
}
