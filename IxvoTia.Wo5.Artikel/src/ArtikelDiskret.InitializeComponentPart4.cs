/*
 * Completes the form's designer setup: it configures the binder, builds the insert-options page
 * with three right-anchored drop-down lists, then ends batch initialization and resumes layout on
 * its containers.
 */
namespace IxvoTia.Wo5.Artikel
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.GUIBase;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Remoting;
    using IxvoTia.OfficeKit.GUITools;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Business;
    using static IxvoTia.OfficeKit.UserAccessRights;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUIBase;

    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {
        #region InitializeComponent

        /// <summary>
        /// It calls EndInit and ResumeLayout on many containers, so it belongs after all their
        /// properties are set.
        /// </summary>
        private void InitializeComponentPart4()
        {
            #region lateBinder1

            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 396);
            this.lateBinder1.EditOnSelect = false;

            #endregion
            #region PageEinfuegeoptionen
            // 
            // PageEinfuegeoptionen
            // 
            this.PageEinfuegeoptionen.Controls.Add(this.HGrpEinfuegeoptionen);
            this.PageEinfuegeoptionen.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageEinfuegeoptionen.Name = PageName_PageEinfuegeoptionen;
            this.PageEinfuegeoptionen.Size = new System.Drawing.Size(905, 583);
            this.PageEinfuegeoptionen.Text = "Einfügeoptionen";
            this.PageEinfuegeoptionen.TextDescription = "";
            this.PageEinfuegeoptionen.TextTitle = "";
            this.PageEinfuegeoptionen.ToolTipTitle = "Page ToolTip";
            this.PageEinfuegeoptionen.UniqueName = "F72EA646DE1C4A64F72EA646DE1C4A64";
            // 
            // HGrpEinfuegeoptionen
            // 
            this.HGrpEinfuegeoptionen.HeaderVisibleSecondary = false;
            this.HGrpEinfuegeoptionen.Location = new System.Drawing.Point(15, 15);
            this.HGrpEinfuegeoptionen.Name = "HGrpEinfuegeoptionen";
            // 
            // HGrpEinfuegeoptionen.Panel
            // 
            this.HGrpEinfuegeoptionen.Panel.Controls.Add(this.Typ);
            this.HGrpEinfuegeoptionen.Panel.Controls.Add(this.TypLbl);
            this.HGrpEinfuegeoptionen.Panel.Controls.Add(this.Berechnungsvorschrift);
            this.HGrpEinfuegeoptionen.Panel.Controls.Add(this.BerechnungsvorschriftLbl);
            this.HGrpEinfuegeoptionen.Panel.Controls.Add(this.Gruppe);
            this.HGrpEinfuegeoptionen.Panel.Controls.Add(this.GruppeLbl);
            this.HGrpEinfuegeoptionen.Panel.Padding = new System.Windows.Forms.Padding(15, 15, 10, 15);
            this.HGrpEinfuegeoptionen.Size = new System.Drawing.Size(487, 213);
            this.HGrpEinfuegeoptionen.TabIndex = 0;
            this.HGrpEinfuegeoptionen.ValuesPrimary.Heading = "Einfügeoptionen in Auftrag";
            this.HGrpEinfuegeoptionen.ValuesPrimary.Image = null;
            // 
            // Typ
            // 
            this.Typ.AlwaysActive = false;
            this.Typ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Typ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Typ.DropDownWidth = 110;
            this.Typ.FormattingEnabled = false;
            this.Typ.Location = new System.Drawing.Point(205, 85);
            this.Typ.MarkTextOnEnter = true;
            this.Typ.Name = "Typ";
            this.Typ.PCS = null;
            this.Typ.ProvidedInfo = "";
            this.Typ.ShowEditButton = false;
            this.Typ.Size = new System.Drawing.Size(253, 21);
            this.Typ.TabIndex = 3;
            this.Typ.TabOnEnterKey = true;
            // 
            // TypLbl
            // 
            this.TypLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TypLbl.BackColor = System.Drawing.Color.Transparent;
            this.TypLbl.Location = new System.Drawing.Point(12, 87);
            this.TypLbl.Name = "TypLbl";
            this.TypLbl.Size = new System.Drawing.Size(187, 19);
            this.TypLbl.TabIndex = 6;
            this.TypLbl.Text = "Typ:";
            this.TypLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Berechnungsvorschrift
            // 
            this.Berechnungsvorschrift.AlwaysActive = false;
            this.Berechnungsvorschrift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Berechnungsvorschrift.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Berechnungsvorschrift.DropDownWidth = 110;
            this.Berechnungsvorschrift.FormattingEnabled = false;
            this.Berechnungsvorschrift.Location = new System.Drawing.Point(205, 58);
            this.Berechnungsvorschrift.MarkTextOnEnter = true;
            this.Berechnungsvorschrift.Name = "Berechnungsvorschrift";
            this.Berechnungsvorschrift.PCS = null;
            this.Berechnungsvorschrift.ProvidedInfo = "";
            this.Berechnungsvorschrift.ShowEditButton = false;
            this.Berechnungsvorschrift.Size = new System.Drawing.Size(253, 21);
            this.Berechnungsvorschrift.TabIndex = 2;
            this.Berechnungsvorschrift.TabOnEnterKey = true;
            // 
            // BerechnungsvorschriftLbl
            // 
            this.BerechnungsvorschriftLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BerechnungsvorschriftLbl.BackColor = System.Drawing.Color.Transparent;
            this.BerechnungsvorschriftLbl.Location = new System.Drawing.Point(12, 60);
            this.BerechnungsvorschriftLbl.Name = "BerechnungsvorschriftLbl";
            this.BerechnungsvorschriftLbl.Size = new System.Drawing.Size(187, 19);
            this.BerechnungsvorschriftLbl.TabIndex = 4;
            this.BerechnungsvorschriftLbl.Text = "Berechnungsvorschrift:";
            this.BerechnungsvorschriftLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Gruppe
            // 
            this.Gruppe.AlwaysActive = false;
            this.Gruppe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Gruppe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Gruppe.DropDownWidth = 110;
            this.Gruppe.FormattingEnabled = false;
            this.Gruppe.Location = new System.Drawing.Point(205, 31);
            this.Gruppe.MarkTextOnEnter = true;
            this.Gruppe.Name = "Gruppe";
            this.Gruppe.PCS = null;
            this.Gruppe.ProvidedInfo = "";
            this.Gruppe.ShowEditButton = false;
            this.Gruppe.Size = new System.Drawing.Size(253, 21);
            this.Gruppe.TabIndex = 1;
            this.Gruppe.TabOnEnterKey = true;
            // 
            // GruppeLbl
            // 
            this.GruppeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GruppeLbl.BackColor = System.Drawing.Color.Transparent;
            this.GruppeLbl.Location = new System.Drawing.Point(12, 33);
            this.GruppeLbl.Name = "GruppeLbl";
            this.GruppeLbl.Size = new System.Drawing.Size(187, 19);
            this.GruppeLbl.TabIndex = 2;
            this.GruppeLbl.Text = "Gruppe:";
            this.GruppeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            #endregion
            #region ArtikelDiskret
            // 
            // ArtikelDiskret
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Name = "ArtikelDiskret";
            this.Text = "OfficeFreund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVKalkulation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lieferant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FixedSizeBindingList_PreisGruppe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageAllgemein)).EndInit();
            this.PageAllgemein.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpZusaetze.Panel)).EndInit();
            this.HGrpZusaetze.Panel.ResumeLayout(false);
            this.HGrpZusaetze.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpZusaetze)).EndInit();
            this.HGrpZusaetze.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten.Panel)).EndInit();
            this.HGrpHauptdaten.Panel.ResumeLayout(false);
            this.HGrpHauptdaten.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten)).EndInit();
            this.HGrpHauptdaten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PagePreiskalkulation)).EndInit();
            this.PagePreiskalkulation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKalkulation.Panel)).EndInit();
            this.HGrpKalkulation.Panel.ResumeLayout(false);
            this.HGrpKalkulation.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKalkulation)).EndInit();
            this.HGrpKalkulation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GroupKalkulation.Panel)).EndInit();
            this.GroupKalkulation.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GroupKalkulation)).EndInit();
            this.GroupKalkulation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpLieferant.Panel)).EndInit();
            this.HGrpLieferant.Panel.ResumeLayout(false);
            this.HGrpLieferant.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpLieferant)).EndInit();
            this.HGrpLieferant.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageEinfuegeoptionen)).EndInit();
            this.PageEinfuegeoptionen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpEinfuegeoptionen.Panel)).EndInit();
            this.HGrpEinfuegeoptionen.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpEinfuegeoptionen)).EndInit();
            this.HGrpEinfuegeoptionen.ResumeLayout(false);
            this.ResumeLayout(false);
            #endregion
        }

        #endregion
    }
}
