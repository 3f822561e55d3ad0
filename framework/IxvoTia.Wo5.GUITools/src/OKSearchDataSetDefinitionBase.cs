/*
 * Defines the common base of the search definition components: designer-visible sorting, display
 * name, mode and row count, plus a lazily built SearchSession. Reading SearchSession outside
 * design mode calls the subclass's GetSearchURI, then GetSorting, then GetSearchSession, and
 * caches the result. Subclasses supply the URI and the session factory, and use Mode and RowCount
 * to pick the kind of session. GetSorting turns the Sorting strings into a SORT condition with one
 * ascending or descending entry per string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;



using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Data.Conditions;

using IxvoTia.OfficeKit.Data.Conditions.Objects;
using ISession = IxvoTia.OfficeKit.Plugin.DbManager.ISession;

namespace IxvoTia.Wo5.GUITools
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(OKSearchDataSetDefinitionBase), "ToolboxBitmaps.Search.bmp")]
    public abstract class OKSearchDataSetDefinitionBase : Component
    {
        /// <summary>
        /// Holds the session returned by GetSearchSession; Dispose releases it.
        /// </summary>
        ISession _SearchSession = null;
        string[] _Sorting;
        string _DisplayName;
        /// <summary>
        /// Starts at 1 to match the DefaultValue attribute, so the designer does not serialize an
        /// unchanged value.
        /// </summary>
        int _RowCount = 1;
        SearchSessionMode _Mode;

        protected abstract ISession GetSearchSession(string SearchURI, SORT Sorting);

        protected abstract string GetSearchURI();

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OKSearchDataSetDefinitionBase()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Required for Designer support
        /// </summary>
        /// <param name="container"></param>
        public OKSearchDataSetDefinitionBase(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        [Browsable(false)]
        public ISession SearchSession
        {
            get
            {
                // In the designer no session is built and the property returns null, so
                // design-time code cannot rely on it.
                if (_SearchSession == null && !DesignMode)
                {
                    string SearchURI = GetSearchURI();
                    SORT sort = GetSorting();
                    _SearchSession = GetSearchSession(SearchURI, sort);
                }

                return _SearchSession;
            }
        }

        [Category("KIT.Data")]
        [Description("Add one ColumnName per Row ([Table].[DbField]), seperated by semi colon from 'DESC' or 'ASC'. 'ASC' is used as standard.")]
        public string[] Sorting
        {
            get { return _Sorting; }
            set { _Sorting = value; }
        }

        [Category("KIT.Design")]
        [Description("Can hold a string to be used context related. This will be used as DisplayText for the Selection of the FastSearch DataSet. If this Text is identical to the SearchFields, it can be copied into the InitialSearchColumns of the Trigger in Trigger.BeforeSearchCall-Event")]
        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        [DefaultValue(SearchSessionMode.Normal)]
        [Browsable(true)]
        public SearchSessionMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        [DefaultValue(1)]
        [Browsable(true)]
        public int RowCount
        {
            get { return _RowCount; }
            set { _RowCount = value; }
        }

        protected virtual SORT GetSorting()
        {
            // A null Sorting yields a null SORT, whereas an empty array yields a SORT with no
            // entries.
            if (Sorting == null) return null;

            List<SqlConditionObject<Sorting>> sortList = new List<SqlConditionObject<Sorting>>();
            
                foreach (string tableAndField in Sorting)
                {
                    // Each entry is split at commas. The part before the first comma names the
                    // field; the part after it, trimmed and lower-cased, is the direction. A
                    // missing direction defaults to asc.
                    string[] tableAndFieldDirection = tableAndField.Split(new char[] { ',' });
                    string direction = (tableAndFieldDirection.Length > 1) ? tableAndFieldDirection[1].Trim().ToLower() : "asc";
                    IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<string> tableField=null;
                    IxvoTia.OfficeKit.Data.Conditions.Objects.DBFIELD<string> dbField=null;
                    string fieldString = tableAndFieldDirection[0].Trim();
                    // A dotted name becomes a fully qualified field and an undotted one a plain
                    // database field. A bracketed name without a dot, such as "[Name]", becomes a
                    // database field with its brackets kept.
                    if (fieldString.Contains("."))
                    {
                        if (fieldString.Contains("[") && fieldString.Contains("]"))
                        {
                            // Example: "[Orders].[Date], DESC" splits into "Orders" and "Date"
                            // once the brackets are stripped, and becomes DESC on that qualified
                            // field. Only the first two dot-separated parts are used.
                            string[] tableAndColumn = fieldString.Split(new char[] { '.' });
                            tableField = new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<string>(
                                tableAndColumn[0].Replace("[", string.Empty).Replace("]", string.Empty),
                                tableAndColumn[1].Replace("]", string.Empty).Replace("[", string.Empty));
                        }
                        else
                        {
                            // Without brackets, the whole dotted string, such as "Orders.Date",
                            // goes to the single-argument constructor.
                            tableField = new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<string>(fieldString);
                        }
                    }
                    else
                    {
                        dbField = new IxvoTia.OfficeKit.Data.Conditions.Objects.DBFIELD<string>(fieldString);
                    }

                    SqlConditionObject<Sorting> sort = null;
                    // Accepted spellings are a or asc, and d, dsc or desc; anything else, such as
                    // "descending", sorts ascending.
                    switch (direction)
                    {
                        case "a":
                        case "asc":
                            if (dbField != null)
                            {
                                sort = new ASC<string>(dbField);
                            }
                            else
                            {
                                sort = new ASC<string>(tableField);
                            }
                            break;
                        case "d":
                        case "dsc":
                        case "desc":
                            if (dbField != null)
                            {
                                sort = new DESC<string>(dbField);
                            }
                            else
                            {
                                sort = new DESC<string>(tableField);
                            }
                            break;
                        default:
                            if (dbField != null)
                            {
                                sort = new ASC<string>(dbField);
                            }
                            else
                            {
                                sort = new ASC<string>(tableField);
                            }
                            break;
                    }
                    if (sort != null)
                    sortList.Add(sort);
                }
           
            //for each column, there is one Sorting object
            return new IxvoTia.OfficeKit.Data.Conditions.Sorting.SORT(
                new SqlConditionObjectArray<Sorting>(sortList.ToArray()));         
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

            // Releases the session cached by the SearchSession getter.
            if (disposing && _SearchSession != null)
            {
                _SearchSession.Dispose();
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

        /// <summary>
        /// Selects which session factory the subclasses call: Normal gives a plain session, Top one
        /// limited by RowCount, and Paged one paged by RowCount.
        /// </summary>
        public enum SearchSessionMode
        {
            Normal = 0,
            Top = 1,
            Paged = 2
        }
    }

}
