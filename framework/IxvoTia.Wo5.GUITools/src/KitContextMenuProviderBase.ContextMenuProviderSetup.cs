using System;
using System.Text;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Helpers;
using System.ComponentModel;

namespace IxvoTia.Wo5.GUITools
{
    public abstract partial class KitContextMenuProviderBase
    {
        #region ContextMenuProviderSetup
        
        #region Documentation
        /// <summary>
        /// Additional ContextMenuIndex property for the various setup and ExtenderProvider classes
        /// </summary>
        #endregion Documentation
        public abstract class ContextMenuProviderSetup
        {
            #region Private data
            /// <summary>
            /// Base for components that add their own menu part to one of the provider's context
            /// menus, chosen by index.
            /// </summary>
            private IKitContextMenuProvider _Provider;
            private int _ContextMenuIndex;

            private string _HeaderText;

            /// <summary>
            /// Default value until a provider and a valid index are set; its event and register
            /// calls then go to a null owner.
            /// </summary>
            private MenuAccess _ContextMenuAccess;

            /// <summary>
            /// Holds the boxed id returned by RegisterMenuPart; null means no part is currently
            /// registered by id.
            /// </summary>
            private object SortInfoMenuID;
            private KryptonContextMenuItems MenuPart;
            #endregion Private data

            #region Construction
            #region Documentation
            /// <summary>
            /// Initializes a new instance of the <see cref="ContextMenuProviderSetup"/> class.
            /// </summary>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public ContextMenuProviderSetup()
            {
            }

            #region Documentation
            /// <summary>
            /// Initializes a new instance of the <see cref="ContextMenuProviderSetup" /> class.
            /// </summary>
            /// <param name="Provider">The provider.</param>
            /// <param name="ContextMenuIndex">Index of the context menu.</param>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public ContextMenuProviderSetup(IKitContextMenuProvider Provider, int ContextMenuIndex)
            {
                // The index is stored before the provider is set because the Provider setter uses
                // it to pick the access.
                _ContextMenuIndex = ContextMenuIndex;
                this.Provider = Provider;
            }

            #region Documentation
            /// <summary>
            /// Initializes a new instance of the <see cref="ContextMenuProviderSetup"/> class.
            /// </summary>
            /// <param name="MenuAccess">The menua ccess.</param>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public ContextMenuProviderSetup(MenuAccess MenuAccess)
            {
                _ContextMenuAccess = MenuAccess;
            }
            #endregion Construction

            #region Properties

            [Category("KIT.Data")]
            [Description("Component/object providing the ContextMenues used to show")]
            [DefaultValue(null)]
            #region Documentation
            /// <summary>
            /// Gets or sets the provider which provides all the various ContextMenues.
            /// </summary>
            /// <value>The provider.</value>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public IKitContextMenuProvider Provider
            {
                get { return _Provider; }
                set
                {
                    // Assigning the same provider again does nothing, so the access is not
                    // rebuilt.
                    if (value != Provider)
                    {
                        _Provider = value;
                        // Clearing the provider resets the access to its default value.
                        if (value == null)
                            _ContextMenuAccess = new MenuAccess();
                        else
                        {
                            // An index outside the provider's range leaves the previous access in
                            // place instead of throwing.
                            if ((_ContextMenuIndex >= 0) &&
                                (_ContextMenuIndex < _Provider.KitContextMenu.Count))
                                _ContextMenuAccess = value.KitContextMenu.AvailableMenuAccesses[_ContextMenuIndex];
                        }
                    }
                }
            }

            [Category("KIT.Data")]
            [Description("Index of the ContextMenu to use for showing")]
            [DefaultValue(0)]
            #region Documentation
            /// <summary>
            /// Gets or sets index of the [Contextmenu[provider to check for.
            /// </summary>
            /// <value>The index of the context menu.</value>
            /// <wiki>ContextMenu</wiki>
            #endregion
            public int ContextMenuIndex
            {
                get { return _ContextMenuIndex; }
                set
                {
                    if (value != ContextMenuIndex)
                    {
                        // Unlike the Provider setter, this has no range check; an out-of-range
                        // index is passed on to the provider as is.
                        if (_Provider != null)
                        {
                            // With no provider, only the index is stored; the access is built when
                            // a provider is assigned.
                            _ContextMenuAccess = _Provider.KitContextMenu.AvailableMenuAccesses[value];
                        }
                        _ContextMenuIndex = value;
                    }
                }
            }


            [Category("KIT.Design")]
            [Description("Header of the Entries within the ContextMenu. Null should use a predefined header.")]
            [DefaultValue(null)]
            #region Documentation
            /// <summary>
            /// Gets or sets the header text.
            /// </summary>
            /// <value>The text of the header.</value>
            /// <wiki>ContextMenu</wiki>
            #endregion
            public string HeaderText
            {
                get { return _HeaderText; }
                set { _HeaderText = value; }
            }

            #region Documentation
            /// <summary>
            /// Gets the number of the provider's ContextMenu access.
            /// </summary>
            /// <value>The providers context menu access count.</value>
            /// <wiki>ContextMenu</wiki>
            #endregion
            [Category("KIT.Info")]
            [Description("Number of available ContextMenues in Provider")]
            public int ProvidersContextMenuAccessCount
            {
                get
                {
                    if (_Provider == null)
                        return 0;
                    else
                        return _Provider.KitContextMenu.Count;
                }
            }

            #region Documentation
            /// <summary>
            /// Gets the menu access names.
            /// </summary>
            /// <value>The providers context menu access names.</value>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            [Category("KIT.Info")]
            [Description("Number of available ContextMenues in Provider")]
            public string ProvidersContextMenuAccessNames
            {
                get
                {
                    if (_Provider == null)
                        return string.Empty;
                    else
                    {
                        // Returns an empty string when there are no menus, so Names[0] below is
                        // only read when at least one exists.
                        if (_Provider.KitContextMenu.Count == 0)
                            return string.Empty;
                        else
                        {
                            var Format = new StringBuilder();
                            var Names = _Provider.KitContextMenu.AvailableMenuNames;
                            // Produces a list like "<0>'Main', <1>'Details'" for display in the
                            // property grid.
                            Format.AppendFormat("<{0}>'{1}'", 0, Names[0]);
                            for (var MenuIndex = 1; MenuIndex < _Provider.KitContextMenu.Count; MenuIndex++)
                                Format.AppendFormat(", <{0}>'{1}'", MenuIndex, Names[MenuIndex]);
                            return Format.ToString();
                        }
                    }
                }
            }

            [Category("KIT.Result")]
            [Description("ContextMenu used for showing")]
            /// <summary>
            /// Gets the ContextMenuAccess choosen by Prodider and Index
            /// </summary>
            /// <value>The context menu access.</value>
            /// <wiki>ContextMenu</wiki>
            public MenuAccess ContextMenuAccess
            {
                get { return _ContextMenuAccess; }
            }
            #endregion

            #region Services
            #region Documentation
            /// <summary>Adds a KryptonContextMenuCollection to the ContextMenuAccess</summary>
            /// <param name="MenuPart"></param>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            protected void Attach(KryptonContextMenuItems MenuPart)
            {
                // If a collection has bee added before, unregister
                if (SortInfoMenuID != null)
                    Remove(MenuPart);

                // Then register new collection
                SortInfoMenuID = ContextMenuAccess.RegisterMenuPart(MenuPart);
                // The part is kept so that Remove can unregister it by reference when no id is
                // stored.
                this.MenuPart = MenuPart;
                // Unsubscribing first keeps the handler from being attached twice when Attach is
                // called repeatedly.
                ContextMenuAccess.ContextMenuTriggered -= new EventHandler(ContextMenuAccess_ContextMenuTriggered);
                ContextMenuAccess.ContextMenuTriggered += new EventHandler(ContextMenuAccess_ContextMenuTriggered);
            }

            #region Documentation
            /// <summary>
            /// Removes an already attached ContextMenu
            /// </summary>
            /// <param name="MenuPart"></param>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            internal void Remove(KryptonContextMenuItems MenuPart)
            {
                // Removal by id is preferred; removal by the stored part is only the fallback when
                // no id is held.
                if (SortInfoMenuID != null)
                    ContextMenuAccess.RemoveMenuPart((int)SortInfoMenuID);
                else
                    ContextMenuAccess.RemoveMenuPart(this.MenuPart);

                SortInfoMenuID = null;
                // This unsubscribes by an equal delegate, so it removes the handler attached in
                // Attach.
                ContextMenuAccess.ContextMenuTriggered -= new EventHandler(ContextMenuAccess_ContextMenuTriggered);
                this.MenuPart = null;
            }
            #endregion Services

            #region ContextMenuAccess_ContextMenuTriggered
            #region Documentation
            /// <summary>
            /// Reorders the menu items before the parent item will be shown
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            protected abstract void ContextMenuAccess_ContextMenuTriggered(object sender, EventArgs e);
            #endregion
        }

        #endregion ContextMenuProviderSetup
    }
}
