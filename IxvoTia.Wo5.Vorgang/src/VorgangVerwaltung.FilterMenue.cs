/*
 * Builds the filter context menu of the Vorgang form according to the selected navigator page,
 * supplies the activation icon for one column of the ABO grid, and releases owned resources on
 * disposal. The filter handler walks every filter key the FilteredDataSetManager offers and adds
 * display-name/key pairs to SortedNamedFilters, dropping or relabelling the "without invoice" and
 * "without delivery note" filters depending on the page. The cell handler turns a row's activation
 * date into a stop or good icon. Dispose detaches context infos, then disposes components and PCS
 * before the base class.
 */
namespace IxvoTia.Wo5.Vorgang
{
   using IxvoTia.OfficeKit.Krypton.Toolkit;
   using IxvoTia.OfficeKit.Krypton.Navigator;
   using IxvoTia.Wo5.GUIBase.Helpers;
   using IxvoTia.Wo5.GUITools;
   using System;
   using System.Windows.Forms;

   /// <summary>
   /// Verwaltung der Vorgänge
   /// </summary>
   public sealed partial class VorgangVerwaltung : IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered
   {
      #region Datagridview ABO Vorgaenge building

      /// <summary>
      /// Decides per filter key whether it appears in the menu and under which label; keys not
      /// added here do not show up in SortedNamedFilters.
      /// </summary>
      private void filteredDataSetManager_PrepareFilterContextMenu(
                        object sender, FilteredDataSetManager.PrepareFilterContextMenuEventArgs e)
      {
         foreach (string filterKey in e.Names)
         {
            // The page is checked again for each key; a continue inside this switch jumps to the
            // next key of the foreach and skips any Add.
            switch (OkNavigatorContent.SelectedPage.Name)
            {
               // On the ABO invoice page no key is added at all, so the list stays empty.
               case PageName_Rechnung_ABO:
                  continue;
               case PageName_AlleVorgaenge:
               case PageName_Gutschrift:
               case PageName_Bestellung:
                  // On these pages both "ohne" filters are hidden and every other key keeps its
                  // default display name.
                  if (filterKey == FilterName_Ohne_Rechnung ||
                      filterKey == FilterName_Ohne_Lieferschein)
                  {
                     continue;
                  }
                  else
                  {
                     e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                  }
                  break;
               // The Angebot, Kostenschaetzung and Auftragsbestaetigung pages keep both "ohne"
               // filters but give them page-specific texts.
               case PageName_Angebot:
                  switch (filterKey)
                  {
                     case FilterName_Ohne_Rechnung:
                        e.SortedNamedFilters.Add("Angebote für die noch keine Rechnung geschrieben wurde.", filterKey);
                        break;
                     case FilterName_Ohne_Lieferschein:
                        e.SortedNamedFilters.Add("Angebote für die noch kein Lieferschein geschrieben wurde.", filterKey);
                        break;
                     default:
                        e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                        break;
                  }
                  break;
               case PageName_Kostenschaetzung:
                  switch (filterKey)
                  {
                     case FilterName_Ohne_Rechnung:
                        e.SortedNamedFilters.Add("Kostenschätzungen für die noch keine Rechnung geschrieben wurde.", filterKey);
                        break;
                     case FilterName_Ohne_Lieferschein:
                        e.SortedNamedFilters.Add("Kostenschätzungen für die noch kein Lieferschein geschrieben wurde.", filterKey);
                        break;
                     default:
                        e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                        break;
                  }
                  break;
               case PageName_Auftragsbestaetigung:
                  switch (filterKey)
                  {
                     case FilterName_Ohne_Rechnung:
                        e.SortedNamedFilters.Add("Auftragsbestätigungen für die noch keine Rechnung geschrieben wurde.", filterKey);
                        break;
                     case FilterName_Ohne_Lieferschein:
                        e.SortedNamedFilters.Add("Auftragsbestätigungen für die noch kein Lieferschein geschrieben wurde.", filterKey);
                        break;
                     default:
                        e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                        break;
                  }
                  break;
               // An invoice page hides the "without invoice" filter and relabels the delivery note
               // one; e.g. keys Ohne_Rechnung, Ohne_Lieferschein and X yield two entries.
               case PageName_Rechnung:
                  if (filterKey == FilterName_Ohne_Rechnung)
                  {
                     continue;
                  }
                  else if (filterKey == FilterName_Ohne_Lieferschein)
                  {
                     e.SortedNamedFilters.Add("Rechnungen für die noch kein Lieferschein geschrieben wurde.", filterKey);
                  }
                  else
                  {
                     e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                  }
                  break;
               // Mirror of the invoice page: the delivery note page hides its own "without
               // delivery note" filter.
               case PageName_Lieferschein:
                  if (filterKey == FilterName_Ohne_Rechnung)
                  {
                     e.SortedNamedFilters.Add("Lieferscheine für die noch keine Rechnung geschrieben wurde.", filterKey);
                  }
                  else if (filterKey == FilterName_Ohne_Lieferschein)
                  {
                     continue;
                  }
                  else
                  {
                     e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                  }
                  break;
               // Any other page lists all keys with their default display names.
               default:
                  e.SortedNamedFilters.Add(e.GetDisplayName(filterKey), filterKey);
                  break;
            }
         }
         // Set even when nothing was added, such as on the ABO invoice page.
         e.Handled = true;
      }

      private void DGVABOVorgaenge_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
      {
         // Index -1 denotes a header cell, which has no data row.
         if (e.ColumnIndex == -1 || e.RowIndex == -1)
            return;

         if (DGVMainABOVorgaenge.Columns[e.ColumnIndex] == AktivierungPic)
         {
            // The grid row index is resolved to its DataRow through the grid's BindingSource; a
            // missing row leaves the cell value unset.
            var dr = DataTableInBindingSourceTools.GetDataRow((BindingSource)DGVMainABOVorgaenge.DataSource, e.RowIndex);
            if (dr == null)
               return;

            // An activation date equal to DateTime.MinValue counts as not activated and shows the
            // stop icon.
            if (IDH.GetDate(Col_TVorgang_aktiviert.ColumnName, dr) == DateTime.MinValue)
               e.Value = Properties.Resources.Stop_16;
            else e.Value = Properties.Resources.Good_16;
         }
      }

      #endregion Datagridview ABO Vorgaenge building

      /// <summary> 
      /// Verwendete Ressourcen bereinigen.
      /// </summary>
      /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Context infos are detached before the components they may refer to are disposed.
            DetachContextInfos();

            if (components != null)
            {
               components.Dispose();
            }
            if (PCS != null)
            {
               PCS.Dispose();
               // Clearing the field keeps a second Dispose call from disposing PCS again.
               PCS = null;
            }
         }
         // The base class is disposed in both cases, including when disposing is false.
         base.Dispose(disposing);
      }
   }
}
