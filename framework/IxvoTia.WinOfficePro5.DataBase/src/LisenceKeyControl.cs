/*
 * A WinForms user control for entering a license code split across four text boxes. KeyType picks
 * the format: LicensePack uses 24 characters (6 per box, upper-cased), OnlineLicense uses 16 (4
 * per box, casing kept). Writing LisenceKey or LisenceKeyBytes normalises the value and hands it
 * to SetCode, which cuts it into the boxes; reading LisenceKey joins them again. Entering the
 * control checks the clipboard and shows the paste command only when the clipboard holds exactly
 * the expected number of valid characters. Each box marks invalid characters when validated and
 * moves focus on when full.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting.FrameworkSecurity;
using System.Text;
using System.ServiceProcess;


namespace IxvoTia.WinOfficePro5.DataBase {
    /// <summary>
    ///Lizenzschlüssel auf verschiedenen Anwendungsbenutzersichten anzeigen.
    ///</summary>
    public class LisenceKeyControl : UserControl {

        /// <summary>
        /// LicensePack selects the 24-character code, OnlineLicense the 16-character code.
        /// </summary>
        public enum Mode {
            LicensePack= 0,
            OnlineLicense= 1
        }

        /// <summary>
        /// The KeyType setter reapplies box lengths and casing only when the value actually
        /// changes.
        /// </summary>
        private Mode _KeyType;
        /// <summary>
        ///Wird für Lizenzauswahl der Onlinelizenz benutzt! Default is Normale Dienstleistungslizenz
        /// </summary>
        [DefaultValue(typeof(Mode),"LicensePack")]
        public Mode KeyType { get { return _KeyType; } set { if (value != _KeyType) { _KeyType= value; SetFieldLengthForKeyType(); } } }

        public LisenceKeyControl() {
            SuspendLayout();

            // _KeyType already defaults to LicensePack, so this assignment sees no change and does
            // not call SetFieldLengthForKeyType before InitializeComponent has created the boxes.
            KeyType= Mode.LicensePack;
            InitializeComponent();

            // Set after InitializeComponent so DPI scaling replaces the Inherit mode the designer
            // assigns.
            AutoScaleDimensions= new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            ResumeLayout(false);
         

            // Applies the lengths now that the boxes exist; Validating is wired here, TextChanged
            // in the designer code.
            SetFieldLengthForKeyType();
            LizKey_1.Validating += new System.ComponentModel.CancelEventHandler(LicenseCodeBlock_Validating);
            LizKey_2.Validating += new System.ComponentModel.CancelEventHandler(LicenseCodeBlock_Validating);
            LizKey_3.Validating += new System.ComponentModel.CancelEventHandler(LicenseCodeBlock_Validating);
            LizKey_4.Validating += new System.ComponentModel.CancelEventHandler(LicenseCodeBlock_Validating);
        }
 
        private void SetFieldLengthForKeyType() {
            SetFieldLengthForKeyType(KeyType);
        }


        /// <summary>
        /// Per-box length times four gives the total SetCode expects: 6 × 4 = 24 for LicensePack, 4
        /// × 4 = 16 otherwise.
        /// </summary>
        private void SetFieldLengthForKeyType(Mode KeyType) {
            this.LizKey_1.MaxLength= this.LizKey_2.MaxLength= this.LizKey_3.MaxLength= this.LizKey_4.MaxLength= (KeyType== Mode.LicensePack) ? 6 : 4;
            this.LizKey_1.CharacterCasing=
                this.LizKey_4.CharacterCasing= this.LizKey_3.CharacterCasing= this.LizKey_2.CharacterCasing= ((KeyType != Mode.LicensePack) ? CharacterCasing.Normal : CharacterCasing.Upper);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }

        protected override void OnEnter(EventArgs e) {
            CheckClipBoard();
            base.OnEnter(e);
        }

        protected override void OnMouseEnter(EventArgs e) {
            CheckClipBoard();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Keeps only characters SecurityCodeNumbers.IsValid accepts and counts them; the paste
        /// command is shown and the filtered string returned only when exactly 24 (LicensePack) or
        /// 16 remain. Any other count, or a clipboard without text, hides the command and returns
        /// null.
        /// </summary>
        public string CheckClipBoard() {
            if (Clipboard.ContainsText()) {
                string Text = Clipboard.GetText();
                Predicate<char> IsValid= new Predicate<char>((c) => { return SecurityCodeNumbers.IsValid(c); });
                int ItemCount= KeyType == Mode.LicensePack ? 24 : 16;
                StringBuilder Builder = new StringBuilder();
                for (int i= 0; i < Text.Length; i++)
                    if (IsValid(Text[i]))
                        Builder.Append(Text[i]);
                if (Builder.Length == ItemCount) {
                    this.CmdFromClipboard.Enabled= true;
                    this.CmdFromClipboard.Visible= true;
                    return Builder.ToString();
                }

            }
            CmdFromClipboard.Enabled= false;
            CmdFromClipboard.Visible= false;
            return null;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LisenceKey {
            get {
                // Boxes are joined with no separator, so a full LicensePack key reads back as 24
                // characters.
                return this.LizKey_1.Text + this.LizKey_2.Text + this.LizKey_3.Text + this.LizKey_4.Text;
            }
            set {
                // In LicensePack mode spaces are removed, null becomes empty, and the text is
                // converted to bytes and back to a 24-character string before SetCode;
                // OnlineLicense values go to SetCode unchanged and must already be 16 characters
                // long.
                if (KeyType == Mode.LicensePack) {
                    //Installationskey muss genau OfficeKitConsts.InstallKeyCodeLength lang sein!
                    string ArgumentExceptionCheck= SecurityCodeNumbers.ToString(SecurityCodeNumbers.ToShortestByteArray(value==null ? string.Empty : value.Replace(" ", string.Empty)), 24);
                    SetCode(ArgumentExceptionCheck);
                } else {
                    SetCode(value);
                }
            }
        }

        private void SetCode(string fixedSize)
        {
            // Chunk size is a quarter of the length: 24 gives 6, 16 gives 4. With 24, i runs 0, 6,
            // 12, 18 and i / 6 picks boxes 1 to 4.
            int codeLength = (KeyType == Mode.OnlineLicense) ? 16 : 24;
            // Wrong lengths throw here before any box is changed.
            if (fixedSize.Length != codeLength) throw new ArgumentException("Code must have fixed Size defined in OfficeKitConsts!");
            int nextNumCount = codeLength / 4;
            if (nextNumCount * 4 < codeLength) throw new InvalidProgramException("InstallKeyCodeLength muss durch 4 teilbar sein!");
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < codeLength; i += nextNumCount)
            {
                // Cleared for each chunk so every box gets only its own characters.
                builder.Length = 0;
                for (int j = 0; j < nextNumCount; j++)
                {
                    builder.Append(fixedSize[i + j]);
                }

                switch (i / nextNumCount)
                {
                    case 0: this.LizKey_1.Text = builder.ToString(); break;
                    case 1: this.LizKey_2.Text = builder.ToString(); break;
                    case 2: this.LizKey_3.Text = builder.ToString(); break;
                    case 3: this.LizKey_4.Text = builder.ToString(); break;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public byte[] LisenceKeyBytes {
            get {
                return SecurityCodeNumbers.ToBytes(this.LisenceKey, 15);
            }
            set {
                // Always formats 24 characters before splitting into the boxes.
                string fixedSize= SecurityCodeNumbers.ToString(value, 24);
                SetCode(fixedSize);
            }
        }

        /// <summary>
        /// Guards against the handler running again while it is still working; the finally block
        /// resets it even on an exception.
        /// </summary>
        private bool InsideLicenseCodeBlock_Validate;
        private void LicenseCodeBlock_Validating(object sender, CancelEventArgs e) {
            if (InsideLicenseCodeBlock_Validate) return;
            InsideLicenseCodeBlock_Validate= true;
            try {
                KryptonTextBox SenderTextBox= sender as KryptonTextBox;
                if (SenderTextBox== null) return;
                Predicate<char> IsValid= new Predicate<char>((c) => { return SecurityCodeNumbers.IsValid(c); });
                int Start= -1, Length= -1;

                // Marks only the first run of invalid characters: for "AB#$C%" the run starts at
                // index 2 with length 2 and the loop stops at C, leaving % unmarked.
                for (int i= 0; i < SenderTextBox.Text.Length; i++)
                    if (!IsValid(SenderTextBox.Text[i])) {
                        if (Start == -1) {
                            Start= i;
                            Length= 1;
                        } else Length++;
                    } else if (Start != -1) break;


                if (Start != -1) {
                    SenderTextBox.Select(Start, Length);
                    LblError.Text= "Ungültige Zeichen im Lizenzcode wurden markiert!";
                    // Cancelling keeps focus in the box until the user corrects it.
                    e.Cancel= true;
                } else LblError.Text= string.Empty;
            } finally {
                InsideLicenseCodeBlock_Validate= false;
            }
        }
        private void CmdFromClipboard_Execute(object sender, EventArgs e) {
            // Box lengths are reapplied first so the paste uses the current KeyType.
            SetFieldLengthForKeyType();
            string Clip= CheckClipBoard();
            if (!string.IsNullOrEmpty(Clip))
                LisenceKey= Clip;
        }
        private IContainer components;
        private OKGroup LizenzEingabe;
        private Label label1;
        private Label LblError;
        private OKButton BtnFromClipboard;
        private OKCommand CmdFromClipboard;

        private void LizKey_TextChanged(object sender, EventArgs e) {
            KryptonTextBox box= (KryptonTextBox)sender;
            // Advances only when the box is full, the caret is at the end and nothing is selected,
            // so editing inside a full box does not jump away.
            if (box.Text.Length == box.MaxLength && box.SelectionStart == box.Text.Length && box.SelectionLength== 0) {
                switch (box.Name) {
                    case "LizKey_1": LizKey_2.Focus(); break;
                    case "LizKey_2": LizKey_3.Focus(); break;
                    case "LizKey_3": LizKey_4.Focus(); break;
                    // From the last box focus moves to the form's next control after the inner
                    // text box.
                    case "LizKey_4": this.FindForm().SelectNextControl(this.LizKey_4.TextBox, true, true, true, true); break;
                }
            }
        }
        public KryptonTextBox LizKey_1;
        internal KryptonTextBox LizKey_2;
        internal KryptonTextBox LizKey_3;
        internal KryptonTextBox LizKey_4;
        private System.Windows.Forms.Timer timerClipboard;
        private ToolTip ClipboardTooltip;

        private void timer1_Tick(object sender, EventArgs e) {
            // The timer is stopped while checking and re-armed at 500 ms in finally, so a slow or
            // failing check does not let ticks pile up.
            timerClipboard.Enabled= false;
            try {
                CheckClipBoard();
            } finally {
                timerClipboard.Interval= 500;
                timerClipboard.Enabled= true;
            }
        }

        /// <summary>
        /// Speicher für die benutzten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            // components owns the timer and tooltip, so disposing it releases both.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.LizenzEingabe = new IxvoTia.Wo5.GUITools.OKGroup();
            this.BtnFromClipboard = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdFromClipboard = new IxvoTia.Wo5.GUITools.OKCommand();
            this.LblError = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.LizKey_3 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox();
            this.LizKey_1 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox();
            this.LizKey_2 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox();
            this.LizKey_4 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox();
            this.timerClipboard = new System.Windows.Forms.Timer(this.components);
            this.ClipboardTooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.LizenzEingabe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LizenzEingabe.Panel)).BeginInit();
            this.LizenzEingabe.Panel.SuspendLayout();
            this.LizenzEingabe.SuspendLayout();
            this.SuspendLayout();
            // 
            // LizenzEingabe
            // 
            this.LizenzEingabe.Location = new System.Drawing.Point(0, 0);
            this.LizenzEingabe.Name = "LizenzEingabe";
            // 
            // LizenzEingabe.Panel
            // 
            this.LizenzEingabe.Panel.Controls.Add(this.BtnFromClipboard);
            this.LizenzEingabe.Panel.Controls.Add(this.LblError);
            this.LizenzEingabe.Panel.Controls.Add(this.label1);
            this.LizenzEingabe.Panel.Controls.Add(this.LizKey_3);
            this.LizenzEingabe.Panel.Controls.Add(this.LizKey_1);
            this.LizenzEingabe.Panel.Controls.Add(this.LizKey_2);
            this.LizenzEingabe.Panel.Controls.Add(this.LizKey_4);
            this.LizenzEingabe.Size = new System.Drawing.Size(401, 149);
            this.LizenzEingabe.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.LizenzEingabe.StateCommon.Border.Color1 = System.Drawing.Color.DimGray;
            this.LizenzEingabe.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
                        | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)
                        | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.LizenzEingabe.StateCommon.Border.Rounding = 3;
            this.LizenzEingabe.TabIndex = 68;
            // 
            // BtnFromClipboard
            // 
            this.BtnFromClipboard.KryptonCommand = this.CmdFromClipboard;
            this.BtnFromClipboard.Location = new System.Drawing.Point(353, 45);
            this.BtnFromClipboard.Name = "BtnFromClipboard";
            this.BtnFromClipboard.Size = new System.Drawing.Size(23, 27);
            this.BtnFromClipboard.TabIndex = 61;
            this.BtnFromClipboard.TabStop = false;
            this.ClipboardTooltip.SetToolTip(this.BtnFromClipboard, "Lizenzcode im Clipboard gefunden.\r\nHier klicken zum einfügen.");
            this.BtnFromClipboard.Values.Text = "okButton1";
            this.BtnFromClipboard.Visible = false;
            // 
            // CmdFromClipboard
            // 
            this.CmdFromClipboard.ActiveForAutomaticMenuGeneration = true;
            this.CmdFromClipboard.Enabled = false;
            this.CmdFromClipboard.ExtraText = "";
            this.CmdFromClipboard.ImageLarge = null;
            this.CmdFromClipboard.ImageSmall = global::IxvoTia.WinOfficePro5.DataBase.Properties.Resources.Paste_16;
            this.CmdFromClipboard.ShortcutKeyDisplayString = "";
            this.CmdFromClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CmdFromClipboard.Text = "";
            this.CmdFromClipboard.TextLine1 = "";
            this.CmdFromClipboard.TextLine2 = "";
            this.CmdFromClipboard.Visible = false;
            this.CmdFromClipboard.Execute += new System.EventHandler(this.CmdFromClipboard_Execute);
            // 
            // LblError
            // 
            this.LblError.BackColor = System.Drawing.Color.Transparent;
            this.LblError.ForeColor = System.Drawing.Color.Red;
            this.LblError.Location = new System.Drawing.Point(30, 113);
            this.LblError.Name = "LblError";
            this.LblError.Size = new System.Drawing.Size(343, 23);
            this.LblError.TabIndex = 60;
            this.LblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Location = new System.Drawing.Point(27, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(299, 20);
            this.label1.TabIndex = 59;
            this.label1.Text = "Bitte tragen Sie hier Ihren Lizenzcode ein:";
            // 
            // LizKey_3
            // 
            this.LizKey_3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.LizKey_3.Location = new System.Drawing.Point(212, 78);
            this.LizKey_3.MaxLength = 6;
            this.LizKey_3.Name = "LizKey_3";
            this.LizKey_3.Size = new System.Drawing.Size(73, 20);
            this.LizKey_3.TabIndex = 2;
            this.LizKey_3.TextChanged += new System.EventHandler(this.LizKey_TextChanged);
            // 
            // LizKey_1
            // 
            this.LizKey_1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.LizKey_1.Location = new System.Drawing.Point(30, 78);
            this.LizKey_1.MaxLength = 6;
            this.LizKey_1.Name = "LizKey_1";
            this.LizKey_1.Size = new System.Drawing.Size(73, 20);
            this.LizKey_1.TabIndex = 0;
            this.LizKey_1.TextChanged += new System.EventHandler(this.LizKey_TextChanged);
            // 
            // LizKey_2
            // 
            this.LizKey_2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.LizKey_2.Location = new System.Drawing.Point(121, 78);
            this.LizKey_2.MaxLength = 6;
            this.LizKey_2.Name = "LizKey_2";
            this.LizKey_2.Size = new System.Drawing.Size(73, 20);
            this.LizKey_2.TabIndex = 1;
            this.LizKey_2.TextChanged += new System.EventHandler(this.LizKey_TextChanged);
            // 
            // LizKey_4
            // 
            this.LizKey_4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.LizKey_4.Location = new System.Drawing.Point(303, 78);
            this.LizKey_4.MaxLength = 6;
            this.LizKey_4.Name = "LizKey_4";
            this.LizKey_4.Size = new System.Drawing.Size(73, 20);
            this.LizKey_4.TabIndex = 3;
            this.LizKey_4.TextChanged += new System.EventHandler(this.LizKey_TextChanged);
            // 
            // timerClipboard
            // 
            this.timerClipboard.Interval = 500;
            this.timerClipboard.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ClipboardTooltip
            // 
            this.ClipboardTooltip.ToolTipTitle = "Lizenzcode aus Clipboard einfügen";
            // 
            // LisenceKeyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.LizenzEingabe);
            this.Name = "LisenceKeyControl";
            this.Size = new System.Drawing.Size(401, 149);
            ((System.ComponentModel.ISupportInitialize)(this.LizenzEingabe.Panel)).EndInit();
            this.LizenzEingabe.Panel.ResumeLayout(false);
            this.LizenzEingabe.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LizenzEingabe)).EndInit();
            this.LizenzEingabe.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
