using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Meldungen während des Starts: vor dem Splash (als Besitzer), solange er offen ist, damit
    /// die Meldung nicht hinter ihm verschwindet.
    /// </summary>
    internal static class OKMessageBox
    {
        internal static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
        {
            Form owner = SplashScreenBase.Current;
            if (owner != null && !owner.IsDisposed && owner.Visible)
            {
                if (owner.InvokeRequired)
                    return (DialogResult)owner.Invoke(new System.Func<DialogResult>(() => MessageBox.Show(owner, Text, Caption, Buttons, Icon)));
                return MessageBox.Show(owner, Text, Caption, Buttons, Icon);
            }
            return MessageBox.Show(Text, Caption, Buttons, Icon);
        }
    }
}
