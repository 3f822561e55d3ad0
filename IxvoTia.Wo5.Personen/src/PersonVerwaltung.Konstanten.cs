/*
 * Declares helpers for the partial PersonVerwaltung form: a path-root accessor, numeric codes
 * choosing print, export and e-mail actions, and a delegate type for detail refresh calls.
 */
using System;
using System.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region Konstanten

        /// <summary>
        /// Forwards to EnsurePathRoot and returns its string unchanged.
        /// </summary>
        private string GetPathRoot() => EnsurePathRoot();

        /// <summary>
        /// Codes run from 1 to 30 with no gaps or repeats, so any int in that range cast to this
        /// enum is a defined member. Most codes come in triplets of print, PDF and Excel, such as
        /// 1, 2 and 3 for the main list.
        /// </summary>
        private enum Local_CallType_PrintSend : int
        {
            Print_Main_List = 1,
            Print_Main_ListAsPDF = 2,
            Print_Main_ListAsEXCEL = 3,
            Print_Detail_List = 4,
            Print_Detail_ListAsPDF = 5,
            Print_Detail_ListAsEXCEL = 6,
            Print_Main_Distinct = 7,
            Print_Main_DistinctAsPDF = 8,
            Print_Main_DistinctAsEXCEL = 9,
            Print_Detail_Distinct = 10,
            Print_Detail_DistinctAsPDF = 11,
            Print_Detail_DistinctAsEXCEL = 12,
            Send_Main_DistinctAsEMail = 13,
            Send_Detail_DistinctAsEMail = 14,
            Print_Main_Stammdaten = 15,
            Print_Main_StammdatenAsPDF = 16,
            Print_Main_StammdatenAsEXCEL = 17,
            Print_Main_Eti70x50_8_MitStammdaten = 18,
            Print_Main_Eti70x42_2_MitStammdaten = 19,
            Print_Main_Eti148x105_MitStammdaten = 20,
            Print_Main_Visitenkarten = 21,
            Print_Main_Stammdaten_JedesAufSeite = 22,
            Print_Main_StammdatenAsPDF_JedesAufSeite = 23,
            Print_Main_StammdatenAsEXCEL_JedesAufSeite = 24,
            Print_Main_Eti70x50_8_MitLieferdaten = 25,
            Print_Main_Eti70x42_2_MitLieferdaten = 26,
            Print_Main_Eti148x105_MitLieferdaten = 27,
            Print_Detail_ArtikelAllePreise_List = 28,
            Print_Detail_ArtikelAllePreise_ListAsPDF = 29,
            Print_Detail_ArtikelAllePreise_ListAsExcel = 30,
        }

        /// <summary>
        /// Instances of this delegate wrap a void method that takes these five arguments.
        /// </summary>
        private delegate void RefreshOnDemandDetailInvoker(String page, DataRowView drv, int mID, RefreshData rd, bool iv);
        #endregion

    }
}
