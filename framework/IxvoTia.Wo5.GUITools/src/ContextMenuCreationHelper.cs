using IxvoTia.OfficeKit.Krypton.Toolkit;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools {
    /// <summary>
    /// Helper to create Context-Menu Items.
    /// </summary>
    public sealed class ContextMenuCreationHelper {

        /// <summary>Creates a new instance of the <see cref="ContextMenuCreationHelper"/> class.</summary>
        public ContextMenuCreationHelper() {
        }

        /// <summary>Creates a default <see cref="KryptonContextMenuSeparator"/> instance.</summary>
        /// <returns>Reference to newly created instance.</returns>
        public KryptonContextMenuSeparator CreateSeparator() => CreateSeparator(true);

        /// <summary>Creates a <see cref="KryptonContextMenuSeparator"/> instance.</summary>
        /// <param name="horizontal">Horizontal orientation?.</param>
        /// <returns>Reference to newly created instance.</returns>
        public KryptonContextMenuSeparator CreateSeparator(bool horizontal) {
            return new KryptonContextMenuSeparator {
                Horizontal = horizontal,
            };
        }

        /// <summary>Creates a context menu item with <see cref="KryptonContextMenuItem.CheckOnClick"/> set to <see langword="true"/>.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="isChecked">Check menu item?.</param>
        /// <param name="checkedChanged">Menu Checked handler.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateCheckItem(string text, object tag, bool isChecked, bool AutoClose, EventHandler checkedChanged) {
            KryptonContextMenuItem menuItem = new KryptonContextMenuItem();
            menuItem.Text = text;
            menuItem.Tag = tag;
            menuItem.Checked = isChecked;
            menuItem.AutoClose = AutoClose;
            // A click flips Checked and raises CheckedChanged. AutoClose decides whether the menu
            // closes after the toggle.
            menuItem.CheckOnClick = true;

            // Without a handler the item still toggles its checked state; callers can read Checked
            // later.
            if (checkedChanged != null) {
                menuItem.CheckedChanged += checkedChanged;
            }

            return menuItem;
        }

        /// <summary>Creates a context-menu item with a picture in the gutter area.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="Img">Item image or <see langword="null"/>.</param>
        /// <param name="click">The <see cref="KryptonContextMenuItem.Click"/> handler or <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreatePictureItem(string text, object tag, Image Img, EventHandler click) {
            // That overload passes no image, so the image is set afterwards. AutoClose is forced
            // true here, while the plain CreateItem overloads leave the item's default.
            KryptonContextMenuItem menuItem = CreateItem(text, tag, click);
            menuItem.AutoClose = true;
            menuItem.Image = Img;
            return menuItem;
        }

        /// <summary>Creates a context-menu item heading.</summary>
        /// <param name="text">Heading section.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuHeading CreateMenuHeading(string text) {
            // The heading gets empty extra text, no tag and no image.
            return CreateMenuHeading(text, string.Empty, null, null);
        }

        /// <summary>Creates a context-menu item heading.</summary>
        /// <param name="text">Heading section.</param>
        /// <param name="extraText">Text on the heading right side.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="image">Item image or <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuHeading CreateMenuHeading(string text, string extraText, object tag, Image image) {
            return new KryptonContextMenuHeading { Text = text, ExtraText = extraText, Tag = tag, Image = image };
        }

        /// <summary>Creates a context-menu item with given display string.</summary>
        /// <param name="text">The text to show.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateItem(string text) {
            // Passes an empty shortcut string rather than null.
            return CreateItem(text, string.Empty);
        }

        /// <summary>Creates a context-menu item with given display string.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="ShortcutKeyDisplayString">String to use as shortcut key | <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateItem(string text, string ShortcutKeyDisplayString) {
            // No image, tag or click handler; all three stay null.
            return CreateItem(text, ShortcutKeyDisplayString, null, null, null);
        }

        /// <summary>Creates a context-menu item with a <see cref="KryptonContextMenuItem.Click"/> event.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="click">The <see cref="KryptonContextMenuItem.Click"/> handler or <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateItem(string text, object tag, EventHandler click) {
            // Routes to the five-argument overload with an empty shortcut string and no image.
            return CreateItem(text, string.Empty, null, tag, click);
        }

        /// <summary>Creates a context-menu item with a <see cref="KryptonContextMenuItem.Click"/> event.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="ShortcutKeyDisplayString">String to use as shortcut key | <see langword="null"/>.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="click">The <see cref="KryptonContextMenuItem.Click"/> handler or <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateItem(string text, string ShortcutKeyDisplayString, object tag, EventHandler click) {
            return CreateItem(text, ShortcutKeyDisplayString, null, tag, click);
        }

        /// <summary>Creates a context-menu item with a <see cref="KryptonContextMenuItem.Click"/> event.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="img">Item image or <see langword="null"/>.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="click">The <see cref="KryptonContextMenuItem.Click"/> handler or <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateItem(string text, Image img, object tag, EventHandler click) {
            // Unlike the five-argument overload, this leaves ShortcutKeyDisplayString at the
            // item's default.
            KryptonContextMenuItem menuItem = new KryptonContextMenuItem();
            menuItem.Text = text;
            menuItem.Tag = tag;
            menuItem.Image = img;
            // Checked and CheckOnClick are forced false, so these items act as plain commands,
            // unlike CreateCheckItem items.
            menuItem.Checked = false;
            menuItem.CheckOnClick = false;

            // A null handler gives an item with no Click subscriber; one can be attached later.
            if (click != null) {
                menuItem.Click += click;
            }

            return menuItem;
        }

        /// <summary>Creates a context-menu item with a <see cref="KryptonContextMenuItem.Click"/> event.</summary>
        /// <param name="text">The text to show.</param>
        /// <param name="ShortcutKeyDisplayString">String to use as shortcut key | <see langword="null"/>.</param>
        /// <param name="img">Item image or <see langword="null"/>.</param>
        /// <param name="tag">Contextual tag.</param>
        /// <param name="click">The <see cref="KryptonContextMenuItem.Click"/> handler or <see langword="null"/>.</param>
        /// <returns>Reference to the newly created menu item.</returns>
        public KryptonContextMenuItem CreateItem(string text, string ShortcutKeyDisplayString, Image img, object tag, EventHandler click) {
            KryptonContextMenuItem menuItem = new KryptonContextMenuItem();
            menuItem.Text = text;
            menuItem.Tag = tag;
            menuItem.Image = img;
            menuItem.Checked = false;
            menuItem.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
            menuItem.CheckOnClick = false;

            if (click != null) {
                // Same rule as the other overload: a null click leaves the item without a handler.
                menuItem.Click += click;
            }

            return menuItem;
        }
    }
}
