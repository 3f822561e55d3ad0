using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Ein Meldungsfenster wie MessageBox mit einer Tabelle zur Auswahl einer Zeile: oben der Text,
    /// darunter die Zeilen der Tabelle, unten die Schaltflächen (Texte nach Wahl). Liefert die
    /// gewählte Schaltfläche und den Index der gewählten Zeile.
    /// </summary>
    public sealed class GridWindow : Form
    {
        private readonly DataGridView grid;

        private GridWindow(DataTable Data, string Text_, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon, MessageBoxDefaultButton DefaultButton, string[] ButtonTexts)
        {
            Text = Caption ?? string.Empty;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(760, 420);

            var top = new Label { Text = Text_ ?? string.Empty, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8), MaximumSize = new Size(740, 0) };
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                DataSource = Data,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
            };

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
            var results = HtmlPreview.ResultsOf(Buttons);
            var buttons = new Button[results.Length];
            for (int i = 0; i < results.Length; i++)
            {
                string caption = ButtonTexts != null && i < ButtonTexts.Length ? ButtonTexts[i] : HtmlPreview.TextOf(results[i]);
                buttons[i] = new Button { Text = caption, DialogResult = results[i], AutoSize = true };
                if (i == (int)DefaultButton >> 8)
                    AcceptButton = buttons[i];
                if (results[i] == DialogResult.Cancel || results.Length == 1)
                    CancelButton = buttons[i];
            }
            for (int i = buttons.Length - 1; i >= 0; i--)
                bottom.Controls.Add(buttons[i]);

            Controls.Add(grid);
            Controls.Add(top);
            Controls.Add(bottom);
        }

        /// <summary>
        /// Zeigt die Tabelle modal; SelectedIndex ist die gewählte Zeile (in der Reihenfolge der
        /// Tabelle), -1 ohne Auswahl.
        /// </summary>
        public static DialogResult Show(IWin32Window Owner, DataTable Data, string Text, string Caption, out int SelectedIndex,
            MessageBoxButtons Buttons = MessageBoxButtons.OK, MessageBoxIcon Icon = MessageBoxIcon.None,
            MessageBoxDefaultButton DefaultButton = MessageBoxDefaultButton.Button1, string[] ButtonTexts = null)
        {
            using (var form = new GridWindow(Data, Text, Caption, Buttons, Icon, DefaultButton, ButtonTexts))
            {
                var result = Owner == null ? form.ShowDialog() : form.ShowDialog(Owner);
                SelectedIndex = form.grid.CurrentRow == null ? -1 : form.grid.CurrentRow.Index;
                return result;
            }
        }
    }
}
