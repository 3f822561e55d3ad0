/*
 * Lets the owner supply its own standard menu parts and exposes the menu triggers through a
 * separate forwarding object. The constructor stores the owner's delegate, initializes from the
 * menu names, then passes back a TriggerAcess bound to this instance through the out parameter.
 * Each trigger overload forwards unchanged to the provider. GetContextMenuForShowing instead
 * builds the menu and returns it only when DoShow approves. After Destroy the delegate is cleared,
 * so the base default parts apply from then on.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.GUITools
{
	/// <summary> For internal use only!
	/// This is an abstraction of the <see cref="KitContextMenuProviderBaseImp"/> which provides several
	/// special GUITools specific trigger methods.
	/// </summary>
	public sealed class KitContextMenuProvider : KitContextMenuProviderBaseImp
	{
		/// <summary>
		/// Owner-supplied source of standard menu parts; when null, GetStandardMenuParts returns
		/// the base default instead.
		/// </summary>
		GetStandardContextMenuPartDelegate OwnersStandardMenuParts;

		public KitContextMenuProvider(string[] ContextMenuNames, GetStandardContextMenuPartDelegate GetStandardContextMenuParts, out ITriggerAccess ContextMenuTriggers) :
			base(ContextMenuNames)
		{
			OwnersStandardMenuParts = GetStandardContextMenuParts;
			// Runs after the delegate is stored, so any read of GetStandardMenuParts during
			// initialization already returns the owner's delegate.
			this.InitializeFromContextMenuNames();
			// The caller receives this forwarder through the out parameter; it keeps a reference
			// to this provider for as long as it lives.
			ContextMenuTriggers = new TriggerAcess(this);
		}

		internal override void Destroy()
		{
			base.Destroy();
			// Dropping the owner's delegate makes later reads of GetStandardMenuParts fall back to
			// the base default.
			OwnersStandardMenuParts = null;
		}

		/// <summary> returns either the delegate passed to the constructor or (if <see cref="OwnersStandardMenuParts"/> is null) the default one: <see cref="KitContextMenuProviderBaseImp.GetStandardMenuParts"/> </summary>
		protected override GetStandardContextMenuPartDelegate GetStandardMenuParts
		{
			get { return OwnersStandardMenuParts ?? base.GetStandardMenuParts; }
		}

		///<summary>For internal use only!</summary>
		sealed class TriggerAcess : ITriggerAccess
		{
			/// <summary>
			/// Every trigger method passes its arguments unchanged to this provider and returns the
			/// provider's result.
			/// </summary>
			readonly KitContextMenuProvider Owner;

			public TriggerAcess(KitContextMenuProvider Owner)
			{
				this.Owner = Owner;
			}

			public bool ContextMenuTrigger(int MenuId)
			{
				return Owner.ContextMenuTrigger(MenuId);
			}

			public bool ContextMenuTrigger(int MenuId, Point ScreenPoint)
			{
				return Owner.ContextMenuTrigger(MenuId, ScreenPoint);
			}

			public bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle)
			{
				return Owner.ContextMenuTrigger(MenuId, ScreenRectangle);
			}

			public bool ContextMenuTrigger(int MenuId, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos)
			{
				return Owner.ContextMenuTrigger(MenuId, HorzPos, VertPos);
			}


			public bool ContextMenuTrigger(int MenuId, Point ScreenPoint, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos)
			{
				return Owner.ContextMenuTrigger(MenuId, ScreenPoint, HorzPos, VertPos);
			}


			public bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos)
			{
				return Owner.ContextMenuTrigger(MenuId, ScreenRectangle, HorzPos, VertPos);
			}

			public bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos, bool KeyboardActivated, bool Constraint)
			{
				return Owner.ContextMenuTrigger(MenuId, ScreenRectangle, HorzPos, VertPos, KeyboardActivated, Constraint);
			}

			public KryptonContextMenu GetContextMenuForShowing(int MenuId)
			{
				// The menu is built first and then passed to DoShow; when DoShow returns false the
				// caller gets null instead of the built menu.
				var ctxMenu = Owner.CreateMenuForShowing(MenuId);
				if (!Owner.DoShow(ctxMenu))
					return null;
				return ctxMenu;
			}
		}

		/// <summary>
		/// Each overload selects the menu by MenuId, optionally with a screen point or rectangle
		/// and Krypton horizontal and vertical positions.
		/// </summary>
		public interface ITriggerAccess
		{
			bool ContextMenuTrigger(int MenuId);
			bool ContextMenuTrigger(int MenuId, Point ScreenPoint);
			bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle);
			bool ContextMenuTrigger(int MenuId, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos);
			bool ContextMenuTrigger(int MenuId, Point ScreenPoint, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos);
			bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos);
			bool ContextMenuTrigger(int MenuId, Rectangle ScreenRectangle, KryptonContextMenuPositionH HorzPos, KryptonContextMenuPositionV VertPos, bool KeyboardActivated, bool Constraint);
			KryptonContextMenu GetContextMenuForShowing(int MenuId);
		}
	}
}
