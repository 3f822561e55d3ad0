namespace IxvoTia.OfficeKit
{
    partial class OfficeKitManagement
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("MainMenu");
			System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("DataBaseManager");
			System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("PrintManager");
			System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("ConfigurationManager");
			System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("ZUGFeRDManager");
			System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("RequiredComponents", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5});
			System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("AssemblyManager");
			System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("DomainManager");
			System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("PluginManager");
			System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("CleanupManager");
			System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Components", new System.Windows.Forms.TreeNode[] {
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10});
			System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("System");
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfficeKitManagement));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.treeView1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(10);
			this.splitContainer1.Size = new System.Drawing.Size(632, 453);
			this.splitContainer1.SplitterDistance = 210;
			this.splitContainer1.TabIndex = 0;
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			treeNode1.Name = "MainMenuEntry";
			treeNode1.Text = "MainMenu";
			treeNode2.Name = "DataBaseManagerEntry";
			treeNode2.Text = "DataBaseManager";
			treeNode2.ToolTipText = "registrierte Daten-Abonnements";
			treeNode3.Name = "PrintManagerEntry";
			treeNode3.Text = "PrintManager";
			treeNode3.ToolTipText = "Debugging für Standard Manager und Liste verfügbarer Manager";
			treeNode4.Name = "ConfigurationManagerEntry";
			treeNode4.Text = "ConfigurationManager";
			treeNode4.ToolTipText = "Globale Einstellungen und GUI Palette";
			treeNode6.Name = "RequiredComponentsEntry";
			treeNode6.Text = "RequiredComponents";
			treeNode7.Name = "AssemblyManagerEntry";
			treeNode7.Text = "AssemblyManager";
			treeNode8.Name = "DomainManagerEntry";
			treeNode8.Text = "DomainManager";
			treeNode8.ToolTipText = "Aktive Teile der Software";
			treeNode9.Name = "PluginManagerEntry";
			treeNode9.Text = "PluginManager";
			treeNode9.ToolTipText = "Verfügbare Plugins";
			treeNode10.Name = "CleanupManagerEntry";
			treeNode10.Text = "CleanupManager";
			treeNode10.ToolTipText = "Logbuch für Cleanups (aktivieren und ansehen)";
			treeNode11.Name = "ComponentsEntry";
			treeNode11.Text = "Components";
			treeNode12.Name = "SystemEntry";
			treeNode12.Text = "System";
			treeNode12.ToolTipText = "Nutzung der Systemresourcen";
			treeNode5.Name = "ZUGFeRDManagerEntry";
			treeNode5.Text = "ZUGFeRDManager";
			treeNode5.ToolTipText = "Debugging für eRechnungserzeugung";
			this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode6,
            treeNode11,
            treeNode12});
			this.treeView1.Size = new System.Drawing.Size(210, 453);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// OfficeKitManagement
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(632, 453);
			this.Controls.Add(this.splitContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "OfficeKitManagement";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "OfficeKitManagement";
			this.TopMost = true;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Shown += new System.EventHandler(this.OfficeKitManagement_RunApplication);
			this.Click += new System.EventHandler(this.OfficeKitManagement_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OfficeKitManagement_Closing);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TreeView treeView1;
	}
}
