/*
 * Shows a fixed dialog with a read-only licence notice and an order section whose link label and
 * logo both open the order address from shared constants. The constructor builds the designer
 * layout, puts the company name into two texts, then wires the click handlers. txtHinweis starts
 * empty and is public, as are both group boxes.
 */
#region

using System;
using System.Diagnostics;
using System.Windows.Forms;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Properties;

#endregion

namespace IxvoTia.OfficeKit.Logon
{
	/// <summary>
	/// Dialog shown for an expired trial, with a link to the web shop.
	/// </summary>
	public class WarningAndOrder : KryptonForm
	{
		#region

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public GroupBox GrpTyp;
		public GroupBox GrpBestand;
		/// <summary>
		/// Its DialogResult of OK closes the dialog; no other button exists.
		/// </summary>
		private OKButton BtnOk;
		private TextBox textBox1;
		private PictureBox PicLogo;
		public TextBox txtHinweis;
		private LinkLabel llblOrder;

		#endregion

		public WarningAndOrder()
		{
			// Both {0} placeholders in the designer texts are filled with the company name after
			// InitializeComponent, so the texts must keep exactly that placeholder.
			SuspendLayout();
			InitializeComponent();

			// Sets again the same 96-DPI scaling that InitializeComponent already applies.
			AutoScaleDimensions = new System.Drawing.SizeF(96.0F, 96.0F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			llblOrder.Text = string.Format(llblOrder.Text, Wo5Consts.Company);
			textBox1.Text = string.Format(textBox1.Text, Wo5Consts.Company);
			ResumeLayout(false);
			// Clicking the logo opens the shop as well.
			llblOrder.LinkClicked += new LinkLabelLinkClickedEventHandler(Order_LinkClicked);
			PicLogo.Click += new EventHandler(Order_LinkClicked);
		}

		#region

		/// <summary>
		/// Clean up any resources being used.
		/// </summary> 
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so this null check keeps Dispose from
			// failing.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Order_LinkClicked(object sender, EventArgs e)
		{
			// Opens the order address in the default browser; an error there is not caught.
			Process.Start(Wo5Consts.OrderURL);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			GrpTyp = new System.Windows.Forms.GroupBox();
			txtHinweis = new System.Windows.Forms.TextBox();
			GrpBestand = new System.Windows.Forms.GroupBox();
			llblOrder = new System.Windows.Forms.LinkLabel();
			textBox1 = new System.Windows.Forms.TextBox();
			PicLogo = new System.Windows.Forms.PictureBox();
			BtnOk = new OKButton();
			GrpTyp.SuspendLayout();
			GrpBestand.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(PicLogo)).BeginInit();
			SuspendLayout();
			// 
			// GrpTyp
			// 
			GrpTyp.Controls.Add(txtHinweis);
			GrpTyp.Location = new System.Drawing.Point(12, 12);
			GrpTyp.Name = "GrpTyp";
			GrpTyp.Size = new System.Drawing.Size(508, 172);
			GrpTyp.TabIndex = 1;
			GrpTyp.TabStop = false;
			GrpTyp.Text = "1. Lizenzinformation";
			// 
			// txtHinweis
			// 
			txtHinweis.BackColor = System.Drawing.SystemColors.Control;
			txtHinweis.BorderStyle = System.Windows.Forms.BorderStyle.None;
			txtHinweis.Location = new System.Drawing.Point(23, 28);
			txtHinweis.Multiline = true;
			txtHinweis.Name = "txtHinweis";
			txtHinweis.ReadOnly = true;
			txtHinweis.Size = new System.Drawing.Size(460, 126);
			txtHinweis.TabIndex = 0;
			txtHinweis.TabStop = false;
			// 
			// GrpBestand
			// 
			GrpBestand.Controls.Add(llblOrder);
			GrpBestand.Controls.Add(textBox1);
			GrpBestand.Controls.Add(PicLogo);
			GrpBestand.Location = new System.Drawing.Point(12, 190);
			GrpBestand.Name = "GrpBestand";
			GrpBestand.Size = new System.Drawing.Size(508, 204);
			GrpBestand.TabIndex = 2;
			GrpBestand.TabStop = false;
			GrpBestand.Text = "2. Bestellen";
			// 
			// llblOrder
			// 
			llblOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular,
													 System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			llblOrder.Location = new System.Drawing.Point(180, 170);
			llblOrder.Name = "llblOrder";
			llblOrder.Size = new System.Drawing.Size(300, 20);
			llblOrder.TabIndex = 0;
			llblOrder.TabStop = true;
			llblOrder.Text = "Jetzt zum {0}-Webshop wechseln...";
			llblOrder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBox1
			// 
			textBox1.BackColor = System.Drawing.SystemColors.Control;
			textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox1.Location = new System.Drawing.Point(23, 28);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.Size = new System.Drawing.Size(460, 33);
			textBox1.TabIndex = 10;
			textBox1.TabStop = false;
			textBox1.Text =
				"Sie können {0}-Lizenzen direkt auf userer Webseite erwerben. Die neue Lizenz wird ihnen nach Zahlungseingang per E-Mail oder direkt per Webservice zur Verfügung gestellt.";
			// 
			// PicLogo
			// 
			PicLogo.Image = Resources.CalvaTo_logo_rgb1;
			PicLogo.InitialImage = Resources.CalvaTo_logo_rgb1;
			PicLogo.Location = new System.Drawing.Point(23, 84);
			PicLogo.Name = "PicLogo";
			PicLogo.Size = new System.Drawing.Size(460, 64);
			PicLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PicLogo.TabIndex = 9;
			PicLogo.TabStop = false;
			// 
			// BtnOk
			// 
			BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			BtnOk.Location = new System.Drawing.Point(530, 12);
			BtnOk.Name = "BtnOk";
			BtnOk.Size = new System.Drawing.Size(90, 28);
			BtnOk.TabIndex = 0;
			BtnOk.Values.Text = "OK";
			// 
			// WarningAndOrder
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(632, 414);
			Controls.Add(GrpTyp);
			Controls.Add(GrpBestand);
			Controls.Add(BtnOk);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "WarningAndOrder";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Hinweis";
			GrpTyp.ResumeLayout(false);
			GrpTyp.PerformLayout();
			GrpBestand.ResumeLayout(false);
			GrpBestand.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(PicLogo)).EndInit();
			ResumeLayout(false);
		}

		#endregion
	}
}
