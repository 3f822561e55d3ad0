/*
 * Provides a grid image column whose cells open a Krypton context menu when their content is
 * clicked. The constructor creates the menu provider with one menu name and GetContextMenu as the
 * item callback, and receives trigger access through the out parameter. InitMenuTrigger must run
 * after the column is added to a grid. It hooks that grid's CellContentClick and takes over the
 * grid's color style. A click in this column then opens menu 0 at the cell's screen rectangle, and
 * Dispose destroys the provider and unhooks the event.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting;

namespace IxvoTia.Wo5.GUITools.Controls.OKGridColumns
{
    public class OKImageWithContextMenuColumn : DataGridViewImageColumn, IKitContextMenuProvider
    {
        private KitContextMenuProvider _KitContextMenu;
        private KitContextMenuProvider.ITriggerAccess KitContextMenuTriggers;
        KryptonContextMenuItems _KitContextMenuItems = new KryptonContextMenuItems();
        public OKImageWithContextMenuColumn()
            : base()
        {
            _KitContextMenu = new KitContextMenuProvider( new string[] { "Beleg-Zuordnung" },
                GetContextMenu,
                out KitContextMenuTriggers );
        }

        /// <summary>
        /// Requires DataGridView to be set, since it is dereferenced at once. The hook here is what
        /// makes clicks open the menu.
        /// </summary>
        public void InitMenuTrigger()
        {
            // Removing the handler before adding it keeps repeated calls from registering it
            // twice, which would open the menu once per registration.
            this.DataGridView.CellContentClick -= Grid_CellContentClick;
            this.DataGridView.CellContentClick += Grid_CellContentClick;

            // Only an OKGrid carries a PluginStyle to copy; any other grid gets a fixed color
            // style.
            if( this.DataGridView is OKGrid gr )
                this.PluginStyle = gr.PluginStyle;
            else
                this.PluginStyle = new PluginColorStyle( "#792067" );
        }

        private void Grid_CellContentClick( object sender, DataGridViewCellEventArgs e )
        {
            // The grid raises this for every column, so clicks outside this column are ignored.
            if( e.ColumnIndex == this.Index )
            {
                // With cutOverflow false the whole cell rectangle is returned in grid client
                // coordinates, and RectangleToScreen turns it into screen coordinates for placing
                // the menu.
                Rectangle cellDisplay = this.DataGridView.RectangleToScreen( this.DataGridView.GetCellDisplayRectangle( e.ColumnIndex, e.RowIndex, false ) );
                // Menu id 0 is the only id GetContextMenu answers with items.
                this.KitContextMenuTriggers.ContextMenuTrigger( 0, cellDisplay );
            }
        }

        KryptonContextMenuItems GetContextMenu( int MenuId )
        {
            // Any other id, or an empty item list, yields null.
            if( MenuId == 0 && _KitContextMenuItems.Items.Count > 0 ) return _KitContextMenuItems;

            return null;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( this._KitContextMenu != null )
                {
                    // The trigger and provider references are cleared so the getters below return
                    // null after disposal.
                    this._KitContextMenu.Destroy();
                    this.KitContextMenuTriggers = null;
                    this._KitContextMenu = null;
                }

                // The column may already be detached, in which case there is no grid to unhook
                // from.
                if( this.DataGridView != null )
                    this.DataGridView.CellContentClick -= Grid_CellContentClick;
            }

            base.Dispose( disposing );
        }

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public KitContextMenuProviderBase KitContextMenu
        {
            get
            {
                return this._KitContextMenu;
            }
        }

        public PluginColorStyle PluginStyle
        {
            get
            {
                // Once the provider is gone after Dispose, the getter returns null and the setter
                // does nothing.
                if( this.KitContextMenu != null )
                    return this.KitContextMenu.PluginStyle;

                return null;
            }
            set
            {
                if( this.KitContextMenu != null )
                    this.KitContextMenu.PluginStyle = value;
            }
        }
    }
}
