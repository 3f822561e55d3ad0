/*
 * Builds the relative folder paths under Vorgang-Eingang where attachments of incoming Vorgang
 * records are kept, chooses the date that decides the year and month folder, and names the
 * companion folder that holds extra files for an attachment.
 */
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.Wo5.Vorgang.ZUGFeRD;
using System;
// Die DATEV-Exporte der Datenpflege (009) nutzen die internen Klassen dieser Assembly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("IxvoTia.Wo5.Datenpflege, PublicKey=0024000004800000940000000602000000240000525341310004000001000100c314116d7b8e71dc3e798567b346e898df01bcfeff11a5d3e86aaf0625dce609e8cbd40efd642f8e52a7592fa4c4fbefdf8acaf5558994e7421e440fe8bd7e67510de5ead7de4367f6aed79cbb07240114c7bba6aefaa8c1e67eac3bab4b0d2c565037de3ae9a6f742a6bca2178602391b7908d3ef123a50d57640287fc51296")]

namespace IxvoTia.Wo5.Vorgang.AttachedFile
{
    internal static class VorgangEingangAttachedFileHelper
    {
        /// <summary>
        /// Handles dates with <paramref name="isUnsaved"/> <see langword="true"/>.
        /// </summary>
        public static string GetFolderPath(this DateTime? date, bool isUnsaved = false, Guid? guid = null)
        {
            // A null date gives placeholder folder names instead of numbers; the month is padded
            // to two digits, so month 3 becomes "03".
            string year = date != null ? date.Value.Year.ToString() : "[Jahr fehlt]";
            string month = date != null ? date.Value.Month.ToString().PadLeft(2, '0') : "[Monat fehlt]";
            return GetFolderPath(year, month, isUnsaved, guid);
        }

        /// <summary>
        /// Handles dates with <paramref name="isUnsaved"/> <see langword="true"/>.
        /// </summary>
        public static string GetFolderPath(string year, string month, bool isUnsaved = false, Guid? guid = null)
        {
            // Unsaved records get a folder named only by the guid, ignoring year and month; a null
            // guid formats as empty, giving "Vorgang-Eingang/". Otherwise year Y and month 03 give
            // "Vorgang-Eingang/Y/03".
            if (isUnsaved)
                return string.Format("Vorgang-Eingang/{2}", year, month, guid);
            else
                return string.Format("Vorgang-Eingang/{0}/{1}", year, month, guid);
        }

        /// <summary>
        /// Prefers dateRechnung, then dateFaelligkeit, then dateBuchung; when all three are null
        /// the result is null and the folder path uses the placeholders.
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

        public static string AttachedFile_GetSubfolder(this string path)
        {
            // The companion folder is the full path with ".infos" appended, so "a.pdf" maps to
            // "a.pdf.infos".
            return path + ".infos";
        }
    }
}
