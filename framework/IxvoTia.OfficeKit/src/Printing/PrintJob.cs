/*
 * Describes one print or export request for a server-side process: an owner id, a display name, a
 * data set, packed option bits and a string-keyed dictionary of extra settings. Static factory
 * methods build email, PDF and Excel jobs by setting the output target and adding entries under
 * the nested key constants. Boolean and enum options share one BitVector32 and are read and
 * written through fixed bit sections. Both serialization paths write a presence bitmask and then
 * only the fields it marks, so reading must take them in the same order. CleanUp disposes
 * disposable setting values and the data set, then leaves both references null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System.IO;
using System.Collections;
using Newtonsoft.Json;

namespace IxvoTia.OfficeKit.Printing
{
    /// <summary>
    /// Specified all given data, so a Serverside printing process can 
    /// find all needed data to generate a printout.
    /// </summary>
    [Serializable()]
    public sealed class PrintJob : ISerializable, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
#pragma warning disable IDE1006, RCS1036
        /// <summary>
        /// Key strings grouped by topic in the nested classes below; the factory methods and
        /// properties in this class use several of them as ExtraSettings keys.
        /// </summary>
        public static class XtraS_PrintControl
        {
            public const string BatchTargetFolder = "Print.BatchTargetFolder";

            public static string NUMBER_ORIGINALS = "Print.NumOrigninals";

            public static string NUMBER_COPIES = "Print.NumCopies";
            public static string MultiTables = "Print.MultiTables";
            public static string BatchPrinting = "Print.BatchPrinting";

        }

        public static class XtraS_Communciation
        {
            public const string VORNAME = "COM.Vorname";
            public const string NACHNAME = "COM.Nachname";
            public const string FAX = "COM.Fax";
            public const string EMAIL = "COM.Email";
            public const string ATTACHMENTS = "COM.Email.Attachments";
            public const string ATTACHMENTSEDIT = "COM.Email.AttachmentsEdit";
        }

        public static class XtraS_Watermark
        {
            public const string COPY = "Watermark.Copy";
            public const string DRAFT = "Watermark.Draft";
            public const string LICENSE = "Watermark.License";
        }

        public static class XtraS_Variables
        {
            public const string OWNER_VARDEFS   = "Dokument.Spezialdaten";
            public static class SYSTEM_VARDEFS
            {
                public const string GLOBALSETTINGS  = "Global.Einstellungen";
                public const string BENUTZER        = "Global.Benutzer";
                public const string EIGENDATEN      = "Dokument.Eigendaten";
                public const string FREMDDATEN      = "Dokument.Fremddaten";
            }
        }

        public static class XtraS_Export
        {
            public const string FILE        = "Export.File";
            public const string PATH        = "Export.Path";
            public const string QUIET       = "Export.Quiet";
            public const string SHOWRESULT  = "Export.ShowResult";
            public const string SENDASMAIL  = "Export.SendAsMail";
            public static class Mail
            {
                public const string BODY            = "Export.Mail.Body";
                public const string SENDRESULTAS    = "Export.Mail.SendResultAs";

            }
        }

        public static class XtraS_EXCEL
        {
            public const string ONLYTABLEDATA       = "Export.OnlyTableData";
            public const string ALLPAGESONESHEET    = "XLS.AllPagesOneSheet";
            public const string TITLE               = "XLS.Title";
        }

        public static class XtraS_PDF
        {
            public const string TITLE           = "PDF.Title";
            public const string SUBJECT         = "PDF.Subject";
            public const string KEYWORDS        = "PDF.Keywords";
            public const string JPEG_QUALITY    = "PDF.JPEGQuality";
            public const string ZUGFeRD         = "PDF.ZUGFeRD";
            public const string ConformanceLevel = "PDF.ZUGFeRDConformanceLevel";
            public const string ZUGFeRDVersion = "PDF.ZUGFeRDVersion";
            public const string PATH            = "PDF.Path";
            public const string FILE            = "PDF.File";
        }

        public static class XtraS_ZUGFeRD
        {
            public const string XML                 = "ZUGFeRD.XML";
            public const string XSD_Validation      = "ZUGFeRD.Validation.XSD";
            public const string SCHEMATRON_Validation= "ZUGFeRD.Validation.SCHEMATRON";
            public const string XRechnung           = "ZUGFeRD.UseXRechnungStandard";
            public const string PREVIEW             = "ZUGFeRD.PreviewHtml";
            public const string PREVIEWPDF          = "ZUGFeRD.PreviewPdf";
            public const string INFO                = "ZUGFeRD.InfoJson";
            public const string TOKEN               = "ZUGFeRD.EmbedToken";
        }
#pragma warning restore
        /// <summary>
        /// The collection initializer calls Add on the dictionary created by the field initializer,
        /// so the job starts with exactly one extra setting, the address under COM.Email, plus one
        /// original copy and target Email.
        /// </summary>
        public static PrintJob NewEmail(string PrintJobOwner, string OwnerDisplayName, FastSerializableDataSet Data, Types OutputType, string EmailAdresse)
        {
            return new PrintJob(PrintJobOwner, OwnerDisplayName, Data, OutputType)
            {
                OutputTarget = Targets.Email,
                ExtraSettings = { {XtraS_Communciation.EMAIL, EmailAdresse } },
                NumOfOriginalCopies = 1
            };
        }

        /// <summary>
        /// Passes null for title, subject, file and path, so NewPDFDocument adds none of those keys
        /// and never sets QUIET. OutputTarget stays PDF rather than Email; only the SENDASMAIL
        /// entry carries the mail request.
        /// </summary>
        public static PrintJob NewEmailAttached(string PrintJobOwner, string OwnerDisplayName, FastSerializableDataSet Data, Types OutputType, string EmailAdresse, string EmailBody)
        {
            var pj = NewPDFDocument(PrintJobOwner, OwnerDisplayName, Data, OutputType, null, null, null, null, false);
            pj.ExtraSettings.Add(XtraS_Communciation.EMAIL, EmailAdresse);
            pj.ExtraSettings.Add(XtraS_Export.SENDASMAIL, "1");
            pj.ExtraSettings.Add(XtraS_Export.Mail.BODY, EmailBody);
            pj.NumOfOriginalCopies = 1;

            return pj;
        }


        /// <summary>
        /// Same as the shorter overload, but the PDF options pass through. Dictionary.Add throws on
        /// a duplicate key; the three mail keys added here differ from every key NewPDFDocument can
        /// add, so they do not clash.
        /// </summary>
        public static PrintJob NewEmailAttached(string PrintJobOwner, string OwnerDisplayName, FastSerializableDataSet Data, Types OutputType, string EmailAdresse, string EmailBody,
            string Title, string Subject, string FileName, string Path, bool QuietIfPossible)
        {
             var pj = NewPDFDocument(PrintJobOwner, OwnerDisplayName, Data, OutputType, Title, Subject, FileName, Path, QuietIfPossible);
            pj.ExtraSettings.Add(XtraS_Communciation.EMAIL, EmailAdresse);
            pj.ExtraSettings.Add(XtraS_Export.SENDASMAIL, "1");
            pj.ExtraSettings.Add(XtraS_Export.Mail.BODY, EmailBody);
            pj.NumOfOriginalCopies = 1;

            return pj;
        }

        /// <summary>
        /// Builds a PDF job and adds only the non-empty options. QUIET is written only when both
        /// FileName and Path are non-empty. For example, FileName "a.pdf" with an empty Path stores
        /// Export.File, forces QuietIfPossible to false, and adds no Export.Quiet entry.
        /// </summary>
        public static PrintJob NewPDFDocument(string PrintJobOwner, string OwnerDisplayName, FastSerializableDataSet Data, Types OutputType,
         string Title, string Subject, string FileName, string Path, bool QuietIfPossible)
        {
            var pj= new PrintJob(PrintJobOwner, OwnerDisplayName, Data, OutputType);
            pj.OutputTarget = Targets.PDF;

            if (!string.IsNullOrEmpty(Title))
            {
                pj.ExtraSettings.Add(XtraS_PDF.TITLE, Title);
            }
            if(!string.IsNullOrEmpty(Subject))
            {
                pj.ExtraSettings.Add(XtraS_PDF.SUBJECT, Subject);
            }
            // An empty file name or path cancels quiet mode, because the export could not run
            // without both.
            if(string.IsNullOrEmpty(FileName))
            {
                QuietIfPossible = false;
            }
            else
            {
                pj.ExtraSettings.Add(XtraS_Export.FILE, FileName);
            }
            if (string.IsNullOrEmpty(Path))
            {
                QuietIfPossible = false;
            }
            else
            {
                pj.ExtraSettings.Add(XtraS_Export.PATH, Path);
            }
            if (QuietIfPossible)
            {
                pj.ExtraSettings.Add(XtraS_Export.QUIET, "1");
            }
            pj.NumOfOriginalCopies = 1;

            return pj;
        }

        /// <summary>
        /// Excel counterpart of NewPDFDocument: the title goes under XLS.Title, there is no
        /// subject, and the same rule applies that both file and path must be set for QUIET.
        /// </summary>
        public static PrintJob NewEXCELDocument(string PrintJobOwner, string OwnerDisplayName, FastSerializableDataSet Data, Types OutputType,
        string Title, string FileName, string Path, bool QuietIfPossible)
        {
            var pj = new PrintJob(PrintJobOwner, OwnerDisplayName, Data, OutputType);
            pj.OutputTarget = Targets.Excel;

            if (!string.IsNullOrEmpty(Title))
            {
                pj.ExtraSettings.Add(XtraS_EXCEL.TITLE, Title);
            }
            if (string.IsNullOrEmpty(FileName))
            {
                QuietIfPossible = false;
            }
            else
            {
                pj.ExtraSettings.Add(XtraS_Export.FILE, FileName);
            }
            if (string.IsNullOrEmpty(Path))
            {
                QuietIfPossible = false;
            }
            else
            {
                pj.ExtraSettings.Add(XtraS_Export.PATH, Path);
            }
            if (QuietIfPossible)
            {
                pj.ExtraSettings.Add(XtraS_Export.QUIET, "1");
            }
            pj.NumOfOriginalCopies = 1;

            return pj;
        }

        #region Fields
        public string PrintJobOwner;
        public string PrintJobOwnerDisplay;
        /// <summary>
        /// Packed options. Bit 0 is PrintAsList, bits 1–3 OutputTarget, bits 4–5 OutputType, bit 6
        /// PrintSelectedOnly and bit 7 AllowSelectAllOrSelected, as laid out by the sections below.
        /// </summary>
        BitVector32 Settings;
        public FastSerializableDataSet Data;
        /// <summary>
        /// The initializer runs before every constructor body, including the deserialization
        /// constructor, so the dictionary exists until CleanUp sets it to null.
        /// </summary>
        public Dictionary<string,object> ExtraSettings = new Dictionary<string, object>();
        /// <summary>
        /// Builds the presence mask that SerializeOwnedData writes first. A flag is set only for a
        /// non-default value. Example: owner "A", no display name, OutputTarget PDF (2 shifted to
        /// offset 1 gives Settings.Data 4), no extras and copies -1 gives mask 1|2 = 3, so only the
        /// owner and the settings follow.
        /// </summary>
        private BitVector32 CreateSerializationContext()
        {
            return new BitVector32 {
                [HasPrintJobOwner] = !string.IsNullOrEmpty(PrintJobOwner),
                [HasSettings] = Settings.Data != 0,
                [HasData] = Data != null,
                [HasPrintJobOwnerDisplay] = !string.IsNullOrEmpty(PrintJobOwnerDisplay),
                [HasExtraSettings] = (ExtraSettings != null) && (ExtraSettings.Count > 0),
                [HasNumOfOriginalCopies] = this._NumOfOriginalCopies > 0
            };
        }
        /// <summary>
        /// One bit at offset 0; a 1 means true.
        /// </summary>
        private static BitVector32.Section _PrintAsList = BitVector32.CreateSection(1);

        #region Versioned Attributes

        /// <summary>
        /// Three bits following PrintAsList (offsets 1–3), so the section holds values 0 through 7.
        /// </summary>
        private static BitVector32.Section _OutputTarget = BitVector32.CreateSection(7, _PrintAsList);
        
        /// <summary>
        /// Two bits at offsets 4–5, holding 0 through 3, which covers Label, Card, List and
        /// ToTicket.
        /// </summary>
        private static BitVector32.Section _OutputType = BitVector32.CreateSection(3, _OutputTarget);
        #endregion

        /// <summary>
        /// Each of these two sections is one bit, at offsets 6 and 7.
        /// </summary>
        private static BitVector32.Section _PrintSelectedOnly = BitVector32.CreateSection(1, _OutputType);
        private static BitVector32.Section _AllowSelectAllOrSelected = BitVector32.CreateSection(1, _PrintSelectedOnly);


        
        /// <summary>
        /// Several names are aliases with the same value, for example PdfExport and PDF are both 2.
        /// Once stored in the bit section they cannot be told apart.
        /// </summary>
        public enum Targets
        {
            [EnumDisplayText("Kein")]
            None = 0,
            [EnumDisplayText("Drucke")]
            Printer=1,

            [EnumDisplayText("PDF")]
            PDF =2,
            PdfExport = PDF,
            [EnumDisplayText("EMail")]
            Email =3,
            [EnumDisplayText("Fax")]
            Fax=4,
            [EnumDisplayText("Vorschau")]
            Preview =5,
            /// <summary>HTML-Export (Mailtext des Druck-Managers).</summary>
            HTMLExport = 8,

            [EnumDisplayText("EXCEL")]
            Excel=6,
            ExcelExport = Excel,
            [EnumDisplayText("XML")]
            XML = 7,

            ZUGFeRD_Flag=0x80,
            XRechnung_Flag = 0x100,

            EMail_PDF = Email,
            PrintFirstTargetDoNotAsk = Printer
        }
        /// <summary>
        /// The aliases map onto the four base values; for example DiscreteLabel, PrintDirect and
        /// Label are all 0.
        /// </summary>
        public enum Types
        {
            Label,
            Card,
            List,
            /// <summary>Bon: Fortschritt je Tabelle und Zeile statt je Seite (008).</summary>
            ToTicket,
            DiscreteLabel = Label,
            LabelCard = Card,
            ReportJob = List,
            PrintDirect = Label,
            Pdf24 = List
        }


        
        /// <summary>
        /// -1 means not set. Only values above 0 are serialized, so 0 or any negative value reads
        /// back as -1 after a round trip.
        /// </summary>
        private int _NumOfOriginalCopies = -1;

        #endregion

        #region constructors
        /// <summary>
        /// Leaves Settings at zero: target None, type Label and all flags false.
        /// </summary>
        public PrintJob()
        {

        }
        /// <summary>
        /// Writing PrintAsList false stores 0 in a bit that is already 0 in a fresh job, so
        /// Settings stays unchanged.
        /// </summary>
        public PrintJob(string PrintJobOwner, string OwnerDisplayName, FastSerializableDataSet Data)
        {
            this.PrintJobOwner = PrintJobOwner;
            this.PrintJobOwnerDisplay = OwnerDisplayName;
            this.Data = Data;
            this.PrintAsList = false;
        }

        public PrintJob(string PringJobOwner, string OwnerDisplayName, FastSerializableDataSet Data, Types OutputType) : this(PringJobOwner, OwnerDisplayName, Data)
        {
            this.OutputType = OutputType;
        }
        #endregion

        #region properties
        /// <summary>
        /// Looks up PDF.File first, then Export.File, and takes the first value that is a string. A
        /// key whose value is not a string is skipped. If neither key yields a string, or after
        /// CleanUp has set ExtraSettings to null, it falls back to the owner display name.
        /// </summary>
        public string AttachmentName
        {
            get
            {
                if (ExtraSettings != null)
                {

                    if (ExtraSettings.TryGetValue(XtraS_PDF.FILE, out object fn))
                    {
                        if (fn is string attachmentName)
                        {
                            return attachmentName;
                        }

                    }
                    if (ExtraSettings.TryGetValue(XtraS_Export.FILE, out fn))
                    {
                        if (fn is string attachmentName)
                        {
                            return attachmentName;
                        }

                    }
                }
                return this.PrintJobOwnerDisplay;
            }
        }
        public bool PrintAsList
        {
            get { return this.Settings[_PrintAsList] != 0; }
            set { this.Settings[_PrintAsList] = value ? 1 : 0; }
        }
        public bool PrintSelectedOnly
        {
            get { return this.Settings[_PrintSelectedOnly] != 0; }
            set { this.Settings[_PrintSelectedOnly] = value ? 1 : 0; }
        }
        public bool AllowSelectAllOrSelected
        {
            get { return this.Settings[_AllowSelectAllOrSelected] != 0; }
            set { this.Settings[_AllowSelectAllOrSelected] = value ? 1 : 0; }
        }
        /// <summary>
        /// The setter casts the enum to int and the 3-bit section keeps only values 0–7; the getter
        /// casts the stored number back.
        /// </summary>
        public Targets OutputTarget
        {
            get { return (Targets)this.Settings[_OutputTarget]; }
            set { this.Settings[_OutputTarget] = (int)value; }
        }

        /// <summary>
        /// Disposes every IDisposable value in ExtraSettings, and every IDisposable value inside
        /// any IDictionary&lt;string, object&gt; stored as a value. It then empties those inner
        /// dictionaries and the outer one, and disposes Data.
        /// </summary>
        public void CleanUp()
        {
            if (ExtraSettings != null)
            {
                var e = ExtraSettings;
                // The field is cleared before any Dispose runs, and the local keeps the original
                // dictionary so the rest of the method can still walk it.
                ExtraSettings = null;
                var disposables = e.Where(a => a.Value is IDictionary<string,object>).ToArray();

                // Flattens the disposable values of all nested dictionaries into one sequence,
                // starting from an empty array. The query is lazy and is only evaluated by the
                // ToArray in the foreach below.
                var disposabled =  disposables.Select(a => a.Value)
                    .Where(a => a is IDictionary<string,object>)
                    .Cast<IDictionary<string, object>>().Select(a => a.Where(b => b.Value is IDisposable))
                    .Select(a =>a.Select(b => (IDisposable)b.Value)).Aggregate(new IDisposable[0] as IEnumerable<IDisposable>, (a, b) => a.Concat(b));
                var x = e.Where(a => a.Value is IDisposable).Select(a => (IDisposable)a.Value).ToArray();

                // ToArray evaluates the lazy queries completely before the first Dispose. The
                // nested values are therefore collected while the dictionaries are still filled.
                foreach (var disposable in disposabled.Concat(x).ToArray())
                {
                    disposable.Dispose();
                }

                // Clearing comes after disposal; clearing first would leave the nested
                // dictionaries empty, and the lazy query would then find nothing to dispose.
                foreach (var item in disposables)
                {
                    ((IDictionary<string, object>)item.Value).Clear();
                }
                    e.Clear();
            }
            if (Data != null)
            {
                var d = Data;
              

                // Data is set to null before Dispose, so the job no longer references a disposed
                // data set even if Dispose throws.
                Data = null;
                d.Dispose();
            }
        }
        public Types OutputType
        {
            get { return (Types)this.Settings[_OutputType]; }
            set { this.Settings[_OutputType] = (int)value; }
        }

        /// <summary>
        /// The getter is true only when the ONLYTABLEDATA entry exists and its value equals the
        /// string "1". The setter writes "1" for true and removes the key for false instead of
        /// storing a "0".
        /// </summary>
        public bool Excel_ValuesOnly
        {
            get
            {
                return ExtraSettings.TryGetValue(XtraS_EXCEL.ONLYTABLEDATA,out var a) && a.Equals("1");
            }
            set
            {
                if (value)
                {
                    ExtraSettings[XtraS_EXCEL.ONLYTABLEDATA] = "1";
                }
                else if (ExtraSettings.ContainsKey(XtraS_EXCEL.ONLYTABLEDATA))
                {
                    ExtraSettings.Remove(XtraS_EXCEL.ONLYTABLEDATA);
                }
            }
        }

        #endregion

        #region methods

        #region ISerializable Members
        /// <summary>
        /// Field initializers have already run, so ExtraSettings is an empty dictionary and
        /// _NumOfOriginalCopies is -1. Each stays that way unless the mask read by
        /// DeserializeOwnedData marks it present.
        /// </summary>
        public PrintJob(SerializationInfo info, StreamingContext context)
        {
            this.PrintJobOwner = null;
            this.PrintJobOwnerDisplay = null;
            this.Settings = new BitVector32();
            this.Data = null;

            // The whole job was stored as one byte array under the key "_" by GetObjectData.
            using (SerializationReader reader = new SerializationReader((Byte[])info.GetValue("_", typeof(Byte[]))))
            {
                this.DeserializeOwnedData(reader, null);
            }
        }

        /// <summary>
        /// Writes the same owned-data format used for nested serialization into a byte array stored
        /// under "_", which the deserialization constructor reads back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            using (SerializationWriter writer = new SerializationWriter())
            {
                this.SerializeOwnedData(writer, null);
                info.AddValue("_", writer.ToArray());
            }
        }
#endregion

#region IOwnedDataSerializable Members
        /// <summary>
        /// The write order must match the read order in DeserializeOwnedData exactly, because
        /// fields carry no tags; only the leading mask says which of them are present.
        /// </summary>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            var nestedContext = CreateSerializationContext();
            writer.WriteOptimized(nestedContext);

            if (nestedContext[HasPrintJobOwner])
                writer.WriteOptimized(this.PrintJobOwner);
            
            if (nestedContext[HasSettings])
                writer.WriteOptimized(this.Settings);

            // Data goes through WriteObject, which stores its type as well; the reader casts the
            // result back with as.
            if (nestedContext[HasData])
                writer.WriteObject(this.Data);
            
            if (nestedContext[HasPrintJobOwnerDisplay])
                writer.WriteOptimized(this.PrintJobOwnerDisplay);
            
            if (nestedContext[HasExtraSettings])
                writer.Write<string, object>(ExtraSettings);

            if (nestedContext[HasNumOfOriginalCopies])
                writer.WriteOptimized(this._NumOfOriginalCopies);
            
        }

        /// <summary>
        /// Reads the mask and then each present field in the order written. Absent fields keep
        /// their current values, so the data set stays null, extras stay empty and copies stay -1.
        /// </summary>
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            var nestedContext = reader.ReadOptimizedBitVector32();
            
            if (nestedContext[HasPrintJobOwner])
                this.PrintJobOwner = reader.ReadOptimizedString();
            
            if (nestedContext[HasSettings])
                this.Settings = reader.ReadOptimizedBitVector32();
            
            if (nestedContext[HasData])
                this.Data = reader.ReadObject() as FastSerializableDataSet;
            
            if (nestedContext[HasPrintJobOwnerDisplay])
                this.PrintJobOwnerDisplay = reader.ReadOptimizedString();
            
            if (nestedContext[HasExtraSettings])
                ExtraSettings = reader.ReadDictionary<string, object>();

            if (nestedContext[HasNumOfOriginalCopies])
                this._NumOfOriginalCopies = reader.ReadOptimizedInt32();
        }

#endregion

        #region ISerializationDataNesting Members
        // Alle Daten gehen über SerializeOwnedData; es gibt keine internen oder geschachtelten Datensätze.
        public IEnumerable<Memento.Memento.Accessor> GetInternalData()
        {
            yield break;
        }
        public IEnumerable<NestedDataGetter> GetNestedData()
        {
            yield break;
        }
        #endregion

        #region Serialization MetaData
        /// <summary>
        /// Specifies if any ownershop-data is stored. (Serialization related)
        /// </summary>
        private const int HasPrintJobOwner = 1 << 0;        // Sign if printjob has any ownershop data 
        /// <summary>
        /// Specifies if any Settings are stored. (Serialization related)
        /// </summary>
        private const int HasSettings = 1 << 1;             // Sign if Printjob has any Settings
        /// <summary>
        /// Specifies if any following variables are stored. (Serialization related)
        /// </summary>
        private const int HasData = 1 << 2;                 // Sign if printjob has following variables defined
        private const int HasPrintJobOwnerDisplay = 1 << 3; // Sign if printjob has a readable name for its owner
        private const int HasExtraSettings = 1 << 4;        // Sign if printjob has extra variables defined
        private const int HasNumOfOriginalCopies = 1 << 5;  // Sign if printjob has NumOfOriginalCopies set

#endregion

        /// <summary>
        /// No range check is done. Only a value above 0 survives serialization; the factories set
        /// 1.
        /// </summary>
        public int NumOfOriginalCopies
        {
            get
            {
                return _NumOfOriginalCopies;
            }
            set
            {
                _NumOfOriginalCopies = value;
            }
        }

        #endregion

        /// <summary>
        /// Formats target and type by their enum names, then display name and owner, for example
        /// "PDF-List: Name (owner)".
        /// </summary>
        public override string ToString()
        {
            return $"{OutputTarget}-{OutputType}: {PrintJobOwnerDisplay} ({PrintJobOwner})";
        }
    }
}
