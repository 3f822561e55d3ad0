/*
 * Runs a status bar laid out in four columns: an animated indicator at the left, the work text,
 * the context text, and the user label at the right edge, with thin vertical dividers between
 * them. AdjustLayout places every control from the current Width, Height and ButtonBarWidth, so
 * ButtonBarWidth has to be set before a layout pass to take effect. RefreshLayoutImpl fills the
 * labels from a Session, or from the base values when no session is given, and turns the animation
 * on or off. The work label also carries a balloon tooltip with the session's log text.
 */
using System.Windows.Forms;
using System.Drawing;

using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.OfficeKit.Framework.Shared.GUIBase.Wo5.BaseForms
{
    public partial class Wo5StatusBar : OKFeedbackControlBase,IOperationFeedback
    {
        private int _ButtonBarWidth = 0;

        public Wo5StatusBar() : base()
        {
            // InitializeComponent sets AutoScaleMode to Inherit, so the DPI mode and the 96-DPI
            // baseline are set afterwards, while layout is still suspended.
            SuspendLayout();
            InitializeComponent();

            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;

            ResumeLayout(false);
        }

        /// <summary>
        /// Worked example with the top edge hidden: Height 73 gives a main height of 73. Width
        /// 1000, dividers 1 wide and ButtonBarWidth 148 give HoldingWidth = (1000 - 73 - 3 - 148) /
        /// 2 = 388. The indicator covers 0..72, Div1 sits at 73, work at 74, Div2 at 462 and
        /// context at 463. Div3 is placed from the right edge at 1000 - 148 - 1 - 1 = 850, and the
        /// user label at 852.
        /// </summary>
        protected override void AdjustLayout()
        {
            SuspendLayout();
            try
            {

                int StatusBarMainHeight;
                StatusBarMainHeight = StatusBarMainHeight = this.Height;
                // The top edge takes up vertical space only while it is visible; the designer
                // hides it.
                if (BorderStatusBarTop.Visible)
                {
                    StatusBarMainHeight = this.Height - BorderStatusBarTop.Height;
                }


                // Holding width.
                int HoldingWidth = (this.Width - StatusBarMainHeight - BorderStatusBarDiv1.Width - BorderStatusBarDiv2.Width - BorderStatusBarDiv3.Width - ButtonBarWidth) / 2;

                // Layin LEFT to RIGHT
                int XPosition = 0;
                // YPosition starts below the top edge only while that edge is visible; when hidden
                // it is 0.
                int YPosition = 0;
                if (BorderStatusBarTop.Visible)
                    YPosition = (BorderStatusBarTop.Height);

                // The inner panel fills the control, so its size always matches the Width and
                // Height used below.
                OkPanelContainer.Dock = DockStyle.Fill;


                //Spalte 1.
                AnimatedGifContainer.Location = new System.Drawing.Point(XPosition, YPosition);
                // The indicator area is square, with its side equal to the usable height, and it
                // takes the first StatusBarMainHeight pixels of width.
                AnimatedGifContainer.Height = StatusBarMainHeight;
                AnimatedGifContainer.Width = StatusBarMainHeight;
                AnimatedGifContainer.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
                XPosition = StatusBarMainHeight;
                ///Ssplitter 
                BorderStatusBarDiv1.Location = new System.Drawing.Point(XPosition, YPosition + 4);
                // Dividers start 4 px lower and are 4 px shorter than the columns, so they stop
                // short of the top.
                BorderStatusBarDiv1.Height = StatusBarMainHeight - 4;
                BorderStatusBarDiv1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
                XPosition += BorderStatusBarDiv1.Width;


                //Spalte 2.
                RootStatusBarWork.Location = new System.Drawing.Point(XPosition, YPosition);
                RootStatusBarWork.Height = StatusBarMainHeight;
                RootStatusBarWork.Width = HoldingWidth;
                // Both text columns anchor left and right, so they stretch together when the
                // control resizes between layout passes.
                RootStatusBarWork.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                XPosition += HoldingWidth;

                ///Ssplitter 
                BorderStatusBarDiv2.Location = new System.Drawing.Point(XPosition, YPosition + 4);
                BorderStatusBarDiv2.Height = StatusBarMainHeight - 4;
                BorderStatusBarDiv2.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
                XPosition += BorderStatusBarDiv2.Width;

                //Spalte 3.
                RootStatusBarContextInfo.Location = new System.Drawing.Point(XPosition, YPosition);
                RootStatusBarContextInfo.Height = StatusBarMainHeight;
                RootStatusBarContextInfo.Width = HoldingWidth;
                RootStatusBarContextInfo.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                XPosition += HoldingWidth;

                ///Ssplitter 
                BorderStatusBarDiv3.Location = new System.Drawing.Point(this.Width - ButtonBarWidth - BorderStatusBarDiv3.Width - 1, YPosition + 4);
                BorderStatusBarDiv3.Height = StatusBarMainHeight - 4;
                BorderStatusBarDiv3.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
                XPosition += RootStatusBarContextInfo.Width;


                //Spalte 4.
                RootStatusBarUser.Width = ButtonBarWidth;
                RootStatusBarUser.Height = StatusBarMainHeight;
                // The user column is exactly ButtonBarWidth wide and ends at the control's right
                // edge; with a width of 0 it has no width.
                RootStatusBarUser.Left = this.Width - ButtonBarWidth;
                RootStatusBarUser.Top = YPosition;
                // The user column is anchored to the right edge.
                RootStatusBarUser.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);


            }
            finally
            {
                // ResumeLayout(false) does not force a layout pass; the explicit positions set
                // above are what take effect.
                ResumeLayout(false);
            }
        }


        /// <summary>
        /// Storing a value does not trigger a layout; the new width is used at the next
        /// AdjustLayout call.
        /// </summary>
        public int ButtonBarWidth
        {
            set
            {
                _ButtonBarWidth = value;
            }
            get
            {
                return _ButtonBarWidth;
            }
        }



        /// <summary>
        /// Reads and writes the user label's text directly.
        /// </summary>
        public string UserInfo
        {
            set
            {
                this.RootStatusBarUser.Text = value;
            }
            get
            {
                return this.RootStatusBarUser.Text;
            }

        }



        /// <summary>
        /// Without a session, the labels show the base ContextInfo and WorkInfo, the work text
        /// colour is taken from WorkInfoColor, and the animation is hidden.
        /// </summary>
        protected override void RefreshLayoutImpl(Session S)
        {
            if (S == null)
            {
                RootStatusBarContextInfo.Text = ContextInfo;
                RootStatusBarWork.Text = WorkInfo;
                RootStatusBarWork.StateCommon.ShortText.Color1 = WorkInfoColor;
                AnimatedGifContainer.Visible = false;
                AnimatedWorkGif.Visible = false;
                return;
            }

            bool Animate = true;
            string PanelLabel;

            // Chooses a format prefix. {0} is the main progress and {1} the sub progress, in
            // percent. Off and any unlisted mode get no prefix; only Off stops the animation.
            switch (getPromilleMode(S))
            {
                case PromilleMode.Off:
                    Animate = false;
                    PanelLabel = string.Empty; break;

                default: PanelLabel = string.Empty; break;

                case PromilleMode.MainPromille:
                case PromilleMode.MainPromille_SubStepping:
                case PromilleMode.MainPromille_SubRunning:
                    PanelLabel = "({0}%) "; break;
                case PromilleMode.SubPromille:
                case PromilleMode.MainStepping_SubPromille:
                case PromilleMode.MainRunning_SubPromille:
                    PanelLabel = "({1}%) "; break;
                case PromilleMode.MainPromille_SubPromille: PanelLabel = "({0}%|{1}%) "; break;
            }

            // When the session reports its own messages, the context label shows BackgroundContext
            // and the work label shows the session's BackgroundMessage. Otherwise they show
            // ContextInfo and WorkInfo.
            if (S.useDoingMessageFeedback)
            {
                RootStatusBarContextInfo.Text = BackgroundContext;
                // Promille values are divided by 10 using integer division, so they are truncated.
                // For example, main 456 and sub 120 in MainPromille_SubPromille mode give
                // "(45%|12%) " followed by the message. Arguments the prefix does not use are
                // ignored.
                RootStatusBarWork.Text = string
                    .Format(
                    PanelLabel + "{2}",
                    S.MainProgressPromille / 10,
                    S.SubProgresPromille / 10,
                    S.BackgroundMessage
                    );
            }
            else
            {
                RootStatusBarContextInfo.Text = ContextInfo;
                // The work text colour is not touched in this branch, so it keeps whatever value
                // it had before.
                RootStatusBarWork.Text = 
                RootStatusBarWork.Text = string
                    .Format(
                    PanelLabel + "{2}",
                    S.MainProgressPromille / 10,
                    S.SubProgresPromille / 10,
                    WorkInfo
                    );

            }

            // An empty log removes the tooltip by passing null. Any other content is shown in full
            // as the balloon text.
            if (S.LogingText.Length == 0)
            {
                this.LogToolTip.SetToolTip(this.RootStatusBarWork, null);
            }
            else
            {
                this.LogToolTip.SetToolTip(this.RootStatusBarWork, S.LogingText.ToString());
            }


            AnimatedGifContainer.Visible = Animate;
            AnimatedWorkGif.Visible = Animate;


        }



        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, which the designer created with this container, so
            // disposing the container also frees the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
