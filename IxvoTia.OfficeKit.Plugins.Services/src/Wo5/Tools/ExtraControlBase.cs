/*
 * Provides a base user control that stacks an optional header and description panel above a
 * content panel that subclasses fill, with one-pixel border edges at top and bottom that can be
 * switched off. Setting HeaderText, Description or DrawBorder each calls AdjustLayout, which
 * recomputes positions and heights from the current texts and border flag. Connect and DisConnect
 * are empty hooks for derived views.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Krypton.Toolkit;



namespace IxvoTia.Wo5.Tools
{
    public partial class ExtraControlBase : UserControl
    {
        #region Fields

        private bool _DrawBorder = true;
        #endregion
        
        #region Constructor, Destructor
        public ExtraControlBase()
            : base()
        {
            InitializeComponent();

            // The designer gives both labels non-empty placeholder texts, so this first pass shows
            // the info panel until real texts replace them.
            AdjustLayout();
        }
        public ExtraControlBase(string HeaderText, string Description)
            : this()
        {
            this.HeaderText = HeaderText;
            this.Description = Description;
        }
        #endregion
        
        #region Properties
        
        public string HeaderText
        {
            get
            {
                return this.okLblHeaderText.Text;
            }
            set
            {
                // Unchanged values skip the relayout; a null or empty text hides the label, and
                // AdjustLayout then leaves its height out of the info panel.
                if (HeaderText != value)
                {
                    this.okLblHeaderText.Text = value;

                    this.okLblHeaderText.Visible = !string.IsNullOrEmpty(value);

                    AdjustLayout();
                }
            }
        }
        public string Description
        {
            get
            {
                return this.okLblDescription.Text;
            }
            set
            {
                if (Description != value)
                {
                    this.okLblDescription.Text = value;
                    this.okLblDescription.Visible = !string.IsNullOrEmpty(value);

                    AdjustLayout();
                }
            }
        }

        [DefaultValue(true)]
        public bool DrawBorder
        {
            get
            {
                return _DrawBorder;
            }
            set
            {
                _DrawBorder = value;
                AdjustLayout();
            }
        }

        /// <summary>
        /// Example: with borders on, a 22 px header and a 47 px description give an info panel at
        /// y=1 with height 69 and a content panel at y=70 with height 150 - 2 - 69 = 79 in a 150 px
        /// control. With no texts and no border, the content panel fills all 150 px from y=0.
        /// </summary>
        private void AdjustLayout()
        {
            int InfoHeight = 0;
            // Border thickness in pixels, 1 or 0; this local hides the field of the same name.
            int _DrawBorder = 1;

            if (string.IsNullOrEmpty(this.okLblDescription.Text) && string.IsNullOrEmpty(this.okLblHeaderText.Text))
            {
                this.okPnlInfos.Visible = false;
            }
            else
            {
                this.okPnlInfos.Visible = true;
                InfoHeight = (!string.IsNullOrEmpty(this.okLblHeaderText.Text) ? this.okLblHeaderText.Height : 0) +
                            (!string.IsNullOrEmpty(this.okLblDescription.Text) ? this.okLblDescription.Height : 0);

                this.okPnlInfos.Height = InfoHeight;
            }

            if (!DrawBorder)
            {
                _DrawBorder = 0;
            }

            this.BorderBottom.Visible =
            this.BorderTop.Visible = DrawBorder;
                    

            this.okPnlInfos.Location = new Point(0, _DrawBorder);
            this.okPnlInfos.Width = this.Width;
            this.okPnlInfos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;


            this.okPnlExtra.Location = new Point(0, _DrawBorder + InfoHeight);
            this.okPnlExtra.Width = this.Width;
            // Takes one border thickness off for each edge; the anchors then keep both panels
            // following later resizes.
            this.okPnlExtra.Height = this.Height - 2 * _DrawBorder - InfoHeight;
            this.okPnlExtra.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// GridView and RTFView override these to bind or clear their data; TextView keeps them
        /// empty.
        /// </summary>
        public virtual void Connect()
        {
        }
        public virtual void DisConnect()
        {
        }
        #endregion
    }
}
