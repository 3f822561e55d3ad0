/*
 * Management page for e-invoice generation. It shows an info text and a checkbox tied to the
 * DebugPrinting flag of the print manager found under "ZUGFeRD XML". A refresh button rebuilds the
 * text and the checkbox state. A cleanup button sends a "CLEANUP" management command after a
 * Yes/No confirmation. groupBox1 is not declared here and comes from ManagementPageBase.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.ManagementPages
{
    /// <summary>
	/// Verwaltungsseite für die Erzeugung von ZUGFeRD/XRechnung-Daten.
	/// </summary>
	internal sealed class ZUGFeRDManagerInfoPage : ManagementPageBase
	{
		private System.Windows.Forms.CheckBox checkBox1;
		private IxvoTia.Wo5.GUITools.OKButton BtnStdPrtMgrCleanup;
		private IxvoTia.Wo5.GUITools.OKButton btnRefresh;
		private TextBox textBox1;
		/// <summary>
		/// This is assigned in InitPage and read by both event handlers.
		/// </summary>
		public PrintManager ZUGFeRDManager { get; private set; }

		public ZUGFeRDManagerInfoPage()
			: base()
		{
			InitializeComponent();
			// InitPage must follow InitializeComponent because it writes to textBox1 and
			// checkBox1.
			InitPage();
		}

		private void InitPage()
		{
			// Clearing first keeps a refresh from appending the text a second time.
			textBox1.Text = "";
			textBox1.AppendText("ZUGFeRD/XRechnung:" + Environment.NewLine + Environment.NewLine);
			textBox1.AppendText("Hier kann das generieren von Testdaten bei Aufrufen aktiviert werden." + Environment.NewLine +
								Environment.NewLine + "Dadurch können Sie den Entwicklern eine einfache Lösung zur Überprüfung von fehlerhaft" +
								" generierten eRechnungen liefern."
						);

			// The manager is looked up again on every refresh.
			this.ZUGFeRDManager = PrintManager.Find("ZUGFeRD XML");
			// If the value changes, CheckedChanged fires and writes the same value back to
			// DebugPrinting.
			this.checkBox1.Checked = this.ZUGFeRDManager.DebugPrinting;

		}

		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.BtnStdPrtMgrCleanup = new IxvoTia.Wo5.GUITools.OKButton();
			this.btnRefresh = new IxvoTia.Wo5.GUITools.OKButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnRefresh);
			this.groupBox1.Controls.Add(this.BtnStdPrtMgrCleanup);
			this.groupBox1.Controls.Add(this.checkBox1);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Size = new System.Drawing.Size(1312, 722);
			this.groupBox1.Text = "ZUGFDeRDManager Info";
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.Location = new System.Drawing.Point(6, 90);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(1306, 703);
			this.textBox1.TabIndex = 0;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(6, 51);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(170, 17);
			this.checkBox1.TabIndex = 1;
			this.checkBox1.Text = "ZUGFeRD Debug-Daten erzeugen";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// BtnStdPrtMgrCleanup
			// 
			this.BtnStdPrtMgrCleanup.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
			this.BtnStdPrtMgrCleanup.Location = new System.Drawing.Point(1098, 20);
			this.BtnStdPrtMgrCleanup.Name = "BtnStdPrtMgrCleanup";
			this.BtnStdPrtMgrCleanup.Size = new System.Drawing.Size(208, 25);
			this.BtnStdPrtMgrCleanup.TabIndex = 2;
			this.BtnStdPrtMgrCleanup.Values.Text = "eRechnungserzeugung zurücksetzen";
			this.BtnStdPrtMgrCleanup.Click += new System.EventHandler(this.BtnStdPrtMgrCleanup_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(6, 19);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(170, 25);
			this.btnRefresh.TabIndex = 3;
			this.btnRefresh.Values.Text = "Informationen aktualisieren";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// ZUGFeRDManagerInfoPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.Name = "ZUGFeRDManagerInfoPage";
			this.PageName = "ZUGFeRDManager Info";
			this.Size = new System.Drawing.Size(1312, 722);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			this.ZUGFeRDManager.DebugPrinting = this.checkBox1.Checked;
		}

		private void BtnStdPrtMgrCleanup_Click(object sender, System.EventArgs e)
		{
			// Only a Yes answer starts the cleanup.
			if (MessageBox.Show(
					 "Ihre eRechnungserzeugnung wird bei dieser Aktion aufgeräumt." + System.Environment.NewLine +
					 "Hierbei gehen manuelle Änderungen am office freund eRechnung Mapping verloren." + System.Environment.NewLine +
					 System.Environment.NewLine +
					 "Führen Sie die Aktion nicht aus, wenn Sie gerade eine eRechnung erzeugen!" + System.Environment.NewLine +
					 System.Environment.NewLine +
					 "Aktion jetzt ausführen?", "eRechnungserzeugung aufräumen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{

				try
				{
					// Any exception from the command is caught and replaced by a generic failure
					// message, so its details are not shown.
					KitService.DoManagementCommand(ZUGFeRDManager, new ParamContainer(new object[] { "CLEANUP" }));

					MessageBox.Show("Aktion durchgeführt!", "eRechnungserzeugung aufräumen");
				}
				catch (Exception)
				{
					MessageBox.Show("Die Aktion konnte nicht durchgeführt werden.", "eRechnungserzeugung aufräumen");
				}
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			InitPage();
		}
	}
}
