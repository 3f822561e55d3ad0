using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using System.Reflection;

namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Aus Enum werden Werte für benutzer Oberfläche gelesen
    /// </summary>
    public sealed class MenuCategoryProperties : EnumProperties<MenuCategorys>
    {
        /// <summary>
        /// Creates a new wrapper on every call; nothing is cached.
        /// </summary>
        public static MenuCategoryProperties Get(MenuCategorys value)
        {
            return new MenuCategoryProperties(value);
        }

        public static MenuCategoryProperties[] GetAll()
        {
            // Enum.GetValues returns members in ascending numeric order, not by SortAttribute; use
            // Sort for display order.
            var values = (MenuCategorys[])System.Enum.GetValues(typeof(MenuCategorys));
            var properties = new MenuCategoryProperties[values.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i] = Get(values[i]);
            }
            return properties;
        }
        protected MenuCategoryProperties(MenuCategorys value)
            : base(value)
        { }

        /// <summary>
        /// Das sichtbare HtmlDarstellung
        /// </summary>
        public string HtmlColor { get { return GetHtmlColor(Enum); } }
        /// <summary>
        /// Auf dieses Enum, auf die Attributen zugreifen benutzen 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHtmlColor(MenuCategorys value)
        {
            // value.ToString() yields a member name only for defined values; an undefined number
            // or flag combination finds no field and gets the fallback.
            FieldInfo fi = typeof(MenuCategorys).GetField(value.ToString());
            // The fallback "#792067" is the same colour as Wo5Colors.Logo: 0x79 = 121, 0x20 = 32,
            // 0x67 = 103.
            if (fi == null) { return "#792067"; }

            HtmlColorAttribute[] attributes =
              (HtmlColorAttribute[])fi.GetCustomAttributes(typeof(HtmlColorAttribute), false);
            if (attributes.Length == 0) { return "#792067"; }

            return attributes[0].HtmlColor;
        }

        /// <summary>
        /// Das sichtbare SortIndex
        /// </summary>
        public int Sort { get { return GetSort(Enum); } }

        /// <summary>
        /// Auf dieses Enum, auf die Attributen zugreifen benutzen 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int GetSort(MenuCategorys value)
        {
            FieldInfo fi = typeof(MenuCategorys).GetField(value.ToString());
            // 10000 places a category without SortAttribute after every category whose Sort is
            // lower.
            if (fi == null) { return 10000; }

            SortAttribute[] attributes =
              (SortAttribute[])fi.GetCustomAttributes(typeof(SortAttribute), false);
            if (attributes.Length == 0) { return 10000; }

            return attributes[0].Sort;
        }

        public static string GetCategoryDisplay(PluginHostInfo.MenuEntryInfo MenuInfo)
        {
            // Explicit Category text wins. Only when it is null or empty is CategoryIndex cast to
            // the enum, and that cast does not check that the index is defined.
            if (string.IsNullOrEmpty(MenuInfo.Category))
                return GetDisplay((MenuCategorys)MenuInfo.CategoryIndex);
            else
                return MenuInfo.Category;
        }
    }

    /// <summary>
    ///  routine to access a field's attributes
    /// </summary>
    /// <remarks>Parameter für die MenüKategoriewerte</remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    sealed class HtmlColorAttribute : Attribute
    {
        private string htmlColor;

        internal HtmlColorAttribute(string HtmlColor)
        {
            htmlColor = HtmlColor;
        }

        public string HtmlColor
        {
            get { return htmlColor; }
        }
    }

    /// <summary>
    ///  routine to access a field's attributes
    /// </summary>
    /// <remarks>Parameter für die MenüKategoriewerte</remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    sealed class SortAttribute : Attribute
    {
        private int sort;

        internal SortAttribute(int Sort)
        {
            sort = Sort;
        }

        public int Sort
        {
            get { return sort; }
        }
    }
}
