/*
 * Declares the class attributes that identify and describe plugins. UniqueIdAttribute holds a
 * checked company, plugin and configuration id triple, and PluginAttribute adds an optional
 * marshal type. The service, always-service, GUI and menu-listed attributes add their own data on
 * top. Every attribute here allows several instances on one class, and all values are fixed in the
 * constructors and exposed read-only. The id triple is joined as "Company.Plugin.Config" by
 * GetCreationId and wrapped in angle brackets by UniqueId, which KitService's management info
 * collects from each PluginAttribute on a service type.
 */
using System;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// identifies a plugin with a unigue it 
    /// see http://msdn.microsoft.com/en-us/library/system.attribute%28v=vs.95%29.aspx
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class UniqueIdAttribute : Attribute
    {
        /// <summary>
        /// Set once in the constructor after the character checks; none of the three may contain
        /// '.', '/' or '\'.
        /// </summary>
        private string _CompanyId;
        private string _PluginId;
        private string _ConfigurationId;

        public UniqueIdAttribute(string CompanyId, string PluginId, string ConfigurationId)
        {
            // Keeping '.' out of each part means the dotted creation id always splits back into
            // exactly three parts. A null id throws NullReferenceException here, before any field
            // is set.
            if (CompanyId.IndexOfAny(new char[] { '.', '/', '\\' }) != -1)
                throw new Exception("PluginAttribute: CompanyId contains forbidden characters!");

            if (PluginId.IndexOfAny(new char[] { '.', '/', '\\' }) != -1)
                throw new Exception("PluginAttribute: CompanyId contains forbidden characters!");

            if (ConfigurationId.IndexOfAny(new char[] { '.', '/', '\\' }) != -1)
                throw new Exception("PluginAttribute: CompanyId contains forbidden characters!");


            _CompanyId = CompanyId;
            _PluginId = PluginId;
            _ConfigurationId = ConfigurationId;            
        }

        public string CompanyId
        { get { return _CompanyId; } }

        public string PluginId
        { get { return _PluginId; } }

        public string ConfigurationId
        { get { return _ConfigurationId; } }

        /// <summary>
        /// Joins the three ids with dots: CompanyId "Abc", PluginId "Mail" and ConfigurationId
        /// "Default" give "Abc.Mail.Default".
        /// </summary>
        internal string GetCreationId()
        {
            StringBuilder result = new StringBuilder();
            GetCreationId(result);

            return result.ToString();
        }

        /// <summary>
        /// Shared by GetCreationId and UniqueId, so both produce the same text, written into the
        /// builder the caller passes in.
        /// </summary>
        private void GetCreationId(StringBuilder sb)
        {
            sb.Append(CompanyId);
            sb.Append('.');
            sb.Append(PluginId);
            sb.Append('.');
            sb.Append(ConfigurationId);
        }

        /// <summary>
        /// The same text as GetCreationId wrapped in angle brackets, e.g.
        /// "&lt;Abc.Mail.Default&gt;". It is rebuilt on every read.
        /// </summary>
        public string UniqueId
        {
            get
            {
                StringBuilder result = new StringBuilder();
                result.Append('<');
                GetCreationId(result);
                result.Append('>');
                return result.ToString();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class PluginAttribute : UniqueIdAttribute
    {
        /// <summary>
        /// Stays null unless the constructor that takes MarshalType is used.
        /// </summary>
        Type _MarshalType = null;

        public PluginAttribute(string CompanyId, string PluginId, string ConfigurationId)
            : base(CompanyId, PluginId, ConfigurationId)
        {}

        public PluginAttribute(string CompanyId, string PluginId, string ConfigurationId, Type MarshalType)
            : base(CompanyId, PluginId, ConfigurationId)
        {
            // GetInterface looks the interface up by the name "IPlugin". A null MarshalType throws
            // NullReferenceException here.
            if (MarshalType.GetInterface("IPlugin") == null)
                throw new ArgumentException("Typ muss IPlugin implementieren!", "MarshalType");

            // The marshal type must come from the same assembly that defines PluginAttribute; a
            // type from any other assembly is rejected with ArgumentException.
            if (MarshalType.Assembly != typeof(PluginAttribute).Assembly)
                throw new ArgumentException(string.Format("Typ muss in {0} definiert sein!", typeof(PluginAttribute).Assembly.FullName), "MarshalType");

            _MarshalType = MarshalType;
        }

        /// <summary>
        /// Internal, so only code in this assembly can read the marshal type.
        /// </summary>
        internal Type MarshalType
        { get { return _MarshalType; } }


    }

    /// <summary>
    /// identifies a plugin to be services
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServicePluginAttribute : PluginAttribute
    {
        /// <summary>
        /// Both constructors only forward to PluginAttribute. The class adds no data, only a
        /// distinct attribute type that can be searched for.
        /// </summary>
        public ServicePluginAttribute(string CompanyId, string PluginId, string ConfigurationId)
            : base(CompanyId, PluginId, ConfigurationId) { }

        public ServicePluginAttribute(string CompanyId, string PluginId, string ConfigurationId, Type MarshalType)
            : base(CompanyId, PluginId, ConfigurationId, MarshalType) { }
    }

    /// <summary>
    /// identifies a plugin to be serviced, even outside of the client's instance
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class AlwaysServicePluginAttribute : PluginAttribute
    {
        /// <summary>
        /// Like ServicePluginAttribute, this only forwards its arguments and is told apart by its
        /// type alone.
        /// </summary>
        public AlwaysServicePluginAttribute(string CompanyId, string PluginId, string ConfigurationId)
            : base(CompanyId, PluginId, ConfigurationId) { }

        public AlwaysServicePluginAttribute(string CompanyId, string PluginId, string ConfigurationId, Type MarshalType)
            : base(CompanyId, PluginId, ConfigurationId, MarshalType) { }
    }


    /// <summary>
    /// identifies a plugin with a visible ui
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class GUIPluginAttribute : PluginAttribute
    {
        /// <summary>
        /// Display strings are stored exactly as given; none of them, including HtmlColor, is
        /// checked.
        /// </summary>
        string _PluginTitle;
        string _PluginSubtitle;
        string _HtmlColor;
        string _Description;

        public GUIPluginAttribute(
            string CompanyId, string PluginId, string ConfigurationId, 
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor)
            : base(CompanyId, PluginId, ConfigurationId)
        {
            _PluginTitle = PluginTitle;
            _PluginSubtitle = PluginSubtitle;
            _HtmlColor = HtmlColor;
            _Description = Description;
        }

        public GUIPluginAttribute(
            string CompanyId, string PluginId, string ConfigurationId, Type MarshalType,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor)
            : base(CompanyId, PluginId, ConfigurationId, MarshalType)
        {
            _PluginTitle = PluginTitle;
            _PluginSubtitle = PluginSubtitle;
            _HtmlColor = HtmlColor;
            _Description = Description;
        }

        public string PluginTitle
        { get { return _PluginTitle; } }

        public string PluginSubtitle
        { get { return _PluginSubtitle; } }

        public string HtmlColor
        { get { return _HtmlColor; } }

        public string Description
        { get { return _Description; } }

        
    }

    /// <summary>
    /// shows plugin in menu area of "Meine Firma"
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MenuListedPluginAttribute : GUIPluginAttribute
    {
        /// <summary>
        /// _SortIndex holds either a key built from CompanyId and an integer, or a caller-supplied
        /// code that CheckSortCode has accepted.
        /// </summary>
        string _Category;
        int _CategoryIndex;
        string _DisplayText;
        string _SortIndex;

        public MenuListedPluginAttribute(
            string CompanyId, string PluginId, string ConfigurationId,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            string Category, string DisplayText, int CategoryIndex, int SortIndex,
            UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
            : base(CompanyId, PluginId, ConfigurationId, PluginTitle, PluginSubtitle, Description, HtmlColor)
        {
            _Category = Category;
            _DisplayText = DisplayText;
            _CategoryIndex = CategoryIndex;
            // Takes up to the first four characters of CompanyId, left-aligned in four columns,
            // then a dot, then SortIndex padded to at least four digits. CompanyId "Ab" with 7
            // gives "Ab  .0007", and "Abcdef" with 42 gives "Abcd.0042". Values above 9999 widen
            // the result, e.g. 12345 gives "Abcd.12345".
            _SortIndex = string.Format("{0,-4}.{1,4:0000}", CompanyId.Substring(0, Math.Min(4, CompanyId.Length)), SortIndex);
            this.Scope = Scope;
            this.MinimalRight = MinimalRight;
            this.RequiredLicense = RequiredLicense;
            this.DoesNotAffectOnReadOnly = DoesNotAffectReadOnly;
        }


        /// <summary>
        /// Same as the constructor above, but MarshalType is passed on to PluginAttribute's checks.
        /// </summary>
        public MenuListedPluginAttribute(
           string CompanyId, string PluginId, string ConfigurationId, Type MarshalType,
           string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
           string Category, string DisplayText, int CategoryIndex, int SortIndex,
            UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
           : base(CompanyId, PluginId, ConfigurationId, MarshalType, PluginTitle, PluginSubtitle, Description, HtmlColor)
        {
            _Category = Category;
            _DisplayText = DisplayText;
            _CategoryIndex = CategoryIndex;
            _SortIndex = string.Format("{0,-4}.{1,4:0000}", CompanyId.Substring(0, Math.Min(4, CompanyId.Length)), SortIndex);
            this.Scope = Scope;
            this.MinimalRight = MinimalRight;
            this.RequiredLicense = RequiredLicense;
            this.DoesNotAffectOnReadOnly = DoesNotAffectReadOnly;
        }

        /// <summary>
        /// Menu listed, but without category
        /// </summary>
        public MenuListedPluginAttribute(
            string CompanyId, string PluginId, string ConfigurationId,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            int CategoryIndex, string DisplayText, int SortIndex,
            UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
            : base(CompanyId, PluginId, ConfigurationId, PluginTitle, PluginSubtitle, Description, HtmlColor)
        {
            // This overload never assigns _Category, so Category stays null for attributes built
            // with it.
            _DisplayText = DisplayText;
            _CategoryIndex = CategoryIndex;
            _SortIndex = string.Format("{0,-4}.{1,4:0000}", CompanyId.Substring(0, Math.Min(4, CompanyId.Length)), SortIndex);
            this.Scope = Scope;
            this.MinimalRight = MinimalRight;
            this.RequiredLicense = RequiredLicense;
            this.DoesNotAffectOnReadOnly = DoesNotAffectReadOnly;
        }


        /// <summary>
        /// Menu listed, but without category
        /// </summary>
        public MenuListedPluginAttribute(
           string CompanyId, string PluginId, string ConfigurationId, Type MarshalType,
           string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
           int CategoryIndex, string DisplayText, int SortIndex,
            UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
           : base(CompanyId, PluginId, ConfigurationId, MarshalType, PluginTitle, PluginSubtitle, Description, HtmlColor)
        {
            // Category-less counterpart that also passes MarshalType to the base checks; Category
            // again stays null.
            _DisplayText = DisplayText;
            _CategoryIndex = CategoryIndex;
            _SortIndex = string.Format("{0,-4}.{1,4:0000}", CompanyId.Substring(0, Math.Min(4, CompanyId.Length)), SortIndex);
            this.Scope = Scope;
            this.MinimalRight = MinimalRight;
            this.RequiredLicense = RequiredLicense;
            this.DoesNotAffectOnReadOnly = DoesNotAffectReadOnly;
        }

        public MenuListedPluginAttribute(
            string CompanyId, string PluginId, string ConfigurationId,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            string Category, string DisplayText, int CategoryIndex, string SortCode,
            UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
            : base(CompanyId, PluginId, ConfigurationId, PluginTitle, PluginSubtitle, Description, HtmlColor)
        {
            // This overload takes a ready sort code instead of building one from CompanyId and an
            // integer.
            _Category = Category;
            _DisplayText = DisplayText;
            _CategoryIndex = CategoryIndex;

            // A rejected code throws ArgumentException before Scope, MinimalRight and the
            // remaining properties are set.
            if (CheckSortCode(SortCode))
                _SortIndex = SortCode;
            else
                throw new ArgumentException("Aufruf-Attribut Parameter must be of the Pattern 0000.0000", "SortCode"); 

            this.Scope = Scope;
            this.MinimalRight = MinimalRight;
            this.RequiredLicense = RequiredLicense;
            this.DoesNotAffectOnReadOnly = DoesNotAffectReadOnly;
        }

        public MenuListedPluginAttribute(
           string CompanyId, string PluginId, string ConfigurationId, Type MarshalType,
           string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
           string Category, string DisplayText, int CategoryIndex, string SortCode,
            UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
           : base(CompanyId, PluginId, ConfigurationId, MarshalType, PluginTitle, PluginSubtitle, Description, HtmlColor)
        {
            _Category = Category;
            _DisplayText = DisplayText;
            _CategoryIndex = CategoryIndex;

            // Same rule as the overload without MarshalType: the code is stored only if
            // CheckSortCode accepts it.
            if (CheckSortCode(SortCode))
                _SortIndex = SortCode;
            else
                throw new ArgumentException("Aufruf-Attribut Parameter must be of the Pattern 0000.0000", "SortCode");

            this.Scope = Scope;
            this.MinimalRight = MinimalRight;
            this.RequiredLicense = RequiredLicense;
            this.DoesNotAffectOnReadOnly = DoesNotAffectReadOnly;
        }

        /// <summary>
        /// Accepts any nine-character string whose first '.' is at index 4, e.g. "0100.0020". The
        /// characters around the dot are not checked to be digits. A null SortCode throws
        /// NullReferenceException.
        /// </summary>
        private bool CheckSortCode(string SortCode)
        {
            if (SortCode.Length != 9)
                return false;

            if (SortCode.IndexOf(".") != 4)
                return false;

            return true;
        }

        /// <summary>
        /// Null when a category-less constructor was used.
        /// </summary>
        public string Category
        { get { return _Category; } }

        public int CategoryIndex
        { get { return _CategoryIndex; } }

        public string DisplayText
        { get { return _DisplayText; } }

        /// <summary>
        /// Either the built key or the accepted code. For SortIndex values from 0 to 9999, the
        /// built key has the same nine-character, dot-at-four shape that CheckSortCode requires.
        /// </summary>
        public string SortIndex
        { get { return _SortIndex; } }

        /// <summary>
        /// Scope and MinimalRight are only stored here; this attribute does not check them.
        /// </summary>
        public UserAccessRights.StandardScopes Scope { get; private set; }

        public UserAccessRights.Right MinimalRight { get; private set; }

        /// <summary>
        /// Empty string unless the constructor is given a licence name.
        /// </summary>
        public string RequiredLicense { get; private set; }

        /// <summary>
        /// Holds the constructor's DoesNotAffectReadOnly argument, which defaults to false.
        /// </summary>
        public bool DoesNotAffectOnReadOnly { get; private set; }
    }


}
