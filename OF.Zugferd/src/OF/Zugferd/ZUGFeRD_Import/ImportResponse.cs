namespace OF.Zugferd.ZUGFeRD_Import
{
    /// <summary>
    /// Setters are internal, so only code in this assembly fills a response; callers outside only
    /// read it.
    /// </summary>
    public class ImportResponse
    {
        /// <summary>
        /// The created visual pdf
        /// </summary>
        public byte[] VisualPDF { get; internal set; }

        /// <summary>
        /// The created visual html
        /// </summary>
        public byte[] VisualHTML { get; internal set; }
        /// <summary>
        /// The original xml
        /// </summary>
        public byte[] OrigXml { get; internal set; }
        /// <summary>
        /// The unified xml - this means the zugferd xml transformed to fitting xrechnung xml
        /// </summary>
        public byte[] UnifiedXml { get; internal set; }

        /// <summary>
        /// The zugferd data in json format
        /// </summary>
        public byte[] Json { get; internal set; }

        /// <summary>
        /// The token in json format
        /// </summary>
        public byte[] Token { get; internal set; }


        /// <summary>
        /// Read as a plain flag; the extension helpers never check it before passing files on.
        /// </summary>
        public bool IsValidXRechnung { get; internal set; }

        /// <summary>
        /// May be null; nothing here guarantees an empty array.
        /// </summary>
        public string[] Messages { get; internal set; }
    }
}
