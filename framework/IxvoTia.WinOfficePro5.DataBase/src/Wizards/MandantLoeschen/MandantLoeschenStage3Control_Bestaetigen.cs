/*
 * Builds the German confirmation text for the last page of the client-deletion wizard and shows it
 * in a read-only rich text box. BindFromSession runs the base binding first, then reads the backup
 * path, the chosen delete type and the client details through base.Session, not through its
 * parameter. CustomSettings styles the text box with the base color style. The designer code
 * creates the text box and a scaling component held by the components container, which Dispose
 * releases.
 */
#region Using Directives

using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.Wo5.GUITools;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.OfficeKit.Helpers;

using System.IO;
using System.Text;

#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    /// <summary>
    /// Third and last wizard page: shows a read-only summary of the session so the user can confirm
    /// the deletion with OK.
    /// </summary>
    public class MandantLoeschenStage3Control_Bestaetigen
        : MandantLoeschenStageControlBase
    {
        public MandantLoeschenStage3Control_Bestaetigen()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.WizardInfoTextStyle(this.okRichTextBox1, base.PCS, false);
        }

        /// <summary>
        /// The summary is rebuilt on every bind, so it always reflects the current session values
        /// rather than what was there when the page was first shown.
        /// </summary>
        public override void BindFromSession(MandantLoeschenWizardSession sessionType)
        {
            base.BindFromSession(sessionType);

            StringBuilder sb = new StringBuilder();

            // Three cases: no backup path, a path whose file exists, and a path whose file is
            // missing; the last is still reported so the user sees where the backup was expected.
            if (!string.IsNullOrEmpty(base.Session.BackupFile))
            {
                // File.Exists also returns false for a directory or for a path that cannot be
                // accessed, so those cases also get the "not found" message.
                if (File.Exists(base.Session.BackupFile))
                    sb.AppendLine("Es wurde folgende Backup-Datei erzeugt: ")
                        .AppendLine(base.Session.BackupFile);
                else
                    sb.AppendLine("Es wurde eine Backup-Datei erzeugt, sie kann im System jedoch nicht gefunden werden: ")
                        .AppendLine(base.Session.BackupFile);
            }
            else
                sb.AppendLine("Es wurde trotz Empfehlung kein Backup angefertigt.");

            // Display and Description come from the enum metadata of the chosen delete type, so
            // changing that text changes this summary.
            EnumProperties<MandantLoeschenType> loeschInfo = EnumProperties<MandantLoeschenType>.Get(base.Session.LoeschTyp);

            // MandantInfo must be non-null here, which MandantLoeschenWizard ensures by setting it
            // in its constructor. A null field such as SharedFolder only ends its label's line,
            // because AppendLine(null) appends just the line break.
            sb.AppendLine()
                .AppendLine("Als Löschvorgehen wurde gewählt:")
                .AppendLine()
                .AppendLine(loeschInfo.Display)
                .AppendLine()
                .AppendLine(loeschInfo.Description)
                .AppendLine()
                .Append("Der zu entfernende Mandant: ").AppendLine(base.Session.MandantInfo.AnzeigeName)
                .Append("Datenverzeichnis: ").AppendLine(base.Session.MandantInfo.DatenDirectory)
                .Append("Server: ").AppendLine(base.Session.MandantInfo.Server)
                .Append("Server-Datenbank: ").AppendLine(base.Session.MandantInfo.DbName)
                .Append("Freigegebene Dateien: ").AppendLine(base.Session.MandantInfo.SharedFolder)
                .AppendLine()
                .AppendLine()
                .AppendLine("Starten Sie den Löschvorgang durch Bestätigung mit 'OK'.");

            // Replaces the designer placeholder text loaded from resources in InitializeComponent.
            this.okRichTextBox1.Text = sb.ToString();
        }

        #region dispose & components
        /// <summary>
        /// The text box is released through the Controls collection. The scaling component is
        /// released through the components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private OKRichTextBox okRichTextBox1;
        /// <summary>
        /// It is fixed at 96 DPI on both axes and owned by this control. It is created with the
        /// components container, so disposing the container disposes it.
        /// </summary>
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the property assignments, so
        /// layout and initialization logic run once, after all values are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantLoeschenStage3Control_Bestaetigen));
            this.okRichTextBox1 = new OKRichTextBox();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.Location = new System.Drawing.Point(18, 18);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(580, 300);
            this.okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.TabStop = false;
            this.okRichTextBox1.Text = resources.GetString("okRichTextBox1.Text");
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new float?(96F);
            this.customGUIScaling1.CustomDpiY = new float?(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // MandantLoeschenStage3Control_Bestaetigen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.okRichTextBox1);
            this.Name = "MandantLoeschenStage3Control_Bestaetigen";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        #endregion
    }
}
