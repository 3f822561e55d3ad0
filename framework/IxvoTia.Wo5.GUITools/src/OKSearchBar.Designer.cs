namespace IxvoTia.Wo5.GUITools;

partial class OKSearchBar {

    #region Component Designer generated code

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
        if (disposing) {
            this._PCS = null;
        }
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.timer1 = new System.Windows.Forms.Timer(this.components);
        this.OkContainer = new OKPanel();
        this.LabelSearch2 = new System.Windows.Forms.Label();
        this.TopBorder = new OKBorderEdge();
        this.TextBoxSearch = new OKTextboxLight();
        this.BtnSpcAlle = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
        this.LabelSearch1 = new OKLabel();
        this.ComboboxSearch = new OKCombobox();
        this.OkContainer.BeginInit();
        this.OkContainer.SuspendLayout();
        this.SuspendLayout();
        // 
        // timer1
        // 
        this.timer1.Interval = 300;
        this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
        // 
        // OkContainer
        // 
        this.OkContainer.Controls.Add(this.LabelSearch2);
        this.OkContainer.Controls.Add(this.TopBorder);
        this.OkContainer.Controls.Add(this.TextBoxSearch);
        this.OkContainer.Controls.Add(this.LabelSearch1);
        this.OkContainer.Controls.Add(this.ComboboxSearch);
        this.OkContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.OkContainer.Location = new System.Drawing.Point(0, 0);
        this.OkContainer.Name = "OkContainer";
        this.OkContainer.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
        this.OkContainer.Size = new System.Drawing.Size(957, 40);
        this.OkContainer.TabIndex = 9;
        // 
        // LabelSearch2
        // 
        this.LabelSearch2.BackColor = System.Drawing.Color.Transparent;
        this.LabelSearch2.Location = new System.Drawing.Point(202, 8);
        this.LabelSearch2.Name = "LabelSearch2";
        this.LabelSearch2.Size = new System.Drawing.Size(52, 20);
        this.LabelSearch2.TabIndex = 15;
        this.LabelSearch2.Text = "in Feld:";
        this.LabelSearch2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // TopBorder
        // 
        this.TopBorder.Dock = System.Windows.Forms.DockStyle.Top;
        this.TopBorder.Location = new System.Drawing.Point(0, 0);
        this.TopBorder.Name = "TopBorder";
        this.TopBorder.Size = new System.Drawing.Size(957, 1);
        this.TopBorder.StateCommon.Color1 = System.Drawing.Color.DarkGray;
        this.TopBorder.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
        this.TopBorder.StateCommon.Width = 1;
        this.TopBorder.TabIndex = 12;
        this.TopBorder.TabStop = false;
        this.TopBorder.Text = "okBorderEdge1";
        // 
        // TextBoxSearch
        // 
        this.TextBoxSearch.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpcAlle});
        this.TextBoxSearch.Chars_Allowed = "";
        this.TextBoxSearch.Location = new System.Drawing.Point(86, 8);
        this.TextBoxSearch.MarkTextOnEnter = true;
        this.TextBoxSearch.Name = "TextBoxSearch";
        this.TextBoxSearch.ProvidedInfo = "";
        this.TextBoxSearch.Size = new System.Drawing.Size(115, 20);
        this.TextBoxSearch.TabIndex = 0;
        this.TextBoxSearch.TabOnEnterKey = true;
        this.TextBoxSearch.WordWrap = false;
        this.TextBoxSearch.TextChanged += new System.EventHandler(this.TextBoxSearch_TextChanged);
        this.TextBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxSearch_KeyDown);
        // 
        // BtnSpcAlle
        // 
        this.BtnSpcAlle.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Form;
        this.BtnSpcAlle.Text = "Alle";
        this.BtnSpcAlle.UniqueName = "FF4A195CD72C4000FF4A195CD72C4000";
        this.BtnSpcAlle.Visible = false;
        // 
        // LabelSearch1
        // 
        this.LabelSearch1.AutoSize = false;
        this.LabelSearch1.Location = new System.Drawing.Point(29, 8);
        this.LabelSearch1.Name = "LabelSearch1";
        this.LabelSearch1.Size = new System.Drawing.Size(56, 20);
        this.LabelSearch1.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LabelSearch1.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
        this.LabelSearch1.TabIndex = 11;
        this.LabelSearch1.TabStop = false;
        this.LabelSearch1.Values.Text = "Suche:";
        // 
        // ComboboxSearch
        // 
        this.ComboboxSearch.AlwaysActive = false;
        this.ComboboxSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ComboboxSearch.DropDownWidth = 200;
        this.ComboboxSearch.FormattingEnabled = false;
        this.ComboboxSearch.Location = new System.Drawing.Point(260, 8);
        this.ComboboxSearch.MarkTextOnEnter = false;
        this.ComboboxSearch.Name = "ComboboxSearch";
        this.ComboboxSearch.ProvidedInfo = "";
        this.ComboboxSearch.ShowEditButton = false;
        this.ComboboxSearch.Size = new System.Drawing.Size(248, 20);
        this.ComboboxSearch.TabIndex = 1;
        this.ComboboxSearch.TabOnEnterKey = false;
        this.ComboboxSearch.TabStop = false;
        this.ComboboxSearch.SelectionChangeCommitted += new System.EventHandler(this.ComboboxSearch_SelectionChangeCommitted);
        this.ComboboxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboboxSearch_KeyDown);
        // 
        // OKSearchBar
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.BackColor = System.Drawing.Color.Gainsboro;
        this.Controls.Add(this.OkContainer);
        this.Name = "OKSearchBar";
        this.Size = new System.Drawing.Size(957, 40);
        this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OKSearchBar_Layout);
        this.OkContainer.EndInit();
        this.OkContainer.ResumeLayout(false);
        this.OkContainer.PerformLayout();
        this.ResumeLayout(false);

    }

    private System.Windows.Forms.Timer timer1;
    private OKLabel LabelSearch1;
    private OKPanel OkContainer;
    public OKTextboxLight TextBoxSearch;
    public OKCombobox ComboboxSearch;
    private OKBorderEdge TopBorder;
    private System.Windows.Forms.Label LabelSearch2;
    public IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny BtnSpcAlle;

    #endregion
}
