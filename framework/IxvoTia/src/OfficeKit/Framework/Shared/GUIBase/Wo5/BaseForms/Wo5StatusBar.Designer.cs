using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.OfficeKit.Framework.Shared.GUIBase.Wo5.BaseForms
{
    partial class Wo5StatusBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private IxvoTia.Wo5.GUITools.OKPanel OkPanelContainer;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge BorderStatusBarDiv2;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonLabel RootStatusBarContextInfo;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge BorderStatusBarDiv1;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge BorderStatusBarTop;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel AnimatedGifContainer;
        private PictureBox AnimatedWorkGif;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonLabel RootStatusBarUser;
        private ToolTip LogToolTip;
        private KryptonBorderEdge BorderStatusBarDiv3;
        private KryptonLabel RootStatusBarWork;

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IxvoTia.OfficeKit.Framework.Shared.GUIBase.Wo5.BaseForms.Wo5StatusBar));
            this.OkPanelContainer = new IxvoTia.Wo5.GUITools.OKPanel();
            this.BorderStatusBarDiv3 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge();
            this.BorderStatusBarDiv2 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge();
            this.RootStatusBarContextInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonLabel();
            this.BorderStatusBarDiv1 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge();
            this.RootStatusBarWork = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonLabel();
            this.BorderStatusBarTop = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge();
            this.AnimatedGifContainer = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel();
            this.AnimatedWorkGif = new System.Windows.Forms.PictureBox();
            this.RootStatusBarUser = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonLabel();
            this.LogToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContainer)).BeginInit();
            this.OkPanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AnimatedGifContainer)).BeginInit();
            this.AnimatedGifContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AnimatedWorkGif)).BeginInit();
            this.SuspendLayout();
            // 
            // OkPanelContainer
            // 
            this.OkPanelContainer.Controls.Add(this.BorderStatusBarDiv3);
            this.OkPanelContainer.Controls.Add(this.BorderStatusBarDiv2);
            this.OkPanelContainer.Controls.Add(this.RootStatusBarContextInfo);
            this.OkPanelContainer.Controls.Add(this.BorderStatusBarDiv1);
            this.OkPanelContainer.Controls.Add(this.RootStatusBarWork);
            this.OkPanelContainer.Controls.Add(this.BorderStatusBarTop);
            this.OkPanelContainer.Controls.Add(this.AnimatedGifContainer);
            this.OkPanelContainer.Controls.Add(this.RootStatusBarUser);
            this.OkPanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OkPanelContainer.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContainer.Name = "OkPanelContainer";
            this.OkPanelContainer.Size = new System.Drawing.Size(1000, 73);
            this.OkPanelContainer.StateCommon.Color1 = Wo5Colors.StatusBarBackColor;
            this.OkPanelContainer.StateCommon.Color2 = Wo5Colors.StatusBarBackColor;
            this.OkPanelContainer.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.SolidTopToBottom;
            this.OkPanelContainer.TabIndex = 29;
            // 
            // BorderStatusBarDiv3
            // 
            this.BorderStatusBarDiv3.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderForm;
            this.BorderStatusBarDiv3.Location = new System.Drawing.Point(719, 7);
            this.BorderStatusBarDiv3.Margin = new System.Windows.Forms.Padding(0);
            this.BorderStatusBarDiv3.Name = "BorderStatusBarDiv3";
            this.BorderStatusBarDiv3.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderStatusBarDiv3.Size = new System.Drawing.Size(1, 49);
            this.BorderStatusBarDiv3.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.BorderStatusBarDiv3.StateCommon.Color2 = System.Drawing.Color.WhiteSmoke;
            this.BorderStatusBarDiv3.TabIndex = 36;
            this.BorderStatusBarDiv3.Text = "kryptonBorderEdge7";
            // 
            // BorderStatusBarDiv2
            // 
            this.BorderStatusBarDiv2.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderForm;
            this.BorderStatusBarDiv2.Location = new System.Drawing.Point(405, 6);
            this.BorderStatusBarDiv2.Margin = new System.Windows.Forms.Padding(0);
            this.BorderStatusBarDiv2.Name = "BorderStatusBarDiv2";
            this.BorderStatusBarDiv2.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderStatusBarDiv2.Size = new System.Drawing.Size(1, 49);
            this.BorderStatusBarDiv2.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.BorderStatusBarDiv2.StateCommon.Color2 = System.Drawing.Color.WhiteSmoke;
            this.BorderStatusBarDiv2.TabIndex = 35;
            this.BorderStatusBarDiv2.Text = "kryptonBorderEdge8";
            // 
            // RootStatusBarContextInfo
            // 
            this.RootStatusBarContextInfo.AutoSize = false;
            this.RootStatusBarContextInfo.Location = new System.Drawing.Point(409, 6);
            this.RootStatusBarContextInfo.Name = "RootStatusBarContextInfo";
            this.RootStatusBarContextInfo.Size = new System.Drawing.Size(256, 49);
            this.RootStatusBarContextInfo.StateCommon.ShortText.Color1 = System.Drawing.Color.Black;
            this.RootStatusBarContextInfo.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.RootStatusBarContextInfo.TabIndex = 34;
            this.RootStatusBarContextInfo.Values.Text = "... Daten werden geladen.";
            // 
            // BorderStatusBarDiv1
            // 
            this.BorderStatusBarDiv1.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderForm;
            this.BorderStatusBarDiv1.Location = new System.Drawing.Point(179, 6);
            this.BorderStatusBarDiv1.Margin = new System.Windows.Forms.Padding(0);
            this.BorderStatusBarDiv1.Name = "BorderStatusBarDiv1";
            this.BorderStatusBarDiv1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderStatusBarDiv1.Size = new System.Drawing.Size(1, 49);
            this.BorderStatusBarDiv1.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.BorderStatusBarDiv1.StateCommon.Color2 = System.Drawing.Color.WhiteSmoke;
            this.BorderStatusBarDiv1.TabIndex = 33;
            this.BorderStatusBarDiv1.Text = "kryptonBorderEdge7";
            // 
            // RootStatusBarWork
            // 
            this.RootStatusBarWork.AutoSize = false;
            this.RootStatusBarWork.Location = new System.Drawing.Point(183, 6);
            this.RootStatusBarWork.Name = "RootStatusBarWork";
            this.RootStatusBarWork.Size = new System.Drawing.Size(219, 49);
            this.RootStatusBarWork.StateCommon.ShortText.Color1 = System.Drawing.Color.Black;
            this.RootStatusBarWork.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.RootStatusBarWork.TabIndex = 32;
            this.RootStatusBarWork.Values.Text = "Text";
            // 
            // BorderStatusBarTop
            // 
            this.BorderStatusBarTop.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderForm;
            this.BorderStatusBarTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.BorderStatusBarTop.Location = new System.Drawing.Point(0, 0);
            this.BorderStatusBarTop.Margin = new System.Windows.Forms.Padding(0);
            this.BorderStatusBarTop.Name = "BorderStatusBarTop";
            this.BorderStatusBarTop.Size = new System.Drawing.Size(1000, 1);
            this.BorderStatusBarTop.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderStatusBarTop.TabIndex = 31;
            this.BorderStatusBarTop.Text = "kryptonBorderEdge8";
            this.BorderStatusBarTop.Visible = false;
            // 
            // AnimatedGifContainer
            // 
            this.AnimatedGifContainer.AutoSize = true;
            this.AnimatedGifContainer.Controls.Add(this.AnimatedWorkGif);
            this.AnimatedGifContainer.Location = new System.Drawing.Point(0, 6);
            this.AnimatedGifContainer.Margin = new System.Windows.Forms.Padding(0);
            this.AnimatedGifContainer.Name = "AnimatedGifContainer";
            this.AnimatedGifContainer.Size = new System.Drawing.Size(24, 24);
            this.AnimatedGifContainer.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.AnimatedGifContainer.StateCommon.Color2 = System.Drawing.Color.Transparent;
            this.AnimatedGifContainer.TabIndex = 30;
            // 
            // AnimatedWorkGif
            // 
            this.AnimatedWorkGif.BackColor = System.Drawing.Color.Transparent;
            this.AnimatedWorkGif.BackgroundImageLayout = ImageLayout.None;
            this.AnimatedWorkGif.ErrorImage = null;
            this.AnimatedWorkGif.Image = ((System.Drawing.Image)(resources.GetObject("AnimatedWorkGif.Image")));
            this.AnimatedWorkGif.InitialImage = null;
            this.AnimatedWorkGif.Location = new System.Drawing.Point(4, 4);
            this.AnimatedWorkGif.Margin = new System.Windows.Forms.Padding(4);
            this.AnimatedWorkGif.Name = "AnimatedWorkGif";
            this.AnimatedWorkGif.Size = new System.Drawing.Size(16, 16);
            this.AnimatedWorkGif.TabIndex = 10;
            this.AnimatedWorkGif.TabStop = false;
            this.AnimatedWorkGif.Visible = false;
            // 
            // RootStatusBarUser
            // 
            this.RootStatusBarUser.AutoSize = false;
            this.RootStatusBarUser.Location = new System.Drawing.Point(761, 7);
            this.RootStatusBarUser.Name = "RootStatusBarUser";
            this.RootStatusBarUser.Size = new System.Drawing.Size(148, 49);
            this.RootStatusBarUser.StateCommon.ShortText.Color1 = System.Drawing.Color.DimGray;
            this.RootStatusBarUser.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.RootStatusBarUser.TabIndex = 29;
            this.RootStatusBarUser.Values.Text = "Admin";
            // 
            // LogToolTip
            // 
            this.LogToolTip.IsBalloon = true;
            this.LogToolTip.ToolTipTitle = "Log-Einträge";
            // 
            // Wo5StatusBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.OkPanelContainer);
            this.Name = "Wo5StatusBar";
            this.Size = new System.Drawing.Size(1000, 73);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContainer)).EndInit();
            this.OkPanelContainer.ResumeLayout(false);
            this.OkPanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AnimatedGifContainer)).EndInit();
            this.AnimatedGifContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AnimatedWorkGif)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
