/*
 * Handles the attachments of the correspondence window. A context menu deletes, saves or opens an
 * attachment row. The row's bytes come from its Content column, or, when that holds no byte array,
 * from a file under the shared folder's "Email" subfolder named by StorageLocation. Opened
 * attachments are written to a Temp folder under the application data path, and their processes
 * are kept in OpenAttachementProcesses so that CleanOpenAttachmentProcesses can kill them and
 * delete the files. New stored files get timestamped, length-limited, index-suffixed names. The
 * rest builds the name-to-bytes dictionary, writes a daily print list entry, clears the external
 * person and sets the plugin title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using DbTItem = IxvoTia.OfficeKit.DataBase.DataTableTyping.TTagesDrucklisteTyp_FixedChoiceID;
using IxvoTia.OfficeKit.Helpers;
using System.IO;
using System.Threading;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.DataBase;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Remoting.Helpers;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using static IxvoTia.OfficeKit.Helpers.OfficeKitHelpers;

namespace IxvoTia.Wo5.Korrespondenz
{
  /// <summary>
  /// Das Fenster, in dem Briefe, Emails und Faxe bearbeitet werden
  /// Ist ein Wo5MaskOnlyInputWindow mit Sonderfunktionen
  /// </summary>
  public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
  {
    #region Anhänge

    // click-handler für das Kontextmenü von der Liste der Email Anhänge
    private void AttachmentMenuClick(object sender, EventArgs args)
    {
      // The menu item's Tag holds the attachment's list control, and that control's Tag holds its
      // DataRow; without a row the click does nothing.
      KryptonContextMenuItem menuItem = (KryptonContextMenuItem)sender;
      Control control = menuItem.Tag as Control;
      DataRow row = control.Tag as DataRow;

      if (row == null) return;

      // The action is picked by comparing the clicked item's text with the texts of the delete,
      // save-as and open items, so those three texts must differ.
      if (string.Equals(menuItem.Text, AttachmentItemDelete.Text))
      {
        // Only rows in the Added state have their stored file removed; for any other row the file
        // is left in place and only the row is deleted.
        if (row.RowState == DataRowState.Added)
        {
          // falls der Anhang schon im dateiensystem gespeichert wurde
          // dann diese Datei auch löschen
          DataColumn colStorageLocation = DataColumnParser.FindColumn("StorageLocation", row.Table);
          String relPath = row[colStorageLocation].ToString();
          if (!string.IsNullOrEmpty(relPath))
          {
            string path = GetAttachmentDataPath(relPath);
            // Existence is checked under OFUser, but the delete runs under OFAdmin.
            if (ImpersonatedIO.File<OFUser>.Exists(path))
            {
              try
              {
                ImpersonatedIO.File<OFAdmin>.Delete(path);
              }
              catch (Exception e)
              {
                // If the file cannot be deleted, the user decides: No keeps the row unchanged, Yes
                // falls through and removes the row while the file stays.
                DialogResult result = MessageBox.Show(this,
                  $"Der Anhang wurde bereits im Datei-System abgelegt.{Environment.NewLine}" +
                  $"Von dort konnte nicht gelöscht werden:{Environment.NewLine}" +
                  $"{Environment.NewLine}" +
                  $"{e.Message}{Environment.NewLine}" +
                  $"{Environment.NewLine}Wollen Sie den Anhang trotzdem von der Email entfernen?",
                  "Anhang löschen",
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Asterisk);
                if (result == DialogResult.No) return;
              }
            }
          }
        }
        // For an Added row, DataRow.Delete removes it from the table outright; other rows are only
        // marked Deleted. The attachment list is then redrawn.
        row.Delete();
        RefreshAttachmentsGUI();
      }
      else if (string.Equals(menuItem.Text, AttachmentItemSaveAs.Text))
      {
        // Content wins when it holds a byte array; DBNull is not a byte array, so such rows read
        // the file named by StorageLocation instead, which gives null if that file is missing.
        byte[] content = row[DataColumnParser.FindColumn("Content", row.Table)] as byte[]
          ?? GetAttachment(row[DataColumnParser.FindColumn("StorageLocation", row.Table)].ToString());
        using (SaveFileDialog dlg = new SaveFileDialog())
        {
          // The dialog proposes the control's text, the attachment name, as the file name.
          dlg.FileName = control.Text;
          switch (dlg.ShowDialog(this))
          {
            // Both Yes and OK write the bytes to the chosen path without impersonation; any other
            // result writes nothing.
            case DialogResult.Yes:
            case DialogResult.OK:
              ImpersonatedIO.File<NoImpersonation>.WriteAllBytes(dlg.FileName, content);
              break;
            default:
              break;
          }
        }
      }
      else if (string.Equals(menuItem.Text, AttachmentItemOpen.Text))
      {
        // The Temp folder lives under the application data path plus this assembly's storage
        // folder. Access rights are added to that parent folder only when EnsureDirectoryExists
        // returns true.
        string path = Path.Combine(GetApplicationDataPath(Wo5Consts.PrgSectionBase),
      OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly));
        if (OfficeKitHelpers<NoImpersonation>.EnsureDirectoryExists(path, null))
        {
          // Temp-Dir anlegen, wenn es noch nicht existiert
          OfficeKitHelpers<NoImpersonation>.AddDirectorySecurity<OpenAttachmentTempDirRights>(path);
        }
        path = Path.Combine(path, "Temp");

        // den Attachment aus der Datenbank erzeugen
        string tempFilePath = Path.Combine(path, control.Text);
        byte[] content = row[DataColumnParser.FindColumn("Content", row.Table)] as byte[]
          ?? GetAttachment(row[DataColumnParser.FindColumn("StorageLocation", row.Table)].ToString());
        string execFilePath = null;
        // The bytes are written to the session's File path. The path is kept for opening only if
        // the file exists after writing, and the session is disposed before the process starts.
        using (var attachmentFilePathSession = FileAccessRightsSession<AccessInfo<OpenAttachmentTempDirRights>>.New<NoImpersonation>(tempFilePath, true, true))
        {
          // Den Anhang in der Datei erzeugen

          ImpersonatedIO.File<NoImpersonation>.WriteAllBytes(attachmentFilePathSession.File, content);

          // Anhang öffnen:
          if (ImpersonatedIO.File<NoImpersonation>.Exists(attachmentFilePathSession.File))
          {
            execFilePath = attachmentFilePathSession.File;
          }
        }

        // den Anhang öffnen
        if (execFilePath != null)
        {
          try
          {
            // UseShellExecute lets the system open the file with the program registered for its
            // extension.
            ProcessStartInfo startInfo = new ProcessStartInfo(execFilePath);
            startInfo.UseShellExecute = true;

            var process = new Process();
            process.EnableRaisingEvents = true; // Sorgt dafür dass der Close-Event feuert
            process.StartInfo = startInfo;
            process.Start();
            // The process is recorded with its temporary file so cleanup can end it and delete the
            // file; a failure here is caught by the same handler as a failed start.
            OpenAttachementProcesses.Add(process, tempFilePath);
          }
          catch (Exception e)
          {
            // On failure only a message is shown, titled with the menu item's text; the temporary
            // file stays until cleanup.
            MessageBox.Show(
              $"Anhang konnte nicht geöffnet werden:{Environment.NewLine}{e.Message}",
              $"Anhang: {menuItem.Text}");
          }
        }
      }
    }

    /// <summary>
    /// Stellt ein dass beim Schliessen von dem Fenster
    /// alle Temp-Dateien gelöscht werden, und dass 
    /// alle Prozesse beendet werden, in der die Temporäre
    /// Datei geöffnet wurde
    /// </summary>
    void CleanOpenAttachmentProcesses()
    {
      if (OpenAttachementProcesses != null)
      {
        // The field is set to null before the loop, so a second call finds null and does nothing.
        var localDic = OpenAttachementProcesses;
        OpenAttachementProcesses = null;

        foreach (var kv in localDic)
        {
          try
          {
            // Errors from HasExited or Kill are ignored, so each process is still disposed and its
            // file still handled.
            if (!kv.Key.HasExited)
            {
              kv.Key.Kill();
            }
          }
          catch
          {
            // ignore
          }
          kv.Key.Dispose();
          // A file still locked by a running program makes Delete throw; that error is ignored.
          if (ImpersonatedIO.File<NoImpersonation>.Exists(kv.Value))
          {
            try
            {
              ImpersonatedIO.File<NoImpersonation>.Delete(kv.Value);
            }
            catch
            {
              // ignore
            }
          }
        }
        // The whole Temp folder is then deleted recursively, which also removes files that were
        // never recorded with a process.
        string path = Path.Combine(GetApplicationDataPath(Wo5Consts.PrgSectionBase),
      OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly));
        path = Path.Combine(path, "Temp");
        if (ImpersonatedIO.Directory<NoImpersonation>.Exists(path))
        {
          try
          {
            ImpersonatedIO.Directory<NoImpersonation>.Delete(path, true);
          }
          catch
          {
            // ignore
          }
        }
      }
    }

    // click-handler zum Hinzufügen von Anhängen zur Liste
    private void BtnAnhangHinzufügen_Click(object sender, EventArgs e)
    {
      using (OpenFileDialog dlg = new OpenFileDialog())
      {
        dlg.Title = "Email-Anhang auswählen";
        switch (dlg.ShowDialog(this))
        {
          case DialogResult.Yes:
          case DialogResult.OK:
            // anhang lesen, und zu AttachmentSource hinzufügen
            byte[] content = ImpersonatedIO.File<NoImpersonation>.ReadAllBytes(dlg.FileName);
            AddAttachment(Path.GetFileName(dlg.FileName), content);
            base.IsDirty = true;
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Erstellt ein Dictionary aus den Anhängen in AttachmentSource, das dann für den Proxy-Aufruf benutzt wird
    /// </summary>
    Dictionary<String, byte[]> GetAttachmentDictionary()
    {
      // Keys are the Beschreibung values, so two attachments with the same description make
      // Dictionary.Add throw ArgumentException.
      Dictionary<String, byte[]> retValue = new Dictionary<String, byte[]>();

      if (AttachmentSource != null)
      {
        DataTable dt = DataTableInBindingSourceTools.GetAttachedDataTable(AttachmentSource);
        DataColumn antachColDescr = DataColumnParser.FindColumn("Beschreibung", dt);
        DataColumn antachColContent = DataColumnParser.FindColumn("Content", dt);
        List<String> missingAttachmentNames = new List<string>();
        foreach (object item in AttachmentSource)
        {
          DataRowView rowView = item as DataRowView;
          if (rowView != null)
          {
            String desc = rowView.Row[antachColDescr] as String;
            byte[] blob = rowView.Row[antachColContent] as byte[];

            // Rows with bytes in Content are used directly; the others are read from the shared
            // folder through StorageLocation.
            if (blob != null)
            {
              retValue.Add(desc, blob);
            }
            else
            {
              // Wenn der Blob-Wert nicht abgelegt ist muss der Wert im Dateisystem
              // geholt werden
              DataColumn posAttachLocation = DataColumnParser.FindColumn("StorageLocation", dt);
              // Every state except Detached passes; a Detached row only triggers a debug
              // assertion, and the file lookup runs for every state.
              switch (rowView.Row.RowState)
              {
                case DataRowState.Unchanged:
                case DataRowState.Modified:
                case DataRowState.Added:
                case DataRowState.Deleted:
                  break;
                case DataRowState.Detached:
                default:
                  Debug.Assert(false);
                  break;
              }
              blob = GetAttachment(rowView.Row[posAttachLocation].ToString());
              if (blob != null)
              {
                retValue.Add(desc, blob);
              }
              else
              {
                // Attachments whose file is also missing are collected and left out of the
                // dictionary.
                missingAttachmentNames.Add(desc);
              }
            }
          }
        }
        // For example, two missing attachments give "2 Email-Anhänge ..." followed by "1) first"
        // and "2) second". OK returns the dictionary without them, and Cancel aborts by throwing
        // AbortException.
        if (missingAttachmentNames.Count > 0)
        {
          StringBuilder sb = new StringBuilder();
          sb.Append(missingAttachmentNames.Count).AppendLine(
            missingAttachmentNames.Count > 1 ?
            " Email-Anhänge können nicht verarbeitet werden, da keine Daten gefunden wurden:"
            : " Email-Anhang kann nicht verarbeitet werden, da keine Daten gefunden wurden:");
          for (int i = 0; i < missingAttachmentNames.Count; i++)
          {
            sb.Append(i + 1).Append(") ").AppendLine(missingAttachmentNames[i]);
          }
          if (MessageBox.Show(this, sb.ToString(), "Email Anhänge", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
          {
            throw new ErrorHandler.AbortException();
          }
        }
      }
      return retValue;
    }

    String CreateNewAttachmentStoragePath(string AttachmentName, DateTime AttachTimeStamp)
    {
      // File names can contain 0 - 255 characters, counting all alphabetic, numeric, blank,
      // and special characters, and including the file name extension, in all versions of Windows.
      // The total file path length is roughly 260 characters, and a volume label can be up to 32 characters.
      // Diese Methode verwendet einen Dateipfad der Form: YYMMDD-HHmm_<Name><Index>.<Extension>

      string name = Path.GetFileNameWithoutExtension(AttachmentName);
      string ex = Path.GetExtension(AttachmentName);
      // The doubled braces survive interpolation as the Format placeholders {0} for the name and
      // {1:00} for a two-digit index, and the extension keeps its dot.
      string storeNameFormat = $"{AttachTimeStamp:yyMMdd-HHmm}_{{0}}{{1:00}}{ex}";
      string storagePath = GetAttachmentDataPath(storeNameFormat);
      int placeholderLen = "{0}".Length + "{1:00}".Length;
      // The 255 limit is applied to the whole storage path minus the nine placeholder characters.
      // For example, a 120-character storagePath gives maxNameLen = 255 - 111 = 144.
      int maxNameLen = 255 - (storagePath.Length - placeholderLen);
      if (maxNameLen < 3)
      {
        throw new PathTooLongException(
          $"Der Pfad zum Ordner zur Speicherung von Email Anhängen ist zu lang. " +
          $"Der Pfad darf maximal {255 - (storeNameFormat.Length - 3)} Zeichen lang sein!");
      }
      // Two characters are kept free for the index, so in that example the name is cut to at most
      // 142 characters.
      name = name.Substring(0, Math.Min(maxNameLen - 2, name.Length));
      const int maxSuffix = 99;
      string storePath;
      // Candidates name00, name01 and so on are tried in turn, and the first that does not exist
      // is returned. If name99 also exists, the method throws, so at most 100 files can share a
      // name and minute.
      for (int i = 0; ImpersonatedIO.File<OFUser>.Exists(storePath = string.Format(storagePath, name, i)); ++i)
      {
        if (i == maxSuffix)
        {
          throw new Exception("Zu viele Attachments mit identischem Namen und Zeitstempel!");
        }
      }
      return storePath;
    }

    string StoreNewAttachment(string AttachmentName, DateTime AttachTimeStamp, byte[] Data)
    {
      string path = CreateNewAttachmentStoragePath(AttachmentName, AttachTimeStamp);

      // The path is checked again, waiting 25 ms between tries, until the path found is free
      // before it is written.
      while (ImpersonatedIO.File<OFUser>.Exists(path))
      {
        Thread.Sleep(25);
        path = CreateNewAttachmentStoragePath(AttachmentName, AttachTimeStamp);
      }
      ImpersonatedIO.File<OFAdmin>.WriteAllBytes(path, Data);
      // Only the file name is returned; it is the relative path that GetAttachmentDataPath later
      // combines with the Email folder.
      return Path.GetFileName(path);
    }

    string GetAttachmentDataPath(string RelativePath)
    {
      var folderPath = PrincipalAccess.SharedFileFolderPath;
      if (String.IsNullOrEmpty(folderPath))
      {
        // Null is returned when no shared folder is configured or OFUser cannot see it.
        return null;
      }
      if (false == ImpersonatedIO.Directory<OFUser>.Exists(folderPath))
      {
        return null;
      }
      folderPath = Path.Combine(folderPath, "Email");
      // The Email subfolder is created as OFAdmin if needed, and the AttachedFilesRights are added
      // only when EnsureDirectoryExists returns true.
      if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(folderPath, true))
      {
        // Dann ist der Ordner neu erzeugt worden
        // Sicherstellen dass der Ordner von anderen gelesen werden kann:
        OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<AttachedFilesRights>(folderPath);
      }
      return Path.Combine(folderPath, RelativePath);
    }


    byte[] GetAttachment(string RelativePath)
    {
      String path = GetAttachmentDataPath(RelativePath);
      // A missing file yields null, which callers treat as "no data found".
      if (!ImpersonatedIO.File<OFUser>.Exists(path))
      {
        return null;
      }
      return ImpersonatedIO.File<OFUser>.ReadAllBytes(path);
    }


    #endregion

    #region Tagesdruckliste das ist ein Hack

    void writeTagesdruckEntriesIfNeeded()
    {
      // Wenn man einen Brief erzeugt
      // muss das Datum und die Person im Familien-Display angezeigt werden

      DataTable table = new DataTable("TKorrespondenz_Temp");
      // Only the first row of TKorrespondenz is read; a table that is missing or empty writes
      // nothing.
      table = WorkingDataSet.Tables["TKorrespondenz"];
      if (table != null)
      {
        if (table.Rows.Count > 0)
        {
          Dictionary<String, DataColumn> columnMapping = (Dictionary<String, DataColumn>)
            DataColumnParser.GetMappingDictionary(table);
          DataColumn colPerEigID = columnMapping["Person(Eigen)"];
          DataColumn colPerFremdID = columnMapping["Person(Fremd)"];
          DataRow dataRow = table.Rows[0];
          // The own-person key is cast directly, so that column must hold an Int32.
          Int32 key_Person_Eigen = (Int32)dataRow[colPerEigID];
          object pfObj = dataRow[colPerFremdID];
          using (IDbAccessHelpers docGenTempAcess = DbManager.CreateMainDbAccess("KrrD_wTDE"))
          {
            bool ready = false;
            while (!ready)
            {
              // With an Int32 customer key, one row of type Adresse is inserted for both persons
              // with today's date, and the loop ends.
              if (pfObj is Int32)
              {
                Int32 key_Person_Fremd = (Int32)pfObj;
                docGenTempAcess.InsertData(
                  "TTagesDruckliste",
                  new string[] {
              "TagesDrucklisteTyp_FixedChoiceID",
              FieldName_PersonID_Eigen,
              FieldName_PersonID_Fremd,
              FieldName_Datum},
                  new object[] {
              DbTItem.ID.Adresse,
              key_Person_Eigen,
              key_Person_Fremd,
              DateTime.Today});
                ready = true;
              }
              else
              {
                DialogResult r = MessageBox.Show(this, "Eintrag in Tagesadressdruckliste kann nicht geschrieben werden, da der Kunde nicht in der Datenbank abgelegt wurde. Soll der Kunde jetzt angelegt werden?", "Tagesadressdruckliste", MessageBoxButtons.YesNo);
                if (r == DialogResult.OK || r == DialogResult.Yes)
                {
                  // After the customer is created, its PersonID is read back and the loop tries
                  // the insert again; if the key is still not an Int32, the question is asked
                  // again.
                  Kunde.AsNew.PerformClick();
                  pfObj = Kunde.PersonID;
                }
                else
                {
                  // Declining ends the loop without writing an entry.
                  ready = true;
                }
              }
            }
          }
        }
      }
    }

    #endregion
    #region Event Handler

    void CmdClearPerson_Execute(object sender, EventArgs e)
    {
      DataTable dataTable = WorkingDataSet.Tables[0];
      DataColumn fremdPersColumn =
        DataColumnParser.FindColumn("Person(Fremd)", dataTable);
      // Zusatz-Adresse an der Person anhängen
      var zusatzAdrRel = new List<DataRelation>();
      // Child relations whose first parent column is Person(Fremd) lead to the customer's
      // additional addresses; parent relations whose first child column is Person(Fremd) lead to
      // the persons it points to.
      foreach (DataRelation dr in dataTable.ChildRelations)
      {
        if (dr.ParentColumns[0] == fremdPersColumn)
        {
          zusatzAdrRel.Add(dr);
        }
      }
      var persRel = new List<DataRelation>();
      foreach (DataRelation dr in dataTable.ParentRelations)
      {
        if (dr.ChildColumns[0] == fremdPersColumn)
        {
          persRel.Add(dr);
        }
      }
      // Personen in Stack zwischenspeichern
      var persStack = new Stack<DataRow>();
      // PersonenZusatzAdressen
      foreach (var dr in zusatzAdrRel)
      {
        foreach (var childRow in dataTable.Rows[0].GetChildRows(dr))
        {
          persStack.Push(childRow);
        }
      }
      // Personen für steuerlich Bevollmächtigle und gesetzliche Betreuer
      foreach (var dr in persRel)
      {
        // Of the parent relations, only those from TPersonFremdZusaetze are followed.
        if (dr.ParentTable.TableName == "TPersonFremdZusaetze")
        {
          var row = dataTable.Rows[0].GetParentRow(dr);
          if (row != null)
          {
            persStack.Push(row);
          }
        }
      }
      // The related rows are collected before Kunde.Clear runs and removed after it, last pushed
      // first.
      Kunde.Clear();
      while (persStack.Count > 0)
      {
        var row = persStack.Pop();
        // Rows.Remove detaches each row instead of marking it Deleted, so it leaves no pending
        // deletion in its table.
        row.Table.Rows.Remove(row);
      }
      // Finally the correspondence's reference to the external person is set to DBNull.
      dataTable.Rows[0][fremdPersColumn] = DBNull.Value;
    }

    void CustomPluginTitle(object sender, EventArgs e)
    {
      // A null EigPersonInfo is not equal to string.Empty, so null is passed on as the
      // sub-subtitle; only an empty value takes the other branch.
      if (EigPersonInfo != string.Empty)
      {
        base.PluginSubSubTitle = EigPersonInfo;
      }
      else
      {
        base.PluginSubSubTitle = string.Empty;
      }
      // The title values are refreshed after the sub-subtitle is set, in both branches.
      base.UpdatePluginTitelValues();
    }

    #endregion
  }
}
