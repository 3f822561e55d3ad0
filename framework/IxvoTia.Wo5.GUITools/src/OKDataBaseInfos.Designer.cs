using IxvoTia.OfficeKit.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Identity = IxvoTia.OfficeKit.Logon.PrincipalAccess;

namespace IxvoTia.Wo5.GUITools
{
    partial class OKDataBaseInfos
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">"True", wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls "False".</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.okGridLight1 = new OKGridLight();
            this.eigenschaftDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.wertDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.infoEintragBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okGridLight1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoEintragBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.okGridLight1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(20, 19, 20, 19);
            this.groupBox1.Size = new System.Drawing.Size(2058, 873);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Datenbank";
            // 
            // okGridLight1
            // 
            this.okGridLight1.AllowUserToAddRows = false;
            this.okGridLight1.AllowUserToDeleteRows = false;
            this.okGridLight1.AllowUserToResizeRows = false;
            this.okGridLight1.AutoGenerateColumns = false;
            this.okGridLight1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.okGridLight1.ColumnHeadersVisible = false;
            this.okGridLight1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.eigenschaftDataGridViewTextBoxColumn,
            this.wertDataGridViewTextBoxColumn});
            this.okGridLight1.DataSource = this.infoEintragBindingSource;
            this.okGridLight1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.okGridLight1.DrawInfoNoData = false;
            this.okGridLight1.Location = new System.Drawing.Point(20, 43);
            this.okGridLight1.Margin = new System.Windows.Forms.Padding(6);
            this.okGridLight1.Name = "okGridLight1";
            this.okGridLight1.ReadOnly = true;
            this.okGridLight1.RowHeadersVisible = false;
            this.okGridLight1.RowHeadersWidth = 20;
            this.okGridLight1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.okGridLight1.Size = new System.Drawing.Size(2018, 811);
            this.okGridLight1.TabIndex = 0;
            // 
            // eigenschaftDataGridViewTextBoxColumn
            // 
            this.eigenschaftDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.eigenschaftDataGridViewTextBoxColumn.DataPropertyName = "Eigenschaft";
            this.eigenschaftDataGridViewTextBoxColumn.HeaderText = "Eigenschaft";
            this.eigenschaftDataGridViewTextBoxColumn.Name = "eigenschaftDataGridViewTextBoxColumn";
            this.eigenschaftDataGridViewTextBoxColumn.ReadOnly = true;
            this.eigenschaftDataGridViewTextBoxColumn.Width = 5;
            // 
            // wertDataGridViewTextBoxColumn
            // 
            this.wertDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.wertDataGridViewTextBoxColumn.DataPropertyName = "Wert";
            this.wertDataGridViewTextBoxColumn.HeaderText = "Wert";
            this.wertDataGridViewTextBoxColumn.Name = "wertDataGridViewTextBoxColumn";
            this.wertDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // infoEintragBindingSource
            // 
            this.infoEintragBindingSource.DataSource = typeof(InfoEintrag);
            // 
            // OKDataBaseInfos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "OKDataBaseInfos";
            this.Size = new System.Drawing.Size(2058, 873);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okGridLight1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoEintragBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private OKGridLight okGridLight1;
        private BindingSource infoEintragBindingSource;
        private DataGridViewTextBoxColumn eigenschaftDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn wertDataGridViewTextBoxColumn;
    }
}
