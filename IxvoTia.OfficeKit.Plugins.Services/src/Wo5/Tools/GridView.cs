/*
 * Shows the rows of a named member of a shared binding source in a read-only grid below the base
 * control's header. The grid is bound through bindingSource1 only while the view is connected and
 * the source has a current item; otherwise RefreshBinding unbinds it. User changes to column
 * width, sort mode and order are captured in RuntimeMemento. That memento starts from the
 * settings' stored layout, is reapplied on every rebinding and is returned through IMementoOwner
 * while the grid is unbound.
 */
using System;
using System.Windows.Forms;
using System.IO;
using IxvoTia.Wo5.GUITools;
using System.ComponentModel;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.Tools
{
    public partial class GridView : ExtraControlBase, IMementoOwner
    {
        #region Declarations
        /// <summary>
        /// Last known grid layout; it is kept while unbound so a reconnect or a new current row
        /// restores the user's columns.
        /// </summary>
        private IMemento RuntimeMemento;
        /// <summary>
        /// True while RefreshBinding rebinds and applies state, so column events raised by that
        /// work are not taken as user changes.
        /// </summary>
        private bool IsRefreshing = false;
        private bool Connected;
        private OKBindingSource Source;
        /// <summary>
        /// Member name taken from the settings' view column; bindingSource1 selects it on the
        /// shared source.
        /// </summary>
        private string RelationName;
        #endregion
        #region Constructor, Destructor
        private GridView()
            : base()
        {
            InitializeComponent();
        }
        public GridView(OKBindingSource TextSource, ExtraViewSettings Settings, PluginColorStyle PCS)
            : this()
        {
            this.HeaderText = Settings.HeaderText;
            this.Description = Settings.Description;
            this.RelationName = Settings.ViewColumnName;
            this.DrawBorder = true;
            this.Source = TextSource;
            if (Settings.ExtraViewMemento != null)
            {
                this.RuntimeMemento = Memento.Deserializer.FromBuffer(Settings.ExtraViewMemento);
            }
            // Connected is still false here, so this call only clears the grid; the handlers are
            // attached afterwards.
            RefreshBinding();

            this.Source.DataSourceChanged += new EventHandler(Source_DataSourceChanged);
            this.Source.CurrentChanged += new EventHandler(Source_CurrentChanged);
            // Detaches from the shared source on dispose; a new delegate for the same method and
            // target matches the one added.
            this.Disposed += delegate { this.Source.DataSourceChanged -= new EventHandler(Source_DataSourceChanged); this.Source.CurrentChanged -= new EventHandler(Source_CurrentChanged); };

            this.okGrid1.ColumnWidthChanged += new DataGridViewColumnEventHandler(okGrid1_ColumnChanged);
            this.okGrid1.ColumnSortModeChanged += new DataGridViewColumnEventHandler(okGrid1_ColumnChanged);
            this.okGrid1.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(okGrid1_ColumnChanged);

            this.okGrid1.ColumnHeadersHeight = 22;
            this.okGrid1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.okGrid1.AllowUserToResizeRows = false;
            this.okGrid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.okGrid1.RowHeadersVisible = false;

            StyleHelper.ActiveStyle(this.okGrid1, PCS);
            StyleHelper.SearchStyle(this.okGrid1, PCS);
            StyleHelper.ActiveStyle(this.okPnlExtra, PCS);
        }

        void Source_CurrentChanged(object sender, EventArgs e)
        {
            if (this.IsDisposed || this.Disposing) return;
            RefreshBinding();
        }
        #endregion
        #region Event Handler
        private void okGrid1_ColumnChanged(object sender, EventArgs e)
        {
            if (IsRefreshing) return;
            // Ignores changes while the grid has no bound data, so the saved layout stays as it
            // was.
            if (this.okGrid1.DataSource == null || this.okGrid1.DataSource.DataSource == null) return;
            RuntimeMemento = this.okGrid1.GetState();
        }
        private void Source_DataSourceChanged(object sender, EventArgs e)
        {
            RefreshBinding();
        }

        #endregion

        #region Methods
        private void RefreshBinding()
        {
            if (this.Disposing || this.IsDisposed) return;

            if (!this.Connected || this.Source.DataSource == null || this.Source.Current == null)
            {
                this.okGrid1.DataSource = null;
                return;
            }
            
            // Restores the earlier value rather than false, so a nested call does not clear an
            // outer call's guard.
            bool IsRefreshingBackup = this.IsRefreshing;            
            this.IsRefreshing = true;
            try
            {
                this.okGrid1.SuspendPaint();
                try
                {
                    // Resets both properties before rebinding so the member is applied afresh to
                    // the shared source.
                    this.bindingSource1.DataSource = null;
                    this.bindingSource1.DataMember = null;


                    this.bindingSource1.DataSource = this.Source;
                    this.bindingSource1.DataMember = RelationName;
                    

                    this.okGrid1.DataSource = bindingSource1;
                    // Reapplies the saved layout once the new columns exist; IsRefreshing keeps
                    // the column events this raises from overwriting RuntimeMemento.
                    this.okGrid1.SetState(this.RuntimeMemento);
                }
                finally
                {                    
                    // Runs even if binding throws, so the grid resumes painting and its bindings
                    // are refreshed with metadata change.
                    this.bindingSource1.ResetBindings(true);
                    this.okGrid1.ResumePaint(true);
                }
            }
            finally
            {
                this.IsRefreshing = IsRefreshingBackup;
            }
        }
        /// <summary>
        /// Only an actual change of state triggers a rebind; repeated calls do nothing.
        /// </summary>
        public override void Connect()
        {
            if (!this.Connected)
            {
                this.Connected = true;
                this.RefreshBinding();
            }
        }

        public override void DisConnect()
        {
            if (this.Connected)
            {
                this.Connected = false;
                this.RefreshBinding();
            }
        }

        #endregion

        # region IMementoOwner

        /// <summary>
        /// Returns the grid's live layout while bound, and the last captured or deserialized layout
        /// while unbound.
        /// </summary>
        IMemento IMementoOwner.GetState()
        {   
            //Wenn Connected nicht auswerten !!
            if (this.okGrid1.DataSource != null && this.okGrid1.DataSource.DataSource != null)
            {
                return this.okGrid1.GetState();
            }
            return this.RuntimeMemento;
        }

        /// <summary>
        /// Applies the layout to the grid only; RuntimeMemento changes only if column events fire
        /// while data is bound.
        /// </summary>
        bool IMementoOwner.SetState(IMemento State)
        {
            return this.okGrid1.SetState(State);
        }


        void IMementoOwner.SerializeState(string Path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IMementoOwner.DeserializeState(string Path)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion

    }



}
