/*
 * Provides a text box for entering dates, with a button that opens a menu of quick choices and
 * letter keys that shift the date. The text is the only stored value: the Date property parses it
 * on each read and caches the result in LastDate, and setting Date writes formatted text. Menu
 * clicks and key presses run the same handlers, which expand short input such as "5.3" or "17"
 * against DateReference, parse it with the current culture and write back a short date string.
 * Validation also expands short input and cancels while the text is not a date. The date menu is
 * built on first open and rebuilt once the day has changed.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    public partial class OKDateBox : OKTextbox, INotifyPropertyChanged
    {
        /// <summary>
        /// A DateTime given to the Date setter that is earlier than this clears the text.
        /// </summary>
        public static DateTime NullBorder = new DateTime(1899, 12, 31);
        /// <summary>
        /// Holds the same date as NullBorder, so setting Date to exactly 31.12.1899 is not below
        /// NullBorder and shows today's date instead, while any earlier date clears the text.
        /// </summary>
        public static DateTime TodayValue = new DateTime(1899, 12, 31);

        #region Fields

        ButtonSpecAny ButtonDate;
        /// <summary>
        /// Created lazily by AddContextMenuDate and kept between clicks; disposed and replaced when
        /// it was built on an earlier day.
        /// </summary>
        protected KryptonContextMenu ContextMenuDate;
        ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        /// <summary>
        /// Result of the most recent read of Date: a DateTime, or null when the text was empty or
        /// not parseable; OnValidating relies on this value being refreshed by the getter.
        /// </summary>
        object LastDate;
        /// <summary>
        /// The day ContextMenuDate was built on, compared with DateTime.Today to decide whether its
        /// labels are stale.
        /// </summary>
        DateTime ContextMenuDateDay;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before AddButtonDate so the components container exists
        /// before the date button is added to ButtonSpecs.
        /// </summary>
        public OKDateBox()
            : base()
        {
            InitializeComponent();
            AddButtonDate();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// This handles the Date button click
        /// </summary>
        protected void ButtonDate_Click(object sender, EventArgs e)
        {
            // Skipped in the designer so that clicking the button while laying out a form does not
            // build or show the menu.
            if (!DesignMode)
            {
                if (ReadOnly)
                {
                    return;
                }
                AddContextMenuDate();
                // Opens the menu left-aligned below the control's whole screen rectangle, so it
                // drops down under the text box rather than under the small button.
                ContextMenuDate.Show(this.RectangleToScreen(this.ClientRectangle), KryptonContextMenuPositionH.Left, KryptonContextMenuPositionV.Below);
            }
        }

        /// <summary>
        /// Add the context menu
        /// </summary>
        /// <returns></returns>
        protected virtual void AddContextMenuDate()
        {
            // The menu is built once and then reused while the day stays the same. Its labels and
            // day tags are worked out when it is built, so it is built again after the day changes.
            if (ContextMenuDate != null && ContextMenuDateDay != DateTime.Today)
            {
                ContextMenuDate.Dispose();
                ContextMenuDate = null;
            }
            if (ContextMenuDate == null)
            {
                ContextMenuDateDay = DateTime.Today;
                // DateOffset with a one-day negative amount and a week-start start point gives a
                // reference date; DayDifference is how many days today lies after it and sets how
                // many past days of the current week are listed.
                DateOffset LastDateOffset = new DateOffset();
                KryptonContextMenuItems CMIParent = new KryptonContextMenuItems();
                KryptonContextMenuItem CMIthis;
                ContextMenuDate = new OKContextMenu();
                this.ContextMenuDate.PaletteMode = PaletteMode.Global;
                this.ContextMenuDate.Tag = null;
                // Add dates starting with today
                LastDateOffset.Amount = new TimeSpanExtra(TimeSpan.FromDays(-1));
                LastDateOffset.StartPoint = DateOffset.OffsetStartPoint.StartOfWeek;
                TimeSpan Difference = DateTime.Today - LastDateOffset.GetResultDateTime();
                int DayDifference = Difference.Days;
                CMIParent.Items.Add(CMCHelper.CreateMenuHeading("Aktuelle Woche"));

                //Morgen
                CMIthis = new KryptonContextMenuItem(DateTime.Today.AddDays(1).ToString("dd.MM") + ": Morgen");
                CMIthis.Click += Morgen_Click;
                CMIParent.Items.Add(CMIthis);
                CMIParent.Items.Add(CMCHelper.CreateSeparator(true));
                //Heute
                CMIthis = new KryptonContextMenuItem(DateTime.Today.ToString("dd.MM") +": &Heute");
                CMIthis.ShortcutKeys = Keys.H;
                CMIthis.Click += Heute_Click;
                CMIParent.Items.Add(CMIthis);

                // Adds DayDifference-1 earlier days of the current week; for example, with
                // DayDifference 3 it lists yesterday tagged 1 and the day before tagged 2, each
                // labelled with its date and weekday name.
                for (int i = 0; i < (DayDifference-1); i++)
                {
                    CMIParent.Items.Add(CMCHelper.CreateItem((DateTime.Today.AddDays(-(i+1)).ToString("dd.MM")) + ": " + DateTime.Today.AddDays(-(i + 1)).ToString("dddd"),i+1, ZurueckliegenderTag_Click));
                }
                CMIParent.Items.Add(CMCHelper.CreateSeparator(false));

                // The previous week is listed from Sunday back to Monday; the number passed with
                // each item continues after the current week's entries, Sonntag at DayDifference
                // and Montag at DayDifference+6, and counts days before today.
                LastDateOffset.Amount = new TimeSpanExtra(TimeSpan.FromDays(-7));
                LastDateOffset.StartPoint = DateOffset.OffsetStartPoint.StartOfWeek;
                DateTime startValue = LastDateOffset.GetResultDateTime();
                CMIParent.Items.Add(CMCHelper.CreateMenuHeading("Letzte Woche"));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.AddDays(6).ToString("dd.MM") + ": Sonntag", DayDifference, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.AddDays(5).ToString("dd.MM") + ": Samstag", DayDifference+1, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.AddDays(4).ToString("dd.MM") + ": Freitag", DayDifference+2, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.AddDays(3).ToString("dd.MM") + ": Donnerstag", DayDifference + 3, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.AddDays(2).ToString("dd.MM") + ": Mittwoch", DayDifference + 4, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.AddDays(1).ToString("dd.MM") + ": Dienstag", DayDifference + 5, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateItem(startValue.ToString("dd.MM") + ": Montag", DayDifference + 6, ZurueckliegenderTag_Click));
                CMIParent.Items.Add(CMCHelper.CreateSeparator(false));
                CMIParent.Items.Add(CMCHelper.CreateMenuHeading("Datum ändern"));


                // The shortcut keys shown on these items match the letters handled in OnKeyDown,
                // with Shift for the backward direction.
                CMIthis = new KryptonContextMenuItem("Tag+1");
                CMIthis.ShortcutKeys = Keys.T;
                CMIthis.Click += TagPlus_Click;
                CMIParent.Items.Add(CMIthis);
                CMIthis = new KryptonContextMenuItem("Tag-1");
                CMIthis.ShortcutKeys = Keys.T | Keys.Shift;
                CMIthis.Click += TagMinus_Click;
                CMIParent.Items.Add(CMIthis);
                CMIParent.Items.Add(CMCHelper.CreateSeparator());
                CMIthis = new KryptonContextMenuItem("Monat+1");
                CMIthis.ShortcutKeys = Keys.M;
                CMIthis.Click += MonatPlus_Click;
                CMIParent.Items.Add(CMIthis);
                CMIthis = new KryptonContextMenuItem("Monat-1");
                CMIthis.ShortcutKeys = Keys.M | Keys.Shift;
                CMIthis.Click += MonatMinus_Click;
                CMIParent.Items.Add(CMIthis);
                CMIParent.Items.Add(CMCHelper.CreateSeparator());
                CMIthis = new KryptonContextMenuItem("+ 6 Wochen");
                CMIthis.ShortcutKeys = Keys.RButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Alt;
                CMIthis.Click += SechsWochenPlus_Click;
                CMIParent.Items.Add(CMIthis);
                CMIParent.Items.Add(CMCHelper.CreateSeparator());
                CMIthis = new KryptonContextMenuItem("Jahr+1");
                CMIthis.ShortcutKeys = Keys.J;
                CMIthis.Click += JahrPlus_Click;
                CMIParent.Items.Add(CMIthis);
                CMIthis = new KryptonContextMenuItem("Jahr-1");
                CMIthis.ShortcutKeys = Keys.J | Keys.Shift;
                CMIthis.Click += JahrMinus_Click;
                CMIParent.Items.Add(CMIthis);
                ContextMenuDate.Items.Add(CMIParent);

                // Hook into the plugin management system
                ContextMenuDate.SetContextMenuPluginStyle(this.PCS);
            }
        }

        /// <summary>
        /// Creates the date button from three PNG images in the assembly's manifest resources; the
        /// pressed state reuses the normal image.
        /// </summary>
        private void AddButtonDate()
        {
            ButtonDate = new ButtonSpecAny();


            var assembly = System.Reflection.Assembly.GetExecutingAssembly();

            var normal = new Bitmap(assembly.GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.DateButtonN.png"));
            var tracking = new Bitmap(assembly.GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.DateButtonH.png"));
            var disabled = new Bitmap(assembly.GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.DateButtonD.png"));


            ButtonDate.Type = PaletteButtonSpecStyle.Generic;
            ButtonDate.ImageStates.ImageNormal = normal;
            ButtonDate.ImageStates.ImagePressed = normal;
            ButtonDate.ImageStates.ImageTracking = tracking;
            ButtonDate.ImageStates.ImageDisabled = disabled;

            ButtonDate.Style = PaletteButtonStyle.NavigatorOverflow;
            ButtonSpecs.Add(ButtonDate);
            // Clicks on the button go to ButtonDate_Click, which builds the menu on first use and
            // shows it.
            ButtonDate.Click += ButtonDate_Click;
        }

        private void AddCalendar()
        {
        }

        /// <summary>
        /// Returns true only when the text of obj parses with the current culture to a value other
        /// than DateTime.MinValue or MaxValue; obj must not be null, because ToString is called
        /// before the try block.
        /// </summary>
        private static bool IsDate(object obj)
        {
            string strDate = obj.ToString();
            try
            {
                DateTime dt = DateTime.Parse(strDate);
                if ((dt != DateTime.MinValue) && (dt != DateTime.MaxValue))
                {
                    return true;
                }

                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the clicked item's Tag as a count of days and sets the text to today minus that
        /// many days; for a Tag of 2 on a Wednesday this gives Monday's date.
        /// </summary>
        protected void ZurueckliegenderTag_Click(object sender, EventArgs e)
        {
            int difference = 0;
            if (sender is KryptonContextMenuItem)
            {
                difference = (int)((KryptonContextMenuItem)sender).Tag;
                this.Text = DateTime.Now.AddDays(-difference).Date.ToShortDateString();
            }
        }

        protected void Heute_Click(object sender, EventArgs e)
        {
            this.Text = DateTime.Today.ToShortDateString();
        }

        /// <summary>
        /// Now plus one day with the time cut off, which is tomorrow's date.
        /// </summary>
        protected void Morgen_Click(object sender, EventArgs e)
        {
            this.Text = DateTime.Now.AddDays(1).Date.ToShortDateString();
        }

        /// <summary>
        /// Opens the date menu; the sender is passed as null because ButtonDate_Click does not use
        /// it.
        /// </summary>
        protected void Kalender_Click(object sender, EventArgs e)
        {
            ButtonDate_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// With empty text the step starts from today; otherwise short input is expanded first, and
        /// text that still is not a date stays unchanged.
        /// </summary>
        protected void TagPlus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddDays(1).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddDays(1).Date.ToShortDateString();
            }
        }

        protected void TagMinus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddDays(-1).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddDays(-1).Date.ToShortDateString();
            }
        }

        /// <summary>
        /// AddMonths keeps the day where possible and otherwise moves it back to the last day of
        /// the target month, so 31.01 plus one month gives the last day of February.
        /// </summary>
        protected void MonatPlus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddMonths(1).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddMonths(1).Date.ToShortDateString();
            }
        }

        /// <summary>
        /// Adds 42 days, which is six weeks.
        /// </summary>
        protected void SechsWochenPlus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddDays(42).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddDays(42).Date.ToShortDateString();
            }
        }

        protected void MonatMinus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddMonths(-1).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddMonths(-1).Date.ToShortDateString();
            }
        }

        /// <summary>
        /// A 29 February plus one year falls on 28 February, because AddYears moves the day back to
        /// the last day of the month.
        /// </summary>
        protected void JahrPlus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddYears(1).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddYears(1).Date.ToShortDateString();
            }
        }

        protected void JahrMinus_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = DateTime.Now.AddYears(-1).Date.ToShortDateString();
            }
            else
            {
                string text = ExpandShortCutDateString(this.Text);
                if (IsDate(text))
                    this.Text = DateTime.Parse(text).AddYears(-1).Date.ToShortDateString();
            }
        }

        /// <summary>
        /// When the box is read-only every key is rejected; otherwise only control characters such
        /// as backspace, digits and punctuation such as the dot may be typed, so letters never
        /// reach the text.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (ReadOnly)
            {
                e.Handled = true;
            }
            else if (!Char.IsControl(e.KeyChar) && !Char.IsNumber(e.KeyChar) && !Char.IsPunctuation(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Letter keys act as commands instead of input; this works together with OnKeyPress, which
        /// drops letters, so H, K, T, M and J change the date without being typed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ReadOnly)
            {
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.Return)
            {
                // Ctrl+Return opens the date menu.
                ButtonDate_Click(this.ButtonDate, null);
                e.Handled = true;
            } // Es ist ein glücklicher Umstand, dass CTRL + K und CTRL + L iem Textfeld nichts bewirken
            else switch (e.KeyCode)
                {
                    case Keys.H:
                        Heute_Click(this, null);
                        e.Handled = true;
                        break;

                    case Keys.K:
                        Kalender_Click(this, null);
                        e.Handled = true;
                        break;

                    case Keys.T:
                        // Inside this case KeyCode is already T, so the test comes down to whether
                        // Shift is held: Shift+T goes back a day, T alone forward.
                        if (e.KeyCode == Keys.T & e.Shift)
                        {
                            TagMinus_Click(this, null);
                        }
                        else
                        {
                            TagPlus_Click(this, null);
                        }
                        e.Handled = true;
                        break;

                    case Keys.M:
                        if (e.KeyCode == Keys.M & e.Shift)
                        {
                            MonatMinus_Click(this, null);
                            
                        }
                        else
                        {
                            MonatPlus_Click(this, null);
                        }
                        e.Handled = true;
                        break;

                    // Only Shift+6 adds six weeks; 6 without Shift is marked handled here and
                    // triggers no step.
                    case Keys.D6:
                        if (e.KeyCode == Keys.D6 & e.Shift)
                        {
                            SechsWochenPlus_Click(this, null);
                        }

                        e.Handled = true;
                        break;

                    case Keys.J:
                        if (e.KeyCode == Keys.J & e.Shift)
                        {
                            JahrMinus_Click(this, null);
                        }
                        else
                        {
                            JahrPlus_Click(this, null);
                        }
                        e.Handled = true;
                        break;

                    default:
                        break;
                }
            base.OnKeyDown(e);
        }

        #endregion Methods


        #region Properties



        /// <summary>
        /// Read and written as an object so that it can hold either a DateTime or null; reading
        /// parses the current text each time instead of keeping a separate value.
        /// </summary>
        [LateBinderType(typeof(DateTime))]
        public object Date
        {
            get
            {
                // Empty text means no date; LastDate is cleared so callers that check it
                // afterwards see null.
                if (string.IsNullOrEmpty(Text))
                {
                    LastDate = null;
                    return null;
                }

                DateTime dt;
                if (DateTime.TryParse(Text, out dt))
                {
                    // Stores the parsed date in LastDate and returns it, so each read of Date also
                    // refreshes LastDate.
                    return LastDate = dt;
                }
                LastDate = null;
                return null;
            }
            set
            {
                // Null or a date before NullBorder both clear the text, making them the way to set
                // an empty date.
                if ((value == null) || value is DateTime && (DateTime)value < NullBorder)
                {
                    Text = string.Empty;
                    return;
                }

                if (value is DateTime)
                {
                    if ((DateTime)value == TodayValue)
                    { Text = DateTime.Today.ToShortDateString(); }
                    else
                    {
                        Text = ((DateTime)value).ToShortDateString();
                    }
                }
                else if (DateTime.TryParse(value.ToString(), out DateTime dt))
                {
                    Text = dt.ToShortDateString();
                }
                else
                {
                    Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Converts the date for storage in a data field: DBNull.Value when the text holds no date,
        /// otherwise the DateTime.
        /// </summary>
        public object GetDateForDataField()
        {
            return !(Date is DateTime) ? (object)DBNull.Value : Date;
        }

        #endregion Properties

        #region Events

        public event EventHandler DateChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            // Reading Date in the following condition refreshes LastDate from the new text as a
            // side effect of the getter.
            base.OnTextChanged(e);
            if (object.Equals(LastDate, Date is DateTime ? LastDate : LastDate))
            {
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Date)));
            DateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel && !string.IsNullOrEmpty(Text))
            {
                // Text that already parses and has two or more dots is left as typed; anything
                // else, such as "5.3" or "17", is expanded against DateReference before checking.
                if (!(IsDate(Text) && Text.Length - Text.Replace(".", string.Empty).Length >= 2))
                {
                    Text = ExpandShortCutDateString(Text);
                }
                // Check if the date is valid
                if (object.Equals(Date, DateTime.MinValue) || LastDate == null)
                {
                    MessageBox.Show(this, "Bitte geben Sie ein gültiges Datum ein oder lassen Sie das Feld leer.", "Datum");
                    SelectAll();
                    // Cancelling keeps focus in the box with the text selected, so the user can
                    // replace it or clear the field.
                    e.Cancel = true;
                }
            }
        }

        #endregion Events

        #region Control Properties in Parent

        /// <summary>
        /// Reference date used to complete abbreviated input; today when not set
        /// </summary>
        public DateTime DateReference
        {
            get
            {
                // DateTime.MinValue is kept as the marker for an unset reference, and then today
                // is returned.
                return (_DateReference == DateTime.MinValue) ? DateTime.Today : _DateReference;
            }

            set
            {
                _DateReference = value;
            }
        }

        private DateTime _DateReference = DateTime.MinValue;

        /// <summary>
        /// Follows the Windows Forms ShouldSerialize pattern: the designer writes DateReference out
        /// only when it was set to a day other than today.
        /// </summary>
        private bool ShouldSerializeDateReference()
        {
            return ((_DateReference != DateTime.MinValue) && (_DateReference != DateTime.Today));
        }

        #endregion Control Properties in Parent

        #region Other Methods


        
        /// <summary>
        /// Turns short input into a full short date string in the current culture, using the year,
        /// and for bare days the month, of DateReference; input it cannot expand is returned
        /// unchanged.
        /// </summary>
        protected string ExpandShortCutDateString(string DateText)
        {
            if (DateText.Contains("."))
            {
                string[] DateComponents = DateText.Split('.');

                // Accepts "day.month" and "day.month." (splitting the latter gives an empty third
                // part), for example "12.5" or "12.5." becomes 12 May of the reference year; a
                // part that holds a year is left for DateTime.Parse.
                if ((DateComponents.Length == 2) || ((DateComponents.Length == 3) && string.IsNullOrWhiteSpace(DateComponents[2])))
                {
                    int intValue = -1;

                    if (int.TryParse(DateComponents[1].Trim(), out intValue))
                    {
                        if (intValue < 13 && intValue > 0)
                        {
                            int intDay = -1;

                            if (int.TryParse(DateComponents[0].Trim(), out intDay))
                            {
                                // The day is checked against the month's length in the reference
                                // year, so "29.2" expands only when that year is a leap year.
                                if (intDay <= DateTime.DaysInMonth(DateReference.Year, intValue) && intDay > 0) // Schaltjahr
                                {
                                    return (new DateTime(DateReference.Year, intValue, intDay).ToShortDateString());
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a dot the text is read as a day of the reference month; for example "17"
                // becomes the 17th of that month, while "0" or "32" is returned as it was.
                int intValue = -1;
                if (int.TryParse(DateText.Trim(), out intValue))
                {
                    if (intValue <= DateTime.DaysInMonth(DateReference.Year, DateReference.Month) && intValue > 0)
                    {
                        return (new DateTime(DateReference.Year, DateReference.Month, intValue).ToShortDateString());
                    }
                }
            }

            return DateText;
        }

        #endregion Other Methods

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged
    }
}
