namespace IxvoTia.OfficeKit.Helpers
{
    public static partial class OfficeKitHelpers
    {
        /// <summary>
        /// Die ersten Length Zeichen eines Textes (der ganze Text, wenn er kürzer ist; null bleibt null), z.B. für die
        /// Feldlängen eines DATEV-Exports.
        /// </summary>
        public static string LeftString(this string Text, int Length)
        {
            return Text == null || Text.Length <= Length ? Text : Text.Substring(0, Length);
        }

        /// <summary>
        /// Die Briefanrede aus Anrede, Titel und Nachname, z.B. "Sehr geehrter Herr Dr. Maier" oder
        /// "Sehr geehrte Frau Schulz"; ohne Herr/Frau oder ohne Nachname "Sehr geehrte Damen und Herren".
        /// MitKomma hängt das Komma an, das im Brief auf die Anrede folgt.
        /// </summary>
        public static string CreateBriefAnrede(string Anrede, string Titel, string Nachname, bool MitKomma)
        {
            string anrede = (Anrede ?? string.Empty).Trim();
            string titel = (Titel ?? string.Empty).Trim();
            string nachname = (Nachname ?? string.Empty).Trim();
            string text;
            if (nachname.Length != 0 && string.Equals(anrede, "Herr", System.StringComparison.OrdinalIgnoreCase))
                text = "Sehr geehrter Herr ";
            else if (nachname.Length != 0 && string.Equals(anrede, "Frau", System.StringComparison.OrdinalIgnoreCase))
                text = "Sehr geehrte Frau ";
            else
                text = null;
            text = text == null ? "Sehr geehrte Damen und Herren" : text + (titel.Length != 0 ? titel + " " : string.Empty) + nachname;
            return MitKomma ? text + "," : text;
        }
    }
}
