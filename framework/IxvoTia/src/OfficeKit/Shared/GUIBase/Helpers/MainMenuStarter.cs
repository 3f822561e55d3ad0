/*
 * Shows an invisible form that, once shown, waits one timer interval, closes itself and then
 * raises Timeout with the caller's State. The tick runs on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Shared.GUIBase.Helpers
{
    internal class MainMenuStarter : Form
    {
        internal delegate void TimeoutDelegate(object State);

        private IContainer components;

        private Timer timer1;

        internal object State;

        internal event TimeoutDelegate Timeout;

        internal MainMenuStarter(int TimeoutInMS) : this()
        {
            // Runs after this(), so timer1 already exists; this replaces the 25 ms default.
            this.timer1.Interval = TimeoutInMS;
        }

        private MainMenuStarter()
        {
            this.InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            this.Hide();
            base.OnShown(e);
            // The timer starts only once the form is shown, so the wait is counted from then.
            this.timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer fires once; Timeout is raised only after Close.
            this.timer1.Enabled = false;
            this.Close();
            if (this.Timeout != null)
            {
                this.Timeout(this.State);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            base.SuspendLayout();
            this.timer1.Interval = 25;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.BackColor = Color.White;
            base.ClientSize = new Size(0, 0);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "MainMenuStarter";
            this.Opacity = 0.0;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "MainMenuStarter";
            base.TransparencyKey = Color.White;
            base.ResumeLayout(false);
        }
    }
}
