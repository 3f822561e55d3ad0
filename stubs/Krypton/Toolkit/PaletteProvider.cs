// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): Paletten-Anbieter
// (IPalette, KryptonPalette, KryptonManager) und der gemeinsame Zugang der Steuerelemente zur
// aufgelösten Palette (VisualControlBase). Ersetzt die gezeichneten Krypton-Paletten durch eine
// Tabelle von Farben und Schriften, die sich als XML ausführen und wieder einlesen lässt.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Liefert aufgelöste Farben und Schriften je Stil und Zustand.</summary>
	public interface IPalette
	{
		Color GetBackColor1(PaletteBackStyle style, PaletteState state);
		Color GetContentShortTextColor1(PaletteContentStyle style, PaletteState state);
		Font GetContentLongTextFont(PaletteContentStyle style, PaletteState state);
	}

	/// <summary>Ein Krypton-Steuerelement, das seine aufgelöste Palette nennt.</summary>
	public interface VisualControlBase
	{
		PaletteMode PaletteMode { get; set; }
		IPalette Palette { get; set; }
		IPalette GetResolvedPalette();
	}

	/// <summary>Eingebaute Palette aus Systemfarben, auf Wunsch mit einem Farbton für Flächen.</summary>
	internal sealed class BuiltInPalette : IPalette
	{
		private readonly Color _Tint;

		public BuiltInPalette(Color tint)
		{
			_Tint = tint;
		}

		public Color GetBackColor1(PaletteBackStyle style, PaletteState state)
		{
			if (state == PaletteState.Disabled) return SystemColors.Control;
			string n = style.ToString();
			if (n.StartsWith("InputControl") || n.StartsWith("GridBackground")) return SystemColors.Window;
			if (state == PaletteState.Tracking || state == PaletteState.Pressed || state == PaletteState.CheckedNormal)
				return _Tint.IsEmpty ? SystemColors.Highlight : _Tint;
			if (n.StartsWith("Header") || n.StartsWith("Separator"))
				return _Tint.IsEmpty ? SystemColors.ControlDark : _Tint;
			return SystemColors.Control;
		}

		public Color GetContentShortTextColor1(PaletteContentStyle style, PaletteState state)
		{
			if (state == PaletteState.Disabled) return SystemColors.GrayText;
			if (style == PaletteContentStyle.HeaderForm) return SystemColors.ActiveCaptionText;
			return SystemColors.ControlText;
		}

		public Font GetContentLongTextFont(PaletteContentStyle style, PaletteState state)
		{
			return SystemFonts.DefaultFont;
		}
	}

	/// <summary>Zentrale Stelle für die eingebauten Paletten.</summary>
	public sealed class KryptonManager : Component
	{
		private static readonly Dictionary<PaletteMode, IPalette> _Palettes = new Dictionary<PaletteMode, IPalette>();

		/// <summary>Die eingebaute Palette zu einem Modus; Global, Inherit und Custom ergeben die Systempalette.</summary>
		public static IPalette GetPaletteForMode(PaletteMode mode)
		{
			if (mode != PaletteMode.ProfessionalMicrosoft365Blue) mode = PaletteMode.ProfessionalSystem;
			lock (_Palettes)
			{
				IPalette p;
				if (!_Palettes.TryGetValue(mode, out p))
				{
					p = new BuiltInPalette(mode == PaletteMode.ProfessionalMicrosoft365Blue ? Color.FromArgb(43, 87, 154) : Color.Empty);
					_Palettes[mode] = p;
				}
				return p;
			}
		}

		/// <summary>Die Palette, die ein Steuerelement mit Modus und eigener Palette wirklich nutzt.</summary>
		internal static IPalette Resolve(PaletteMode mode, IPalette own)
		{
			if (own != null && (mode == PaletteMode.Custom || mode == PaletteMode.Inherit || mode == PaletteMode.Global)) return own;
			return GetPaletteForMode(mode);
		}
	}

	/// <summary>
	/// Eine frei einstellbare Palette: eine Tabelle von Farben und Schriften je Stil und Zustand, die
	/// aus einer Grundpalette gefüllt, als XML ausgeführt und wieder eingelesen wird.
	/// </summary>
	public class KryptonPalette : Component, IPalette
	{
		private const string RootName = "KryptonPalette";
		private readonly Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.Ordinal);

		/// <summary>Die Palette, aus der fehlende Werte kommen.</summary>
		public IPalette BasePalette { get; set; }

		private static string Key(string part, Enum style, PaletteState state)
		{
			return part + "." + style + "." + state;
		}

		/// <summary>Übernimmt alle Werte der Grundpalette in die eigene Tabelle.</summary>
		public void PopulateFromBase(bool silent)
		{
			IPalette b = BasePalette ?? KryptonManager.GetPaletteForMode(PaletteMode.ProfessionalSystem);
			foreach (PaletteState state in Enum.GetValues(typeof(PaletteState)))
			{
				foreach (PaletteBackStyle style in Enum.GetValues(typeof(PaletteBackStyle)))
					_Values[Key("Back.Color1", style, state)] = ColorToText(b.GetBackColor1(style, state));
				foreach (PaletteContentStyle style in Enum.GetValues(typeof(PaletteContentStyle)))
				{
					_Values[Key("Content.ShortText.Color1", style, state)] = ColorToText(b.GetContentShortTextColor1(style, state));
					_Values[Key("Content.LongText.Font", style, state)] = FontToText(b.GetContentLongTextFont(style, state));
				}
			}
		}

		public Color GetBackColor1(PaletteBackStyle style, PaletteState state)
		{
			string v;
			if (_Values.TryGetValue(Key("Back.Color1", style, state), out v)) return TextToColor(v);
			return Base.GetBackColor1(style, state);
		}

		public Color GetContentShortTextColor1(PaletteContentStyle style, PaletteState state)
		{
			string v;
			if (_Values.TryGetValue(Key("Content.ShortText.Color1", style, state), out v)) return TextToColor(v);
			return Base.GetContentShortTextColor1(style, state);
		}

		public Font GetContentLongTextFont(PaletteContentStyle style, PaletteState state)
		{
			string v;
			if (_Values.TryGetValue(Key("Content.LongText.Font", style, state), out v)) return TextToFont(v);
			return Base.GetContentLongTextFont(style, state);
		}

		private IPalette Base => BasePalette ?? KryptonManager.GetPaletteForMode(PaletteMode.ProfessionalSystem);

		/// <summary>Führt die Tabelle als XML aus.</summary>
		public byte[] Export(bool ignoreDefaults)
		{
			var doc = new XmlDocument();
			var root = doc.CreateElement(RootName);
			root.SetAttribute("Version", "1");
			doc.AppendChild(root);
			foreach (var kv in _Values)
			{
				if (ignoreDefaults && string.IsNullOrEmpty(kv.Value)) continue;
				var e = doc.CreateElement("Value");
				e.SetAttribute("Name", kv.Key);
				e.SetAttribute("Data", kv.Value);
				root.AppendChild(e);
			}
			using (var ms = new MemoryStream())
			{
				doc.Save(ms);
				return ms.ToArray();
			}
		}

		/// <summary>Liest eine Palette aus einer Datei, die der Anwender wählt. Gibt den Dateinamen oder null zurück.</summary>
		public string Import()
		{
			using (var dlg = new OpenFileDialog())
			{
				dlg.Title = "Palette laden";
				dlg.Filter = "Palette (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
				if (dlg.ShowDialog() != DialogResult.OK) return null;
				return Import(dlg.FileName);
			}
		}

		/// <summary>Liest eine Palette aus einer Datei.</summary>
		public string Import(string filename)
		{
			Import(File.ReadAllBytes(filename));
			return filename;
		}

		/// <summary>Liest eine ausgeführte Palette; wirft bei ungültigem Inhalt.</summary>
		public void Import(byte[] data)
		{
			if (data == null) throw new ArgumentNullException(nameof(data));
			var doc = new XmlDocument();
			using (var ms = new MemoryStream(data)) doc.Load(ms);
			if (doc.DocumentElement == null || doc.DocumentElement.Name != RootName)
				throw new ArgumentException("Keine Krypton-Palette.");
			var read = new Dictionary<string, string>(StringComparer.Ordinal);
			foreach (XmlNode n in doc.DocumentElement.ChildNodes)
			{
				var e = n as XmlElement;
				if (e == null || e.Name != "Value") continue;
				read[e.GetAttribute("Name")] = e.GetAttribute("Data");
			}
			_Values.Clear();
			foreach (var kv in read) _Values[kv.Key] = kv.Value;
		}

		private static string ColorToText(Color c)
		{
			return c.IsEmpty ? "" : c.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
		}

		private static Color TextToColor(string s)
		{
			if (string.IsNullOrEmpty(s)) return Color.Empty;
			return Color.FromArgb(int.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
		}

		private static string FontToText(Font f)
		{
			return f == null ? "" : new FontConverter().ConvertToInvariantString(f);
		}

		private static Font TextToFont(string s)
		{
			return string.IsNullOrEmpty(s) ? null : (Font)new FontConverter().ConvertFromInvariantString(s);
		}
	}
}
