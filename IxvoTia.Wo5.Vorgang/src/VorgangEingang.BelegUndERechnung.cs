using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Vorgang.AttachedFile;
using IxvoTia.Wo5.Vorgang.ZUGFeRD;

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// Die Glieder der Eingangsrechnung, die ihre anderen Teile rufen: gemeinsamer Zustand der Maske, Konto und
    /// MWSt-Aufstellung, E-Rechnung einlesen und der angehängte Beleg (Ablage unter "Vorgang-Eingang" im
    /// gemeinsamen Ordner des Mandanten, wie ihn auch der DATEV-Export der Eingangsrechnungen liest).
    /// </summary>
    public sealed partial class VorgangEingang
    {
        /// <summary>Der gemeinsame Teil des Zustands, neben der Konfiguration des Plug-ins.</summary>
        private static string StaticConfigPath
        {
            get
            {
                return Path.Combine(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(),
                    OfficeKitHelpers.GetAssemblyStorageFolder(typeof(VorgangEingang).Assembly)), _StaticConfigName);
            }
        }

        /// <summary>Fügt den gemeinsamen Teil (Suchen) in den Zustand des Benutzers; was der Benutzer hat, gilt.</summary>
        private static VorgangEingangState MergeStaticWithUserState(VorgangEingangState Static, VorgangEingangState User)
        {
            if (Static == null)
                return User;
            if (User == null)
                return Static;
            User.VorgangEingangSearchStates = VorgangEingangSearchStates.MergeStaticWithUserState(
                Static.VorgangEingangSearchStates as VorgangEingangSearchStates, User.VorgangEingangSearchStates as VorgangEingangSearchStates);
            User.MaskSearchState = OKMaskSearch.MergeStaticWithUserState(Static.MaskSearchState, User.MaskSearchState);
            return User;
        }

        /// <summary>Die enthaltene MWSt rechnet die Maske selbst (tDetail_ColumnChanged): ihre Spalte ist nur zur Anzeige.</summary>
        private void DGVMWStDetails_DataSourceChanged(object sender, EventArgs e)
        {
            DataTable T = DGVMWStDetails.DataSource?.GetAttachedDataTable();
            DataColumn MWSt_Column = T == null ? null : DataColumnParser.FindColumn("enth. MWSt", T);
            if (MWSt_Column == null)
                return;
            foreach (DataGridViewColumn Column in DGVMWStDetails.Columns)
            {
                if (Column.DataPropertyName == MWSt_Column.ColumnName)
                    Column.ReadOnly = true;
            }
        }

        /// <summary>Nach dem Konto geht die Eingabe in die MWSt-Aufstellung (NextTabControl): auf die erste Zelle, die man eingeben kann.</summary>
        private void Konto_Leave(object sender, EventArgs e)
        {
            if (!DGVMWStDetails.Enabled || DGVMWStDetails.Rows.Count == 0 || DGVMWStDetails.CurrentCell != null)
                return;
            DataGridViewRow Row = DGVMWStDetails.Rows[0];
            DataGridViewCell Cell = Row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible && !c.ReadOnly);
            if (Cell != null)
                DGVMWStDetails.CurrentCell = Cell;
        }

        #region E-Rechnung einlesen
        /// <summary>Führt func im Thread der Maske aus (ZF_Helper prüft und liest im Hintergrund ein).</summary>
        internal T Await<T>(Func<T> func)
        {
            return InvokeRequired ? (T)Invoke(func) : func();
        }

        internal void Await(Action action)
        {
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        /// <summary>
        /// Liest eine E-Rechnung (XML oder PDF mit eingebettetem XML) über den Dienst "Import" des ZUGFeRD-Druckers;
        /// ZF_Helper.ValidateShowImport prüft sie, zeigt sie und übernimmt ihre Werte in die Maske.
        /// </summary>
        private void BtnERechnung_Click(object sender, EventArgs e)
        {
            string FileName;
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                Dialog.Title = "E-Rechnung einlesen";
                Dialog.Filter = "E-Rechnung (*.xml;*.pdf)|*.xml;*.pdf|Alle Dateien (*.*)|*.*";
                if (Dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                FileName = Dialog.FileName;
            }

            IModalServicePlugin Service = ZF_Helper.GetZUGFeRDService("Import");
            if (Service == null)
            {
                MessageBox.Show(this, "Der ZUGFeRD-Dienst zum Einlesen von E-Rechnungen ist nicht verfügbar.", "E-Rechnung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            OperationThread.IOperationFeedback Feedback = Wo5StatusBarMain;
            byte[] Data = File.ReadAllBytes(FileName);
            Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            string[] Messages = null;
            Cursor = Cursors.WaitCursor;
            try
            {
                using (var FilesCallback = new CallbackMessages<Tuple<string, byte[]>>(this, (s, f) => Files[f.Item1] = f.Item2))
                using (var MessagesCallback = new CallbackMessages<string[]>(this, (s, m) => Messages = m))
                {
                    Feedback.Await(() => Service.InvokeService(Data, FilesCallback.Marshalled, MessagesCallback.Marshalled));
                }

                byte[] uXml, Html, Json;
                Files.TryGetValue("uXML", out uXml);
                Files.TryGetValue("HTML", out Html);
                Files.TryGetValue("JSON", out Json);
                if (uXml == null)
                {
                    MessageBox.Show(this, "Die Datei enthält keine lesbare E-Rechnung." + (Messages == null ? "" : Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, Messages)),
                        "E-Rechnung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                int Auswahl = Lieferant.PersonID;
                using (IDbAccessHelpers DB = DbManager.CreateMainDbAccess("VgEin_ERech"))
                {
                    Feedback.Await(() => ZF_Helper.ValidateShowImport(DB, this, Feedback, Auswahl, true, uXml, Html, Json));
                }
            }
            catch (NoAccessException ex)
            {
                // Der E-Rechnungsdienst ist nicht erreichbar: seine Meldung statt des unbehandelten Fehlers.
                MessageBox.Show(this, ex.Message, "E-Rechnung", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Angehängter Beleg
        /// <summary>
        /// Legt die Ablage des Belegs an: eine gespeicherte Eingangsrechnung unter "Vorgang-Eingang/Jahr/Monat" (Datum
        /// der Rechnung, sonst Fälligkeit, sonst Buchung), Ordner "LfNr n ID Schlüssel"; eine neue vorerst unter einer
        /// Guid, bis sie gespeichert ist (AttachedFiles_Cleanup). Das Menü der Schaltfläche "Beleg" zeigt die Dateien.
        /// </summary>
        private void AttachedFile_Initialize()
        {
            bool IsUnsaved = AttachedFile_PrimaryKey() <= 0;
            if (IsUnsaved && AttachedFiles_Guid == null)
                AttachedFiles_Guid = Guid.NewGuid();
            string DirName = AttachedFile_FolderDate().GetFolderPath(IsUnsaved, AttachedFiles_Guid);
            AttachedFiles = new AttachSingleFilePerDetail(this, DirName, "Eingangsrechnung", AttachedFile_RefreshMenu, AttachedFiles_HasUserRights);
            AttachedFiles.SetStaticDirNameRoot(DirName.Split('/')[0]);
            AttachedFile_RefreshMenu();
        }

        private bool AttachedFiles_HasUserRights(AttachedFilesHandlingBase.SecuredActions Action)
        {
            return UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Auftrag, Action == AttachedFilesHandlingBase.SecuredActions.OpenFile
                ? UserAccessRights.Right.Read : UserAccessRights.Right.Edit, false);
        }

        private DateTime? AttachedFile_FolderDate()
        {
            return VorgangEingangAttachedFileHelper.GetVorgangEingangFolderDate(DateRechnung.Date as DateTime?, DateFaelligkeit.Date as DateTime?, DateBuchung.Date as DateTime?);
        }

        /// <summary>Der Schlüssel der Eingangsrechnung; -1, solange sie nicht gespeichert ist.</summary>
        private int AttachedFile_PrimaryKey()
        {
            DataTable T = WorkingDataSet?.Tables["TVorgangEingang"];
            if (T == null || T.Rows.Count == 0)
                return -1;
            object Key = T.Rows[0][T.PrimaryKey[0]];
            return Key is int && (int)Key > 0 ? (int)Key : -1;
        }

        /// <summary>Die Dateien des Belegs (bei einer neuen Eingangsrechnung die vorläufigen).</summary>
        internal string[] AttachedFile_GetFiles()
        {
            if (AttachedFiles == null)
                return new string[0];
            int Key = AttachedFile_PrimaryKey();
            string[] Files = Key > 0 ? AttachedFiles.GetFiles(Key, LaufendeNr.Value.ToString()) : AttachedFiles.GetFiles(AttachedFiles_Guid.Value);
            return Files ?? new string[0];
        }

        private void AttachedFile_RefreshMenu()
        {
            var Menu = new ContextMenuCreationHelper();
            AttachedFile_Split.KitContextMenuItems.Items.Clear();
            AttachedFile_Split.KitContextMenuItems.Items.Add(Menu.CreateMenuHeading("Beleg"));
            AttachedFile_Split.KitContextMenuItems.Items.Add(Menu.CreateItem("Datei hinzufügen...", null, (s, e) => AttachedFile_Add()));
            foreach (string File in AttachedFile_GetFiles())
            {
                AttachedFile_Split.KitContextMenuItems.Items.Add(Menu.CreateSeparator());
                AttachedFile_Split.KitContextMenuItems.Items.Add(Menu.CreateMenuHeading("Beleg: " + Path.GetFileName(File)));
                AttachedFile_Split.KitContextMenuItems.Items.Add(Menu.CreateItem("Beleg öffnen", File, (s, e) => AttachedFiles.ShowVerknuepfteDatei(File)));
                AttachedFile_Split.KitContextMenuItems.Items.Add(Menu.CreateItem("Beleg löschen", File, (s, e) =>
                {
                    if (MessageBox.Show(this, "Möchten Sie wirklich die Datei " + Path.GetFileName(File) + " endgültig löschen?", "Angehängte Datei löschen?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        AttachedFiles.DeleteVerknuepfteDatei(File);
                }));
            }
        }

        /// <summary>Kopiert eine gewählte Datei in die Ablage des Belegs; das Ergebnis ist ihr Pfad dort (null: nichts kopiert).</summary>
        internal string AttachedFile_Add()
        {
            int Key = AttachedFile_PrimaryKey();
            return Key > 0 ? AttachedFiles.NewVerknuepfteDatei(Key, LaufendeNr.Value.ToString()) : AttachedFiles.NewVerknuepfteDatei(AttachedFiles_Guid.Value);
        }

        /// <summary>
        /// Beim Schließen: wurde eine neue Eingangsrechnung gespeichert, kommen ihre vorläufigen Belege in die Ablage
        /// ihres Datums und Schlüssels; ohne Speichern werden die vorläufigen Belege verworfen. Ist der Schlüssel nach
        /// dem Speichern nicht bekannt, bleibt die vorläufige Ablage stehen (kein Beleg geht verloren).
        /// </summary>
        private void AttachedFiles_Cleanup(bool Closing, bool Saved)
        {
            if (!Closing || AttachedFiles == null || AttachedFiles_Guid == null)
                return;
            string TempRoot = AttachedFiles.GetFullPath("");
            int Key = AttachedFile_PrimaryKey();
            if (Saved)
            {
                if (Key <= 0)
                    return;
                var Final = new AttachSingleFilePerDetail(this, AttachedFile_FolderDate().GetFolderPath(), "Eingangsrechnung", null, AttachedFiles_HasUserRights);
                string Target = Final.GetFullPath(Final.GetFolderName(LaufendeNr.Value.ToString(), Final.GetFormattedKey(Key)));
                foreach (string File in AttachedFiles.GetFiles(AttachedFiles_Guid.Value) ?? new string[0])
                {
                    Directory.CreateDirectory(Target);
                    System.IO.File.Copy(File, Path.Combine(Target, Path.GetFileName(File)), true);
                }
            }
            if (!string.IsNullOrEmpty(TempRoot) && Directory.Exists(TempRoot))
                Directory.Delete(TempRoot, true);
        }
        #endregion
    }
}
