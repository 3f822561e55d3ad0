using IxvoTia.OfficeKit.Remoting;
using IxvoTia.Wo5.Vorgang.ZUGFeRD;
using System;

namespace IxvoTia.Wo5.Vorgang.AttachedFile
{
    /// <summary>
    /// Builds relative storage paths for files attached to incoming business documents and names
    /// the companion folder kept next to each file.
    /// </summary>
    internal static class VorgangEingangAttachedFileHelper
    {
        /// <summary>
        /// Handles dates with <paramref name="isUnsaved"/> <see langword="true"/>.
        /// </summary>
        public static string GetFolderPath(this DateTime? date, bool isUnsaved = false, Guid? guid = null)
        {
            // Missing dates give placeholder folder names instead of failing, so such files still
            // get a path.
            string year = date != null ? date.Value.Year.ToString() : "[Jahr fehlt]";
            // Month is padded to two digits so folders sort in calendar order, e.g. March gives
            // "03".
            string month = date != null ? date.Value.Month.ToString().PadLeft(2, '0') : "[Monat fehlt]";
            return GetFolderPath(year, month, isUnsaved, guid);
        }

        /// <summary>
        /// Handles dates with <paramref name="isUnsaved"/> <see langword="true"/>.
        /// </summary>
        public static string GetFolderPath(string year, string month, bool isUnsaved = false, Guid? guid = null)
        {
            // Unsaved documents have no settled date, so their files go under the guid alone; year
            // and month are then ignored. A null guid leaves an empty last segment.
            if (isUnsaved)
                return string.Format("Vorgang-Eingang/{2}", year, month, guid);
            else
                return string.Format("Vorgang-Eingang/{0}/{1}", year, month, guid);
        }

        /// <summary>
        /// Picks the date that decides the year/month folder: invoice date first, then due date,
        /// then booking date. All null yields null, which GetFolderPath turns into the placeholder
        /// folders.
        /// </summary>
        public static DateTime? GetVorgangEingangFolderDate(DateTime? dateRechnung, DateTime? dateFaelligkeit, DateTime? dateBuchung)
        {
            if (dateRechnung == null)
            {
                if (dateFaelligkeit == null)
                    return dateBuchung;
                else
                    return dateFaelligkeit;
            }
            else
                return dateRechnung;
        }

        public static ZF_InfoFiles AttachedFile_GetSubfolderFiles(this string path)
        {
            return new ZF_InfoFiles(path.AttachedFile_GetSubfolder());
        }

        /// <summary>
        /// The companion folder is the file path plus ".infos", e.g. "a.pdf" gives "a.pdf.infos".
        /// </summary>
        public static string AttachedFile_GetSubfolder(this string path)
        {
            return path + ".infos";
        }
    }
}
