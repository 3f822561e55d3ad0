/*
 * Defines the shape of a report container that print code can pass around without knowing the
 * engine generation: flags, stored files, a three-part version and abstract layout values.
 * Serialization, copying, the variable dictionary and the version comparison are all abstract, so
 * each generation fixes its own format and rules. LLVersionHelper.ToReportContainer turns a
 * container into the concrete type of one generation, and LlPrintAdapterStatic casts that result
 * before passing it to the engine.
 */
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;
using System.Collections.Generic;

namespace IxvoTia.Wo5.PrintManager
{
    using System;

    /// <summary>
    /// A report template of one engine generation. It holds the report, preview and printer files
    /// with version numbers, plus the layout values named in the subclasses.
    /// </summary>
    internal abstract class LLReportContainerBase : NeitherNestedNorInternalDataMemento, IOwnedDataSerializableAndRecreatable
    {
        public string DisplayName
        {
            get;
            set;
        }

        public bool EditingAllowed
        {
            get;
            set;
        }

        public bool DeletingAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// These byte arrays are stored by reference with no checks, so null is accepted, and a
        /// caller that later changes an array also changes the container's content.
        /// </summary>
        public byte[] ReportFile
        {
            get; set;
        }

        public byte[] PreviewFile
        {
            get; set;
        }

        public byte[] PrinterFile
        {
            get; set;
        }

        /// <summary>
        /// Unlike the other concrete properties, the three version parts are virtual, so a subclass
        /// can replace their storage or the values they report.
        /// </summary>
        public virtual int MajorVersion
        {
            get;
            set;
        }

        public virtual int MinorVersion
        {
            get;
            set;
        }

        public virtual int BuildVersion
        {
            get;
            set;
        }

        /// <summary>
        /// The layout values are abstract, so each generation decides how they are stored and
        /// whether they are serialized.
        /// </summary>
        public abstract int BorderTop
        {
            get;
            set;
        }
        public abstract int BorderBottom
        {
            get;
            set;
        }
        public abstract int BorderLeft
        {
            get;
            set;
        }
        public abstract int BorderRight
        {
            get;
            set;
        }

        public abstract int ObererRandAbSeite2
        {
            get;
            set;
        }

        public abstract float LinieStaerkeDuenn
        {
            get;
            set;
        }

        public abstract float LinieStaerkeDick
        {
            get;
            set;
        }

        public abstract bool FaltUndLochermarkierungen
        {
            get;
            set;
        }

        public abstract int EmpOben
        {
            get;
            set;
        }
        public abstract int EmpLinks
        {
            get;
            set;
        }
        public abstract int EmpBreite
        {
            get;
            set;
        }
        public abstract int EmpHoehe
        {
            get;
            set;
        }
        public abstract int AbsOben
        {
            get;
            set;
        }
        public abstract int AbsRechts
        {
            get;
            set;
        }
        public abstract int AbsBreite
        {
            get;
            set;
        }
        public abstract int AbsHoehe
        {
            get;
            set;
        }
        public abstract int LogoOben
        {
            get;
            set;
        }
        public abstract int LogoRechts
        {
            get;
            set;
        }
        public abstract int LogoBreite
        {
            get;
            set;
        }
        public abstract int LogoHoehe
        {
            get;
            set;
        }
        public abstract bool LogoAutomaticSize
        {
            get;
            set;
        }

        /// <summary>
        /// Each generation returns its own deep or shallow copy; callers should not assume either.
        /// </summary>
        public abstract LLReportContainerBase Copy();

        /// <summary>
        /// The byte layout is defined entirely by the subclass, so DeserializeOwnedData must read
        /// the fields in the same order that this method writes them.
        /// </summary>
        public abstract void SerializeOwnedData(SerializationWriter writer, Object context);

        public abstract void DeserializeOwnedData(SerializationReader reader, Object context);

        /// <summary>
        /// The values are exchanged as objects keyed by name, and which keys appear is up to each
        /// subclass.
        /// </summary>
        internal abstract Dictionary<String, Object> GetVarDictionary();
        internal abstract void SetVarDictionary(Dictionary<String, Object> VarDic);
        /// <summary>
        /// The sign of the result shows how this container's version stands against the newest one.
        /// </summary>
        internal abstract int CompareToLatestVersion();
    }
}
