/*
 * Provides a designer component that opens a search session for a global lookup. The lookup's
 * definition is a resource file named after DataSetKey, kept in the storage folder of this
 * component's assembly. The base SearchSession getter calls GetSearchURI and then
 * GetSearchSession. GetSearchSession gets the default database manager from the local loader and
 * keeps one plain search session until the component is disposed.
 */
using System.ComponentModel;
using System.Drawing;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using ISession = IxvoTia.OfficeKit.Plugin.DbManager.ISession;

namespace IxvoTia.Wo5.GUITools
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(OKDataBaseSearchDefinition_Lookup), "ToolboxBitmaps.Search.bmp")]
	public sealed class OKDataBaseSearchDefinition_Lookup : OKSearchDataSetDefinitionBase
	{
        /// <summary>
        /// Cached session: once it is created, every later call returns it, and it is released only
        /// in Dispose.
        /// </summary>
        ISession _SearchSession;
        string _DataSetKey;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		public OKDataBaseSearchDefinition_Lookup()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        protected override ISession GetSearchSession(string SearchURI, SORT Sorting)
        {
            // Mode and RowCount from the base class play no part here, so a lookup always gets a
            // plain search session.
            if (_SearchSession == null)
            {
                // Uses the principal's main database type and selected database as they stand at
                // the first call.
                DbManager DbMgr =
                    Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as DbManager;


                // The SearchURI argument is not used; the URI is rebuilt from DataSetKey on this
                // line.
                _SearchSession =
                    DbManager.CreateSearchSession(DbMgr, GetSearchURI(), Sorting);
            }
            return _SearchSession;
        }

        protected override string GetSearchURI()
        {
            string file = System.IO.Path.Combine(OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly),
                this.SearchDefinitionFileName);
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.Resource, file);
        }

        [Description("Resulting FileName")]
        public string SearchDefinitionFileName
        {
            get
            {
                // Example: DataSetKey "Country" gives "KIT.LookupSession.Country". A null key
                // leaves a trailing full stop, "KIT.LookupSession.", and a key that contains full
                // stops adds more name segments.
                return
                    string.Format("{0}.{1}.{2}", "KIT", "LookupSession", _DataSetKey);
            }
        }

        [Category("KIT.Data")]
        [Description("Key identifying a global Lookup (without full stops!)")]
        [DefaultValue(null)]
        public string DataSetKey
        {
            get { return _DataSetKey; }
            set { _DataSetKey = value; }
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
