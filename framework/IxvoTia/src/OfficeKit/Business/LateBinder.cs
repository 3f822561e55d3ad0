/*
 * LateBinder is a design-time component that lets a designer user attach named late-binding
 * property and event entries to other components on the design surface. When it is sited, it looks
 * up the designer's change, selection, reference and type-discovery services and subscribes to the
 * change and selection events. On each selection change it creates the PropertyAccessEditor dialog
 * if none is alive, filters BindingProperties down to the entries owned by the primary selection,
 * and binds them to the dialog's list box. It keeps the dialog's size and position in backing
 * fields that the designer serializes, so the dialog reopens where it was left.
 * RefreshBindingEvents rebuilds BindingEvents and raises change notifications so the designer
 * picks up the rebuilt collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using System.Drawing;
using IxvoTia.OfficeKit.Business.Validation;
using System.Windows.Forms;
using System.Linq;

namespace IxvoTia.OfficeKit.Business
{
    [System.Drawing.ToolboxBitmap(typeof(IxvoTia.OfficeKit.Business.LateBinder), "ToolboxBitmaps.LateBinder.bmp")]
    [ToolboxItem(true)]
    public sealed class LateBinder : Component, IValidationManager
    {
        //ServiceReferences:
        IReferenceService ReferenceService;
        IComponentChangeService ComponentChangeService;
        ISelectionService SelectionService;
        ITypeDiscoveryService TypeDiscoveryService;

        //Helpers;
        IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.PropertyAccessEditor Editor;

        //BackingFields:
        bool _EditOnSelect;
        /// <summary>
        /// Stored dialog geometry: ShowEditor restores it when showing, and the editor's move and
        /// resize handlers write it back while the dialog is visible.
        /// </summary>
        Size _ConfigDialogSize;
        Point _ConfigDialogLocation;
        GUIPropertyAccessCollection _BindingProperties;
        GUIEventAccessCollection _BindingEvents;

        //Other_Fields
        bool LockRefreshBindingEvents;


        //ConstructorsDesctructorsDisposal:


        public LateBinder()
        {
            this._BindingProperties = new GUIPropertyAccessCollection(this);
            this._BindingEvents = new GUIEventAccessCollection(this);
        }
        protected override void Dispose(bool disposing)
        {
            // The editor is a form owned by this component, so it is only released on an explicit
            // Dispose call, not from a finalizer.
            if (disposing && this.Editor != null)
            {
                this.Editor.Dispose();
            }
            base.Dispose(disposing);
        }
        public override System.ComponentModel.ISite Site
        {
            get
            {

                return base.Site;

            }
            // Handlers are detached from the old services before the site changes, so re-siting
            // neither leaves them on the previous designer's services nor subscribes them twice on
            // the same ones.
            set
            {
                //Remove EventHanlers
                if (this.ComponentChangeService != null)
                {
                    this.ComponentChangeService.ComponentAdded -= new ComponentEventHandler(ComponentChangeService_ComponentAdded);
                    this.ComponentChangeService.ComponentAdding -= new ComponentEventHandler(ComponentChangeService_ComponentAdding);
                    this.ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentChangeService_ComponentChanged);
                    this.ComponentChangeService.ComponentChanging -= new ComponentChangingEventHandler(ComponentChangeService_ComponentChanging);
                    this.ComponentChangeService.ComponentRemoved -= new ComponentEventHandler(ComponentChangeService_ComponentRemoved);
                    this.ComponentChangeService.ComponentRemoving -= new ComponentEventHandler(ComponentChangeService_ComponentRemoving);
                    this.ComponentChangeService.ComponentRename -= new ComponentRenameEventHandler(ComponentChangeService_ComponentRename);

                }
                if (this.SelectionService != null)
                {
                    this.SelectionService.SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);
                    this.SelectionService.SelectionChanging -= new EventHandler(SelectionService_SelectionChanging);

                }
                // LateBinder.Site = Value:
                base.Site = value;
                // Aquire Service Instances for EventHandling
                this.ReferenceService = (IReferenceService)this.GetService(typeof(IReferenceService));
                // GetService goes through the new site, so when the site is set to null the
                // services come back null and the handlers stay detached.
                this.ComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
                if (this.ComponentChangeService != null)
                {
                    this.ComponentChangeService.ComponentAdded += new ComponentEventHandler(ComponentChangeService_ComponentAdded);
                    this.ComponentChangeService.ComponentAdding += new ComponentEventHandler(ComponentChangeService_ComponentAdding);
                    this.ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentChangeService_ComponentChanged);
                    this.ComponentChangeService.ComponentChanging += new ComponentChangingEventHandler(ComponentChangeService_ComponentChanging);
                    this.ComponentChangeService.ComponentRemoved += new ComponentEventHandler(ComponentChangeService_ComponentRemoved);
                    this.ComponentChangeService.ComponentRemoving += new ComponentEventHandler(ComponentChangeService_ComponentRemoving);
                    this.ComponentChangeService.ComponentRename += new ComponentRenameEventHandler(ComponentChangeService_ComponentRename);

                }
                this.SelectionService = (ISelectionService)this.GetService(typeof(ISelectionService));
                if (this.SelectionService != null)
                {
                    this.SelectionService.SelectionChanged += new EventHandler(SelectionService_SelectionChanged);
                    this.SelectionService.SelectionChanging += new EventHandler(SelectionService_SelectionChanging);
                }
                this.TypeDiscoveryService = (ITypeDiscoveryService)this.GetService(typeof(ITypeDiscoveryService));

            }
        }
        void ComponentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
        }
        void ComponentChangeService_ComponentAdding(object sender, ComponentEventArgs e)
        {
        }
        void ComponentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
        }
        void ComponentChangeService_ComponentChanging(object sender, ComponentChangingEventArgs e)
        {
        }
        void ComponentChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
        {
        }
        void ComponentChangeService_ComponentRemoving(object sender, ComponentEventArgs e)
        {
        }
        void ComponentChangeService_ComponentRename(object sender, ComponentRenameEventArgs e)
        {
        }
        /// <summary>
        /// Runs on each designer selection change: it makes sure a live editor exists, shows or
        /// hides it, and when shown fills its list with the selected component's binding
        /// properties.
        /// </summary>
        void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            //EditOnSelect
            if (this.Editor == null || this.Editor.IsDisposed) { 
                this.Editor = new PropertyAccessEditor();
                this.Editor.Disposed += new EventHandler(Editor_Disposed);
            }

            // PrimarySelection is null when nothing is selected, in which case show stays false
            // and the editor is hidden.
            object currentSelected = this.SelectionService.PrimarySelection;

            bool show = false;
            if (currentSelected != null)
            {
                // The title is updated even when the dialog stays hidden, so it already matches
                // the selection the next time it is shown.
                this.Editor.Text = currentSelected.GetType().FullName;
                // Selecting the LateBinder itself never opens the editor.
                if (this.EditOnSelect && currentSelected != this)
                {
                    show = true;
                }
            }
            this.ShowEditor(show);

            if (show) {
                //create a copy from Arry:
                GUIPropertyAccessCollection copy = new GUIPropertyAccessCollection(this);
                copy.Context =  this.BindingProperties.Context;
                // Clears the grid so it does not keep showing an entry that belongs to the
                // previously selected component.
                this.Editor.propertyGrid1.SelectedObject = null;
                foreach (GUIPropertyAccess item in this.BindingProperties)
                {
                    if (item.Owner == currentSelected)
                    {
                        copy.Add(item);
                    }
                }
                //Databinding
                this.Editor.listBox1.DataSource = copy;
                this.Editor.listBox1.DisplayMember = "Name";
            }
        }
        void SelectionService_SelectionChanging(object sender, EventArgs e)
        {
        }

        void Editor_Disposed(object sender, EventArgs e)
        {
            // Dropping the reference makes the next selection change create a fresh editor instead
            // of reusing a disposed form.
            this.Editor = null;
        }
        void Editor_LocationChanged(object sender, EventArgs e)
        {
            this._ConfigDialogLocation = this.Editor.Location;
        }
        void Editor_SizeChanged(object sender, EventArgs e)
        {
            this._ConfigDialogSize = this.Editor.Size;
        }

        /// <summary>
        /// Shows the editor at the stored size and position, or hides it.
        /// </summary>
        void ShowEditor(bool doShow)
        {
            if (doShow)
            {

                if (Editor != null)
                {
                    //Edit Values of this;
                    this.Editor.SizeChanged -= new EventHandler(Editor_SizeChanged);
                    // The handlers are detached before Show so that any default placement Show
                    // applies does not overwrite the stored geometry before it is restored.
                    // Detaching first also keeps the handlers subscribed at most once across
                    // repeated shows.
                    this.Editor.LocationChanged -= new EventHandler(Editor_LocationChanged);
                    this.Editor.Show();
                    this.Editor.SizeChanged += new EventHandler(Editor_SizeChanged);
                    this.Editor.LocationChanged += new EventHandler(Editor_LocationChanged);
                    // The handlers are attached again here, so these two calls write back the same
                    // values, and later moves or resizes by the user are recorded.
                    this.Editor.SetDesktopLocation(this._ConfigDialogLocation.X, this._ConfigDialogLocation.Y);
                    this.Editor.Size = this._ConfigDialogSize;
                    this.Editor.BringToFront();
                }
            }  //if doShow
            else
            {
                // Detached while hidden so that changes to the hidden form do not alter the stored
                // geometry.
                this.Editor.SizeChanged -= new EventHandler(Editor_SizeChanged);
                this.Editor.LocationChanged -= new EventHandler(Editor_LocationChanged);
                if (Editor != null)
                {
                    this.Editor.Hide();
                }
            }
        }

        //Eigenschaften:
        [Category("KIT.ConfigDialog")]
        [Description("if true, selecting a Component at DesignTime opens a LateBinding Editor Dialog")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool EditOnSelect
        {
            get
            {
                return this._EditOnSelect;
            }
            set
            {
                this._EditOnSelect = value;
            }
        }
        [Category("KIT.ConfigDialog")]
        [Description("Last Size of the LateBinding Editor Dialog")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Size ConfigDialogSize
        {
            get
            {
                // While an editor exists, its live size is returned, so the serialized value
                // reflects the dialog's current state rather than the last stored one.
                if (this.Editor != null)
                {
                    return this.Editor.Size;
                }
                return this._ConfigDialogSize;
            }
            set
            {
                this._ConfigDialogSize = value;
                if (Editor != null)
                {
                    this.Editor.Size = value;
                }
            }
        }
        [Category("KIT.ConfigDialog")]
        [Description("Last Position of the LateBinding Editor Dialog")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Point ConfigDialogLocation
        {
            get
            {
                // Uses the same live-or-stored rule as ConfigDialogSize, here for the dialog's
                // position.
                if (this.Editor != null)
                {
                    return this.Editor.Location;
                }
                return this._ConfigDialogLocation;
            }
            set
            {
                this._ConfigDialogLocation = value;
                if (Editor != null)
                {
                    this.Editor.Location = value;
                }
            }
        }
        [Category("KIT.LateBinding")]
        [Description("Collection of all Named Properties for LateBinding")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GUIPropertyAccessCollection BindingProperties
        {
            get
            {
                return this._BindingProperties;
            }
        }
        [Category("KIT.LateBinding")]
        [Description("Collection of all Named Events for LateBinding")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GUIEventAccessCollection BindingEvents
        {
            get
            {
                return this._BindingEvents;
            }
        }

        /// <summary>
        /// Only does work in design mode: it removes every event entry and adds it back, raising
        /// component-changed notifications for this component and for each entry, so the designer
        /// records the collection again. Outside design mode it does nothing.
        /// </summary>
        internal void RefreshBindingEvents()
        {
            if (this.LockRefreshBindingEvents) { return; }
            this.LockRefreshBindingEvents = true;
            try {
                if (this.DesignMode)
                {
                    IComponentChangeService cs = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));

                    // A copy is needed because the collection itself is cleared before the entries
                    // are re-added in their original order.
                    List<GUIEventAccess> copy = new List<GUIEventAccess>(this.BindingEvents.Count);
                    foreach (GUIEventAccess item in this.BindingEvents)
                    {
                        copy.Add(item);
                    }

                    this.BindingEvents.Clear();
                    cs.OnComponentChanged(this, null, null, null);
                    foreach (GUIEventAccess item in copy)
                    {
                        this.BindingEvents.Add(item);
                        cs.OnComponentChanged(item, null, null, null);
                    }
                    cs.OnComponentChanged(this, null, null, null);

                }
            } finally
            {
                // Releasing the lock in finally keeps later refreshes possible even if an add or a
                // notification throws.
                this.LockRefreshBindingEvents = false;
            }
        }

        #region IValidationManager Members

        event ValidatingEventHandler IValidationManager.Validating
        {
            add { throw new Exception("The method or operation is not implemented."); }
            remove { throw new Exception("The method or operation is not implemented."); }
        }

        event ValidatedEventHandler IValidationManager.Validated
        {
            add { throw new Exception("The method or operation is not implemented."); }
            remove { throw new Exception("The method or operation is not implemented."); }
        }

        bool IValidationManager.isValid(IPropertyAccess PropertyToValidate, ValidationResultCollection Results)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

    }


}
