/*
 * Holds the detail-page loaders and navigator event handlers of the order management view. Two
 * loaders build a SQL condition from the selected master ID, fetch a dataset through a session
 * object and bind the named table to a detail grid. The ABO settings loader writes three RTF boxes
 * from the master row and a job schedule table. It reuses the shared builder sB and the shared
 * members s, dt and Rows, and sets IsRefreshing while it runs. The navigator handlers reset the
 * title, set the sort header text of the master grids, load on-demand detail data and adjust the
 * available commands whenever a master or detail page changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Vorgang
{

    [MenuListedPluginExtAttribute("KIT", "VorgangVerwaltung", "Allgemein+Alle Vorgänge",
                              "Aufträge", "Alle Vorgänge", "Verwalten Sie Ihre Aufträge.",
                              "#E20E41", MenuCategorys.Vorgang, "Aufträge (verwalten)",
                              "KIT0.0000", StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Read, "", false)]
    [MenuListedPluginExtAttribute("KIT", "VorgangVerwaltung", "Allgemein+PageDetailMahnungsablauf",
                             "Aufträge", "Mahnungsverlauf einer Rechnung", "Schlagen Sie Mahnungen bzw. Zahlungs-Erinnerungen zu einer bestimmten Rechnung nach.",
                              "#E20E41", MenuCategorys.Vorgang, "Mahnungsverlauf einer Rechnung (ansehen)",
                              "KIT2.0001", StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Execute, "", false)]
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        /// <summary>
        /// Fills the amount-based deductions and surcharges grid with detail rows of the given ID
        /// whose detail type choice is 9 or 10.
        /// </summary>
        private void RefreshAbZuBetragsmaessigVorRBEinerRechnungDataAndAttach(DataRowView drv, int ID)
        {
            // The ID is wrapped as an int literal so the condition objects can compare the column
            // against it.
            LITERAL<int> Id = new LITERAL<int>(ID);
            // ALL requires every entry of the array to hold: the ID match, plus the OR of the two
            // type values. For example, a row with a matching ID and type 10 passes, while a row
            // with a matching ID and type 8 is filtered out.
            SqlConditionObject<bool> Con = new ALL
            (
                new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[]
                {
                    new EQUAL<int>(VorgangIDDetail1, Id),
                    new OR(
                        new EQUAL<int>(VorgangDetailTyp_FixedChoiceID, new LITERAL<int>(9)),
                        new EQUAL<int>(VorgangDetailTyp_FixedChoiceID, new LITERAL<int>(10))
                        )
                })
            );
            // The condition goes to this detail's own session, and the resulting dataset is handed
            // to the grid together with the name of the table to show.
            FastSerializableDataSet FSDS = SessionAbZuBetragsmaessigVorRBEinerRechnung.GetDataSet(Con);
            AttachDataToDetailGrid(FSDS, TableName_VorgangDetail, DGVDetailAbzuegeZuschlaegeBetragsmaessig);
        }
        /// <summary>
        /// Same pattern as the deductions loader, but with a single equality on VorgangIDDetail2
        /// and bound to the vehicle grid.
        /// </summary>
        private void RefreshAutosDataAndAttach(DataRowView drv, int ID)
        {
            LITERAL<int> Id = new LITERAL<int>(ID);
            SqlConditionObject<bool> Con = new EQUAL<int>(VorgangIDDetail2, Id);
            FastSerializableDataSet FSDS = SessionAutosEinerRechnung.GetDataSet(Con);
            AttachDataToDetailGrid(FSDS, TableName_TVorgangFahrzeug, DGVDetailAutos);
        }

        /// <summary>
        /// Renders three RTF boxes in order: general data, dates and scheduled months. Each block
        /// clears sB, and when ID is -1 it writes nothing, so that box is set to an empty string.
        /// Layout stays suspended while all three are assigned.
        /// </summary>
        private void RefreshDetailABOEinstellungenAndAttach(DataRowView drv, int ID)
        {
            // The previous flag is saved and restored in the outer finally, so a nested call
            // restores the caller's state instead of clearing it. The restore also runs if
            // anything below throws.
            WasRefreshing = IsRefreshing;
            IsRefreshing = true;
            string l;
            try
            {
                LPDetailABOEinstellungen.SuspendLayout();
                try
                {
                    // sB is shared and reused for all three boxes, so each block must empty it
                    // first, or text from the previous box would leak into the next one.
                    sB.Length = 0;
                    if (ID != -1)
                    {
                        IDH.StartDoc(sB, _Size.pt12, RtfDetailABOEinstellungenAllgemein.Font.Name.ToString());
                        // The label is written before the job arguments are checked, so it appears
                        // even when no dictionary is found.
                        IDH.AddSingleText(sB, "Ref-Nummer: ", System.Drawing.FontStyle.Regular, _Color.Red);
                        // The job arguments column holds serialized bytes. The ref number is read
                        // only when the container is non-null, not empty and its first element is
                        // a string dictionary.
                        ParamContainer PC = ParamContainer.FromSerializedBytes(IDH.Get<byte[]>(Col_DoJobArgs.ColumnName, drv.Row));
                        if (PC != null && ((object[])PC).Length != 0 && ((object[])PC)[0] is Dictionary<string, string> Dic)
                        {
                            // A missing ABORefNr key writes an empty paragraph instead, which ends
                            // the line that the label started.
                            if (Dic.TryGetValue("ABORefNr", out string ABORefNr))
                            {
                                IDH.Tab(sB, 1);
                                IDH.AddParagraph(sB, ABORefNr, System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                            }
                            else
                            {
                                IDH.AddParagraph(sB, "", System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                            }
                        }
                        // s is indexed by element here. The entry is skipped when there is no
                        // value or when the first value is an empty string.
                        s = IDH.GetVal(Col_TVorgang_MatchCode.ColumnName, drv.Row);
                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "Match-Code: ", System.Drawing.FontStyle.Regular, _Color.Red);
                            IDH.Tab(sB, 1);
                            IDH.AddParagraph(sB, s, EmptyRendering.Normal);
                        }
                        // The description gets a blank line and a header on its own line, so its
                        // text starts below the header and not beside it.
                        s = IDH.GetVal(Col_TVorgang_Description.ColumnName, drv.Row);
                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                            IDH.AddParagraph(sB, "Beschreibung: ", System.Drawing.FontStyle.Regular, _Color.Red, EmptyRendering.Normal);
                            IDH.AddParagraph(sB, s, EmptyRendering.Normal);
                        }
                        IDH.EndDoc(sB);
                    }
                    RtfDetailABOEinstellungenAllgemein.Rtf = sB.ToString();
                    // The format gives a two-digit day and month and a four-digit year. In .NET
                    // custom formats the slash is replaced by the current culture's date
                    // separator.
                    l = "dd/MM/yyyy";
                    sB.Length = 0;
                    if (ID != -1)
                    {
                        // The box's own font name is passed to StartDoc, so the RTF text matches
                        // the control's font.
                        IDH.StartDoc(sB, _Size.pt12, RtfDetailABOEinstellungenDatum.Font.Name.ToString());
                        // DateTime.MinValue stands for an unset date. An unset activation date is
                        // shown as a bold "nicht aktiv" and no date is printed.
                        if (IDH.GetDate(Col_TVorgang_aktiviert.ColumnName, drv.Row) == DateTime.MinValue)
                        {
                            IDH.AddSingleText(sB, "nicht aktiv", System.Drawing.FontStyle.Bold, _Color.Red);
                            IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        }
                        else
                        {
                            string AktiviertAm = IDH.GetDate(Col_TVorgang_aktiviert.ColumnName, drv.Row).ToString(l);
                            IDH.AddSingleText(sB, "aktiviert", System.Drawing.FontStyle.Regular, _Color.Red);
                            IDH.AddSingleText(sB, "am:", System.Drawing.FontStyle.Regular, _Color.Red);
                            IDH.Tab(sB, 1);
                            IDH.AddParagraph(sB, AktiviertAm, System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                        }
                        IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        IDH.AddSingleText(sB, "geplant", System.Drawing.FontStyle.Regular, _Color.Red);
                        IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        IDH.AddSingleText(sB, "von:", System.Drawing.FontStyle.Regular, _Color.Red);
                        IDH.Tab(sB, 2);
                        IDH.AddParagraph(sB, IDH.GetDate(Col_TVorgang_von.ColumnName, drv.Row).ToString(l), System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                        IDH.AddSingleText(sB, "bis:", System.Drawing.FontStyle.Regular, _Color.Red);
                        IDH.Tab(sB, 2);
                        // An unset end date is shown as "unbefristet" instead of a formatted date.
                        if (IDH.GetDate(Col_TVorgang_bis.ColumnName, drv.Row) == DateTime.MinValue)
                        {
                            IDH.AddSingleText(sB, "unbefristet", System.Drawing.FontStyle.Regular, _Color.Black);
                            IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        }
                        else
                        {
                            IDH.AddParagraph(sB, IDH.GetDate(Col_TVorgang_bis.ColumnName, drv.Row).ToString(l), System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                        }
                        IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        IDH.AddSingleText(sB, "ausgeführt", System.Drawing.FontStyle.Regular, _Color.Red);
                        IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        IDH.AddSingleText(sB, "erstmals:", System.Drawing.FontStyle.Regular, _Color.Red);
                        IDH.Tab(sB, 1);
                        // The first and last run dates are treated alike: MinValue prints "keine",
                        // otherwise the formatted date.
                        if (IDH.GetDate(Col_TVorgang_erste.ColumnName, drv.Row) == DateTime.MinValue)
                        {
                            IDH.AddSingleText(sB, "keine", System.Drawing.FontStyle.Regular, _Color.Black);
                            IDH.AddParagraph(sB, "", EmptyRendering.Normal);
                        }
                        else
                        {
                            IDH.AddParagraph(sB, IDH.GetDate(Col_TVorgang_erste.ColumnName, drv.Row).ToString(l), System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                        }
                        IDH.AddSingleText(sB, "zuletzt:", System.Drawing.FontStyle.Regular, _Color.Red);
                        // The tab counts differ per label, so changing a label's text may need a
                        // different count to keep the values lined up.
                        IDH.Tab(sB, 2);
                        if (IDH.GetDate(Col_TVorgang_letzte.ColumnName, drv.Row) == DateTime.MinValue)
                        {
                            IDH.AddSingleText(sB, "keine", System.Drawing.FontStyle.Regular, _Color.Black);
                        }
                        else
                        {
                            IDH.AddSingleText(sB, IDH.GetDate(Col_TVorgang_letzte.ColumnName, drv.Row).ToString(l), System.Drawing.FontStyle.Regular, _Color.Black);
                        }
                        // The "zuletzt" line is written as single text with no closing paragraph,
                        // because it is the last line before EndDoc.
                        IDH.EndDoc(sB);
                    }
                    RtfDetailABOEinstellungenDatum.Rtf = sB.ToString();
                    sB.Length = 0;
                    if (ID != -1)
                    {
                        // JobDescriptionID links this master row to its rows in the job schedule
                        // table.
                        int JobDescriptionID = IDH.GetInt(Col_TVorgang_JobDescriptionID.ColumnName, drv.Row);
                        IDH.StartDoc(sB, _Size.pt12, RtfDetailABOEinstellungenMonate.Font.Name.ToString());
                        dt = new DataTable("Monate");
                        dt = (GetDataSet(DataSetKey_AboVorgaenge)).Tables[TableName_TJobSchedule];
                        // Selects the schedule rows of this job, sorted by month. Because the ID
                        // is an int, concatenating it yields a plain numeric literal in the filter
                        // expression. Rows is a shared member.
                        Rows = dt.Select(Col_TJobSchedule_JobDescriptionID + " = " + JobDescriptionID.ToString(), Col_Month.ColumnName);
                        // With no schedule rows, the month box holds only the document frame, and
                        // no month names appear at all.
                        if (Rows.Length != 0)
                        {
                            // One flag per month. Duplicate schedule rows for the same month just
                            // set the same flag again.
                            bool Januar = false;
                            bool Februar = false;
                            bool Maerz = false;
                            bool April = false;
                            bool Mai = false;
                            bool Juni = false;
                            bool Juli = false;
                            bool August = false;
                            bool September = false;
                            bool Oktober = false;
                            bool November = false;
                            bool Dezember = false;
                            foreach (DataRow dR in Rows)
                            {
                                // The month is stored as a byte. Any value outside 1 to 12 sets no
                                // flag, and the split at 4 and 8 only narrows the comparisons.
                                int Monat = IDH.Get<byte>(Col_Month.ColumnName, dR);
                                if (Monat <= 4)
                                {
                                    if (Monat == 1)
                                    {
                                        Januar = true;
                                    }
                                    else if (Monat == 2)
                                    {
                                        Februar = true;
                                    }
                                    else if (Monat == 3)
                                    {
                                        Maerz = true;
                                    }
                                    else if (Monat == 4)
                                    {
                                        April = true;
                                    }
                                }
                                else if (Monat <= 8)
                                {
                                    if (Monat == 5)
                                    {
                                        Mai = true;
                                    }
                                    else if (Monat == 6)
                                    {
                                        Juni = true;
                                    }
                                    else if (Monat == 7)
                                    {
                                        Juli = true;
                                    }
                                    else if (Monat == 8)
                                    {
                                        August = true;
                                    }
                                }
                                else if (Monat == 9)
                                {
                                    September = true;
                                }
                                else if (Monat == 10)
                                {
                                    Oktober = true;
                                }
                                else if (Monat == 11)
                                {
                                    November = true;
                                }
                                else if (Monat == 12)
                                {
                                    Dezember = true;
                                }
                            }
                            // The months are laid out as three lines of four: January, April,
                            // July, October, then February, May, August, November, then March,
                            // June, September, December. Each column is therefore one quarter.
                            // Scheduled months are shown in regular black, all others struck
                            // through in gray.
                            if (Januar)
                            {
                                IDH.AddSingleText(sB, "Januar", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "Januar", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (April)
                            {
                                IDH.AddSingleText(sB, "April", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "April", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (Juli)
                            {
                                IDH.AddSingleText(sB, "Juli", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "Juli", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (Oktober)
                            {
                                IDH.AddParagraph(sB, "Oktober", System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                            }
                            else
                            {
                                IDH.AddParagraph(sB, "Oktober", System.Drawing.FontStyle.Strikeout, _Color.Gray, EmptyRendering.Normal);
                            }
                            // The month before already ended its line with a paragraph, so this
                            // textless paragraph adds spacing before the next row.
                            IDH.AddParagraph(sB, EmptyRendering.Normal);
                            if (Februar)
                            {
                                IDH.AddSingleText(sB, "Februar", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "Februar", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            // Only one tab follows the longer names, February and September, while
                            // the shorter ones get two. This keeps the later columns aligned.
                            IDH.Tab(sB, 1);
                            if (Mai)
                            {
                                IDH.AddSingleText(sB, "Mai", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "Mai", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (August)
                            {
                                IDH.AddSingleText(sB, "August", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "August", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (November)
                            {
                                IDH.AddParagraph(sB, "November", System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                            }
                            else
                            {
                                IDH.AddParagraph(sB, "November", System.Drawing.FontStyle.Strikeout, _Color.Gray, EmptyRendering.Normal);
                            }
                            IDH.AddParagraph(sB, EmptyRendering.Normal);
                            if (Maerz)
                            {
                                IDH.AddSingleText(sB, "März", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "März", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (Juni)
                            {
                                IDH.AddSingleText(sB, "Juni", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "Juni", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 2);
                            if (September)
                            {
                                IDH.AddSingleText(sB, "September", System.Drawing.FontStyle.Regular, _Color.Black);
                            }
                            else
                            {
                                IDH.AddSingleText(sB, "September", System.Drawing.FontStyle.Strikeout, _Color.Gray);
                            }
                            IDH.Tab(sB, 1);
                            if (Dezember)
                            {
                                IDH.AddParagraph(sB, "Dezember", System.Drawing.FontStyle.Regular, _Color.Black, EmptyRendering.Normal);
                            }
                            else
                            {
                                IDH.AddParagraph(sB, "Dezember", System.Drawing.FontStyle.Strikeout, _Color.Gray, EmptyRendering.Normal);
                            }
                        }
                        IDH.EndDoc(sB);
                    }
                    RtfDetailABOEinstellungenMonate.Rtf = sB.ToString();
                }
                finally
                {
                    // Layout is resumed in a finally block, so the panel is not left suspended if
                    // deserialization, lookup or formatting throws.
                    LPDetailABOEinstellungen.ResumeLayout();
                }
            }
            finally
            {
                IsRefreshing = WasRefreshing;
            }
        }
        /// <summary>
        /// Applying a preselection rebuilds the filtered dataset manager, so the master data is
        /// loaded again with the new preselection.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            InitFilteredDataSetManager();
        }
        /// <summary>
        /// Leaving any content page other than "Alle Vorgänge" resets the title.
        /// </summary>
        private void OkNavigatorContent_Deselecting(object sender, KryptonPageCancelEventArgs e)
        {
            if (e.Item.Name != PageName_AlleVorgaenge)
            {
                ResetTitle();
            }
        }
        /// <summary>
        /// The name of the page being selected becomes the header text of the first sort info
        /// provider of all three master grids. The cast expects element 0 to be a
        /// ContextMenuProviderSetup and throws InvalidCastException otherwise. The commands are
        /// then set for the new page.
        /// </summary>
        private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            ((KitContextMenuProviderBase.ContextMenuProviderSetup)DGVMainVorgaenge.SortInfoProviders[0]).HeaderText = e.Item.Name;
            ((KitContextMenuProviderBase.ContextMenuProviderSetup)DGVMainABOVorgaenge.SortInfoProviders[0]).HeaderText = e.Item.Name;
            ((KitContextMenuProviderBase.ContextMenuProviderSetup)DGVMainHistory.SortInfoProviders[0]).HeaderText = e.Item.Name;

            SetCmdsInAddictionToTabPageContext(e.Item.Name);
        }
        /// <summary>
        /// Selecting any detail page other than the dunning history resets the title before its
        /// data is loaded.
        /// </summary>
        private void OkNavigatorDetail_Selected(object sender, KryptonPageEventArgs e)
        {
            if (e.Item.Name != PageDetailMahnungsablauf.Name)
                ResetTitle();
            // Detail data is loaded on demand, and only if it is not loaded yet, so switching back
            // to a detail page does not query the database again. Not while the master page is being switched
            // (selection suspended): hiding the old detail pages selects the next one, which belongs to the page
            // being left; its key (VorgangID) is not in the master grid of "Historie".
            if (!OkNavigatorDetail.IsSelectSuspended)
                UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, e.Item.Name);
            // Commands are updated even while selection is suspended, so the command state follows
            // every detail page change.
            SetCmdsInAddictionToTabPageContext(e.Item.Name);
        }

        /// <summary>
        /// A null selected page changes nothing. Otherwise the commands are set from the page name,
        /// as Selecting also does before the change.
        /// </summary>
        private void OkNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
        {
            if (OkNavigatorContent.SelectedPage != null)
            {
                SetCmdsInAddictionToTabPageContext(OkNavigatorContent.SelectedPage.Name);
            }
        }
    }
}
