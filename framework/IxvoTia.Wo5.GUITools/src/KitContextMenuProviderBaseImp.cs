using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Basisklasse
	/// <para>
	/// Ermoeglicht die Bereitstellung von ContextMenues
	/// </para>
	/// </summary>
	public abstract class KitContextMenuProviderBaseImp : KitContextMenuProviderBase
	{
		#region MenuProviderImp

		/// <summary>
		/// Der Delegat zur Bereitstellung des immer verfuegbaren StandardContextMenuesteils
		/// </summary>
		/// <param name="MenuId"></param>
		/// <returns></returns>
		public delegate KryptonContextMenuItems GetStandardContextMenuPartDelegate(int MenuId);

		private string[] _AvailableMenuNames;

		private Dictionary<string, Dictionary<int, KryptonContextMenuItems>> AddedMenuItems = new Dictionary<string, Dictionary<int, KryptonContextMenuItems>>();

		private KryptonContextMenu ContextMenu = new KryptonContextMenu();

		/// <summary>
		/// Konstruiert die Instanz.
		/// <para>
		/// Legt <see cref="AvailableMenuNames"/> mit der uebergebenen Anzahl leerer Eintraege an; die Namen werden per <see cref="InitializeContextMenuNames"/> gesetzt.
		/// </para>
		/// </summary>
		/// <param name="ContextMenuCount"></param>
		protected KitContextMenuProviderBaseImp(int ContextMenuCount)
		{
			_AvailableMenuNames = new string[ContextMenuCount];

			ContextMenuTriggered = new EventHandler[ContextMenuCount];
			ContextMenuClosing = new EventHandler[ContextMenuCount];
			ContextMenuClosed = new EventHandler[ContextMenuCount];
			ContextMenuShowing = new EventHandler[ContextMenuCount];
			ContextMenuShown = new EventHandler[ContextMenuCount];
		}

		protected KitContextMenuProviderBaseImp(string[] ContextMenuNames)
		{
			int len = ContextMenuNames.Length;

			_AvailableMenuNames = ContextMenuNames;

			ContextMenuTriggered = new EventHandler[len];
			ContextMenuClosing = new EventHandler[len];
			ContextMenuClosed = new EventHandler[len];
			ContextMenuShowing = new EventHandler[len];
			ContextMenuShown = new EventHandler[len];
		}

		/// <summary>
		/// Writes names by position into the array sized in the constructor; more names than that
		/// count throw IndexOutOfRangeException, fewer leave null entries.
		/// </summary>
		protected void InitializeContextMenuNames(IEnumerable<string> ContextMenuNames)
		{
			int i = 0;

			foreach (string ln in ContextMenuNames)
			{
				_AvailableMenuNames[i] = ln;
				++i;
			}
		}

		/// <summary>
		/// Must run after the names are set and before any part is registered or a menu is built,
		/// since lookups throw for names without an entry.
		/// </summary>
		protected void InitializeFromContextMenuNames()
		{
			foreach (string m in _AvailableMenuNames)
			{
				if (!AddedMenuItems.ContainsKey(m))
				{
					AddedMenuItems[m] = new Dictionary<int, KryptonContextMenuItems>();
				}
			}
		}

		/// <summary>
		/// Wenn vom Anwender ueberschrieben, bestimmt diese Eigenschaft die Standard-Menueeintraege, die <b>immer</b> am Anfang eingefuegt werden
		/// <para>
		/// Zurueckgegebene Instanzen werden nicht dispose'd!
		/// </para>
		/// <para>
		/// Der Standardwert ist eine Methode, die NULL zurueckgibt
		/// </para>
		/// </summary>
		protected virtual GetStandardContextMenuPartDelegate GetStandardMenuParts
		{
			get
			{
				return NoStandardContextMenuPartsAvailable;
			}
		}

		private KryptonContextMenuItems NoStandardContextMenuPartsAvailable(int MenuId)
		{
			return null;
		}
		#endregion MenuProviderImp

		#region MenuProvider

		/// <summary>
		/// Liefert die zur Verfuegung stehenden Menunamen
		/// </summary>
		public override string[] AvailableMenuNames
		{
			get
			{
				return _AvailableMenuNames;
			}
		}

		/// <summary>
		/// Liefert die Anzahl der zur Verfuegung stehenden Menus
		/// </summary>
		public override int Count
		{
			get
			{
				return _AvailableMenuNames.Length;
			}
		}

		private Dictionary<int, KryptonContextMenuItems> GetMenuParts(int MenuId)
		{
			return GetMenuParts(AvailableMenuNames[MenuId]);
		}

		private Dictionary<int, KryptonContextMenuItems> GetMenuParts(string MenuName)
		{

			Dictionary<int, KryptonContextMenuItems> buf;

			if (!AddedMenuItems.TryGetValue(MenuName, out buf))
			{
				// Only menu names added by InitializeFromContextMenuNames have an entry; any other
				// name, including one set after that call, ends here.
				throw new ArgumentException(string.Format("Das ContextMenue mit dem Namen {1} existiert nicht!", Environment.NewLine, MenuName));
			}

			return buf;
		}

		/// <summary>
		/// Fuegt ein <see cref="KryptonContextMenuItems"/> einer der bekannten <see cref="AvailableMenuNames"/> hinzu
		/// </summary>
		/// <param name="MenuName"></param>
		/// <param name="MenuPart"></param>
		/// <returns></returns>
		public override int RegisterMenuPart(string MenuName, KryptonContextMenuItems MenuPart)
		{
			Dictionary<int, KryptonContextMenuItems> buf = GetMenuParts(MenuName);

			Random rnd = null;

			// The instance hash code is only a starting key; the returned id is what identifies
			// the part later, so callers must keep it for RemoveMenuPart by id.
			int hash = MenuPart.GetHashCode();

			for (; ; )
			{
				KryptonContextMenuItems buf2;

				// A free key stores the part; the same instance already under this key returns the
				// existing id, so registering one instance twice never adds it twice.
				if (!buf.TryGetValue(hash, out buf2))
				{
					buf.Add(hash, MenuPart);

					return hash;
				}
				else if (object.ReferenceEquals(buf2, MenuPart))
				{
					return hash;
				}

				if (rnd == null)
				{
					rnd = new Random();
				}

				// On a collision with a different instance the key is scrambled with a random
				// value and probed again, so the final id may differ from the hash code.
				hash ^= rnd.Next();
			}
		}

		/// <summary>
		/// Entfernt einen Menueeintrag. 
		/// <para>
		/// Die uebergebene Instanz wird nicht <see cref="System.ComponentModel.Component.Dispose"/> ... aufgerufen.
		/// </para>
		/// </summary>
		/// <param name="MenuName"></param>
		/// <param name="MenuPartId"></param>
		public override void RemoveMenuPart(string MenuName, int MenuPartId)
		{
			Dictionary<int, KryptonContextMenuItems> buf = GetMenuParts(MenuName);

			buf.Remove(MenuPartId);
		}

		/// <summary>
		/// Entfernt einen Menueeintrag.
		/// </summary>
		/// <param name="MenuName"></param>
		/// <param name="MenuPart"></param>
		public override void RemoveMenuPart(string MenuName, KryptonContextMenuItems MenuPart)
		{
			Dictionary<int, KryptonContextMenuItems> buf = GetMenuParts(MenuName);

			int hash = MenuPart.GetHashCode();

			KryptonContextMenuItems buf2;

			// The direct hash lookup only succeeds when no collision moved the id; otherwise every
			// entry is scanned by reference.
			if (buf.TryGetValue(hash, out buf2) && object.ReferenceEquals(buf2, MenuPart))
			{
				buf.Remove(hash);

				return;
			}
			else
			{
				foreach (var kvp in buf)
				{
					if (object.ReferenceEquals(kvp.Value, MenuPart))
					{
						// Returning right after Remove keeps the enumeration from continuing over
						// a modified dictionary, which would throw.
						buf.Remove(kvp.Key);

						return;
					}
				}
			}
		}

		/// <summary>
		/// Liefert das ContextMenu
		/// </summary>
		/// <param name="MenuId"></param>
		/// <returns></returns>
		protected override KryptonContextMenu GetContextMenu(int MenuId)
		{
			Dictionary<int, KryptonContextMenuItems> Parts = GetMenuParts(MenuId);

			// The single shared menu instance is cleared and refilled on every call, so a menu
			// returned earlier changes with it.
			ContextMenu.Items.Clear();

			KryptonContextMenuItems buf = GetStandardMenuParts(MenuId);

			// The standard part, when present, always comes first and is followed by a separator
			// even if no parts are registered.
			if (buf != null)
			{
				ContextMenu.Items.Add(buf);
				ContextMenu.Items.Add(new KryptonContextMenuSeparator());
			}

			// Separators go only between parts: three registered parts give part, separator, part,
			// separator, part, with none after the last.
			int len = Parts.Count;
			int index = 0;

			foreach (KryptonContextMenuItems b in Parts.Values)
			{
				ContextMenu.Items.Add(b);

				index++;

				if (index < len)
				{
					ContextMenu.Items.Add(new KryptonContextMenuSeparator());
				}
			}

			return ContextMenu;
		}
		#endregion MenuProvider

		internal virtual void Destroy()
		{
			if (_AvailableMenuNames != null)
			{
				foreach (string mn in _AvailableMenuNames)
				{
					// Registered parts are disposed here, unlike on removal; the standard part is
					// not tracked and so is not disposed.
					Dictionary<int, KryptonContextMenuItems> buf = GetMenuParts(mn);

					foreach (var kvp in buf)
					{
						kvp.Value.Dispose();
					}

					buf.Clear();
				}

				_AvailableMenuNames = null;
			}

			if (ContextMenu != null)
			{
				ContextMenu.Dispose();
			}

			ContextMenu = null;

			// The arrays are cleared on a pool thread, while the fields are set to null
			// immediately below.
			CleanEventArrays(ContextMenuClosed, ContextMenuClosing, ContextMenuShowing, ContextMenuShown, ContextMenuTriggered);

			ContextMenuClosed = null;
			ContextMenuClosing = null;
			ContextMenuShowing = null;
			ContextMenuShown = null;
			ContextMenuTriggered = null;
		}

		private static void CleanEventArrays(params EventHandler[][] arrays)
		{
			Task.Run(() =>
			{
				for (int i = 0; i < arrays.Length; i++)
				{
					EventHandler[] lst = arrays[i];

					if (lst != null)
					{
						for (int j = 0; j < lst.Length; j++)
						{
							lst[j] = null;
						}
					}
				}
			});
		}
	}
}
