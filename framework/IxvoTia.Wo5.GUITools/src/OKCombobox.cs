/*
 * Wraps a Krypton combo box with an edit button (also fired by Ctrl+B), focus colouring, explicit
 * Tab/Enter navigation and a mode for lists whose table has a "deleted" column. In that mode the
 * caller's OKBindingSource is kept and returned by DataSource, while the control itself binds to a
 * second OKBindingSource over a new DataView of the same table, filtered to hide deleted rows.
 * Position and ListChanged handlers on both sources copy position and sort between them, guarded
 * by one shared flag so an update does not echo back. SelectedIndex is translated between the two
 * lists by matching DataRow references. SuspendChanges and ResumeChanges nest through a counter
 * and freeze the selection until the outermost resume.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Drawing;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using System.Reflection;
using System.Threading;

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Custom tab order comes from NextTabControl and PreviousTabControl, which OnKeyDown uses for
	/// Tab, Shift+Tab and Enter.
	/// </summary>
	public class OKCombobox : KryptonComboBox, GUIHelpers.ICustomTabOrder
	{
		
		private bool _ShowEditButton;
		private PluginColorStyle _PCS;
		private ButtonSpecAny _EditButton;

		private System.Windows.Forms.Control _NextTabControl;
		private System.Windows.Forms.Control _PreviousTabControl;
		private bool _MarkTextOnEnter = true;
		private bool _TabOnEnterKey = true;
		private string _ProvidedInfo = string.Empty;
		/// <summary>
		/// One instance is reused for every ProvidInfo raise, so its ProvidedInfo is overwritten
		/// each time and handlers should not keep the object.
		/// </summary>
		private OKInfoEventArgs OkIEArg = new OKInfoEventArgs();
		
		/// <summary>
		/// The caller's binding source while special delete handling is on; base.DataSource then
		/// holds the filtered copy built in the DataSource setter.
		/// </summary>
		private OKBindingSource SpecialDeleteHandlingDataSource;
		/// <summary>
		/// Re-entry guard shared by all four sync handlers: while one pushes position or sort into
		/// the other source, the event that push raises returns early instead of pushing back.
		/// </summary>
		private bool SynchronizingCurrentItems;
		private bool _UsesSpecialDeleteHandling;
		private bool _PersistedValueHandling;
		private string _DeletedColumnName = OKCombobox.DeletedColumnNameDefault;
		private const string DeletedColumnNameDefault = "Geloescht";
		/// <summary>
		/// Nesting depth of SuspendChanges; SuspendedItem is the selection captured at the
		/// outermost call, or the item passed to an inner ResumeChanges.
		/// </summary>
		private int SuspendChangesCount;
		private object SuspendedItem;
		private System.ComponentModel.IContainer components;

		public OKCombobox()
		{
			InitializeComponent();
			this.AlwaysActive = false;
			AddEditButton();
		}

		private void AddEditButton()
		{
			this._EditButton = new ButtonSpecAny();
			// The manifest name must match the embedded image's resource name exactly, or no
			// stream is found and the button cannot be built.
			var bitmap = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.EditButton.png"));
			this._EditButton.Image = bitmap;
			this._EditButton.Type = PaletteButtonSpecStyle.Generic;
			this._EditButton.ImageTransparentColor = Color.Black;
			this._EditButton.Style = PaletteButtonStyle.OfficeQAT;
			this.ButtonSpecs.Add(this._EditButton);
			// The button's Click and Ctrl+B in OnKeyDown both reach subscribers through
			// OnEditButtonClick.
			this._EditButton.Click += OnEditButtonClick;

		}
		
		
		public delegate void EditButtonClickHandler(object sender, System.EventArgs e);
		[Description("If the user clicked the EditButton."), Category("KIT.Event")]
		public event EditButtonClickHandler EditButtonClick;
		protected virtual void OnEditButtonClick(object sender, System.EventArgs e)
		{
			// Copied to a local so a handler unsubscribing between the null check and the call
			// cannot leave a null delegate to invoke.
			var tempEditButtonClick = EditButtonClick;
			tempEditButtonClick?.Invoke(sender, e);
		}
		
		
		
		public delegate void ProvidInfoHandler(object sender, OKInfoEventArgs e);
		[Description("If a control has ProvidedInfo set and gets the focus."), Category("KIT.Event")]
		public event ProvidInfoHandler ProvidInfo;
		
		
		
		
		[ Description("Provides PluginColorStyle "), Category("KIT.Appearance")]
		public PluginColorStyle PCS
		{
			set
			{
				_PCS = value;
			}
			get
			{
				return _PCS;
			}
		}
		
		
		[ Description("Provide EditButton for changes in inherited Forms."), Category("KIT.Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ButtonSpecAny EditButton
		{
			set
			{
				_EditButton = value;
			}
			get
			{
				return this._EditButton;
			}
		}


		[ Description("Provides Info Text for ProvideInfo Event. Use it for Context-Informations."), Category("KIT.Appearance")]
		public string ProvidedInfo
		{
			set
			{
				_ProvidedInfo = value;
			}
			get
			{
				return _ProvidedInfo;
			}
		}
		
		
		[ Description("If TabOnEnterKey=true: after EnterKey the focus is set to the next control."), Category("KIT.Behavior")]
		public bool TabOnEnterKey
		{
			set
			{
				_TabOnEnterKey = value;
			}
			get
			{
				return _TabOnEnterKey;
			}
		}

		
		[ Description("Determine if EditButton should bei Visible or not."), Category("KIT.Behavior")]
		public bool ShowEditButton
		{
			set
			{
				this._ShowEditButton = value;
				if (this._EditButton != null)
				{
					this._EditButton.Visible = value;
				}
			}
			get
			{
				return this._ShowEditButton;
			}
		}

		
		
		[ Description("Determine if this control should mark the complete text OnEnter Control."), Category("KIT.Behavior")]
		public bool MarkTextOnEnter
		{
			set
			{
				_MarkTextOnEnter = value;
			}
			get
			{
				return _MarkTextOnEnter;
			}
		}


		[Description("Next Control or ControlContainer in TAB-Order"), Category("KIT.Behavior")]
		[DefaultValue(null)]
		public System.Windows.Forms.Control NextTabControl
		{
			set
			{
				this._NextTabControl = value;
			}
			get
			{
				return this._NextTabControl;
			}
		}
		
		
		[Description("Previous Control or ControlContainer in TAB-Order"), Category("KIT.Behavior")]
		[DefaultValue(null)]
		public System.Windows.Forms.Control PreviousTabControl
		{
			set
			{
				this._PreviousTabControl = value;
			}
			get
			{
				return this._PreviousTabControl;
			}
		}
		
		
		/// <summary>
		/// Colours are set before base.OnEnter; ProvidInfo is raised only when ProvidedInfo holds
		/// text, whereas OnLeave always raises it with an empty string so listeners can clear the
		/// shown info.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			if (!this.Enabled)
			{
				this.StateActive.ComboBox.Back.Color1 = Wo5Colors.InfoBackColor;
				this.StateActive.ComboBox.Content.Color1 = Wo5Colors.InfoForeColor;
			}
			else {
				if (_PCS != null) {
					this.StateActive.ComboBox.Back.Color1 = _PCS.Focus;
				}
				this.StateActive.ComboBox.Content.Color1 = Color.Black;
			}
			base.OnEnter(e);
			if (MarkTextOnEnter) {
				this.SelectAll();
			}
			if (ProvidInfo != null && ProvidedInfo.Length > 0) {
				OkIEArg.ProvidedInfo = ProvidedInfo;
				ProvidInfo(this, OkIEArg);
			}
		}
		
		protected override void OnLeave(EventArgs e)
		{
			if (this.Enabled)
			{
				this.StateActive.ComboBox.Back.Color1 = Wo5Colors.InfoBackColor;
				this.StateActive.ComboBox.Content.Color1 = Wo5Colors.InfoForeColor;
			}
			else
			{
				this.StateActive.ComboBox.Back.Color1 = this.StateCommon.ComboBox.Back.Color1;
				this.StateActive.ComboBox.Content.Color1 = this.StateCommon.ComboBox.Back.Color1;
			}
			base.OnLeave(e);
			// Closes an open drop-down so the list does not stay visible after focus has moved
			// elsewhere.
			if (this.ComboBox.DroppedDown) {
				this.ComboBox.DroppedDown = false;
			}
			if (ProvidInfo != null) {
				OkIEArg.ProvidedInfo = string.Empty;
				this.ProvidInfo(this, OkIEArg);
			}
		}
		
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Base runs first, so KeyDown subscribers see the key before the Tab, Enter and F2
			// handling below.
			base.OnKeyDown(e);
			if (e.Control && e.KeyCode == Keys.B) {
				OnEditButtonClick(this, null);
				return;
			}
			switch (e.KeyCode) {
				case Keys.Tab:
					// Shift+Tab goes to PreviousTabControl, plain Tab (or Enter) to
					// NextTabControl.
					var gotoControl = !e.Shift ? this._NextTabControl : this._PreviousTabControl;
					if (this.DroppedDown) {
						this.DroppedDown = false;
					}
					if (gotoControl != null) {
						// A target that cannot take focus itself, such as a container, is used as
						// the start point for GoToNextControlInTabOrder instead.
						if (gotoControl.CanFocus && gotoControl.TabStop) {
							gotoControl.Focus();
						}
						else {
							GUIHelpers.GoToNextControlInTabOrder(gotoControl, !e.Shift);
						}
						// Suppressing the key press stops the key from also being handled by the
						// default processing after focus has moved.
						e.SuppressKeyPress = true;
					}
					else {
						GUIHelpers.GoToNextControlInTabOrder(this, !e.Shift);
						e.SuppressKeyPress = true;
					}
					break;
				case Keys.Return:
					// Enter behaves like Tab unless TabOnEnterKey is false or Ctrl is held;
					// otherwise it falls through with no action here.
					if ((TabOnEnterKey & !e.Control)) {
						goto case Keys.Tab;
					}
					break;
				case Keys.F2:
					// F2 toggles: with text selected it puts the caret at the end, with nothing
					// selected it selects all.
					if (this.SelectionLength > 0) {
						this.SelectionStart = this.Text.Length;
						this.SelectionLength = 0;
					}
					else {
						this.SelectAll();
					}
					break;
			}
		}

        #region region instance properties
		
		/// <summary>
		/// The filtered copy in special delete mode; null whenever base.DataSource is not an
		/// OKBindingSource.
		/// </summary>
		private OKBindingSource BaseSource => base.DataSource as OKBindingSource;

		/// <summary>
		/// Wrapped DataSource of base class. NOTE: SelectedIndex does not work in this DataSource when UsesSpecialDeleteHandling==True
		/// </summary>
		public override object DataSource	{
			// In special mode callers get back the source they assigned rather than the internal
			// copy.
			get {
				if (_UsesSpecialDeleteHandling) {
					return SpecialDeleteHandlingDataSource;
				}
				return base.DataSource;
			}
			set {
				// Only acts when the value differs from what the getter would return, so assigning
				// the same source again changes nothing.
				if ((this.UsesSpecialDeleteHandling && (!object.Equals(SpecialDeleteHandlingDataSource, value))) || 
				    (!this.UsesSpecialDeleteHandling && (!object.Equals(base.DataSource, value)))) {
					// Handlers on the previous source are removed before any rebinding.
					DetachEvents();
					var valueBS = value as OKBindingSource;
					if ((valueBS != null)) {
						var dataView = valueBS.GetAttachedDataView();
						var dataTable = (dataView != null) ? dataView.Table : null;
						bool isColumnWorthChecking = !string.IsNullOrEmpty(_DeletedColumnName);
						if (dataTable != null && isColumnWorthChecking) {
							var deletedColumn = DataColumnParser.FindColumn(_DeletedColumnName, dataTable);
							if (deletedColumn != null) {
								// The copy shares the table's DataRow objects but has its own
								// DataRowView instances, which is why the sync code compares rows
								// with ReferenceEquals on .Row rather than comparing views.
								var bs = new OKBindingSource(new DataView(dataTable, dataView.RowFilter, dataView.Sort, dataView.RowStateFilter),null);
								bs.Filter = valueBS.Filter;
								_UsesSpecialDeleteHandling = true;
								SpecialDeleteHandlingDataSource = valueBS;
								base.DataSource = bs;
								// Applies the "not deleted" filter to the copy right after
								// binding, using whatever item the new binding selected.
								SetBaseDataSourceFilter(base.SelectedItem as DataRowView);
								this.KeepCurrentItemsSynchronized(valueBS, bs);
								// Returns here so the lines below do not clear the special-mode
								// flag or rebind to the caller's source.
								return;
							}
						} else if (dataView == null & isColumnWorthChecking) {
							valueBS.DataSourceChanged+=OKCombobox_DataSourceChanged;
						}
					}
					_UsesSpecialDeleteHandling = false;
					base.DataSource = value;
				}
			}
		}

		private void OKCombobox_DataSourceChanged(object sender, System.EventArgs e)
		{
			var bs = (OKBindingSource)sender;
			// One-shot: the handler removes itself once the source has data, and rebinding happens
			// only if that source is still the one assigned.
			if (bs.DataSource != null) {
				bs.DataSourceChanged-=OKCombobox_DataSourceChanged;
				if (((object)bs == (object)DataSource))
				{
					// Deferred with BeginInvoke so the rebinding does not run inside the source's
					// own DataSourceChanged notification; it is skipped if another source was
					// assigned meanwhile. Setting null clears DisplayMember, so it is set again.
					BeginInvoke((ThreadStart)delegate { var displayMember = DisplayMember; DataSource = null; DisplayMember = displayMember; DataSource = bs; });
				}
			}
		}
		
		private void KeepCurrentItemsSynchronized(OKBindingSource MainBS, OKBindingSource BaseBS) {
			// Removing first means a repeated call cannot subscribe the same handler twice;
			// removing a handler that is not attached has no effect.
			this.DetachEvents(MainBS, BaseBS);
			MainBS.PositionChanged += this.MainBS_PositionChanged;
			BaseBS.PositionChanged += this.BaseBS_PositionChanged;
			MainBS.ListChanged += this.MainBS_ListChanged;
			BaseBS.ListChanged += this.BaseBS_ListChanged;
			
		}
		/// <summary>
		/// Detaches all event-handlers from two corresponding DataSources
		/// </summary>
		/// <param name="MainBS">The main DataSource</param>
		/// <param name="BaseBS">The base DataSource (th one with Filter applied)</param>
		private void DetachEvents(OKBindingSource MainBS, OKBindingSource BaseBS)
		{
			
			MainBS.PositionChanged -= this.MainBS_PositionChanged;
			BaseBS.PositionChanged -= this.BaseBS_PositionChanged;
			MainBS.ListChanged -= this.MainBS_ListChanged;
			BaseBS.ListChanged -= this.BaseBS_ListChanged;
		}
		
		private void DetachEvents() {
			// In normal mode only the one-shot DataSourceChanged handler can be attached, so only
			// that one is removed.
			if (base.DataSource is OKBindingSource) {
				if (this.UsesSpecialDeleteHandling && this.SpecialDeleteHandlingDataSource != null) {						
					this.DetachEvents(this.SpecialDeleteHandlingDataSource, (OKBindingSource)base.DataSource);						
				}
				else {
					((OKBindingSource)base.DataSource).DataSourceChanged -= this.OKCombobox_DataSourceChanged;
				}
			}
		}
		/// <summary>
		/// A Reset of the copy, such as after a sort change, copies its Sort onto the caller's
		/// source; the guard stops the caller's resulting Reset from sorting the copy again.
		/// </summary>
		private void BaseBS_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.Reset:
					if (this.SynchronizingCurrentItems) return;
					this.SynchronizingCurrentItems = true;
					try {
						if (!string.Equals(BaseSource.Sort,SpecialDeleteHandlingDataSource.Sort)) {
							this.SpecialDeleteHandlingDataSource.Sort = this.BaseSource.Sort;
						}
					}
					finally
					{
						this.SynchronizingCurrentItems = false;
						
					}
					break;
				default: break;
			}
		}

		/// <summary>
		/// The reverse direction: the caller's Sort is pushed into the copy, and because re-sorting
		/// can change which row is Current, the copy's position is moved back to the row that was
		/// current before.
		/// </summary>
		private void MainBS_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.Reset:
					if (this.SynchronizingCurrentItems) return;
					this.SynchronizingCurrentItems = true;
					try {
						if (!string.Equals(BaseSource.Sort,SpecialDeleteHandlingDataSource.Sort)) {
							var oldDataRow = BaseSource.Current as DataRowView;
							BaseSource.Sort = SpecialDeleteHandlingDataSource.Sort;
							var newDataRow = ((OKBindingSource)base.DataSource).Current as DataRowView;
							if (oldDataRow!=null && newDataRow!=null && !object.ReferenceEquals(oldDataRow.Row,newDataRow.Row)) {
								this.BaseSource.Position = this.BaseSource.IndexOf(oldDataRow);
							}
						}
					}
						finally
						{
						this.SynchronizingCurrentItems = false;
						
					}
					break;
				case ListChangedType.ItemMoved:
					if (this.SynchronizingCurrentItems) return;
					this.SynchronizingCurrentItems = true;
					try {						
						// The position in the caller's list is mapped into the copy through
						// SelectedIndex.
						this.SelectedIndex = this.SpecialDeleteHandlingDataSource.Position;
					}
					finally
					{
						this.SynchronizingCurrentItems = false;
						
					}
					break;
				default: break;				
			} 			
		}

		
		private void BaseBS_PositionChanged(object sender, System.EventArgs e)
		{
			// If special mode has ended, the handler unsubscribes itself from the sender instead
			// of syncing.
			if (this._UsesSpecialDeleteHandling && this.SpecialDeleteHandlingDataSource != null)
			{
				if (this.SynchronizingCurrentItems) return;
				this.SynchronizingCurrentItems = true;
				try {
					// SelectedIndex here goes through the overridden getter, which maps the copy's
					// selection to an index in the caller's list.
					this.SpecialDeleteHandlingDataSource.Position = this.SelectedIndex;	
				}
				finally
				{
					this.SynchronizingCurrentItems = false;
					
				}
			} else {
				((BindingSource)sender).PositionChanged-=BaseBS_PositionChanged;
			}
		}

		private void MainBS_PositionChanged(object sender, System.EventArgs e)
		{
			if (this._UsesSpecialDeleteHandling && this.SpecialDeleteHandlingDataSource != null)
			{
				if (this.SynchronizingCurrentItems) return;
				this.SynchronizingCurrentItems = true;
				try {
					// The overridden setter maps the caller's position to the matching item in the
					// copy.
					SelectedIndex = this.SpecialDeleteHandlingDataSource.Position;
				}
				finally
				{
					this.SynchronizingCurrentItems = false;
					
				}
			} else {
				((BindingSource)sender).PositionChanged-=MainBS_PositionChanged;
			}
		}


		///<summary>
		/// Tracks if Combobox's DataSource is used via special "Deleted" column handling
		/// </summary>
		public bool UsesSpecialDeleteHandling
		{
			get
			{
				return _UsesSpecialDeleteHandling;
			}
		}


		/// <summary>
		/// Tracks the flag if the special SelectedValue Handling should be applied
		/// </summary>
		[Category("KIT.SpecialDeleteHandling"), Description("TRUE tries to treat the Selected value as persisted value, if special delete handling is available"), DefaultValue(false)]
		public bool PersistedValueHandling {
			get {
				// Returns the stored flag.
				return this._PersistedValueHandling;
			}
			set	{
				this._PersistedValueHandling = value;
			}
		}
		
		
		
		[Category("KIT.SpecialDeleteHandling"), Description("if a Column with this name is present in the DataSources underlying table, special Deleted Handling is applied."), DefaultValue(DeletedColumnNameDefault)]
		/// <summary>
		/// name of the column in the DataSource that denotes the "Deleted" State of the row
		/// </summary>
		public string DeletedColumnName {
			get {
				return _DeletedColumnName;
			}
			set {
				_DeletedColumnName = value;
			}
		}

		#endregion
		
		/// <summary>
		/// <see cref="ComboBox.SelectedIndex">Base class implementation</see> is not compatible with special deleted handling.		
		/// </summary>
		public override int SelectedIndex
		{
			get
			{
				// While suspended the frozen item's index is reported, from Items in normal mode
				// or from the caller's list in special mode.
				if (IsChangeSuspended) {
					if (!this._UsesSpecialDeleteHandling) {
						return this.Items.IndexOf(this.SuspendedItem);
					} else {
						return this.IndexInDataSource(this.SuspendedItem as DataRowView);
					}
				}
				if (this._UsesSpecialDeleteHandling)
				{
					var index = base.SelectedIndex;
					if (index == -1 ) { return -1; }
					// Maps the copy's item to the caller's list by row identity; e.g. copy index 0
					// holding row R that sits at index 2 in the caller's list gives 2.
					return this.IndexInDataSource(this.Items[index] as DataRowView);
				}
				return base.SelectedIndex;
			}
			set
			{
				// Writes are ignored while changes are suspended.
				if (IsChangeSuspended) {
					return;
				}
				if (this._UsesSpecialDeleteHandling) {
					// value indexes the caller's list; the filter is reapplied first so that with
					// PersistedValueHandling the chosen row stays visible in the copy even if it
					// is marked deleted.
					var rowView = value >= 0 ? ((OKBindingSource)this.DataSource)[value] as DataRowView : null;
					this.SetBaseDataSourceFilter(rowView);
					if (rowView != null) {
						// Finds the copy's own view of the same row; e.g. caller index 3 holding
						// row R that appears at copy index 1 sets base.SelectedIndex to 1.
						for (int i = 0; i < this.Items.Count; i++)
						{
							var rowView2 = (DataRowView)this.Items[i];
							if (object.ReferenceEquals(rowView2.Row, rowView.Row))
							{
								rowView = rowView2;
								break;
							}
						}
					}
					base.SelectedIndex = this.Items.IndexOf(rowView);
				} else {
					base.SelectedIndex = value;
				}
			}
		}

		/// <summary>
		/// Index of the row of rowView in the caller's list, or -1 for no row or a row not found there.
		/// </summary>
		private int IndexInDataSource(DataRowView rowView)
		{
			if (rowView == null) { return -1; }
			// Linear scan over the caller's list, comparing underlying rows.
			foreach (DataRowView rowView2 in ((OKBindingSource)this.DataSource) )
			{
				if (object.ReferenceEquals(rowView.Row, rowView2.Row))
				{
					return ((OKBindingSource)this.DataSource).IndexOf(rowView2);
				}
			}
			return -1;
		}

		/// <summary>
		/// Builds the copy's filter from the caller's Filter plus the deleted column; with no
		/// caller filter and no kept row the result is NOT [Geloescht] for the default column name.
		/// </summary>
		private void SetBaseDataSourceFilter(DataRowView item)
		{
			if (!_UsesSpecialDeleteHandling) { return; }
			var sourceFilter = this.SpecialDeleteHandlingDataSource.Filter;
			var haveSourceFilter = !string.IsNullOrEmpty(sourceFilter);
			string filterPattern;
			string pkColumnName;
			object pkValue;
			// Without a selected row or with PersistedValueHandling off, only non-deleted rows are
			// shown and the key arguments go unused by the pattern.
			if (item == null || !this._PersistedValueHandling) {
				filterPattern = haveSourceFilter ? "(" + sourceFilter + ") AND (NOT [{0}])" : "NOT [{0}]";
				pkColumnName = string.Empty;
				pkValue = DBNull.Value;	
			} else {
				// Keeps the selected row visible even if deleted; with caller filter "Typ = 1"
				// this yields (Typ = 1) AND ((NOT [Geloescht]) OR ([key]=value)), using the key
				// column name and FormatFilterValue's rendering of the row's key.
				filterPattern = haveSourceFilter ? "(" + sourceFilter + ") AND ((NOT [{0}]) OR ([{1}]={2}))" : "(NOT [{0}]) OR ([{1}]={2})";
				// Only the first column of the key returned by EnsurePrimaryKey is used in the
				// comparison.
				pkColumnName = DbManager.EnsurePrimaryKey(item.DataView.Table, false)[0].ColumnName;
				pkValue = IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.FormatFilterValue(item[pkColumnName]);
			}
			this.BaseSource.Filter = string.Format(filterPattern,this._DeletedColumnName,pkColumnName,pkValue);
		}

		public bool IsChangeSuspended => SuspendChangesCount > 0;

		public object SuspendChanges() {
			// Only the outermost call captures SelectedItem; nested calls return the same captured
			// item.
			if (this.SuspendChangesCount++ == 0) {
				this.SuspendedItem = this.SelectedItem;
			}
			return this.SuspendedItem;
		}

		public void ResumeChanges() {
			this.ResumeChanges(this.SuspendedItem);
		}

		public void ResumeChanges(object item) {
			// Only the call that brings the count back to zero applies the item; e.g. Suspend,
			// Suspend, ResumeChanges(B), ResumeChanges() leaves B selected.
			if (--this.SuspendChangesCount == 0) {
				this.SelectedItem = item;
				this.SuspendedItem = null;
				return;
			}
			this.SuspendedItem = item;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are removed first so the binding sources stop calling into this control
				// after disposal.
				this.DetachEvents();
				this.SpecialDeleteHandlingDataSource = null;
				if (components != null)
				{
					components.Dispose();
				}
				this.PCS = null;
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
