/*
 * Builds a top-most error dialog from the given objects. The first part becomes the title, or
 * "Fehler" when it is missing or empty. The remaining non-empty parts fill a read-only text box,
 * separated by blank lines. Each of the three buttons carries a DialogResult (Abort, Retry or
 * Ignore), so clicking one closes a modally shown form and returns that result.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Fehlerfenster der Hauptanwendung ("#Internal.ShowError"): zeigt die Angaben, die eine
    /// Plugin-Domain schickt (die erste als Titel, die übrigen als Text, zuletzt ggf. das
    /// Aufräum-Protokoll) und fragt, wie es weitergeht: Abbrechen, Wiederholen oder Ignorieren.
    /// </summary>
    internal sealed class ErrorForm : Form
    {
        public ErrorForm(params object[] Infos)
        {
            // A null array becomes empty, and null entries become empty strings, so they are
            // skipped as text and never used as the title.
            string[] parts = (Infos ?? new object[0])
                .Select(o => o == null ? string.Empty : o.ToString())
                .ToArray();

            TextBox details = new TextBox();
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            this.SuspendLayout();

            details.Dock = DockStyle.Fill;
            details.Multiline = true;
            details.ReadOnly = true;
            details.ScrollBars = ScrollBars.Both;
            details.Text = string.Join(Environment.NewLine + Environment.NewLine,
                parts.Skip(1).Where(p => !string.IsNullOrEmpty(p)));

            buttons.Dock = DockStyle.Bottom;
            // Right-to-left flow puts the first added button, Ignorieren, at the right edge, so
            // the buttons read Abbrechen, Wiederholen, Ignorieren from left to right.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            buttons.Controls.Add(CreateButton("Ignorieren", DialogResult.Ignore));
            buttons.Controls.Add(CreateButton("Wiederholen", DialogResult.Retry));
            buttons.Controls.Add(CreateButton("Abbrechen", DialogResult.Abort));

            this.ClientSize = new Size(560, 360);
            // Details is added before buttons so that the bottom-docked panel takes its space
            // first and the Fill box gets only what remains.
            this.Controls.Add(details);
            this.Controls.Add(buttons);
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = parts.Length > 0 && !string.IsNullOrEmpty(parts[0]) ? parts[0] : "Fehler";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static Button CreateButton(string Text, DialogResult Result)
        {
            return new Button { Text = Text, DialogResult = Result, AutoSize = true };
        }
    }
}
