using System;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Helpers;

// ReSharper disable InconsistentNaming
#pragma warning disable CS1584, CS1581, CS1580

namespace IxvoTia.Wo5.GUITools
{
    #region Documentation
    /// <summary>ContextMenu functionality related part of KryptonFrameWork</summary>
    /// <namespacedoc>
    ///   <remarks></remarks>
    /// </namespacedoc>
    #endregion Documentation
    public abstract partial class KitContextMenuProviderBase : IMenuAccesses
    {
        #region Structures
        /// <summary>
        /// Helper to connect the EventHandler of the related ContextMenu
        /// </summary>
        public struct MenuAccess
        {
            // ! These two IDs do follow a different kind of indexing,
            //   thus there can be null available for the according other one
            #region Private data
            private KitContextMenuProviderBase Owner;
            /// <summary>
            /// Set to -1 when the access was built by name, so the event accessors below must not
            /// be used on such an access.
            /// </summary>
            private int   _MenuAccessIndex;
            /// <summary>
            /// Null when the access was built by index; the name is then looked up from the owner
            /// on demand.
            /// </summary>
            private string _MenuAccessName;
            #endregion Private data
            #region Construction
            #region Documentation
            /// <summary>
            /// Initializes a new instance of the <see cref="MenuAccess"/> struct.
            /// </summary>
            /// <param name="Owner">The owner.</param>
            /// <param name="MenuAccessIndex">Index of the menu access.</param>
            /// <wiki>Events and Delegates</wiki>
            #endregion Documentation
            public MenuAccess(KitContextMenuProviderBase Owner, int MenuAccessIndex)
            {
                this.Owner = Owner;

                _MenuAccessIndex = MenuAccessIndex;
                _MenuAccessName = null;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="MenuAccess"/> struct.
            /// </summary>
            /// <param name="Owner">The owner.</param>
            /// <param name="MenuAccessName">Name of the menu access.</param>
            /// <wiki>Events and Delegates</wiki>
            public MenuAccess (KitContextMenuProviderBase Owner, string MenuAccessName)
            {
                this.Owner = Owner;

                _MenuAccessName = MenuAccessName;
                _MenuAccessIndex = -1;
            }
            #endregion Construction

            #region Properties

            #region Documentation
            /// <summary>
            /// Gets the index of the menu access.
            /// </summary>
            /// <value>The index of the menu access.</value>
            /// <wiki>Events and Delegates</wiki>
            #endregion Documentation
            public int MenuAccessIndex
            {
                get { return _MenuAccessIndex; }
            }

            #region Documentation
            /// <summary>
            /// Gets the name of the menu access.
            /// </summary>
            /// <value>The name of the menu access.</value>
            /// <wiki>Events and Delegates</wiki>
            #endregion Documentation
            public string MenuAccessName
            {
                get {
                    // An access built by index resolves its name through the owner's
                    // AvailableMenuNames at that index.
                    if (string.IsNullOrEmpty(_MenuAccessName))
                        return Owner.AvailableMenuNames[_MenuAccessIndex];
                    return _MenuAccessName; }
            }
            #endregion Properties

            #region Replacements

            /// <summary>The [Main] Owner as string</summary>
            /// <value>The owner as string.</value>
            /// <wiki>DataIntegrity</wiki>
            public string OwnerAsString
            {
                get { return Owner.ToString(); }
            }
            #endregion Replacements

            #region Public acess methods
            #region Documentation
            /// <summary>
            /// Registers the menu part.
            /// </summary>
            /// <param name="MenuPart">The menu part.</param>
            /// <returns></returns>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public int RegisterMenuPart(KryptonContextMenuItems MenuPart)
            {
                // Parts are registered by menu name, so this works for accesses built either by
                // index or by name.
                return Owner.RegisterMenuPart(this.MenuAccessName, MenuPart);
            }

            #region Documentation
            /// <summary>
            /// Removes the menu part.
            /// </summary>
            /// <param name="MenuPartId">The menu part id.</param>
            /// <wiki>ContextMenu</wiki>
            /// <unwiki>ContextMenu</unwiki>
            #endregion Documentation
            public void RemoveMenuPart(int MenuPartId)
            {
                Owner.RemoveMenuPart(this.MenuAccessName, MenuPartId);
            }

            /// <summary>
            /// Removes the menu part.
            /// </summary>
            /// <param name="MenuPart">The menu part.</param>
            public void RemoveMenuPart(KryptonContextMenuItems MenuPart)
            {
                Owner.RemoveMenuPart(this.MenuAccessName, MenuPart);
            }
            #endregion Public acess methods

            #region Forwards of events related to selected context menu

            #region Documentation
            /// <summary>
            /// Occurs when [context menu triggered].
            /// </summary>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public event EventHandler ContextMenuTriggered
            {
#pragma warning disable CS0067
                // Handlers are stored per menu index in the owner's arrays; the owner's arrays
                // must already be sized to cover this index.
                add { Owner.ContextMenuTriggered[MenuAccessIndex] += value; }
                // Delegate.RemoveAll drops every occurrence of the handler, so a handler added
                // twice is removed completely by one unsubscribe.
                remove { Owner.ContextMenuTriggered[MenuAccessIndex] = (EventHandler)Delegate.RemoveAll(Owner.ContextMenuTriggered[MenuAccessIndex], value); }
#pragma warning restore CS0067
            }

            #region Documentation
            /// <summary>
            /// Occurs when [context menu showing].
            /// </summary>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public event EventHandler ContextMenuShowing
            {
                add { Owner.ContextMenuShowing[MenuAccessIndex] += value; }
                remove { Owner.ContextMenuShowing[MenuAccessIndex] = (EventHandler)Delegate.RemoveAll(Owner.ContextMenuShowing[MenuAccessIndex], value); }
            }

            #region Documentation
            /// <summary>
            /// Occurs when [context menu shown].
            /// </summary>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public event EventHandler ContextMenuShown
            {
#pragma warning disable CS0067
                add { Owner.ContextMenuShown[MenuAccessIndex] += value; }
                remove { Owner.ContextMenuShown[MenuAccessIndex] = (EventHandler)Delegate.RemoveAll(Owner.ContextMenuShown[MenuAccessIndex], value); }
#pragma warning restore CS0067
            }

            #region Documentation
            /// <summary>
            /// Occurs when [context menu closing].
            /// </summary>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public event EventHandler ContextMenuClosing
            {
#pragma warning disable CS0067
                add { Owner.ContextMenuClosing[MenuAccessIndex] += value; }
                remove { Owner.ContextMenuClosing[MenuAccessIndex] = (EventHandler)Delegate.RemoveAll(Owner.ContextMenuClosing[MenuAccessIndex], value); }
#pragma warning restore CS0067
            }

            #region Documentation
            /// <summary>
            /// Occurs when [context menu closed].
            /// </summary>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public event EventHandler ContextMenuClosed
            {
#pragma warning disable CS0067
                add { Owner.ContextMenuClosed[MenuAccessIndex] += value; }
                remove { Owner.ContextMenuClosed[MenuAccessIndex] = (EventHandler)Delegate.RemoveAll(Owner.ContextMenuClosed[MenuAccessIndex], value); }
#pragma warning restore CS0067
            }
            #endregion Forwards of events related to selected context menu

            #region Public methods
            #region Documentation
            /// <summary>
            /// Determines whether the specified provider is owner.
            /// </summary>
            /// <param name="Provider">The provider.</param>
            /// <returns>
            ///   <c>true</c> if the specified provider is owner; otherwise, <c>false</c>.
            /// </returns>
            /// <wiki>ContextMenu</wiki>
            #endregion Documentation
            public bool IsOwner(KitContextMenuProviderBase Provider)
            {
                // Compares by reference, so only the very same provider instance counts as owner.
                return Owner == Provider;
            }
            #endregion Public methods
        }

        #endregion Structures
        #region Events
        #region Documentation
        /// <summary>
        /// Handles asynchronously triggering of the according ContextMenus.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected EventHandler[] ContextMenuTriggered;
        #region Documentation
        /// <summary>
        /// Handles asynchronously calls before showing the according ContextMenus.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected EventHandler[] ContextMenuShowing;
        #region Documentation
        /// <summary>
        /// Handles asynchronously calls after showing the according ContextMenus.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected EventHandler[] ContextMenuShown;
        #region Documentation
        /// <summary>
        /// Handles asynchronously calls before closing the according ContextMenus.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected EventHandler[] ContextMenuClosing;
        #region Documentation
        /// <summary>
        /// Handles asynchronously calls after closing (by mouse or keyboard action) the according ContextMenus.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected EventHandler[] ContextMenuClosed;
        /// <summary>
        /// Handles asynchronously calls before opening the according sender.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        private CancelEventHandler Opening;
        #endregion Events

        /// <summary>
        /// Initializes a new instance of the <see cref="KitContextMenuProviderBase"/> class.
        /// </summary>
        public KitContextMenuProviderBase()
        {
        }

        /// <summary>
        /// Each element may be accessed by index or name
        /// </summary>
        /// <value>All available menu accesses.</value>
        /// <wiki>ContextMenu</wiki>
        public IMenuAccesses AvailableMenuAccesses
        {
            // The provider itself serves as the menu access list, so indexing by number or name
            // creates a new MenuAccess each time.
            get { return this; }
        }

        #region Documentation
        /// <summary>Provides the operator that the Caller does provide his own PluginColorStyle, not touching the MainToolbox ColorStyle</summary>
        /// <value>The color style.</value>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        public PluginColorStyle PluginStyle
        {
            get; set;
        }

        #region IMenuAccesses list with index or name keys and -count
        /// <summary>
        /// Exposes all available menu accesses sorted by index
        /// </summary>
        /// <value>
        /// All available menu accesses sorted by index
        /// </value>
        /// <wiki>n/a</wiki>
        /// <wiki_group>order:10</wiki_group>
        MenuAccess IMenuAccesses.this[int MenuIndex]
        {
            // No range check here; an index out of range only fails later when the name or an
            // event array is used.
            get { return new MenuAccess(this, MenuIndex); }
        }


        /// <summary>
        /// Exposes all available menu accesses sorted by names
        /// </summary>
        /// <value>
        /// All available menu accesses sorted by names
        /// </value>
        /// <wiki>n/a</wiki>
        /// <wiki_group>order:20</wiki_group>
        MenuAccess IMenuAccesses.this[string MenuName]
        {
            get { return new MenuAccess(this, MenuName); }
        }

        #region Documentation
        /// <summary>
        /// Returns the available MenuNames. This are the allowed keys for the various IMenaceAccess methods.
        /// </summary>
        /// <value>The available menu names.</value>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        public abstract string[] AvailableMenuNames
        {
            get;
        }

        #region Documentation
        /// <summary>
        /// Returns the number of available select able menus
        /// </summary>
        /// <value>The count.</value>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        public abstract int Count
        {
            get;
        }
        #endregion IMenuAccesses list with index or name keys and -count

        #region IMenuProvider service calls

        #region Documentation
        /// <summary>
        /// Registers the menu part.
        /// </summary>
        /// <param name="MenuName">Name of the menu.</param>
        /// <param name="MenuPart">The menu part.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        public abstract int RegisterMenuPart(string MenuName, KryptonContextMenuItems MenuPart);
        #region Documentation
        /// <summary>
        /// Removes the menu part.
        /// </summary>
        /// <param name="MenuName">Name of the menu.</param>
        /// <param name="MenuPartId">The menu part id.</param>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        public abstract void RemoveMenuPart(string MenuName, int MenuPartId);

        /// <summary>
        /// Removes the menu part.
        /// </summary>
        /// <param name="MenuName">Name of the menu.</param>
        /// <param name="MenuPart">The menu part.</param>
        public abstract void RemoveMenuPart(string MenuName, KryptonContextMenuItems MenuPart);
        #endregion IMenuProvider service calls

        #region DOWN_CALLS from the [Derived] ContextMenu provider to fire some events
        #region Documentation
        /// <summary>
        /// Returns the selected/triggered ContextMenu which is also filled with menu parts registered by subsystems.
        /// </summary>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected abstract KryptonContextMenu GetContextMenu(int MenuId);
        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId)
        {
            // All overloads run the same sequence: raise Triggered and build the menu, skip
            // showing when it is empty, then show with the given placement.
            var ContextMenu = CreateMenuForShowing(MenuId);
            // A null or empty menu is never shown and the call returns false.
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show();
        }

        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <param name="ScreenPoint">The screen point.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId, Point ScreenPoint)
        {
            var ContextMenu = CreateMenuForShowing(MenuId);
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show(ScreenPoint);
        }

        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <param name="ScreenRectangle">The screen rectangle.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle)
        {
            var ContextMenu = CreateMenuForShowing(MenuId);
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show(ScreenRectangle);
        }

        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <param name="HorzPos">The horz pos.</param>
        /// <param name="VertPos">The vert pos.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos)
        {
            var ContextMenu = CreateMenuForShowing(MenuId);
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show(HorzPos, VertPos);
        }

        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <param name="ScreenPoint">The screen point.</param>
        /// <param name="HorzPos">The horz pos.</param>
        /// <param name="VertPos">The vert pos.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId, Point ScreenPoint, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos)
        {
            var ContextMenu = CreateMenuForShowing(MenuId);
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show(ScreenPoint, HorzPos, VertPos);
        }

        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <param name="ScreenRectangle">The screen rectangle.</param>
        /// <param name="HorzPos">The horz pos.</param>
        /// <param name="VertPos">The vert pos.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos)
        {
            var ContextMenu = CreateMenuForShowing(MenuId);
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show(ScreenRectangle, HorzPos, VertPos);
        }

        #region Documentation
        /// <summary>Fires the ContextMenuTriggered event and passes the show request further down to the according [Derived] handler.</summary>
        /// <param name="MenuId">The menu id.</param>
        /// <param name="ScreenRectangle">The screen rectangle.</param>
        /// <param name="HorzPos">The horz pos.</param>
        /// <param name="VertPos">The vert pos.</param>
        /// <param name="KeyboardActivated">if set to <c>true</c> [keyboard activated].</param>
        /// <param name="Constraint">if set to <c>true</c> [constraint].</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos, bool KeyboardActivated, bool Constraint)
        {
            var ContextMenu = CreateMenuForShowing(MenuId);
            if (!DoShow(ContextMenu)) return false;
            return ContextMenu.Show(ScreenRectangle, HorzPos, VertPos, KeyboardActivated, Constraint);
        }

        #region Documentation
        /// <summary>
        /// Performs the triple task of firing various menu, delegate connection of the according event handler and showing.
        /// </summary>
        /// <param name="ContextMenu">The context menu.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected bool DoShow(KryptonContextMenu ContextMenu)
        {
            // A null menu also falls into this branch; if an Opening handler is pending then,
            // dereferencing ContextMenu here throws.
            if ((ContextMenu == null) ||
                ContextMenu.Items.Count == 0)
            {
                if (Opening != null)
                {
                    // The Opening handler attached by CreateMenuForShowing is removed again so
                    // that an unshown menu keeps no stale handler.
                    ContextMenu.Opening -= Opening;
                    Opening = null;
                }
                return false;
            }
            return true;
        }

        #region Documentation
        /// <summary>
        /// Creates the context menu for showing.
        /// </summary>
        /// <param name="MenuId">The menu id.</param>
        /// <returns></returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        protected KryptonContextMenu CreateMenuForShowing(int MenuId)
        {
            // Triggered runs before GetContextMenu so that subscribers can register or reorder
            // their menu parts before the menu is built.
            if (ContextMenuTriggered[MenuId] != null)
                ContextMenuTriggered[MenuId].DynamicInvoke(AvailableMenuAccesses[MenuId], System.EventArgs.Empty);

            var ContextMenu = GetContextMenu(MenuId);
            if (ContextMenu == null) return null;

            // The handlers are declared first and assigned after so that each lambda can refer to
            // itself to unsubscribe.
            CancelEventHandler Closing = null;
            EventHandler Opened = null;
            ToolStripDropDownClosedEventHandler Closed = null;

            Closing = (sender, e) =>
            {
                // Each handler detaches itself on first call, so every showing fires each event at
                // most once and no handlers build up across showings.
                ContextMenu.Closing -= Closing;

                if (ContextMenuClosing[MenuId] != null)
                    ContextMenuClosing[MenuId].DynamicInvoke(sender, e);

            };
            Closed = (sender, e) =>
            {
                ContextMenu.Closed -= Closed;

                if (ContextMenuClosed[MenuId] != null)
                    ContextMenuClosed[MenuId].DynamicInvoke(sender, e);

            };
            Opened = (sender, e) =>
            {
                ContextMenu.Opened -= Opened;

                // Now attach closing handles only if needed
                ContextMenu.Closed += Closed;
                ContextMenu.Closing += Closing;

                if (ContextMenuShown[MenuId] != null)
                    ContextMenuShown[MenuId].DynamicInvoke(sender, e);
            };
            // Opening is kept in a field so that DoShow can remove it again when the menu ends up
            // not being shown.
            Opening = (sender, e) =>
            {
                ContextMenu.Opening -= Opening;
                Opening = null;
                if (ContextMenuShowing[MenuId] != null)
                    ContextMenuShowing[MenuId].DynamicInvoke(sender, e);

                // The style is applied after the Showing subscribers ran, so a style is applied
                // even if they changed the menu.
                SetContextMenuPluginStyle(MenuId, ContextMenu);

                // If a Showing subscriber cancelled the opening, Opened is not attached and no
                // Shown or Closing events follow.
                if (!e.Cancel)
                    // Now attach additional delegate only if needed
                    ContextMenu.Opened += Opened;
            };

            // Check whether delegates needs to be attached for perform additional work
            // ANY_cheap way to be executed only if needed
            ContextMenu.Opening += Opening;
            return ContextMenu;
        }

        /// <summary>
        /// A PluginStyle set on the provider takes precedence over one set on an OKContextMenu;
        /// with neither, the menu is left unchanged.
        /// </summary>
        private void SetContextMenuPluginStyle(int menuId, KryptonContextMenu contextMenu)
        {
            // Colorize the according ContextMenuStrip
            // Use local .PluginStyle property
            if (PluginStyle != null)
                contextMenu.SetContextMenuPluginStyle(PluginStyle, menuId);
            else
            {
                // Check if passed ContextMenu does provide a PluginStyle on its own
                if (contextMenu is OKContextMenu && ((OKContextMenu)contextMenu).PluginStyle != null)
                    contextMenu.SetContextMenuPluginStyle(((OKContextMenu)contextMenu).PluginStyle, menuId);
            }
        }
        #endregion DOWN_CALLS from the [Derived] ContextMenu provider to fire some events

        #region Documentation
        /// <summary>
        /// Determines whether the specified menu access is owner.
        /// </summary>
        /// <param name="menuAccess">The menu access.</param>
        /// <returns>
        ///   <c>true</c> if the specified menu access is owner; otherwise, <c>false</c>.
        /// </returns>
        /// <wiki>ContextMenu</wiki>
        #endregion Documentation
        public bool IsOwnerOf(MenuAccess menuAccess)
        {
            // True only when the access was created by this very instance.
            return menuAccess.IsOwner(this);
        }
    }
}
