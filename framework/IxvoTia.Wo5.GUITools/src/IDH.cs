using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Info-Dokument-Helfer: baut kleine RTF-Dokumente für die Info- und Zusammenfassungsfelder
    /// (StartDoc, Absätze, Texte, Tabulatoren, EndDoc) und liest Werte aus Datenzeilen, wobei
    /// DBNull zum Standardwert wird.
    /// </summary>
    public static class IDH
    {
        #region RTF
        /// <summary>Reihenfolge der Farbtabelle; Index 0 ist die Standardfarbe.</summary>
        private static readonly Color[] ColorTable = { Color.Black, Color.Red, Color.Green, Color.Blue, Color.Gray, Color.DarkRed };

        private static int ColorIndex(_Color Color)
        {
            switch (Color)
            {
                case _Color.Red: return 1;
                case _Color.Green: return 2;
                case _Color.Blue: return 3;
                case _Color.Gray: return 4;
                case _Color.Black: return 0;
                default: return -1;
            }
        }

        /// <summary>Schriftgröße in halben Punkten (RTF \fs), z.B. pt10 gibt 20.</summary>
        private static int HalfPoints(_Size Size)
        {
            switch (Size)
            {
                case _Size.pt8: return 16;
                case _Size.pt9: return 18;
                case _Size.pt10: return 20;
                case _Size.pt11: return 22;
                case _Size.pt12: return 24;
                case _Size.SIZE14: return 28;
                default: return 0;
            }
        }

        /// <summary>Einzug in Twips (1/1440 Zoll): pts5 bis pts100 in Schritten von 5 Punkt, _20mm sind 20 mm.</summary>
        private static int IndentTwips(_Indent Indent)
        {
            if (Indent == _Indent._20mm)
                return 1134;
            if (Indent >= _Indent.pts5 && Indent <= _Indent.pts100)
                return ((int)Indent + 1) * 5 * 20;
            return 0;
        }

        /// <summary>
        /// Maskiert Text für RTF: \, { und } werden maskiert, Zeichen außerhalb von ASCII als
        /// \uN?, Zeilenumbrüche werden zu \line.
        /// </summary>
        private static StringBuilder AppendEscaped(StringBuilder sb, string Text)
        {
            if (string.IsNullOrEmpty(Text))
                return sb;
            var text = Text.Replace("\r\n", "\n");
            foreach (var c in text)
            {
                switch (c)
                {
                    case '\\': sb.Append(@"\\"); break;
                    case '{': sb.Append(@"\{"); break;
                    case '}': sb.Append(@"\}"); break;
                    case '\n': sb.Append(@"\line "); break;
                    case '\t': sb.Append(@"\tab "); break;
                    default:
                        if (c < 128)
                            sb.Append(c);
                        else
                            sb.Append(@"\u").Append(((int)c > short.MaxValue ? (int)c - 65536 : (int)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                        break;
                }
            }
            return sb;
        }

        /// <summary>
        /// Beginnt ein RTF-Dokument mit Schrift- und Farbtabelle.
        /// </summary>
        public static StringBuilder StartDoc(StringBuilder sb, _Size Size = _Size.Default, string FontName = null)
        {
            sb.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil ").Append(string.IsNullOrEmpty(FontName) ? "Segoe UI" : FontName).Append(";}}");
            sb.Append(@"{\colortbl;");
            foreach (var c in ColorTable)
                sb.Append(@"\red").Append(c.R).Append(@"\green").Append(c.G).Append(@"\blue").Append(c.B).Append(';');
            sb.Append('}');
            var fs = HalfPoints(Size);
            sb.Append(@"\f0\fs").Append(fs == 0 ? 20 : fs).Append(' ');
            return sb;
        }

        public static StringBuilder EndDoc(StringBuilder sb)
        {
            return sb.Append('}');
        }

        /// <summary>
        /// Hängt den Inhalt von sb1 (Absätze ohne Dokumentkopf) an sb2 an.
        /// </summary>
        public static StringBuilder CopySB1ToSB2(StringBuilder sb1, StringBuilder sb2)
        {
            return sb2.Append(sb1);
        }

        /// <summary>
        /// Text mit Schriftstil und Farbe, ohne Absatzende; die Aufrufer reihen Wörter ohne eigene Leerzeichen
        /// („In den Spalten mit“, „blauer“, „Überschrift …“): ein Leerzeichen trennt den Text vom nächsten.
        /// </summary>
        public static StringBuilder AddSingleText(StringBuilder sb, string Text, FontStyle Style = FontStyle.Regular, _Color Color = _Color.Default)
        {
            sb.Append('{');
            int start = sb.Length;
            if (Style.HasFlag(FontStyle.Bold)) sb.Append(@"\b");
            if (Style.HasFlag(FontStyle.Italic)) sb.Append(@"\i");
            if (Style.HasFlag(FontStyle.Underline)) sb.Append(@"\ul");
            if (Style.HasFlag(FontStyle.Strikeout)) sb.Append(@"\strike");
            var ci = ColorIndex(Color);
            if (ci >= 0) sb.Append(@"\cf").Append(ci + 1);
            // Das Leerzeichen beendet nur ein Steuerwort; ohne eines stünde es als Text vor dem Text.
            if (sb.Length > start) sb.Append(' ');
            AppendEscaped(sb, Text);
            if (!string.IsNullOrEmpty(Text) && !char.IsWhiteSpace(Text[Text.Length - 1]))
                sb.Append(' ');
            return sb.Append('}');
        }

        public static StringBuilder Tab(StringBuilder sb, int Count = 1)
        {
            for (int i = 0; i < Count; i++)
                sb.Append(@"\tab ");
            return sb;
        }

        /// <summary>
        /// Absatzende; EmptyRendering.INCLUDE_ADDEMPTYLINE fügt eine Leerzeile an.
        /// </summary>
        public static StringBuilder AddParagraph(StringBuilder sb, EmptyRendering Empty = EmptyRendering.Normal)
        {
            sb.Append(@"\par").AppendLine();
            if (Empty == EmptyRendering.INCLUDE_ADDEMPTYLINE)
                sb.Append(@"\par").AppendLine();
            return sb;
        }

        /// <summary>
        /// Ein Absatz aus Texten, durch Tabulatoren getrennt.
        /// </summary>
        public static StringBuilder AddParagraph(StringBuilder sb, params string[] Texts)
        {
            return AddParagraph(sb, Texts, EmptyRendering.Normal);
        }

        /// <summary>
        /// Ein Absatz aus Texten, durch Tabulatoren getrennt. Ohne Text (leer oder nur leere
        /// Texte) entsteht bei EmptyRendering.Zero kein Absatz, bei CREATE ein leerer.
        /// </summary>
        public static StringBuilder AddParagraph(StringBuilder sb, string[] Texts, EmptyRendering Empty)
        {
            bool empty = Texts == null || Array.TrueForAll(Texts, string.IsNullOrEmpty);
            if (empty && (Empty == EmptyRendering.Zero || Empty == EmptyRendering.No))
                return sb;
            if (Texts != null)
                for (int i = 0; i < Texts.Length; i++)
                {
                    if (i > 0) Tab(sb, 1);
                    AppendEscaped(sb, Texts[i]);
                }
            return AddParagraph(sb, Empty);
        }

        /// <summary>Ein Absatz aus Texten, durch Tabulatoren getrennt, in einer Schriftart.</summary>
        public static StringBuilder AddParagraph(StringBuilder sb, string[] Texts, FontStyle Style, EmptyRendering Empty)
        {
            bool empty = Texts == null || Array.TrueForAll(Texts, string.IsNullOrEmpty);
            if (empty && (Empty == EmptyRendering.Zero || Empty == EmptyRendering.No))
                return sb;
            return AddParagraph(sb, Texts == null ? null : string.Join("\t", Texts), Style, _Color.Default, Empty);
        }

        public static StringBuilder AddParagraph(StringBuilder sb, string Text, EmptyRendering Empty)
        {
            return AddParagraph(sb, new[] { Text }, Empty);
        }

        public static StringBuilder AddParagraph(StringBuilder sb, string text, FontStyle style = FontStyle.Regular, _Color color = _Color.Default, EmptyRendering empty = EmptyRendering.Normal)
        {
            return AddParagraph(sb, text, style, color, _Indent.Default, _Size.Default, empty);
        }

        /// <summary>
        /// Ein formatierter Absatz mit Einzug und Schriftgröße.
        /// </summary>
        public static StringBuilder AddParagraph(StringBuilder sb, string text, FontStyle style, _Color color, _Indent indent, _Size size, EmptyRendering empty = EmptyRendering.Normal)
        {
            if (string.IsNullOrEmpty(text) && (empty == EmptyRendering.Zero || empty == EmptyRendering.No))
                return sb;
            sb.Append('{').Append(@"\pard");
            var twips = IndentTwips(indent);
            if (twips > 0) sb.Append(@"\li").Append(twips);
            var fs = HalfPoints(size);
            if (fs > 0) sb.Append(@"\fs").Append(fs);
            sb.Append(' ');
            AddSingleText(sb, text, style, color);
            AddParagraph(sb, empty);
            return sb.Append('}');
        }
        #endregion

        #region Werte aus Datenzeilen
        /// <summary>
        /// Der Wert der Spalte, oder default, wenn er DBNull ist oder die Spalte fehlt.
        /// </summary>
        public static T Get<T>(string ColumnName, DataRow Row)
        {
            if (Row == null || !Row.Table.Columns.Contains(ColumnName))
                return default(T);
            var value = Row[ColumnName];
            if (value == null || value == DBNull.Value)
                return default(T);
            if (value is T t)
                return t;
            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.CurrentCulture);
        }

        public static string GetStr(string ColumnName, DataRow Row) => Get<object>(ColumnName, Row)?.ToString() ?? string.Empty;
        public static int GetInt(string ColumnName, DataRow Row) => Get<int>(ColumnName, Row);
        public static bool GetBool(string ColumnName, DataRow Row) => Get<bool>(ColumnName, Row);
        public static double GetDouble(string ColumnName, DataRow Row) => Get<double>(ColumnName, Row);
        public static decimal GetDecimal(string ColumnName, DataRow Row) => Get<decimal>(ColumnName, Row);
        public static DateTime GetDate(string ColumnName, DataRow Row) => Get<DateTime>(ColumnName, Row);

        /// <summary>
        /// Die Werte der Spalten als Texte, in ihrer Reihenfolge; DBNull und fehlende Spalten entfallen.
        /// </summary>
        public static string[] GetVal(string[] ColumnNames, DataRow Row)
        {
            var values = new System.Collections.Generic.List<string>();
            foreach (var column in ColumnNames)
            {
                var value = Get<object>(column, Row);
                if (value != null)
                    values.Add(value.ToString());
            }
            return values.ToArray();
        }

        public static string[] GetVal(string ColumnName, DataRow Row) => GetVal(new[] { ColumnName }, Row);

        /// <summary>
        /// Das Bild der Spalte (Bytes einer Bilddatei), höchstens MaxHeight Pixel hoch; ohne Bild null.
        /// </summary>
        public static Image GetImg(string ColumnName, DataRow Row, int MaxHeight)
        {
            var bytes = Get<byte[]>(ColumnName, Row);
            if (bytes == null || bytes.Length == 0)
                return null;
            Image image;
            using (var stream = new System.IO.MemoryStream(bytes))
                image = new Bitmap(Image.FromStream(stream));
            if (image.Height <= MaxHeight)
                return image;
            var scaled = new Bitmap(image, Math.Max(1, image.Width * MaxHeight / image.Height), MaxHeight);
            image.Dispose();
            return scaled;
        }
        #endregion
    }
}
