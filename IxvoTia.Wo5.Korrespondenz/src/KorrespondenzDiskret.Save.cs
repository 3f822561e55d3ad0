/*
 * Saves the correspondence record and runs the work needed when the form closes. SaveDataSetImp
 * writes WorkingDataSet through the refresh service and deletes temporary attachment files only
 * after a successful save. OnSaveOnExit calls it on an OK close, then pushes a window-history
 * entry, disposes the refresh service, reports the record key to a callback and stores plugin
 * state. That state is a SearchConfigMemento that GetStoredState merges from a static memento file
 * and the user memento, and that SaveState strips before writing. The file also maps the PNr bit
 * field to checkboxes in both directions and appends salutation and signature text to the editor.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Cryptography;

using Constants = IxvoTia.Wo5.Constants;
using DataBase = IxvoTia.OfficeKit.DataBase;
using Data = IxvoTia.OfficeKit.Data;
using GUIBase = IxvoTia.OfficeKit.GUIBase;
using GUITools = IxvoTia.Wo5.GUITools;
using Helpers = IxvoTia.OfficeKit.Helpers;
using HistoryService = IxvoTia.OfficeKit.HistoryService;
using KryptonToolkit = IxvoTia.OfficeKit.Krypton.Toolkit;
using OKP = IxvoTia.OfficeKit.Plugin;
using Mementos = IxvoTia.OfficeKit.Memento;
using OKRB = IxvoTia.Wo5.GUITools.OKRichTextBox;
using PrintService = IxvoTia.OfficeKit.Printing;
using UserAccessRights = IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Korrespondenz
{
   ///////////////////////////////////////////////////////////////////////////////
   /// <summary>
   /// Plugin zum Erfassen von Korrespondenz (Brief, EMail, Fax, Kurzbrief)
   public sealed partial class KorrespondenzDiskret : IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow
   {
      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Spezielle Speichermethode in ein Array der Dayaset-Speicherung
      /// </summary>
      /// <returns>erfolg</returns>
      bool SaveDataSetImp()
      {
         // Marks the data set as being inside an update for the whole method; the finally block
         // always resets it, even when UpdateDataSet throws.
         WorkingDataSet_IsInsideUpdate = true;
         // Starts as true, so without a refresh service nothing is written, the method returns
         // true and IsDirty becomes false.
         bool ResultSaveChanges = true;

         // The touch date is applied before the cleanup call, which returns the temporary file
         // paths that are deleted below, and only after a successful save.
         DateTime TouchDate = ApplyTouchDate("TouchDate");
         string[] toBeFiles = this.CleanupAttachmentTempData(TouchDate);
         // die aktuellen .TEMP_Files sollten gelöscht werden, wenn das Speichern ok war!

         try
         {
            if (WorkingDataSet_RefreshService != null)
            {
               // Set to false before the call so that an exception from UpdateDataSet leaves it
               // false; the finally block then shows the message and keeps IsDirty true.
               ResultSaveChanges = false;
               ResultSaveChanges = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null, default(Data.RefreshType));

               // ID der (en)new record feststellen, wenn neu und gespeichert
               if (WorkingDataSet.Tables.Count > 0
                   &&
                   WorkingDataSet.Tables[0].Rows.Count > 0)
               {
                  // After the update, the first row of the first table holds the record's primary
                  // key, and CtorID is built from it with an int cast. This runs whether or not
                  // the save succeeded; createWindowHistory_Korrespondenz later passes CtorID to
                  // the history.
                  CtorID = new DataBase.DataTableTyping.TypedTableTypedKey<DataBase.DataTableTyping.TKorrespondenz, int>((int)(WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
               }

               // Temporary files are removed only when the save succeeded and the cleanup call
               // returned a list.
               if ((ResultSaveChanges)&&(toBeFiles != null))          // .TEMP_Files Löschen
               {
                  StringBuilder errors = new StringBuilder();
                  foreach (string ffn in toBeFiles)
                  {
                     if (File.Exists(ffn))
                     {
                        // A failed delete is recorded and the loop goes on, so one locked file
                        // does not stop the others from being removed.
                        try
                        {
                           File.Delete(ffn);
                        }
                        catch
                        {
                           // Puts a comma line between entries: failures on files a and b produce
                           // the lines "a", ",", "b".
                           if (errors.Length > 0)
                           {
                              errors.AppendLine(",");          
                           }
                           errors.AppendLine(ffn);
                        }
                     }
                  }

                  if (errors.Length > 0)
                  {
                     // The message only informs the user; the save result stays true even when
                     // files could not be deleted.
                     MessageBox.Show(this, string.Format("Folgende Anhänge konnten nicht aus dem Dateisystem gelöscht werden:{0}{1}", 
                                     Environment.NewLine, errors.ToString()), 
                                     @"Dateisystem nach Anhanglöschung säubern");
                  }

               } // End If Files to be deleted

            } // if (WorkingDataSet_RefreshService != null)
         }
         finally
         {
            // Covers both a false result from UpdateDataSet and an exception thrown before the
            // result was set.
            if (ResultSaveChanges == false) // Meldung zeigen
               GUITools.GUIHelpers.KonkurrenzSimpleHandling(this);

            // The form stays dirty exactly when saving failed, so a later close attempt tries the
            // save again.
            IsDirty = !ResultSaveChanges;
            WorkingDataSet_IsInsideUpdate = false;
         } // finally

         return ResultSaveChanges;
      }

      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Wird benötigt um Änderungen beim Schliessen des Formulars zu speichern.
      /// </summary>
      /// <param name="e">Über das Argument kann der Form-Close unterbunden werden.</param>
      protected override void OnSaveOnExit(FormClosingEventArgs e)
      {
         // The base class runs first and may already have cancelled the close, which the checks
         // below respect.
         base.OnSaveOnExit(e);

         // Saving happens only when the close was not cancelled and the dialog result is OK; other
         // closes skip straight to the cleanup below.
         if (!e.Cancel
             &&
             (this.DialogResult == DialogResult.OK))
         {
            // Kurzbrief (etwas) im Betreff zeigen
            if ((this.ConfigIdP != "Grundeinstellung")
                 &&
                (this.ConfigIdF == "Kurzbrief"))
            {
               // Applies only to a short letter outside the "Grundeinstellung" configuration.
               if (this.Editor.Text != null)
               {
                  int Len = this.Editor.Text.Length;
                  if (Len > 0)
                  {
                     // The subject gets the editor text cut to 100 characters: 250 characters give
                     // the first 100, 40 characters are kept whole.
                     this.Betreff.Text = this.Editor.Text.Substring(0, Math.Min(Len, 100));
                     // Das verborgene Feld hat unter Mono kein Fenster, seine Bindung überträgt nichts: der Text geht in die Zeile.
                     this.WorkingDataSet.Tables[0].Rows[0]["Betreff"] = this.Betreff.Text;
                  }
               }
            }
            
            // Wenn verändert dann speichern
            if (this.WorkingDataSet != null)
            {
               // Saves only pending changes; a failed save sets e.Cancel so the form stays open
               // with its data.
               if (this.WorkingDataSet.HasChanges())
               {
                  e.Cancel = !SaveDataSetImp();
               }
            }

            // The history entry is pushed only when the close goes on, and never for
            // "Grundeinstellung" or the "Standardbrief" configuration.
            if ((!e.Cancel)
                 &&
                (this.ConfigIdP != "Grundeinstellung")
                 &&
                (this.ConfigIdF != "Standardbrief"))
            {
               createWindowHistory_Korrespondenz();
            }
         } // Speicher-Behandlung

         // All cleanup below runs only when the form really closes, whatever the dialog result.
         if (!e.Cancel)
         {  // Noch die bereits gespeicherten Attachments löschen
            // On a close without OK while changes are still pending,
            // DeleteAlreadyStoredNewAttachments runs for attachments that have no saved record.
            if ((this.DialogResult != DialogResult.OK)&&
                (this.WorkingDataSet != null)&&
                (this.WorkingDataSet.HasChanges()))
            {
               this.DeleteAlreadyStoredNewAttachments();
            }

            if (WorkingDataSet_RefreshService != null)
            {
               // Nulled after Dispose so that a later SaveDataSetImp call skips the update instead
               // of using a disposed service.
               WorkingDataSet_RefreshService.Dispose();
               WorkingDataSet_RefreshService = null;
            }

            if ((this.NewKorrespondenzID_Callback != null)&&
                (this.WorkingDataSet != null))
            {
               if (this.WorkingDataSet.Tables[0].Rows.Count > 0)
               {
                  // The caller receives the first row's primary key wrapped in the same typed key
                  // as CtorID.
                  this.NewKorrespondenzID_Callback.SendMessage(new DataBase.DataTableTyping.TypedTableTypedKey<DataBase.DataTableTyping.TKorrespondenz, int>((int)(this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]])));
               }
            }

            this.CleanOpenAttachmentProcesses();

            // The print, PDF, Excel, e-mail and fax modes keep no plugin state; every other
            // ConfigIdP stores the search state on close.
            switch (this.ConfigIdP)
            {
               case "Print":
               case "PrintAsPDF":
               case "PrintAsEXCEL":
               case "SendAsEMail":
               case "SendAsFax":
               break;

               default: this.StorePluginState();  
               break;
            }
         }
      }


      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Fenster Historie für Korrespondenz.
      /// </summary>
      void createWindowHistory_Korrespondenz()
      {
         // Without PluginInit no history entry is written.
         if (this.PluginInit != null)
         {
            // With CompanyId "A", PluginId "B" and ConfigIdF "Kurzbrief", the name becomes
            // "A.B.Bearbeiten+Kurzbrief".
            string PluginOperationName = string.Format("{0}.{1}.{2}{3}{4}",
                                                       this.PluginInit.CompanyId,
                                                       this.PluginInit.PluginId,
                                                       "Bearbeiten",
                                                       "+",
                                                       this.ConfigIdF);
            // CtorID is the only argument stored with the entry, so it has to hold the saved
            // record's key before this call.
            HistoryService.WindowHistoryPusher.Push(this.PluginInit, 
                                                    PluginOperationName,
                                                    new object[] { this.CtorID }, 
                                                    CreateDescription());
         }
      }

      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Es wird primär der Betreff, dann die Kundennummer und wenn nichts mehr vorhanden ist
      /// auf den Nachnamen zurückgegriffen. Beim Kurzbrief auf den Beginn des Inhalts.
      /// </summary>
      /// <returns>Description des Datensatzes</returns>
      string CreateDescription()
      {
         System.Text.StringBuilder Description = new System.Text.StringBuilder();

         // Any exception ends the build early, and the text appended so far is still returned.
         try
         {
            if (this.Betreff.Text.Length > 0)
            {
               // For short letters the subject holds editor text, so line feeds are removed and
               // the result is cut to 50 characters.
               if (this.configIdF == "Kurzbrief")
               {
                  string tmp = this.Betreff.Text.Replace("\n", "");
                  Description.Append(tmp.Substring(0,
                                     Math.Min(50, tmp.Length)));
               }
               else
               {
                  Description.Append(this.Betreff.Text);
               }
            }
         
            // The separator is added only when both a subject and a customer number exist.
            if ((this.Betreff.Text.Length > 0)&&
                (this.Kunde.Kundennummer.Length > 0))
            {
               Description.Append(", ");
            }

            Description.Append(this.Kunde.Kundennummer);

            // A name follows only when a subject or customer number exists, with the company
            // preferred over the last name. Subject "Angebot", number "1001" and an empty company
            // give "Angebot, 1001, " plus the last name; when both are empty, the result is an
            // empty string.
            if ((this.Kunde.Kundennummer.Length > 0)||  
                (this.Betreff.Text.Length > 0))
            {
               if (this.Kunde.Firma.Length > 0)
               {
                  Description.Append(", ");
                  Description.Append(this.Kunde.Firma);
               }
               else
               {
                  Description.Append(", ");
                  Description.Append(this.Kunde.Nachname);
               }
            }
         }
         catch
         {
            // Keine Description wenns schief geht
         }

         return Description.ToString();
      }

      ////////////////////////////////////////////////////////////////
      /// <summary>
      /// Speicherung bestimmter Einstellungen im Memento.
      /// Die statische Methode wird beim Drucken/bearbeiten eines Briefes genützt.
      /// </summary>
      public static string StaticMementoPath
      {
         get
         {
            // Installation base path, then the assembly's storage folder, then StaticMementoName;
            // GetStoredState checks this path for the static memento file.
            string Path = Helpers.OfficeKitHelpers.GetInstallationBasePath();
            Path = System.IO.Path.Combine(Path,
                                          Helpers.OfficeKitHelpers.GetAssemblyStorageFolder(typeof(KorrespondenzDiskret).Assembly), 
                                          KorrespondenzDiskret.StaticMementoName);

            return Path;
         }
      }

      ///////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Werte aus dem gespeicherten Zustand holen.
      /// </summary>
      void RestorePluginState()
      {
         // The null name has no effect, because the GetStoredState override always uses
         // ConfigMementoNameFormat.
         SearchConfigMemento memento = this.GetStoredState(null) as SearchConfigMemento;

         if (memento != null)
         {  // Speicher für Serienbrief
            // The customer search mask state is restored only when the memento carries one;
            // QuietEmail is taken either way.
            if (memento.MaskSearchState != null)
            {
               this.Kunde.SetState(memento.MaskSearchState);
            }

            this.IsQuietEmail = memento.QuietEmail;
         } // Restore
      }

      ///////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Daten vom "Suchdialog" merken.
      /// Wird beim letzten Instanzieren des Plugins geholt.
      /// </summary>
      void StorePluginState()
      {
         // Only the search mask state and the QuietEmail flag go into the new memento.
         SearchConfigMemento NewState = new SearchConfigMemento();

         // ist die eigene Suchmaske
         NewState.MaskSearchState = this.Kunde.GetState() as Mementos.Memento;
         NewState.QuietEmail = this.IsQuietEmail;

         base.SecureSaveState(null, NewState);
      }

      /// <summary>
      /// Loads the user memento with ConfigMementoNameFormat and ignores NameFormat. When the
      /// static file exists, its memento is kept in SearchConfig and either merged into the user
      /// mask state or returned in place of a missing user memento.
      /// </summary>
      protected override Mementos.IMemento GetStoredState(string NameFormat)
      {
         SearchConfigMemento ret = base.GetStoredState(ConfigMementoNameFormat) as SearchConfigMemento;
         if (System.IO.File.Exists(KorrespondenzDiskret.StaticMementoPath))
         { // Diesmal wird statisch geholt ;-)
            SearchConfigMemento state = (Mementos.Memento.Deserializer.FromDisk(KorrespondenzDiskret.StaticMementoPath, false) as SearchConfigMemento);
            if (state != null)
            {
               // SaveState later writes the separated static part into this object, so it must be
               // set before a save.
               this.SearchConfig = state;   // merken für RestorePluginState
               
               if (ret != null)
               {
                  if (state.MaskSearchState != null)
                  {
                     // Combines the static mask state with the user's state; the user memento's
                     // other fields stay as loaded.
                     ret.MaskSearchState = Wo5.GUITools.OKMaskSearch.MergeStaticWithUserState(state.MaskSearchState, ret.MaskSearchState);                     
                  }      
               }
               else
               {
                  // Without a user memento, the static memento is used whole.
                  ret = state;
               }

            }
         }

         return ret;
      } // GetStoredState

      ///////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Setzt den Status des Plugin-Memento.
      /// Prüft den Typ des Memento.
      /// Speichert die statischen Anteile der Suche als Benutzereinstellung ab.
      /// </summary>
      /// <param name="State">Plugin-Status-Memento (muss vom Typ sein)</param>
      protected override bool SaveState(string NameFormat, Mementos.Memento State)
      {
         // State must be a SearchConfigMemento with a mask state, and SearchConfig must already be
         // set by GetStoredState.
         SearchConfigMemento ss = State as SearchConfigMemento;
         // The static part of the mask state is kept in SearchConfig, apart from the memento that
         // is saved.
         SearchConfig.MaskSearchState = Wo5.GUITools.OKMaskSearch.SeperateStaticFromUserState(ss.MaskSearchState);

         // These fields are cleared so that they are never persisted in the saved memento.
         ss.Korrespondenz = null;
         ss.LetzterAnEmpfaenger = null;
         ss.LetzterInhalt = null;
         ss.AnEmpfaenger = null;
         ss.StandardBrief = null;
         
         return base.SaveState(ConfigMementoNameFormat, ss);
      }

      #region Connection Data vs. GUI [s.a. BaseForms.Wo5MaskOnlyInputWindow.Binding]

      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// In der Phase right after load werden einige Steuer-Variable gebraucht.
      /// Wenn im "back-ground update" etwas passiert, muss von den aktuellen Groessen setzen
      /// interpoliert werden.
      /// </summary>
      /// <returns>lokale Speicherung wird im aufrufenden Connect-Event gehandled</returns>
      protected override object WorkingDataSet_DisconnectBeforeRefreshGUI()
      {
         // Business logic events are suspended while the data set is refreshed;
         // WorkingDataSet_ConnectGUIAfterRefresh resumes them.
         this.BL.SuspendEvents();
         return base.WorkingDataSet_DisconnectBeforeRefreshGUI();
      } // WorkingDataSet_DisconnectBeforeRefreshGUI

      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// nach der Aktualisierung die Events neu starten
      /// </summary>
      protected override void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
      {
         // The restore info is not used; the base class receives null.
         base.WorkingDataSet_ConnectGUIAfterRefresh(null);
         this.BL.ResumeEvents();
         this.Refresh();
      } // WorkingDataSet_ConnectGUIAfterRefresh
      #endregion

      #region Checkbuttons 
      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Setzt die Checkboxen aus den Bits von PNr
      /// </summary>
      void SetCheckBoxes()
      {
         // A test of the form (x | bit) == x is true only when the bit is already set. With _PNr =
         // 5 (bits 0 and 2), Zeichnung and Kopie are checked.
         this.Zeichnung.Checked = ((this._PNr | 1) == this._PNr);
         this.Original.Checked = ((this._PNr | (1<<1)) == this._PNr);
         this.Kopie.Checked = ((this._PNr | (1<<2)) == this._PNr);
         // After bit 2 the flags sit only on even bit positions (4, 6, ... 24); bit 3 and the odd
         // bits above it are never read.
         this.Prospekt.Checked = ((this._PNr | (1<<4)) == this._PNr);
         this.Muster.Checked = ((this._PNr | (1<<6)) == this._PNr);
         this.CD.Checked = ((this._PNr | (1<<8)) == this._PNr);
         this.AnlageExtra.Checked = ((this._PNr | (1<<10)) == this._PNr);
         this.Ruecksprache.Checked = ((this._PNr | (1<<12)) == this._PNr);
         this.Kenntnisnahme.Checked = ((this._PNr | (1<<14)) == this._PNr);
         this.Erledigung.Checked = ((this._PNr | (1<<16)) == this._PNr);
         this.Zusendung.Checked = ((this._PNr | (1<<18)) == this._PNr);
         this.Stellungnahme.Checked = ((this._PNr | (1<<20)) == this._PNr);
         this.Anruf.Checked = ((this._PNr | (1<<22)) == this._PNr);
         this.MitBitteExtra.Checked = ((this._PNr | (1<<24)) == this._PNr);
      }

      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Für die Anzeige im Access wird ein FK-Value gebraucht. Daher muss eine Berechnung
      /// gebildet werden (über die FK-CriteriaID).
      /// </summary>
      void CheckBox_Click(object sender, EventArgs e)
      {
         CalculatePNr();
      }

      void CalculatePNr()
      {
         // The reverse of SetCheckBoxes, using the same bit for each box: Original and CD checked
         // give 2 + 256 = 258.
         int tmp = 0;
         if (this.Zeichnung.Checked)
            tmp |= 1; 
         if (this.Original.Checked)
            tmp |= (1 << 1);
         if (this.Kopie.Checked)
            tmp |= (1 << 2);
         if (this.Prospekt.Checked)
            tmp |= (1 << 4);
         if (this.Muster.Checked)
            tmp |= (1 << 6);
         if (this.CD.Checked)
            tmp |= (1 << 8);
         if (this.AnlageExtra.Checked)
            tmp |= (1 << 10);
         if (this.Ruecksprache.Checked)
            tmp |= (1 << 12);
         if (this.Kenntnisnahme.Checked)
            tmp |= (1 << 14);
         if (this.Erledigung.Checked)
            tmp |= (1 << 16);
         if (this.Zusendung.Checked)
            tmp |= (1 << 18);
         if (this.Stellungnahme.Checked)
            tmp |= (1 << 20);
         if (this.Anruf.Checked)
            tmp |= (1 << 22);
         if (this.MitBitteExtra.Checked)
            tmp |= (1 << 24);

         // The setter raises PNrChanged only on a change, and the next call raises it again, so
         // listeners are always notified: once for an unchanged value, twice for a new one.
         this.PNr = tmp;
         this.OnPNrChanged();
      }

      [System.ComponentModel.Browsable(true)]
      [System.ComponentModel.Category("KIT.BusinessLogic")]
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
      public int PNr
      {
         get
         {
            return _PNr;
         }
         set
         {
            // Equal values neither store nor raise PNrChanged.
            if (value != _PNr)
            {
               _PNr = value;
               OnPNrChanged();
            }
         }
      }

      [System.ComponentModel.Browsable(true)]
      [System.ComponentModel.Category("KIT.Event")]
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
      public event EventHandler PNrChanged;

      ///////////////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Implements event firing. 
      /// </summary>
      protected void OnPNrChanged()
      {
         // Raised only when at least one handler is attached.
         if (PNrChanged != null)
         {
            PNrChanged(this, EventArgs.Empty);
         }
      }

      //////////////////////////////////////////////////////////////////////
      /// <summary>
      /// nimmt die aktuellen Anreden aus dem TKorrespondenz
      /// </summary>
      void CreateAnrede_Click(object sender, EventArgs e)
      {
         // Die aktuellen Anreden aus dem TKorrespondenz
         if (String.IsNullOrEmpty(this.Kunde.AnredeInKorrespondenz))
         {
            // Without a stored correspondence salutation, one is built from the customer's
            // salutation, title and last name.
            this.Anrede.Text = Helpers.OfficeKitHelpers.CreateBriefAnrede(this.Kunde.Anrede, this.Kunde.Titel, this.Kunde.Nachname, true);
         }
         else
         {
            this.Anrede.Text = this.Kunde.AnredeInKorrespondenz;
         }

         // Focus moves to the salutation field only when it can take focus.
         if (this.Anrede.CanFocus)
         {
            this.Anrede.Focus();
         }
      }

      //////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Wenn der Focus auf den Button kommt soll der Text neu aufgebaut werden
      /// </summary>
      void BtnSignaturSplit_GotFocus(object sender, EventArgs e)
      {
         // A placeholder heading is shown until BtnSignaturSplit_DropDown rebuilds the menu.
         this.BtnSignaturSplit.KitContextMenuItems.Items.Clear();    
         this.BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
      }

      //////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Aufbau des ContextMenues erst beim Anlegen des Buttons
      /// </summary>
      void BtnSignaturSplit_DropDown(object sender, KryptonToolkit.ContextPositionMenuArgs e)
      {
         // The menu is rebuilt on every drop-down; both items route to BtnSignatur_Click, which
         // reads the mode from the clicked item's Tag.
         this.BtnSignaturSplit.KitContextMenuItems.Items.Clear();
         this.BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Signatur aus eigenen Daten.", Local_CallType.EigeneDaten, this.BtnSignatur_Click));
         this.BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateSeparator());
         this.BtnSignaturSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Signatur aus Benutzereinstellungen.", Local_CallType.BenutzerDaten, this.BtnSignatur_Click));
      }

      //////////////////////////////////////////////////////////////////////
      /// <summary>
      /// Signatur aus eigene Daten oder aus Benutzereinstellungen holen
      /// </summary>
      void BtnSignatur_Click(object sender, EventArgs e)
      {
         // The temporary rich-text box is disposed by the using block, also on the early return
         // below.
         using (OKRB WarkingRtb = new OKRB())
         {
         string newSignatur = string.Empty;

         // Any sender that is not a context menu item, such as the button itself, uses the
         // own-data signature.
         Local_CallType cMode = Local_CallType.EigeneDaten;

         // .GetValue geht leider nicht, da nicht bekannt, welcher der Parent ist (ist alles object)
         if (sender is KryptonToolkit.KryptonContextMenuItem)                
            cMode = (Local_CallType)((sender as KryptonToolkit.KryptonContextMenuItem).Tag);

         if (cMode == Local_CallType.BenutzerDaten)
         {
            newSignatur = OfficeKit.Logon.PrincipalAccess.CurrentIdentity.Signatur;
            WarkingRtb.RtfExt = this.Editor.Rtf;
            // Editor RTF is copied into the temporary box, two line breaks and then the signature
            // are appended, and the result is written back.
            WarkingRtb.AppendText(string.Format("{1}{1}{0}", newSignatur, Environment.NewLine));
            this.Editor.Rtf = WarkingRtb.Rtf;
            // The user-settings signature ends here; the code below is only for the own-data
            // signature.
            return;
         } // Else -> eigene Daten

         DataTable dtK = WorkingDataSet.Tables["TKorrespondenz"];
         if (dtK != null)
         {
            if (dtK.Rows.Count > 0)
            {
               DataRow drK = dtK.Rows[0];
               if (drK != null)
               {
                  int curretFk = 0;
                  // TryParse leaves 0 for a missing or non-numeric value, and values below 1 fall
                  // back to the global own-data reference setting.
                  int.TryParse(drK[FieldName_PersonID_Eigen].ToString(), out curretFk);
                  if (curretFk < 1)
                  {
                     curretFk = (int)OKP.SettingsManager.GetSetting(OKP.SettingsManager.GlobalSetting.Reference_EigeneDaten);
                  }

                  // Looks up Signatur in TPersonEigenZusaetze for that PersonID. Only the first
                  // value is used, and without a match the editor stays unchanged.
                  object[] Signaturen = this.ObjectBag.DataBaseManager.LookUpValue("Signatur", "TPersonEigenZusaetze", "[PersonID] = @param0", null, curretFk);
                  if ((Signaturen != null) && (Signaturen.Length > 0))
                  {
                     newSignatur = Signaturen[0].ToString();
                     WarkingRtb.RtfExt = this.Editor.Rtf;
                     WarkingRtb.AppendText(string.Format("{1}{1}{0}", newSignatur, Environment.NewLine));
                     this.Editor.Rtf = WarkingRtb.Rtf;
                  }
               } // Current FK
            } // row.count>0
         } // table not empty        
         } // using WarkingRtb
      } // BtnSignatur_Click


      #endregion  // Checkbuttons 
   } // End Class KorrespondenzDiskret
}
