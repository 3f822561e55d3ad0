/*
 * Supplies an IsConnected extender property to any component that implements
 * INeedOwnedSearchDefinitionExtender, and wires that component's GetInitInfo delegate to the
 * owning plugin. When this component gets a site, GetServices asks the reference service for an
 * IPlugin owner and stores it through the Owner setter. The setter keeps the owner only if it
 * implements IProvidePluginInitInfoDelegate. GetIsConnected and SetIsConnected then install either
 * the owner's delegate or, while no owner is known, a placeholder that swaps in the owner's
 * delegate on its first call after an owner exists. In design mode CanExtend connects extendees at
 * once.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.Wo5.GUITools;
using System.ComponentModel;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using PluginInterfaces = IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using System.ComponentModel.Design;
using Microsoft.Win32;

namespace IxvoTia.Wo5.GUIBase.Helpers
{
    #region OwnedSearchDefinitionExtender
    /// <summary>
    /// IExtenderProvider for the INeedOwnedSearchDefinitionExtender interface.
    /// </summary>
    [ProvideProperty("IsConnected", typeof(IxvoTia.Wo5.GUITools.INeedOwnedSearchDefinitionExtender))]
    public class OwnedSearchDefinitionExtender : Component, IExtenderProvider
    {

        #region Private Fields
        /// <summary>
        /// Owning plugin, null until one implementing IProvidePluginInitInfoDelegate is found or
        /// assigned; every GetInitInfo wiring below branches on it.
        /// </summary>
        private IPlugin _Owner;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OwnedSearchDefinitionExtender"/> class.
        /// </summary>
        public OwnedSearchDefinitionExtender()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OwnedSearchDefinitionExtender"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
       
        public OwnedSearchDefinitionExtender(IContainer container)
        {
            // Adding to the container sites this component, so the Site setter and with it the
            // owner lookup run here, before InitializeComponent.
            container.Add(this);
            this.InitializeComponent();
        }

        #endregion

        #region Some Methods

        private void GetServices()
        {
            // Once an owner is known, later sitings keep it and skip the lookup.
            if (this._Owner != null)
            {
                return;
            }
            IReferenceService referenceService = (IReferenceService)GetService(typeof(IReferenceService));
            IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (referenceService != null)
            {
                // First choice is the component the reference service reports as holding this
                // extender; if that is not an IPlugin, the first reference of
                // IPluginHelperHandling type is tried, cast to IPlugin.
                IPlugin plugin = referenceService.GetComponent(this) as IPlugin;
                if (plugin == null)
                {
                    object[] references = referenceService.GetReferences(typeof(IPluginHelperHandling));
                    if (references.Length != 0)
                    {
                        plugin = (references[0] as IPlugin);
                    }
                }
                // Goes through the Owner setter, so a plugin lacking
                // IProvidePluginInitInfoDelegate is stored as null and a later siting will try
                // again.
                this.Owner = plugin;
                if (componentChangeService != null)
                {
                    // Reports the Owner change to the designer, with null as the old value and the
                    // stored owner as the new one, so the property is marked changed.
                    componentChangeService.OnComponentChanged(this, TypeDescriptor.GetProperties(this)["Owner"], null, this._Owner);
                }
            }
        }
        #endregion

        #region overrides
        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"></see> associated with <see cref="T:System.ComponentModel.Component"></see>.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.ComponentModel.ISite"></see> object associated with the component; or null, if the component does not have a site.
        /// </returns>
        [DefaultValue(null)]
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                // Only a non-null site with no owner yet starts the lookup; clearing the site
                // leaves the owner in place.
                if (base.Site != null && this._Owner == null)
                {
                    this.GetServices();
                }
            }
        }
        #endregion

        #region IExtenderProvider Members
       
        /// <summary>
        /// Indicates whether the specified object can be extended.
        /// </summary>
        /// <param name="extendee">The System.Object to receive the extender properties\.</param>
        /// <returns>
        /// <c>true</c> if the extendee object can be extended; otherwise, false.
        /// </returns>
        public bool CanExtend(object extendee)
        {
            INeedOwnedSearchDefinitionExtender thingy = extendee as INeedOwnedSearchDefinitionExtender;

            if (thingy != null)
            {
                // At run time CanExtend changes nothing and only reports the interface match.
                if (this.Site != null && this.Site.DesignMode)
                {
                    SetIsConnected(thingy, true);
                }
                return true;
            }
            return false;
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("PluginInfo-Provider")]
        public bool GetIsConnected(INeedOwnedSearchDefinitionExtender extendee)
        {
            // Reading the property also rewires the extendee. The placeholder returns null until
            // an owner is set, then replaces itself with the owner's delegate and forwards the
            // call, so later calls bypass it.
            extendee.GetInitInfo = this._Owner != null ? ((IProvidePluginInitInfoDelegate)this._Owner).GetDelegate() : new GetInitInfoDelegate(
                delegate ()
                {
                    // Replaces itself once an owner is known; while the owner is still null it
                    // stays installed and returns an empty result.
                    if (this._Owner == null)
                    {
                        return null;
                    }
                    extendee.GetInitInfo = ((IProvidePluginInitInfoDelegate)this._Owner).GetDelegate();
                    return extendee.GetInitInfo();
                }
                );
            // True unless the owner's GetDelegate returned null, since the placeholder branch
            // always assigns a delegate.
            return extendee.GetInitInfo != null;
        }

        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("PluginInfo-Provider")]
        public void SetIsConnected(INeedOwnedSearchDefinitionExtender extendee, bool value)
        {
            // With a known owner the value is ignored and the extendee is connected either way;
            // false clears the delegate only while no owner exists.
            if (this._Owner != null)
            {
                extendee.GetInitInfo = ((IProvidePluginInitInfoDelegate)this._Owner).GetDelegate();
            }
            else
            {
                if (value)
                {
                    extendee.GetInitInfo = new GetInitInfoDelegate(
                        delegate ()
                        {
                            if (this._Owner == null)
                            {
                                return null;
                            }
                            extendee.GetInitInfo = ((IProvidePluginInitInfoDelegate)this._Owner).GetDelegate();
                            return extendee.GetInitInfo();
                        }
                        );
                }
                else
                {
                    extendee.GetInitInfo = null;
                }
            }
        }
            
        [Category("PluginInfo-Provider")]
        public bool ShouldSerializeIsConnected(INeedOwnedSearchDefinitionExtender extendee)
        {
            // Returning true makes the designer always write IsConnected, even when it equals the
            // false default.
            return true;
        }

        #endregion

        #region public properties
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public IPlugin Owner
        {
            get
            {
                return this._Owner;
            }
            set
            {
                if (value != this._Owner)
                {
                    // Any value not implementing IProvidePluginInitInfoDelegate becomes null,
                    // which keeps the casts in the IsConnected methods from throwing.
                    this._Owner = value is IProvidePluginInitInfoDelegate ? value : null;
                }
            }
        }

        #endregion


        #region Dispose
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="OwnedSearchDefinitionExtender"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region WindowsForms Designer Stuff
        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }
    #endregion

}
