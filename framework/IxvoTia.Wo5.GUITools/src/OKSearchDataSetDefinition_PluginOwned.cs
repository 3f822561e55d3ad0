/*
 * Provides a search definition component owned by a plugin. Its search session definition is
 * addressed through that plugin's info, its company and plugin ids, and an optional configuration
 * id. When the designer sites the component, GetServices looks up the owning plugin through
 * IReferenceService and reports the Owner and OwnerInfo changes to the designer. At run time
 * GetSearchURI needs both an owner that implements IPluginHelperHandling and a GetInitInfo
 * delegate. GetSearchSession uses the owner's database manager or, with no owner, the default one
 * from the local loader.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;



using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using ISession = IxvoTia.OfficeKit.Plugin.DbManager.ISession;
namespace IxvoTia.Wo5.GUITools
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(OKSearchDataSetDefinition_PluginOwned), "Search.bmp")]
    public sealed class OKSearchDataSetDefinition_PluginOwned : OKSearchDataSetDefinitionBase, INeedOwnedSearchDefinitionExtender
    {
        IPlugin _Owner = null;
        IPluginHelperHandling _OwnerInfo = null;
        

        bool _UseConfigId;
        string _SearchSessionName;

        ISession _SearchSession;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OKSearchDataSetDefinition_PluginOwned()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

         private void GetServices()
        {
            // Once an owner is known, the lookup is skipped, so an owner set in code or restored
            // by the designer is kept.
            if (_Owner != null) return;; //already got 'em!
            IReferenceService refSvc =
                (IReferenceService)GetService(typeof(IReferenceService));
            
            IComponentChangeService ICCS =
                (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (refSvc != null)
            {
                // GetComponent returns the component that contains this one. If that is not a
                // plugin, the first referenced object of IPluginHelperHandling type is tried
                // instead.
                IPlugin Plugin = refSvc.GetComponent(this) as IPlugin;
                if (Plugin == null)
                {
                    object[] obj = refSvc.GetReferences(typeof(IPluginHelperHandling));
                    if (obj != null && obj.Length > 0)
                        Plugin = obj[0] as IPlugin;
                }
                // The Owner setter may reject the candidate; _Owner then stays null, and the
                // change notifications report null.
                this.Owner = Plugin;
                if (ICCS != null)
                {
                    // Telling the change service about Owner and OwnerInfo lets the designer
                    // record the newly found owner.
                    ICCS.OnComponentChanged(this, TypeDescriptor.GetProperties(this)["Owner"], null, _Owner);
                    ICCS.OnComponentChanged(this, TypeDescriptor.GetProperties(this)["OwnerInfo"], null, _OwnerInfo);
                }
            }
        }

        public override System.ComponentModel.ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;
                // The lookup runs only when a site is assigned and no owner is set yet.
                if (Site != null && _Owner == null)
                {
                    
                    GetServices();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        RefreshProperties(RefreshProperties.All),
        DefaultValue(null)]
        public IxvoTia.OfficeKit.Plugin.PluginInterfaces.IPlugin Owner
        {
            get { return _Owner; }
            set
            {
                // A different owner clears the cached OwnerInfo so that it is recomputed from the
                // new owner.
                if (value != _Owner)
                {
                    _Owner = value;
                    _OwnerInfo = null;
                }
                // Only an owner that also implements IPluginHelperHandling is kept; any other
                // object, and null, leaves _Owner null. Reading OwnerInfo here also fills
                // _OwnerInfo, which GetSearchSession reads directly.
                if (_Owner != null && OwnerInfo != null)
                {
                    if (DesignMode)
                    {
                        Type t = _Owner.GetType();
                    }
                }
                else
                {

                    _Owner = null;
                }
            }
        }

        public IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginHelperHandling OwnerInfo
        {
            get
            {
                if (_OwnerInfo == null)
                {
                    _OwnerInfo = _Owner as IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginHelperHandling;
                }
                return _OwnerInfo;
            }
        }

        [DefaultValue(false)]
        [Description("True, if you want one SearchSessionDefintion per Plugins ConfigID.")]
        public bool UseConfigId
        {
            get { return _UseConfigId; }
            set { _UseConfigId = value; }
        }

        [DefaultValue(null)]
        [Description("Short Name identifying the SearchSession within the Plugin")]
        public string SearchSessionName //This string is used to separate two SearchSessions in the Plugin Node of the BatchSql
        {
            get { return _SearchSessionName; }
            set { _SearchSessionName = value; }
        }

        protected override string GetSearchURI()
        {
            // Example: SearchSessionName "Main" with UseConfigId gives "Main_" followed by the
            // configuration id; without UseConfigId the name is just "Main".
            string sessname = (UseConfigId ? "{0}_{1}" : "{0}");
            // GetInitInfo is hidden from designer serialization, so code has to assign it before
            // the first SearchSession read.
            IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo pii = GetInitInfo();
          
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.Resource,
                OwnerInfo.GetPluginInfo(),
                string.Format("{0}.{1}", pii.CompanyId, pii.PluginId) //Configurations (wie 3. Parameter) DIE IN BATCHSQL liegen
                , string.Format(sessname, SearchSessionName, pii.ConfigurationId)); //Conficuration Id von PlugIns
            // "3. Parameter _ SearchSessionName <== kann optional im PluginCreationString ==> 4. Parameter mit PlugIn spezifischer Logik gegeben werden.

            
        }

        protected override ISession GetSearchSession(string SearchURI, SORT Sorting)
        {
            if (_SearchSession == null)
            {
                // Reads the field rather than OwnerInfo; the Owner setter has filled it whenever
                // it kept an owner.
                IPluginHelperHandling PluginHelper = _OwnerInfo;
                DbManager DbMgr = PluginHelper != null ?
                    (DbManager)PluginHelper.GetPluginInfo().ObjectBag.DataBaseManager
                    : Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager;

                // Top passes RowCount as the limit, Paged passes RowCount and a fixed 1, and other
                // modes get a plain session.
                switch (Mode)
                {
                    case SearchSessionMode.Top:
                        _SearchSession =
                            DbManager.CreateSearchTopSession(DbMgr, GetSearchURI(), Sorting, RowCount);
                        break;
                    case SearchSessionMode.Paged:
                        _SearchSession =
                            DbManager.CreateSearchPagedSession(DbMgr, GetSearchURI(), Sorting, RowCount, 1);
                        break;
                    default:
                        _SearchSession =
                            DbManager.CreateSearchSession(DbMgr, GetSearchURI(), Sorting);
                        break;
                }
            }
            return _SearchSession;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GetInitInfoDelegate GetInitInfo { get; set; }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            if (disposing)
            {
                if (_SearchSession != null)
                {
                    _SearchSession.Dispose();
                    _SearchSession = null;
                }
                _Owner = null;
                _OwnerInfo = null;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
