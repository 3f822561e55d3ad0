/*
 * Declares two private enums nested in the partial ArtikelVerwaltung class: one numbers print and
 * export actions, the other names context-menu entries.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;


namespace IxvoTia.Wo5.Artikel {
  public sealed partial class ArtikelVerwaltung : Wo5MasterDetailFiltered {
    /// <summary>
    /// Numbering starts at 1, so no member equals 0, the default of an unset field.
    /// Print_Main_ListAsPDF is 2, and Print_Main_Etiketten, the 19th member, is 19.
    /// </summary>
    private enum Local_CallType_Print {
      Print_Main_List = 1,
      Print_Main_ListAsPDF,
      Print_Main_ListAsEXCEL,

      /// <summary>
      /// Values follow declaration order, so inserting a member here shifts the number of every
      /// member after it.
      /// </summary>
      Print_Main_ArtikelAllePreise_List,
      Print_Main_ArtikelAllePreise_ListAsPDF,
      Print_Main_ArtikelAllePreise_ListAsExcel,


      Print_Main_Preis_List,
      Print_Main_Preis_ListAsPDF,
      Print_Main_Preis_ListAsEXCEL,


      Print_Main_Artikel_List,
      Print_Main_Artikel_ListAsPDF,
      Print_Main_Artikel_ListAsEXCEL,


      Print_Main_Bestand_List,
      Print_Main_Bestand_ListAsPDF,
      Print_Main_Bestand_ListAsEXCEL,

      Print_Detail_List,
      Print_Detail_ListAsPDF,
      Print_Detail_ListAsEXCEL,

      Print_Main_Etiketten,
    }
    /// <summary>
    /// No values are set, so ArtikelBatch is 0, ArtikelBatch_Preis is 1 and ArtikelBatch_Bestand is
    /// 2.
    /// </summary>
    private enum Local_ContextMenuIdentifiers {
      ArtikelBatch,
      ArtikelBatch_Preis,
      ArtikelBatch_Bestand,
    }
  }
}
