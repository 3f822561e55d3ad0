/*
 * A management page that lists the registered print managers and lets the user switch debug
 * printing on or off and send maintenance commands to the standard print manager. The constructor
 * builds the controls and then calls InitPage, which fills the read-only text box; the refresh
 * button runs InitPage again. Each cleanup button first asks for a Yes/No confirmation, then
 * passes a one-element ParamContainer holding a command string to KitService.DoManagementCommand
 * and reports the outcome in a message box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;

namespace IxvoTia.OfficeKit.ManagementPages
{
	/// <summary>
	/// Summary description for PrintManagerInfoPage.
	/// </summary>
	internal sealed class PrintManagerInfoPage : IxvoTia.OfficeKit.ManagementPages.ManagementPageBase
	{
		private System.Windows.Forms.CheckBox checkBox1;
		private IxvoTia.Wo5.GUITools.OKButton BtnStdPrtMgrCleanup;
		private IxvoTia.Wo5.GUITools.OKButton BtnStdPrtMgrCacheCleanup;
		private IxvoTia.Wo5.GUITools.OKButton btnRefresh;
		/// <summary>
		/// Read-only multiline output area, written only by InitPage.
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;
		#region Constructor

		public PrintManagerInfoPage()
		{
			InitializeComponent();

			InitPage();
		}
		/// <summary>
		/// Clears the text first, so repeated calls replace the report instead of appending to it.
		/// The order is: a heading, each manager's name and description, the standard manager's
		/// name, then the standard manager's management info.
		/// </summary>
		private void InitPage()
		{
			textBox1.Text = "";

			textBox1.AppendText("Verfügbare Manager:" + Environment.NewLine + Environment.NewLine);
			foreach (KitPrintServiceInfos pInfo in Plugin.PrintManager.PrintManagerInfos)
			{
				// Placeholder {0} is the newline, so a manager named "A" with description "B"
				// produces "A:", "B" and a blank line.
				textBox1.AppendText(String.Format("{1}:{0}{2}{0}{0}", Environment.NewLine, pInfo.FriendlyName, pInfo.Description));
			}


			textBox1.AppendText("Standard: " + Plugin.PrintManager.StandardManagerName);

			// If this changes the box's state, CheckedChanged fires and writes the same value back
			// to DebugPrinting.
			checkBox1.Checked = IxvoTia.OfficeKit.Plugin.PrintManager.StandardManager.DebugPrinting;

			// A null result skips the management info section, leaving the report ending at the
			// standard manager line.
			ParamContainer pcInfo = KitService.GetManagementInfo(IxvoTia.OfficeKit.Plugin.PrintManager.StandardManager);
			if (pcInfo != null)
				foreach (object inf in (object[])pcInfo)
				{
					// DataSet entries are not shown.
					if (inf is DataSet)
						continue;

					// Attribute arrays contribute only the UniqueId of their PluginAttribute
					// elements, one per line; other attributes are dropped.
					if (inf is Attribute[])
						foreach (Attribute attr in ((Attribute[])inf))
						{
							if (attr is PluginAttribute)
							{
								PluginAttribute pIAttr = (PluginAttribute)attr;
								textBox1.AppendText(pIAttr.UniqueId + Environment.NewLine);
							}
						}
					else
					{
						// Any other entry is shown through its ToString, one per line.
						textBox1.AppendText(inf.ToString() + Environment.NewLine);
					}
				}
		}
		#endregion Constructor

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.BtnStdPrtMgrCleanup = new IxvoTia.Wo5.GUITools.OKButton();
			this.BtnStdPrtMgrCacheCleanup = new IxvoTia.Wo5.GUITools.OKButton();
			this.btnRefresh = new IxvoTia.Wo5.GUITools.OKButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnRefresh);
			this.groupBox1.Controls.Add(this.BtnStdPrtMgrCacheCleanup);
			this.groupBox1.Controls.Add(this.BtnStdPrtMgrCleanup);
			this.groupBox1.Controls.Add(this.checkBox1);
			this.groupBox1.Controls.Add(this.textBox1);
			this.groupBox1.Size = new System.Drawing.Size(1312, 722);
			this.groupBox1.Text = "PrintManager Info";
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
			this.checkBox1.Text = "Debug Standard PrintManager";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// BtnStdPrtMgrCleanup
			// 
			this.BtnStdPrtMgrCleanup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnStdPrtMgrCleanup.Location = new System.Drawing.Point(1098, 20);
			this.BtnStdPrtMgrCleanup.Name = "BtnStdPrtMgrCleanup";
			this.BtnStdPrtMgrCleanup.Size = new System.Drawing.Size(208, 25);
			this.BtnStdPrtMgrCleanup.TabIndex = 2;
			this.BtnStdPrtMgrCleanup.Values.Text = "Manager-Cache zurücksetzen";
			this.BtnStdPrtMgrCleanup.Click += new System.EventHandler(this.BtnStdPrtMgrCleanup_Click);
			// 
			// BtnStdPrtMgrCacheCleanup
			// 
			this.BtnStdPrtMgrCacheCleanup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnStdPrtMgrCacheCleanup.Location = new System.Drawing.Point(1098, 51);
			this.BtnStdPrtMgrCacheCleanup.Name = "BtnStdPrtMgrCacheCleanup";
			this.BtnStdPrtMgrCacheCleanup.Size = new System.Drawing.Size(208, 25);
			this.BtnStdPrtMgrCacheCleanup.TabIndex = 2;
			this.BtnStdPrtMgrCacheCleanup.Values.Text = "Druck-Cache zurücksetzen";
			this.BtnStdPrtMgrCacheCleanup.Click += new System.EventHandler(this.BtnStdPrtMgrCacheCleanup_Click);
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
			// PrintManagerInfoPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.Name = "PrintManagerInfoPage";
			this.PageName = "PrintManager Info";
			this.Size = new System.Drawing.Size(1312, 722);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code

		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Writes straight to the standard manager, so the setting takes effect immediately
			// with no separate save.
			IxvoTia.OfficeKit.Plugin.PrintManager.StandardManager.DebugPrinting = checkBox1.Checked;
		}

		private void BtnStdPrtMgrCleanup_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Ihr Standard Printmanager wird bei dieser Aktion aufgeräumt."
					 + Environment.NewLine + "Hierbei können die jeweils letzten Druckeinstellungen auf diesem Rechner verloren gehen."
					 + Environment.NewLine + "Führen Sie diese Aktion daher nur durch, wenn Sie Probleme mit dem Drucken haben,"
					 + Environment.NewLine + "die Sie anders nicht beheben können."
					 + Environment.NewLine + "Führen Sie die Aktion nicht aus, wenn Sie gerade drucken!"
					 + Environment.NewLine + Environment.NewLine + "Aktion jetzt ausführen?"
					 , "Standard Printmanager aufräumen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Any exception from the command is caught and replaced by a generic failure
				// message, so its details are not shown.
				try
				{
					// The command is identified only by the string "CLEANUP" in the first
					// container slot.
					IxvoTia.OfficeKit.Plugin.KitService.DoManagementCommand(IxvoTia.OfficeKit.Plugin.PrintManager.StandardManager,
						new ParamContainer(new object[] { "CLEANUP" }));

					MessageBox.Show("Aktion durchgeführt!", "Standard Printmanager aufräumen");
				}
				catch (Exception)
				{
					MessageBox.Show("Die Aktion konnte nicht durchgeführt werden.", "Standard Printmanager aufräumen");
				}
			}
		}

		private void BtnStdPrtMgrCacheCleanup_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Aktuell vorbereitete Druckvorgänge werden bei dieser Aktion aufgeräumt."
					 + Environment.NewLine + Environment.NewLine + "Geschwindigkeitsoptimierungen führen machmal zu Datenproblemen."
					 + Environment.NewLine + "Führen Sie diese Aktion aus, wenn ein Druckbericht nicht das tut was er soll,"
					 + Environment.NewLine + "und drucken Sie anschließend erneut."
					 + Environment.NewLine + Environment.NewLine + "Hierfür sollte das aktuelle Fenster nicht geschlossen werden!"
					 + Environment.NewLine + Environment.NewLine + "Aktion jetzt ausführen?"
					 , "Druckvorgang aufräumen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					// Same call pattern as the manager cleanup, but with the command string
					// "VCACHE_EMPTY".
					IxvoTia.OfficeKit.Plugin.KitService.DoManagementCommand(IxvoTia.OfficeKit.Plugin.PrintManager.StandardManager,
						new ParamContainer(new object[] { "VCACHE_EMPTY" }));

					MessageBox.Show("Aktion durchgeführt!", "Druckvorgang aufräumen");
				}
				catch (Exception)
				{
					MessageBox.Show("Die Aktion konnte nicht durchgeführt werden.", "Druckvorgang aufräumen");
				}
			}
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			// Reruns the full rebuild, including re-reading the debug flag into the check box.
			InitPage();
		}
	}
}
