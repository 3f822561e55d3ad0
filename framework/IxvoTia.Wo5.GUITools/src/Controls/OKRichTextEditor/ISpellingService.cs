namespace IxvoTia.Wo5.GUITools.Controls.OKRichTextEditor
{
    /// <summary>
    /// Rechtschreib- und Thesaurusdienst (Dienst "KIT.Tools.Services").
    /// </summary>
    public interface ISpellingService : IxvoTia.OfficeKit.Plugin.IKitServiceService
    {
        bool SpellCheck(string Word);

        /// <summary>
        /// Ein Ergebnis je Wort, in derselben Reihenfolge.
        /// </summary>
        bool[] SpellCheck(string[] Words);

        string[] SpellSuggest(string Word);

        string[][] ThesLookup(string Word);
    }
}
