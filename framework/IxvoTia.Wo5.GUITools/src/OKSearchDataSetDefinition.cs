/*
 * Provides a designer component that opens a search session from a search definition resource
 * named CompanyID.SearchSession.GlobalSearchSessionName in the assembly's storage folder. When
 * Owner sits on a form that implements IPluginHelperHandling, the session uses that plugin's
 * database manager. Otherwise the default manager is created through the local loader. The base
 * class's Mode and RowCount choose between a plain, a top-N and a paged session. The session is
 * created once, on the first SearchSession read outside design mode, and is disposed with the
 * component.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using ISession = IxvoTia.OfficeKit.Plugin.DbManager.ISession;

namespace IxvoTia.Wo5.GUITools
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(OKSearchDataSetDefinition), "Search.bmp")]
    public sealed class OKSearchDataSetDefinition : OKSearchDataSetDefinitionBase
    {
        ContainerControl _Owner;
        string _GlobalSearchSessionName;
        private string _CompanyID = "KIT";

        int myVar;


        ISession _SearchSession;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OKSearchDataSetDefinition()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Required for Designer support
        /// </summary>
        /// <param name="container"></param>
        public OKSearchDataSetDefinition(System.ComponentModel.IContainer container)
        {
            // Registering with the container means the container disposes this component when the
            // container itself is disposed.
            container.Add(this);
            InitializeComponent();
        }

        [DefaultValue(null)]
        [Description("Control which is added to a Plugin-Form.")]
        [Category("KIT.Data")]
        public ContainerControl Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }

        /// <summary>
        /// helper to get owning plugin, not exposed on main designer
        /// </summary>
        private IPluginHelperHandling Plugin
        {
            get
            {
                // FindForm walks up to the owning form. A form that does not implement
                // IPluginHelperHandling, or a control not yet placed on a form, yields null.
                return _Owner == null ? null : _Owner.FindForm() as IPluginHelperHandling;
            }
        }

        [DefaultValue("KIT")]
        public string CompanyID
        {
            get { return _CompanyID; }
            set { _CompanyID = value; }
        }

        /// <summary>
        /// Name der Session
        /// </summary>
        [DefaultValue(null)]
        [Description("This SearchSessionName has to be unique within global Scope (not Plugin Scope) for the given Company")]
        public string GlobalSearchSessionName
        {
            get { return _GlobalSearchSessionName; }
            set { _GlobalSearchSessionName = value; }
        }

        /// <summary>
        /// Resulting FileName
        /// </summary>
        [Description("Resulting FileName")]
        public string SearchDefinitionFileName
        {
            get
            {
                // Example: CompanyID "KIT" and GlobalSearchSessionName "Customers" give
                // "KIT.SearchSession.Customers".
                return
                    string.Format("{0}.{1}.{2}", CompanyID, "SearchSession", GlobalSearchSessionName);
            }
        }

        public int MyProperty
        {
            get { return myVar; }
            set { myVar = value; }
        }

        protected override ISession GetSearchSession(string SearchURI, SORT Sorting)
        {
            if (_SearchSession == null)
            {
                IPluginHelperHandling PluginHelper = Plugin;
                // The plugin path casts directly, so a manager of another type throws
                // InvalidCastException. The loader path uses as and yields null in that case.
                DbManager DbMgr = PluginHelper != null ?
                    (DbManager)PluginHelper.GetPluginInfo().ObjectBag.DataBaseManager
                    : Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager;

                // Top passes RowCount as the row limit. Paged passes RowCount and a fixed 1 as its
                // last argument. Normal and any other value fall back to a plain session.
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

        protected override string GetSearchURI()
        {
            // The URI targets a resource file in the storage folder of the assembly that defines
            // this type.
            string file = System.IO.Path.Combine(OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly),
                this.SearchDefinitionFileName);
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.Resource, file);
        }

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
                // Clears the owner reference, so any later Plugin lookup returns null.
                _Owner = null;
                if (_SearchSession != null)
                    _SearchSession.Dispose();
                _SearchSession = null;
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
