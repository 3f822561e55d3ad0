// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): die Farbabstufungen eines
// Plug-ins (PluginColorStyle) aus seiner Grundfarbe und die Farbanpassungen einer Skin-Datei
// (SkinColorAdjustments). Ersetzt die gleichnamigen Typen der Krypton-Erweiterung.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Sonderregeln für die Abstufungen.</summary>
	public enum PCSAdjustment
	{
		None,
		/// <summary>Flächen hinter Steuerelementen bleiben durchsichtig.</summary>
		BGTransparentControl
	}

	/// <summary>
	/// Die Farben, in denen ein Plug-in seine Masken zeichnet, abgestuft aus seiner Grundfarbe:
	/// Dunkel (Köpfe, Rahmen), Mittel, Hell und Heller (Flächen), Focus/FocusBack (Auswahl): Focus ist hell (Grund eines
	/// Feldes mit dem Fokus, schwarzer Text darauf; Text der Auswahl), FocusBack dunkel (Grund der Auswahl).
	/// Eine geladene Skin-Datei kann jede Stufe mit einer eigenen Farbe ersetzen.
	/// </summary>
	public sealed class PluginColorStyle : IDisposable
	{
		private readonly PCSAdjustment _Adjustment;

		public PluginColorStyle(Color refColor) : this(refColor, PCSAdjustment.None) { }

		public PluginColorStyle(string htmlColor) : this(ColorTranslator.FromHtml(htmlColor)) { }

		public PluginColorStyle(Color refColor, PCSAdjustment adjustment)
		{
			this.refColor = refColor;
			_Adjustment = adjustment;
		}

		/// <summary>Wie <see cref="PluginColorStyle(Color)"/>, liest vorher die Farbanpassungen der Skin-Datei.</summary>
		public PluginColorStyle(Color refColor, string skinPath) : this(refColor)
		{
			SkinColorAdjustments.Load(skinPath);
		}

		/// <summary>Die Grundfarbe des Plug-ins.</summary>
		public Color refColor { get; }

		public bool IsDisposed { get; private set; }

		public Color Dunkel => Shade("Dunkel", Mix(refColor, Color.Black, 0.25));
		public Color Mittel => Shade("Mittel", Mix(refColor, Color.White, 0.45));
		public Color Hell => Shade("Hell", Mix(refColor, Color.White, 0.75));
		public Color Heller => _Adjustment == PCSAdjustment.BGTransparentControl
			? Color.Transparent
			: Shade("Heller", Mix(refColor, Color.White, 0.9));
		public Color Focus => Shade("Focus", Mix(refColor, Color.White, 0.8));
		public Color FocusBack => Shade("FocusBack", Mix(refColor, Color.Black, 0.25));
		public Color Black => Shade("Black", Color.Black);
		public Color White => Shade("White", Color.White);
		public Color ForeColor => Shade("ForeColor", Color.Black);
		public Color HeaderCellActiveBack => Shade("HeaderCellActiveBack", Mix(refColor, Color.White, 0.75));
		public Color HeaderCellActiveFore => Shade("HeaderCellActiveFore", Mix(refColor, Color.Black, 0.25));
		public Color HeaderCellDisabledBack => Shade("HeaderCellDisabledBack", Color.FromArgb(240, 240, 240));
		public Color HeaderCellDisabledFore => Shade("HeaderCellDisabledFore", Color.Gray);

		private static Color Shade(string name, Color computed)
		{
			Color c;
			return SkinColorAdjustments.TryGet(name, out c) ? c : computed;
		}

		/// <summary>Mischt a mit b im Anteil part (0 = a, 1 = b).</summary>
		private static Color Mix(Color a, Color b, double part)
		{
			Func<int, int, int> m = (x, y) => (int)Math.Round(x + (y - x) * part);
			return Color.FromArgb(255, m(a.R, b.R), m(a.G, b.G), m(a.B, b.B));
		}

		public void Dispose()
		{
			IsDisposed = true;
		}
	}

	/// <summary>
	/// Die Farbanpassungen der aktiven Skin-Datei (of_skin.ini): im Abschnitt [Farben] je Stufe
	/// (Dunkel, Mittel, Hell, Heller, Focus, FocusBack, ...) eine Farbe als #RRGGBB oder Name.
	/// </summary>
	public static class SkinColorAdjustments
	{
		private static readonly Dictionary<string, Color> _Colors = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);

		/// <summary>True, wenn eine Skin-Datei mit eigenen Farben geladen ist.</summary>
		public static bool HasAdjustedSkin
		{
			get { lock (_Colors) return _Colors.Count > 0; }
		}

		/// <summary>Liest die Farben aus der Skin-Datei; fehlt sie, gelten wieder die berechneten Farben.</summary>
		public static void Load(string path)
		{
			var read = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
			if (!string.IsNullOrEmpty(path) && File.Exists(path))
			{
				string section = "";
				foreach (var raw in File.ReadAllLines(path))
				{
					var line = raw.Trim();
					if (line.Length == 0 || line.StartsWith(";")) continue;
					if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2).Trim(); continue; }
					if (!section.Equals("Farben", StringComparison.OrdinalIgnoreCase)) continue;
					int eq = line.IndexOf('=');
					if (eq <= 0) continue;
					try
					{
						var c = ColorTranslator.FromHtml(line.Substring(eq + 1).Trim());
						if (!c.IsEmpty) read[line.Substring(0, eq).Trim()] = c;
					}
					catch (Exception) { }
				}
			}
			lock (_Colors)
			{
				_Colors.Clear();
				foreach (var kv in read) _Colors[kv.Key] = kv.Value;
			}
		}

		internal static bool TryGet(string name, out Color c)
		{
			lock (_Colors) return _Colors.TryGetValue(name, out c);
		}
	}
}
