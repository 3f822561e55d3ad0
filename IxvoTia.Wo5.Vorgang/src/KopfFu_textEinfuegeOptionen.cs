/*
 * Modal fixed-size dialog with three radio options for taking over text (insert at start, replace,
 * insert at end). OK and Cancel close it with the matching DialogResult.
 */
namespace IxvoTia.Wo5.Vorgang;

using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

/// <summary>
/// Dialog asking the user how to import Kopf/Fussnote text.
/// Options: insert at beginning, replace entirely, or insert at end.
/// </summary>
public sealed class KopfFußtextEinfuegeOptionen : KryptonForm
{
    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    private Label LblInfo;
    public GroupBox GrpText;
    public OKRadioButton RbTextAmEnde;
    public OKRadioButton RbTextErsetzen;
    public OKRadioButton RbTextAmAnfang;
    private OKButton BtnCancel;
    private OKButton BtnOk;

    public KopfFußtextEinfuegeOptionen() {
        this.SuspendLayout();
        this.InitializeComponent();
        // Set after InitializeComponent, so DPI scaling based on 96 DPI replaces the Inherit mode
        // that the designer code assigns.
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (this.components != null)) this.components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and positions every control while layout is suspended, so the form lays out once at
    /// the end.
    /// </summary>
    private void InitializeComponent() {
        this.LblInfo = new Label();
        this.GrpText = new GroupBox();
        this.RbTextAmEnde = new OKRadioButton();
        this.RbTextErsetzen = new OKRadioButton();
        this.RbTextAmAnfang = new OKRadioButton();
        this.BtnCancel = new OKButton();
        this.BtnOk = new OKButton();
        this.GrpText.SuspendLayout();
        this.SuspendLayout();

        // LblInfo
        this.LblInfo.AutoSize = true;
        this.LblInfo.Location = new System.Drawing.Point(13, 13);
        this.LblInfo.Name = "LblInfo";
        this.LblInfo.Size = new System.Drawing.Size(191, 13);
        this.LblInfo.TabIndex = 14;
        this.LblInfo.Text = @"Wie soll der Text übernommen werden:";

        // GrpText
        this.GrpText.Controls.Add(this.RbTextAmEnde);
        this.GrpText.Controls.Add(this.RbTextErsetzen);
        this.GrpText.Controls.Add(this.RbTextAmAnfang);
        this.GrpText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.GrpText.Location = new System.Drawing.Point(12, 44);
        this.GrpText.Name = "GrpText";
        this.GrpText.Size = new System.Drawing.Size(350, 114);
        this.GrpText.TabIndex = 11;
        this.GrpText.TabStop = false;
        this.GrpText.Text = @"Text";

        // RbTextAmEnde
        this.RbTextAmEnde.Location = new System.Drawing.Point(63, 78);
        this.RbTextAmEnde.Name = "RbTextAmEnde";
        this.RbTextAmEnde.Size = new System.Drawing.Size(115, 16);
        this.RbTextAmEnde.TabIndex = 2;
        this.RbTextAmEnde.Values.Text = @"Am Ende einfügen";

        // RbTextErsetzen
        this.RbTextErsetzen.Location = new System.Drawing.Point(63, 51);
        this.RbTextErsetzen.Name = "RbTextErsetzen";
        this.RbTextErsetzen.Size = new System.Drawing.Size(67, 16);
        this.RbTextErsetzen.TabIndex = 1;
        this.RbTextErsetzen.Values.Text = @"Ersetzen";

        // RbTextAmAnfang
        this.RbTextAmAnfang.Location = new System.Drawing.Point(63, 24);
        this.RbTextAmAnfang.Name = "RbTextAmAnfang";
        this.RbTextAmAnfang.Size = new System.Drawing.Size(125, 16);
        this.RbTextAmAnfang.TabIndex = 0;
        this.RbTextAmAnfang.Values.Text = @"Am Anfang einfügen";

        // BtnCancel
        this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.BtnCancel.Location = new System.Drawing.Point(272, 172);
        this.BtnCancel.Name = "BtnCancel";
        this.BtnCancel.Size = new System.Drawing.Size(90, 28);
        this.BtnCancel.TabIndex = 13;
        this.BtnCancel.Values.Text = @"Abbrechen";

        // BtnOk
        this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.BtnOk.Location = new System.Drawing.Point(176, 172);
        this.BtnOk.Name = "BtnOk";
        this.BtnOk.Size = new System.Drawing.Size(90, 28);
        this.BtnOk.TabIndex = 12;
        this.BtnOk.Values.Text = @"OK";

        // KopfFußtextEinfuegeOptionen
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(374, 208);
        this.Controls.Add(this.LblInfo);
        this.Controls.Add(this.GrpText);
        this.Controls.Add(this.BtnCancel);
        this.Controls.Add(this.BtnOk);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "KopfFußtextEinfuegeOptionen";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = @"Übernahmeoptionen";
        this.GrpText.ResumeLayout(false);
        this.GrpText.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
