/*
 * Sets up the database search popups this correspondence mask opens, and copies a picked record's
 * subject and RTF text back into the mask. Each BeforeSearchCall handler casts the sender to a
 * SearchTrigger and sets the column list, preselect filter, behaviour and start text. It also
 * restores that search kind's memento from SearchConfig. It then hooks a one-shot AfterSearchCall
 * handler that stores the memento back into the same SearchConfig slot, so each of the five search
 * kinds keeps its own state. The two SearchResultDataAvailable handlers act only on the Ok action
 * and read only the first row of the returned data set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.UserAccessRights;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin;
using System.ComponentModel.Design;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using System.Data.Common;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Korrespondenz
{
  public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
  {
    #region Anwahl des gesamten Korrespondenz

    /// <summary>
    /// With a loaded customer (PersonID above zero), the lookup searches only the subject column
    /// with a leading wildcard. Otherwise it searches surname and subject, seeded from the
    /// customer's surname.
    /// </summary>
    private void searchTrigger_AllKorrespondenz(object sender, CancelEventArgs e)
    {
      SearchTrigger Trigger = sender as SearchTrigger;
      if (Trigger == null)
        return;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;

      if (Kunde.PersonID > 0)
      {
        Trigger.SearchColumn = "Betreff";
        // Users without administrator rights on the document scope get no edit button and no split
        // entries on the new button in the popup.
        if (!UserAccessRights.HasUserRight(StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Administrator, false))
        {
          Trigger.Owner.Settings.UseEditButton = false;
          Trigger.Owner.Settings.NewButtonSplitEntries = null;
        }
        Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Lookup;
        // For example, subject "Angebot" gives "*Angebot", and an empty subject gives "*" alone.
        Trigger._InitialSearchText = string.IsNullOrEmpty(this.Betreff.Text) ? "*" : "*" + this.Betreff.Text;
      }
      else
      {
        Trigger.Owner.Settings.Preselect = null;
        Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Lookup;
        
        Trigger.SearchColumn = "Nachname,Betreff";
        // Argument {2} sits between surname and subject, matching the comma-separated column list
        // above. Surname "Meier" with subject "Angebot" yields "Meier,*Angebot"; with an empty
        // subject only "Meier" remains.
        Trigger._InitialSearchText = string.Format("{0}{2}{1}", Kunde.Nachname, this.Betreff.Text, string.IsNullOrEmpty(this.Betreff.Text) ? string.Empty : ",*");
      }
      
      // The memento is handed in before the search and read back afterwards, so the popup resumes
      // from the state this search kind left at its last call.
      Trigger.Owner.SearchMemento = this.SearchConfig.Korrespondenz;
      // Declared as null first because the lambda must refer to itself to unsubscribe. Without the
      // removal, every opening would add another handler and the memento would be written once per
      // earlier call.
      EventHandler AfterSearchCall_Once = null;

      AfterSearchCall_Once = (Sender, Args) =>
      {
        Trigger.AfterSearchCall -= AfterSearchCall_Once;
        this.SearchConfig.Korrespondenz = Trigger.Owner.SearchMemento;
      };
      Trigger.AfterSearchCall += AfterSearchCall_Once;
    }

    #endregion
    #region Anwahl des letzten Inhaltes

    /// <summary>
    /// Always opens in Search rather than Lookup behaviour, with no filter, on surname and subject.
    /// </summary>
    private void searchTrigger_LetzterInhalt_BeforeSearchCall(object sender, CancelEventArgs e)
    {
      IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger Trigger = sender as IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger;
      if (Trigger == null)
        return;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;
      Trigger.SearchColumn = "Nachname,Betreff";
      Trigger.Owner.Settings.Preselect = null;
      Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Search;
      Trigger.Owner.SearchMemento = this.SearchConfig.LetzterInhalt;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;
      EventHandler AfterSearchCall_Once = null;

      AfterSearchCall_Once = (Sender, Args) =>
      {
        Trigger.AfterSearchCall -= AfterSearchCall_Once;
        this.SearchConfig.LetzterInhalt = Trigger.Owner.SearchMemento;
      };
      Trigger.AfterSearchCall += AfterSearchCall_Once;
    }

    #endregion
    #region Anwahl des letzten Empfängers

    /// <summary>
    /// With a loaded customer, results are limited to that customer's correspondence and no start
    /// text is given. Without one, the surname and subject text is built as in the other handlers.
    /// </summary>
    private void searchTrigger_LetzterAnEmpfaenger_BeforeSearchCall(object sender, CancelEventArgs e)
    {
      IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger Trigger = sender as IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger;
      if (Trigger == null)
        return;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;
      Trigger.SearchColumn = "Nachname,Betreff";

      if (Kunde.PersonID > 0)
      {
        // Condition tree: EQUAL compares the fully qualified column TKorrespondenz.PersonID_fremd
        // with the literal ID. For example, PersonID 42 keeps only rows whose PersonID_fremd is
        // 42.
        Trigger.Owner.Settings.Preselect = new EQUAL<int>(
          new FULLYQUALIFIEDFIELD<int>(new DBTABLE("TKorrespondenz"), new DBFIELD<int>("PersonID_fremd")),
          new LITERAL<int>(Kunde.PersonID));
        Trigger._InitialSearchText = null;
        Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Search;
      }
      else
      {
        Trigger.Owner.Settings.Preselect = null;
        Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Search;
        Trigger._InitialSearchText = string.Format("{0}{2}{1}", Kunde.Nachname,
          this.Betreff.Text, string.IsNullOrEmpty(this.Betreff.Text) ? string.Empty : ",*");
      }
      Trigger.Owner.SearchMemento = this.SearchConfig.LetzterAnEmpfaenger;
      EventHandler AfterSearchCall_Once = null;

      AfterSearchCall_Once = (Sender, Args) =>
      {
        Trigger.AfterSearchCall -= AfterSearchCall_Once;
        this.SearchConfig.LetzterAnEmpfaenger = Trigger.Owner.SearchMemento;
      };
      Trigger.AfterSearchCall += AfterSearchCall_Once;
    }

    #endregion
    #region Anwahl des An-Empfängers

    /// <summary>
    /// Uses the same customer filter as the last-recipient search, but in Lookup behaviour on the
    /// subject only, seeded with a leading wildcard.
    /// </summary>
    private void searchTrigger_AnEmpfaenger_BeforeSearchCall(object sender, CancelEventArgs e)
    {
      IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger Trigger = sender as IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger;
      if (Trigger == null)
        return;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;

      if (Kunde.PersonID > 0)
      {
        Trigger.Owner.Settings.Preselect = new EQUAL<int>(
          new FULLYQUALIFIEDFIELD<int>(new DBTABLE("TKorrespondenz"), new DBFIELD<int>("PersonID_fremd")),
          new LITERAL<int>(Kunde.PersonID));
        Trigger.SearchColumn = "Betreff";
        Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Lookup;
        Trigger._InitialSearchText = string.IsNullOrEmpty(this.Betreff.Text) ? "*" : "*" + this.Betreff.Text;
      }
      else
      {
        // Clearing the preselect removes a customer filter that an earlier call with a loaded
        // customer may have left on these settings.
        Trigger.Owner.Settings.Preselect = null;
        Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Lookup;
        Trigger.SearchColumn = "Nachname,Betreff";
        Trigger._InitialSearchText = string.Format("{0}{2}{1}", Kunde.Nachname,
          this.Betreff.Text, string.IsNullOrEmpty(this.Betreff.Text) ? string.Empty : ",*");
      }
      Trigger.Owner.SearchMemento = this.SearchConfig.AnEmpfaenger;
      EventHandler AfterSearchCall_Once = null;

      AfterSearchCall_Once = (Sender, Args) =>
      {
        Trigger.AfterSearchCall -= AfterSearchCall_Once;
        this.SearchConfig.AnEmpfaenger = Trigger.Owner.SearchMemento;
      };
      Trigger.AfterSearchCall += AfterSearchCall_Once;
    }

    #endregion
    #region Anwahl Standardbrief

    /// <summary>
    /// Templates are looked up by subject and keywords, are never filtered by customer, and start
    /// with no search text.
    /// </summary>
    private void searchTrigger_Standardbrief_BeforeSearchCall(object sender, CancelEventArgs e)
    {
      IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger Trigger = sender as IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger;
      if (Trigger == null)
        return;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;
      Trigger.SearchColumn = "Betreff,Schlüsselworte";
      Trigger.Owner.Settings.Preselect = null;
      Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Lookup;
      Trigger._InitialSearchText = null;
      Trigger.Owner.SearchMemento = this.SearchConfig.StandardBrief;
      Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;
      EventHandler AfterSearchCall_Once = null;

      AfterSearchCall_Once = (Sender, Args) =>
      {
        Trigger.AfterSearchCall -= AfterSearchCall_Once;
        this.SearchConfig.StandardBrief = Trigger.Owner.SearchMemento;
      };
      Trigger.AfterSearchCall += AfterSearchCall_Once;
    }

    #endregion

    #region Daten abfüllen (letzter Inhalt)

    /// <summary>
    /// Runs only for the Ok action. A missing data set, an empty first table or a missing first row
    /// ends the handler without touching the mask.
    /// </summary>
    private void searchTrigger_Korrespondenz_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
    {
      switch (e.Action)
      {
        case IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.Ok:
          FastSerializableDataSet FDSet = e.GetFullDataSet();
          if (FDSet == null)
            break;
          System.Data.DataTable Table = FDSet.Tables[0];
          if (Table == null || Table.Rows.Count == 0)
            break;
          System.Data.DataRow Row = Table.Rows[0];
          if (Row == null)
            break;
          // Refreshes the insert options read below before any column is applied.
          DetermineEinfuegOptionen();
          foreach (System.Data.DataColumn c in Table.Columns)
          {
            // Column names are parsed first, so only the extended name decides whether a column is
            // the subject or the text. All other columns are ignored.
            switch (new DataColumnParseResult(c.ColumnName).ExtDataColumnName)
            {
              case "Betreff":
                // The subject is only ever replaced; any other option leaves the typed subject as
                // it is.
                if (EinfuegeOption_Betreff == EinfuegeOption.Ersetzen)
                  Betreff.Text = Row[c] as string;
                break;
              case "Text":
                // Two scratch controls do the merge: TmpRTF2 converts the stored text and TmpRTF1
                // assembles the result. Only the final RTF is written to Editor, in a single
                // assignment.
                OKRichTextBox TmpRTF1 = new OKRichTextBox();
                OKRichTextBox TmpRTF2 = new OKRichTextBox();
                TmpRTF2.RtfExt = Row[c] as string;
                switch (EinfuegeOption_Text)
                {
                  // Round-trips the current editor content, so the text stays as it was.
                  case EinfuegeOption.NichtEinfügen:
                    TmpRTF1.Rtf = Editor.Rtf;
                    break;
                  // Stored text, a line break, then the existing content; AmEndeEinfuegen builds
                  // the same pieces in reverse order.
                  case EinfuegeOption.AmAnfangEinfuegen:
                    TmpRTF1.Rtf = TmpRTF2.Rtf;
                    TmpRTF1.AppendText(Environment.NewLine);
                    TmpRTF1.AppendRtf(Editor.Rtf);
                    break;
                  case EinfuegeOption.Ersetzen:
                    TmpRTF1.RtfExt = Row[c] as string;
                    break;
                  case EinfuegeOption.AmEndeEinfuegen:
                    TmpRTF1.Rtf = Editor.Rtf;
                    TmpRTF1.AppendText(Environment.NewLine);
                    TmpRTF1.AppendRtf(TmpRTF2.Rtf);
                    break;
                }
                // An option outside the four cases leaves TmpRTF1 empty, so the editor would be
                // cleared.
                Editor.Rtf = TmpRTF1.Rtf;
                // The scratch controls are never added to a form and are disposed right after the
                // merge.
                TmpRTF1.Dispose();
                TmpRTF2.Dispose();
                // Wie beim Standardbrief: Monos RTF-Feld meldet einen gesetzten Rtf-Text nicht als Änderung, der Text geht
                // ausdrücklich in seine Bindung (sonst speicherte die Maske nur den Betreff).
                foreach (System.Windows.Forms.Binding EditorBinding in Editor.DataBindings)
                  EditorBinding.WriteValue();
                break;
            }
          }
          break;
      }
    }

    #endregion
    #region Daten abfüllen (Standardbrief)

    /// <summary>
    /// Processes a picked standard letter with the same steps as the correspondence result handler
    /// above: subject replacement by option, then the text merge into Editor.
    /// </summary>
    private void searchTrigger_Standardbrief_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
    {
      switch (e.Action)
      {
        case IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.Ok:
          FastSerializableDataSet FDSet = e.GetFullDataSet();
          if (FDSet == null)
            break;
          // Only the first table and its first row are read; further rows in the result are
          // ignored.
          System.Data.DataTable Table = FDSet.Tables[0];
          if (Table == null || Table.Rows.Count == 0)
            break;
          System.Data.DataRow Row = Table.Rows[0];
          if (Row == null)
            break;
          DetermineEinfuegOptionen();
          foreach (System.Data.DataColumn c in Table.Columns)
          {
            switch (new DataColumnParseResult(c.ColumnName).ExtDataColumnName)
            {
              case "Betreff":
                if (EinfuegeOption_Betreff == EinfuegeOption.Ersetzen)
                  Betreff.Text = Row[c] as string;
                break;
              case "Text":
                OKRichTextBox TmpRTF1 = new OKRichTextBox();
                OKRichTextBox TmpRTF2 = new OKRichTextBox();
                TmpRTF2.RtfExt = Row[c] as string;
                switch (EinfuegeOption_Text)
                {
                  case EinfuegeOption.NichtEinfügen:
                    TmpRTF1.Rtf = Editor.Rtf;
                    break;
                  case EinfuegeOption.AmAnfangEinfuegen:
                    TmpRTF1.Rtf = TmpRTF2.Rtf;
                    TmpRTF1.AppendText(Environment.NewLine);
                    TmpRTF1.AppendRtf(Editor.Rtf);
                    break;
                  case EinfuegeOption.Ersetzen:
                    // Ersetzen loads the stored text directly rather than copying the RTF already
                    // converted into TmpRTF2.
                    TmpRTF1.RtfExt = Row[c] as string;
                    break;
                  case EinfuegeOption.AmEndeEinfuegen:
                    TmpRTF1.Rtf = Editor.Rtf;
                    TmpRTF1.AppendText(Environment.NewLine);
                    TmpRTF1.AppendRtf(TmpRTF2.Rtf);
                    break;
                }
                Editor.Rtf = TmpRTF1.Rtf;
                TmpRTF1.Dispose();
                TmpRTF2.Dispose();
                // Monos RTF-Feld meldet einen gesetzten Rtf-Text nicht als Änderung: der Text geht ausdrücklich in seine
                // Bindung (sonst stellt die nächste Aktualisierung der Bindungen den alten Text wieder her).
                foreach (System.Windows.Forms.Binding EditorBinding in Editor.DataBindings)
                  EditorBinding.WriteValue();
                break;
            }
          }
          break;
      }
    }

    #endregion
  }
}
