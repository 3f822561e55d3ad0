/*
 * Shows a small dialog where the user enters an IPv4 address in four numeric fields, one per
 * octet, each limited to 0–255. The IP property converts between those fields and an IPAddress, so
 * a caller can preset the address before showing the form and read it back after OK. The DNS/Ping
 * button builds the address from the fields, starts a host-name lookup through NetworkHelpers and
 * pings the address. It then writes the host name, round trip time and status, or the error, into
 * the result label. OK and Cancel end a modal showing with their DialogResult.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.WinOfficePro5.DataBase
{
    public class EnterIP : KryptonForm
    {
        private System.ComponentModel.IContainer components;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private IxvoTia.Wo5.GUITools.OKButton btnCancel;
        private IxvoTia.Wo5.GUITools.OKButton btnOK;
        /// <summary>
        /// byte4 is the leftmost field and holds the first octet; byte1 is the rightmost and holds
        /// the last.
        /// </summary>
        private KryptonNumericUpDown byte1;
        private KryptonNumericUpDown byte2;
        private KryptonNumericUpDown byte3;
        private KryptonNumericUpDown byte4;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel1;
        private IxvoTia.Wo5.GUITools.OKLabel lblPingResult;
        private IxvoTia.Wo5.GUITools.OKButton btnPing;

        public EnterIP()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilt from the fields on every read; with the designer defaults 192, 168, 178 and 0,
        /// the getter yields 192.168.178.0.
        /// </summary>
        public IPAddress IP
        {
            get
            {
                // Four bytes make an IPv4 address; the fields' 0–255 range keeps each byte cast in
                // range.
                return new IPAddress(new[]
                {
                    (byte)this.byte4.Value,
                    (byte)this.byte3.Value,
                    (byte)this.byte2.Value,
                    (byte)this.byte1.Value
                });
            }
            set
            {
                // A null address resets all four fields to 0.0.0.0.
                if (value == null)
                {
                    this.byte1.Value = this.byte2.Value = this.byte3.Value = this.byte4.Value = 0;
                }
                else
                {
                    // GetAddressBytes returns network order, so bytes[0] is the first octet and
                    // goes to byte4.
                    var bytes = value.GetAddressBytes();
                    this.byte1.Value = bytes[3];
                    this.byte2.Value = bytes[2];
                    this.byte3.Value = bytes[1];
                    this.byte4.Value = bytes[0];
                }
            }
        }

        /// <summary>
        /// components is the container customGUIScaling1 was created with, so disposing it releases
        /// that component too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.byte4 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonNumericUpDown();
            this.byte3 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonNumericUpDown();
            this.byte2 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonNumericUpDown();
            this.byte1 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonNumericUpDown();
            this.btnOK = new IxvoTia.Wo5.GUITools.OKButton();
            this.btnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.okLabel1 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.btnPing = new IxvoTia.Wo5.GUITools.OKButton();
            this.lblPingResult = new IxvoTia.Wo5.GUITools.OKLabel();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.SuspendLayout();
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new System.Nullable<float>(96F);
            this.customGUIScaling1.CustomDpiY = new System.Nullable<float>(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // byte4
            // 
            this.byte4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.byte4.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.byte4.Location = new System.Drawing.Point(14, 52);
            this.byte4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.byte4.Name = "byte4";
            this.byte4.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.byte4.Size = new System.Drawing.Size(67, 22);
            this.byte4.TabIndex = 0;
            this.byte4.UpDownButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.NavigatorOverflow;
            this.byte4.Value = new decimal(new int[] {
            192,
            0,
            0,
            0});
            // 
            // byte3
            // 
            this.byte3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.byte3.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.byte3.Location = new System.Drawing.Point(87, 52);
            this.byte3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.byte3.Name = "byte3";
            this.byte3.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.byte3.Size = new System.Drawing.Size(67, 22);
            this.byte3.TabIndex = 0;
            this.byte3.UpDownButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.NavigatorOverflow;
            this.byte3.Value = new decimal(new int[] {
            168,
            0,
            0,
            0});
            // 
            // byte2
            // 
            this.byte2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.byte2.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.byte2.Location = new System.Drawing.Point(160, 52);
            this.byte2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.byte2.Name = "byte2";
            this.byte2.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.byte2.Size = new System.Drawing.Size(67, 22);
            this.byte2.TabIndex = 0;
            this.byte2.UpDownButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.NavigatorOverflow;
            this.byte2.Value = new decimal(new int[] {
            178,
            0,
            0,
            0});
            // 
            // byte1
            // 
            this.byte1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.byte1.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.byte1.Location = new System.Drawing.Point(233, 52);
            this.byte1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.byte1.Name = "byte1";
            this.byte1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.byte1.Size = new System.Drawing.Size(67, 22);
            this.byte1.TabIndex = 0;
            this.byte1.UpDownButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.NavigatorOverflow;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(112, 113);
            this.btnOK.Name = "btnOK";
            this.btnOK.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Values.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(210, 113);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Values.Text = "Abbrechen";
            // 
            // okLabel1
            // 
            this.okLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.okLabel1.AutoSize = false;
            this.okLabel1.LabelStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.NormalControl;
            this.okLabel1.Location = new System.Drawing.Point(14, 21);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.okLabel1.Size = new System.Drawing.Size(150, 25);
            this.okLabel1.TabIndex = 2;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "IP-Adresse des Servers:";
            // 
            // btnPing
            // 
            this.btnPing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPing.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnPing.Location = new System.Drawing.Point(12, 113);
            this.btnPing.Name = "btnPing";
            this.btnPing.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.btnPing.Size = new System.Drawing.Size(78, 25);
            this.btnPing.TabIndex = 1;
            this.btnPing.Values.Text = "DNS/Ping";
            this.btnPing.Click += new System.EventHandler(this.btnPing_Click);
            // 
            // lblPingResult
            // 
            this.lblPingResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPingResult.AutoSize = false;
            this.lblPingResult.LabelStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.NormalControl;
            this.lblPingResult.Location = new System.Drawing.Point(12, 80);
            this.lblPingResult.Name = "lblPingResult";
            this.lblPingResult.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.lblPingResult.Size = new System.Drawing.Size(287, 25);
            this.lblPingResult.TabIndex = 2;
            this.lblPingResult.TabStop = false;
            this.lblPingResult.Values.Text = "";
            // 
            // EnterIP
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(311, 150);
            this.ControlBox = false;
            this.Controls.Add(this.lblPingResult);
            this.Controls.Add(this.okLabel1);
            this.Controls.Add(this.btnPing);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.byte1);
            this.Controls.Add(this.byte2);
            this.Controls.Add(this.byte3);
            this.Controls.Add(this.byte4);
            this.MaximumSize = new System.Drawing.Size(400, 189);
            this.MinimumSize = new System.Drawing.Size(327, 189);
            this.Name = "EnterIP";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Eingabe IP4-Adresse";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// There are three outcomes. If the lookup times out and the ping fails, only the ping
        /// status is shown. If the lookup times out but the ping succeeds, the label shows the DNS
        /// timeout and the round trip time. If the lookup finishes, the label shows the host name
        /// with the ping result, whatever the ping status. A faulted lookup makes Wait throw and
        /// ends up in the catch block.
        /// </summary>
        private void btnPing_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The lookup is started before the ping so it runs while Send blocks.
                var resAsim = NetworkHelpers.ResolveIPAsync(this.IP);
                // Send blocks the UI thread for up to 3000 ms.
                PingReply result;
                using (var ping = new Ping())
                    result = ping.Send(this.IP, 3000);
                // The 5 s wait starts only after the ping returns, so the lookup can take about 8
                // s in all.
                if(resAsim.Wait(1000 * 5) == false)     // five seconds timeout to resolve
                    if(result.Status != IPStatus.Success)
                        this.lblPingResult.Text = 
                            $@"IP/Netzwerk überprüfen: {result.Status}";
                    else
                        this.lblPingResult.Text =
                            $"DNS: timeout! Ping: {result.RoundtripTime}ms - {result.Status}";
                else
                    this.lblPingResult.Text =
                        $"Host: {NetworkHelpers.normalizeHostName(this.IP, resAsim.Result.HostName)} - Ping: {result.RoundtripTime}ms - {result.Status}";
            }
            catch(Exception ex)
            {
                    // Wait and Result wrap task failures in AggregateException; the inner
                    // exception carries the useful message.
                    if(ex is AggregateException)
                        ex = ex.InnerException;
                    this.lblPingResult.Text = "Fehler: " + ex.Message;
            }
            finally
            {
                // Restores the cursor even when the ping or the lookup throws.
                this.Cursor = Cursors.Default;
            }
        }
    }
}
