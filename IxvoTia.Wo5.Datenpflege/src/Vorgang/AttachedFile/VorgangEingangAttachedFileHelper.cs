/*
 * Builds storage paths for files attached to incoming documents, sorting saved ones by year and
 * month and unsaved ones by a GUID, and maps a file path to its info folder.
 */
using System;
using IxvoTia.Wo5.Base.Data;
using IxvoTia.Wo5.Data;
using IxvoTia.Wo5.Vorgang.ZUGFeRD;

namespace IxvoTia.Wo5.Vorgang.AttachedFile
{
    internal static class VorgangEingangAttachedFileHelper
    {
        /// <summary>
        /// A missing date gives placeholder texts instead of numbers; the month is padded to two
        /// digits, so month 3 becomes 03.
        /// </summary>
        public static string GetFolderPath(this DateTime? date, bool isUnsaved = false, Guid? guid = null)
        {
            var year = date?.Year.ToString() ?? "[Jahr fehlt]";
            var month = date.HasValue ? date.Value.Month.ToString().PadLeft(2, '0') : "[Monat fehlt]";
            return GetFolderPath(year, month, isUnsaved, guid);
        }

        public static string GetFolderPath(string year, string month, bool isUnsaved = false, Guid? guid = null)
        {
            if (isUnsaved)
                return $@"Vorgang-Eingang/{guid}";
            return $@"Vorgang-Eingang/{year}/{month}";
        }

        /// <summary>
        /// The folder date is the invoice date, else the due date, else the booking date, which may
        /// also be null.
        /// </summary>
        public static DateTime? GetVorgangEingangFolderDate(DateTime? dateRechnung, DateTime? dateFaelligkeit, DateTime? dateBuchung)
        {
            DateTime? folderDate;
            if (dateRechnung != null)
            {
                folderDate = dateRechnung;
            }
            else if (dateFaelligkeit != null)
            {
                folderDate = dateFaelligkeit;
            }
            else
            {
                folderDate = dateBuchung;
            }
            return folderDate;
        }


        public static ZF_InfoFiles AttachedFile_GetSubfolderFiles(this string path)
        {
            return new ZF_InfoFiles(AttachedFile_GetSubfolder(path));
        }
        /// <summary>
        /// The info folder sits next to the file: "a.pdf" maps to "a.pdf.infos".
        /// </summary>
        public static string AttachedFile_GetSubfolder(this string path)
        {
            return path + ".infos";
        }

    }
}
