/*
 * Lets the user edit the spell-check word list: OnLoad reads the affix codes through
 * SpellingDictionaryHelpers and the .dic file named by NHunspellInfo, and shows the words in the
 * left grid. Selecting a word shows its stored affix codes as checks in the prefix and suffix
 * lists, and the words derived from it in the right grid. Changing a check rebuilds the derived
 * list from the checked codes, and the ToDictionary button writes those codes back into the
 * selected row. When the form closes with DialogResult.OK and rows have changed, OnSaveOnExit
 * rewrites the whole .dic file from the grid's table.
 */
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Tools
{
    [Constants.MenuListedPluginExtAttribute("KIT", "Woerterbuch", "Rechtschreibung", "Wörterbuch", "Rechtschreibung", "Pflegen Sie das Wörterbuch der Rechtschreibprüfung.", "#270EE2", Constants.MenuCategorys.Grundeinstellungen, "Wörterbuch (Rechtschreibung)", "KIT2.0001", OfficeKit.UserAccessRights.StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.Edit, "", false)]
    public sealed partial class SpellDicMaintenance : OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Set in OnLoad together with info; every method that reads affixes or the dictionary file
        /// relies on OnLoad having run first.
        /// </summary>
        SpellingDictionaryHelpers SDH;
        NHunspellInfo info;
        /// <summary>
        /// Column names shared by the dictionary table, the derived-word table and the save
        /// routine; renaming one changes both loading and writing.
        /// </summary>
        const string Col_Wort      = "_vw_fs_Wort";
        const string Col_Stamm     = "Stamm";
        const string Col_AffixTyp  = "_i_AffixTyp";
        const string Col_Quelle    = "_v_fs_Quelle";

        public SpellDicMaintenance()
            : base()
        {
            this.SuspendLayout();
            this.InitializeComponent();

            //
            // Automatische Skalierung entsprechend Screen.DpiX und Screen.DpiY
            //
            this.AutoScaleDimensions  = new System.Drawing.SizeF(96, 96);
            // Set after InitializeComponent, replacing the Inherit mode set there, and inside the
            // Suspend/ResumeLayout pair so the DPI scaling is applied in one layout pass.
            this.AutoScaleMode        = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            this.RefreshGrid.Click    += RefreshGrid_Click;
            this.FromDictionary.Click += FromDictionary_Click;
            this.ToDictionary.Click   += ToDictionary_Click;
        }

        protected override void InitializeNavigation()
        {
            // Only the close button goes into the button bar, so closing is the only way to reach
            // the save in OnSaveOnExit.
            base.InitializeNavigation(this.OkPanelButtonBar, new Control[] { OkButtonClose });
            OkButtonClose.TabIndex = 0;
        }

        // "Schließen" ist der einzige Knopf der Pflege; OnSaveOnExit schreibt das Wörterbuch nur bei DialogResult.OK.
        protected override void CmdClose_Execute(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            base.CmdClose_Execute(sender, e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            info = NHunspellInfo.GetInfo();
            SDH = new SpellingDictionaryHelpers(info.Spelling_AFF_Filename);

            DataTable Affixes = new DataTable("Affixes");

            Affixes.BeginLoadData();
            try
            {
                // "Präfix" is an expression column computed as the negation of "Suffix", so each
                // affix row falls into exactly one of the two check lists.
                Affixes.Columns.AddRange(new DataColumn[]
                {
                    new DataColumn("Beschreibung", typeof(string)),
                    new DataColumn("Code", typeof(char)),
                    new DataColumn("Suffix", typeof(bool )),
                    new DataColumn("Präfix", typeof(bool ), "Not [Suffix]"),
                });

                var PFXCodes = SDH.GetPrefixCodes();
                var SFXCodes = SDH.GetSuffixCodes();

                foreach (var pfx in PFXCodes)
                {
                    Affixes.Rows.Add(pfx.Description, pfx.Code, false);
                }

                foreach (var sfx in SFXCodes)
                {
                    Affixes.Rows.Add(sfx.Description, sfx.Code, true);
                }
            }
            finally
            {
                Affixes.EndLoadData();
            }

            // Each check list gets its own DataView over the same table, so the two filters
            // "[Präfix]" and "[Suffix]" do not interfere with each other.
            var bss = new OKBindingSource(new DataView(Affixes));
            bss.Filter = "[Präfix]";

            PFX_CheckListBox.DataSource   = bss;
            PFX_CheckListBox.DisplayMember = "Beschreibung";
            PFX_CheckListBox.ItemCheck += PFX_CheckListBox_ItemCheck;

            var bss2 = new OKBindingSource(new DataView(Affixes));
            bss2.Filter = "[Suffix]";

            SFX_CheckListBox.DataSource   = bss2;
            SFX_CheckListBox.DisplayMember = "Beschreibung";

            SFX_CheckListBox.ItemCheck += SFX_CheckListBox_ItemCheck;

            RefreshGridContents();
        }

        /// <summary>
        /// True while RefreshGeneratedWordsList sets checks in code; the ItemCheck handlers then do
        /// nothing, so setting the checks does not start another rebuild of the derived list.
        /// </summary>
        bool UpdatingAffixList = false;
        private void PFX_CheckListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (UpdatingAffixList) return;

            // The rebuild is posted with BeginInvoke so it runs after this handler returns;
            // ItemCheck carries the new state in its event arguments, so CheckedItems is read only
            // once the change has been applied.
            this.BeginInvoke(new ThreadStart(ChangeGeneratedWordsList));
        }

        private void SFX_CheckListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (UpdatingAffixList) return;
            this.BeginInvoke(new ThreadStart(ChangeGeneratedWordsList));
        }

        /// <summary>
        /// Joins the codes of the checked prefixes first and then the checked suffixes; for
        /// example, prefix code 'A' plus suffix codes 'N' and 'E' give "ANE".
        /// </summary>
        private string GetAffixesFromCheckLists()
        {
            StringBuilder sb = new StringBuilder();

            foreach (DataRowView drv in this.PFX_CheckListBox.CheckedItems)
            {
                sb.Append((char)drv["Code"]);
            }
            foreach (DataRowView drv in this.SFX_CheckListBox.CheckedItems)
            {
                sb.Append((char)drv["Code"]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the codes from the check lists rather than the row's stored affixes, so the derived
        /// words follow unsaved check changes; a null word from a DBNull cell is ignored
        /// downstream.
        /// </summary>
        private void ChangeGeneratedWordsList()
        {
            if (okGrid1.CurrentRow != null)
            {
                DataRowView dr = okGrid1.DataSource.Current as DataRowView;

                if (dr != null)
                {
                    string n = dr[Col_Wort] as String;

                    RefreshGeneratedWordsList(n, GetAffixesFromCheckLists());
                }
            }
        }

        private void RefreshGridContents()
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                DataTable Woerterbuch = new DataTable("DictionaryEntries");

                Woerterbuch.Columns.AddRange(new DataColumn[]
                {
                    new DataColumn(Col_Wort    , typeof(string)),
                    new DataColumn(Col_AffixTyp, typeof(string)),
                });

                Woerterbuch.BeginLoadData();
                try
                {
                    using (StreamReader sr = new StreamReader(info.Spelling_DIC_Filename, SDH.GetEncoding()))
                    {
                        // The first line of the file is read and thrown away; the save writes the
                        // row count into that same place.
                        string sLine = sr.ReadLine();

                        while (!sr.EndOfStream)
                        {
                            sLine = sr.ReadLine();

                            if (!string.IsNullOrEmpty(sLine))
                            {
                                // Lines starting with a tab are not loaded into the table.
                                if (sLine[0] != '\t')
                                {
                                    // "Haus/NE" gives word "Haus" and affixes "NE"; a line without
                                    // '/' leaves the affix cell null, and so does a line with more
                                    // than one '/', which yields three or more parts.
                                    string[] parts = sLine.Split('/');

                                    string Wort       = parts[0];
                                    string Affixtype  = null ;

                                    if (parts.Length == 2)
                                    {
                                        Affixtype = parts[1];
                                    }
                                       
                                    Woerterbuch.Rows.Add(Wort, Affixtype);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Woerterbuch.EndLoadData();
                }

                // Marks every loaded row as unchanged, so the save can detect edits by row state.
                Woerterbuch.AcceptChanges();

                // The handler is removed from the old binding source before it is replaced and
                // then attached to the new one, so reloading does not stack handlers.
                this.okGrid1.DataSource.CurrentChanged -= DataSource_CurrentChanged;

                this.okGrid1.DataSource = new OKBindingSource(Woerterbuch);

                this.okGrid1.DataSource.CurrentChanged += DataSource_CurrentChanged;

                this.okSearchBar1.Init(OKSearchBar.Mode.DataColumnExpression, Woerterbuch, "_Search");
                // Removing the handler before adding it keeps it to one subscription when the grid
                // is reloaded through RefreshGrid.
                this.okSearchBar1.GUIRefreshNeeded -= okSearchBar1_GUIRefreshNeeded;
                this.okSearchBar1.GUIRefreshNeeded += okSearchBar1_GUIRefreshNeeded;
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void DataSource_CurrentChanged(object sender, EventArgs e)
        {
            if (okGrid1.CurrentRow != null)
            {
                DataRowView dr = okGrid1.DataSource.Current as DataRowView;

                if (dr != null)
                {
                    string n = dr[Col_Wort] as String;
                    // ToString turns a DBNull affix cell into "", so the derived list then holds
                    // only what CreateWordList yields for the bare stem.
                    string a = dr[Col_AffixTyp].ToString();

                    RefreshGeneratedWordsList(n, a);
                }    
            }
        }

        /// <summary>
        /// Fills the right grid with SDH's words for the stem and affix codes, then sets each check
        /// to match those codes; an empty or null stem leaves both the grid and the checks
        /// unchanged.
        /// </summary>
        private void RefreshGeneratedWordsList(string Stem, string Affixes)
        {
            if (!string.IsNullOrEmpty(Stem))
            {
                DataTable generatedwords = new DataTable("DerivedWords");

                generatedwords.BeginLoadData();
                try
                {
                    generatedwords.Columns.AddRange(new DataColumn[]
                    {
                        new DataColumn(Col_Wort    , typeof(string)),
                        new DataColumn("Pallow"    , typeof(int)),
                    });


                    var lWords = SDH.CreateWordList(Stem, Affixes);
                           
                    for (int i = 0; i < lWords.Count; i++)
                    {
                        var a = lWords[i];

                        generatedwords.Rows.Add(a.word, a.pallow);
                    }
                }
                finally
                {
                    generatedwords.EndLoadData();
                }

                okGrid2.DataSource = new OKBindingSource(generatedwords);

                UpdatingAffixList = true;
                try
                {
                    for (int i = 0; i < PFX_CheckListBox.Items.Count; i++)
                    {
                        DataRowView _dr = PFX_CheckListBox.Items[i] as DataRowView;

                        // An item is checked exactly when its code occurs in Affixes; with Affixes
                        // "NE", the item with code 'E' is checked and the one with 'A' is not.
                        PFX_CheckListBox.SetItemChecked(i, !(Affixes.IndexOf((Char)_dr["Code"]) == -1));
                    }

                    for (int i = 0; i < SFX_CheckListBox.Items.Count; i++)
                    {
                        DataRowView _dr = SFX_CheckListBox.Items[i] as DataRowView;

                        SFX_CheckListBox.SetItemChecked(i, !(Affixes.IndexOf((Char)_dr["Code"]) == -1));
                    }
                }
                finally
                {
                    UpdatingAffixList = false;
                }
            }
        }

        private void ToDictionary_Click(object sender, EventArgs e)
        {
            if (okGrid1.CurrentRow != null)
            {
                DataRowView dr = okGrid1.DataSource.Current as DataRowView;

                if (dr != null)
                {
                    // Writing the cell marks the row as Modified, which is what makes OnSaveOnExit
                    // write the file.
                    dr[Col_AffixTyp] = GetAffixesFromCheckLists();

                    // The row is repainted so the new affix codes show at once.
                    okGrid1.InvalidateRow(okGrid1.CurrentCellAddress.Y);
                }
            }
        }

        private void FromDictionary_Click(object sender, EventArgs e)
        {
            if (okGrid1.CurrentRow != null)
            {
                DataRowView dr = okGrid1.DataSource.Current as DataRowView;

                if (dr != null)
                {
                    // Sets the checks and the derived list back to the affixes stored in the row,
                    // discarding check changes that were not yet written with ToDictionary.
                    RefreshGeneratedWordsList(dr[Col_Wort].ToString(), dr[Col_AffixTyp].ToString());
                }
            }
        }

        private void RefreshGrid_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show(this, "Wollen Sie wirklich alle aktuellen Änderungen verwerfen?", "Zurücksetzen", MessageBoxButtons.YesNo))
            {
                // Reloading builds a new table from the file, so every edit not yet saved is lost.
                RefreshGridContents();
            }
        }

        private void okSearchBar1_GUIRefreshNeeded(object sender, EventArgs e)
        {
            var bs = okGrid1.DataSource;
            // Removing the filter with list-change events suspended keeps the grid from redrawing
            // the unfiltered list before the filter is set again.
            bs.SuspendListChangedEvents();
            try
            {
                bs.RemoveFilter();
            }
            finally
            {
                bs.ResumeListChangedEvents();
            }

            // Setting the filter again makes the binding source use the search bar's freshly
            // computed "_Search" column.
            this.okGrid1.DataSource.Filter = "[_Search]";
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);

            // Writes only when closing was not cancelled and the dialog result is OK, which the
            // close command sets.
            if (!e.Cancel && this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                DataTable dt = this.okGrid1.DataSource.GetAttachedDataTable();

                // Rewrites the file only if a row was added, deleted or modified since the load,
                // which AcceptChanges marked as the starting point.
                if (dt.Select(null, null, DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent).Length != 0)
                {
                    // Select with no filter returns the current rows in table order, without
                    // deleted ones; these are the lines written.
                    DataRow[] drs = dt.Select();

                    StringBuilder sb = new StringBuilder();

                    bool Success = false;
                    // Up to five attempts; each failure is swallowed and the next attempt opens
                    // the file again from scratch.
                    for (int iTry = 0; iTry < 5; iTry++)
                    {
                        try
                        {
                            // Truncate empties the existing file; if the file does not exist, the
                            // attempt throws and counts as failed.
                            using (FileStream fs = new FileStream(info.Spelling_DIC_Filename, FileMode.Truncate, FileAccess.Write, FileShare.None))
                            using (StreamWriter sw = new StreamWriter(fs, SDH.GetEncoding()))
                            {
                                // The first line is the word count, matching the line
                                // RefreshGridContents skips when reading.
                                sw.WriteLine(drs.Length);

                                foreach (DataRow dr in drs)
                                {
                                    sb.Clear();

                                    sb.Append(dr[Col_Wort].ToString());
                                    string Affix = dr[Col_AffixTyp].ToString();
                                    if (!string.IsNullOrEmpty(Affix))
                                    {
                                        // A word with stored affixes is written as "Haus/NE"; a
                                        // word with an empty or null affix cell is written as
                                        // "Haus".
                                        sb.Append('/').Append(Affix);
                                    }

                                    sw.WriteLine(sb.ToString());
                                }
                            }
                            Success = true;
                            break;
                        }
                        catch (Exception) { }
                    }

                    if (!Success)
                    {
                        // Choosing Retry cancels the close so the form stays open and saving can
                        // be tried again; Cancel lets the form close without writing.
                        e.Cancel = DialogResult.Retry == MessageBox.Show(this, "Wörterbuch konnte nicht geschrieben werden! Soll es später nochmal probiert werden?", "Wörterbuch schreiben", MessageBoxButtons.RetryCancel);
                    }
                }
            }
        }
    }
}
