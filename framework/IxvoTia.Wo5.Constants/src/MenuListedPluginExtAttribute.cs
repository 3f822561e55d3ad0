/*
 * Extends MenuListedPluginAttribute so a plugin class can declare one or more menu entries and
 * also keep the menu category as a MenuCategorys value. Four constructors cover two choices: with
 * or without a MarshalType, and either a free category string with an integer index and sort
 * index, or a MenuCategorys value with a string sort code. All of them forward to the base
 * attribute and then store the category in _CategoryEnum, which CategoryEnum exposes.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.UserAccessRights;
using System;

namespace IxvoTia.Wo5.Constants
{
    // Landing Attributs
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MenuListedPluginExtAttribute : MenuListedPluginAttribute
    {
        MenuCategorys _CategoryEnum;
        public MenuListedPluginExtAttribute(string CompanyId, string PluginId, string ConfigurationId,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            string Category, int CategoryIndex, string DisplayText, int SortIndex,
            StandardScopes Scope, Right MinimalRight,
            string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
            : base(CompanyId, PluginId, ConfigurationId, PluginTitle, PluginSubtitle, Description, HtmlColor,
                  Category, DisplayText, CategoryIndex, SortIndex, Scope, MinimalRight, RequiredLicense, DoesNotAffectReadOnly)
        {
            // This is a plain enum cast, so an index with no matching MenuCategorys member is
            // still stored as that number, and the Category text given by the caller goes to the
            // base unchanged.
            _CategoryEnum = (MenuCategorys)CategoryIndex;
        }

        /// <summary>
        /// Same as the first constructor, but it also passes MarshalType to the base.
        /// </summary>
        public MenuListedPluginExtAttribute(string CompanyId, string PluginId, string ConfigurationId, Type MarshalType,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            string Category, int CategoryIndex, string DisplayText, int SortIndex,
            StandardScopes Scope, Right MinimalRight,
            string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
           : base(CompanyId, PluginId, ConfigurationId, MarshalType, PluginTitle, PluginSubtitle, Description, HtmlColor,
                  Category, DisplayText, CategoryIndex, SortIndex, Scope, MinimalRight, RequiredLicense, DoesNotAffectReadOnly)
        {
            _CategoryEnum = (MenuCategorys)CategoryIndex;
        }

        /// <summary>
        /// The category display text and the index are both derived from CategoryEnum, through
        /// EnumProperties&lt;MenuCategorys&gt;.GetDisplay and an int cast, so they cannot disagree
        /// with the stored enum.
        /// </summary>
        public MenuListedPluginExtAttribute(string CompanyId, string PluginId, string ConfigurationId,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            MenuCategorys CategoryEnum, string DisplayText, string SortCode,
            StandardScopes Scope, Right MinimalRight,
            string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
            : base(CompanyId, PluginId, ConfigurationId, PluginTitle, PluginSubtitle, Description, HtmlColor,
            EnumProperties<MenuCategorys>.GetDisplay(CategoryEnum), DisplayText, (int)CategoryEnum, 
                  SortCode, Scope, MinimalRight, RequiredLicense, DoesNotAffectReadOnly)
        {
            _CategoryEnum = CategoryEnum;
        }

        public MenuListedPluginExtAttribute(string CompanyId, string PluginId, string ConfigurationId, Type MarshalType,
            string PluginTitle, string PluginSubtitle, string Description, string HtmlColor,
            MenuCategorys CategoryEnum, string DisplayText, string SortCode,
            StandardScopes Scope, Right MinimalRight,
            string RequiredLicense = "", bool DoesNotAffectReadOnly = false)
           : base(CompanyId, PluginId, ConfigurationId, MarshalType, PluginTitle, PluginSubtitle, Description, HtmlColor,
            EnumProperties<MenuCategorys>.GetDisplay(CategoryEnum), DisplayText, (int)CategoryEnum, 
                  SortCode, Scope, MinimalRight, RequiredLicense, DoesNotAffectReadOnly)
        {
            _CategoryEnum = CategoryEnum;
        }

        /// <summary>
        /// Read-only; only the constructors set the backing field.
        /// </summary>
        public MenuCategorys CategoryEnum { get { return _CategoryEnum; } }
    }
}
