/*
 * A text box that holds a typed value in ValueText and shows it formatted as text, percent,
 * currency, number or weight, using a format string from the settings unless one is set
 * explicitly. Setting ValueText formats the value into Text, notes whether the display lost
 * precision, and keeps the unrounded form. While the box is focused it shows the plain number for
 * editing. On losing focus the typed text is parsed back into ValueText, and PropertyChanged and
 * ValueTextChanged fire when the value changed. Two recursion flags stop the ValueText setter and
 * TestValueTextChanged from re-entering each other, since each writes Text or ValueText and so
 * calls the other.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using IxvoTia.Wo5.GUITools.Controls;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Business;


namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Formatbox
    /// </summary>
    public class OKFormatBox : OKTextboxLight, INotifyPropertyChanged
    {
        /// <summary>
        /// Changing the format through the Format property discards an explicit _FormatString.
        /// </summary>
        private FormatTyp _Format;
        /// <summary>
        /// Explicit format string; while it is null, FormatString reads the one belonging to
        /// _Format from Settings.
        /// </summary>
        private string _FormatString = null;
        private OKPersistedGlobalSettings _PersistedGlobalSettings = null;
        /// <summary>
        /// Cached settings; each read of Settings replaces this while _PersistedGlobalSettings is
        /// set.
        /// </summary>
        private SettingsManager.SettingsDictionaryContainer _Settings;

        /// <summary>
        /// Last value accepted through ValueText, updated only while the control is not focused;
        /// TestValueTextChanged compares the parsed text with it to decide whether change events
        /// fire.
        /// </summary>
        private object LastValue = null;
        /// <summary>
        /// True while the ValueText setter or the FormatString setter runs; a nested ValueText
        /// assignment then only stores LastValue.
        /// </summary>
        private bool RecursionLock_ValueTextSet;
        /// <summary>
        /// Unformatted text of the value when the formatted display is rounded, e.g. 1.23456 shown
        /// as 1.23 under a two-decimal format string; it becomes the edit text on focus.
        /// </summary>
        private string UnroundedValue;
        private bool _IsDisplayRounded = false;
        /// <summary>
        /// True while TestValueTextChanged runs or FormatString re-renders, so text changes made
        /// there do not re-enter TestValueTextChanged.
        /// </summary>
        private bool RecursionLock_TestValueTextChanged;
        /// <summary>
        /// Set from OnGotFocus until the deferred GotFocus call runs, so only one call is queued
        /// per focus.
        /// </summary>
        private bool invokesGotFocus;
        private IContainer components;

        public OKFormatBox()
        {
            InitializeComponent();
        }

        [
        Category("KIT.Behavior"),
        Description("Defines the Format behavior of the Textbox."),
        DefaultValue(FormatTyp.Text)
        ]
        public FormatTyp Format
        {
            get
            {
                return _Format;
            }
            set
            {
                // Only a real change clears the explicit format string, so assigning the same
                // format again keeps an explicitly set FormatString.
                if (_Format != value)
                {
                    _Format = value;
                    _FormatString = null;
                }
            }
        }

        [
        Description("Overrides the Settings if set - always shows the actually used Format.")
        ]
        public string FormatString
        {
            get
            {
                // An explicit format string wins. Otherwise it is read from Settings on every
                // call, so changed settings apply at the next formatting. Text gets an
                // empty string, which decimal.ToString treats as the general format.
                if (_FormatString != null)
                    return _FormatString;

                switch (_Format)
                {
                    case FormatTyp.Percent:
                        return (string)Settings[SettingsManager.GlobalSetting.Format_Percent];
                    case FormatTyp.Currency:
                        return (string)Settings[SettingsManager.GlobalSetting.Format_CurrencyShort];
                    case FormatTyp.Naturalnumber:
                        return (string)Settings[SettingsManager.GlobalSetting.Format_Integer];
                    case FormatTyp.Weight_Kg:
                        return (string)Settings[SettingsManager.GlobalSetting.Format_Weight_Kg];
                    default:
                        return String.Empty;
                }
            }
            set
            {
                _FormatString = value;

                // The previous lock values are saved and restored rather than reset to false, so a
                // call from inside a locked section leaves that section locked. Re-rendering
                // LastValue under both locks changes Text without touching the value or raising
                // change events.
                var valueTextSetLock = RecursionLock_ValueTextSet;
                RecursionLock_ValueTextSet = true;

                var testValueTextChangedLock = RecursionLock_TestValueTextChanged;
                RecursionLock_TestValueTextChanged = true;
                try
                {
                    Text = ValueToString(LastValue);
                }
                finally
                {
                    RecursionLock_TestValueTextChanged = testValueTextChangedLock;
                    RecursionLock_ValueTextSet = valueTextSetLock;
                }
            }
        }

        /// <summary>
        /// Designer serialization hook: FormatString is written to designer code only when no
        /// persisted settings drive formatting and a non-empty explicit string is set.
        /// </summary>
        private bool ShouldSerializeFormatString()
        {
            return _PersistedGlobalSettings == null && !String.IsNullOrEmpty(_FormatString);
        }

        [
        Description("If set, the PersistedSettings are used for Formatting"),
        Category("KIT.Behavior"),
        DefaultValue(null)
        ]
        public OKPersistedGlobalSettings PersistedGlobalSettings
        {
            get
            {
                return _PersistedGlobalSettings;
            }
            set
            {
                _PersistedGlobalSettings = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SettingsManager.SettingsDictionaryContainer Settings
        {
            get
            {
                // Persisted settings take priority and are re-read on every access, overwriting
                // anything passed to the setter.
                if (_PersistedGlobalSettings != null)
                {
                    _Settings = _PersistedGlobalSettings.Settings;
                }

                // Otherwise the global settings are loaded on first use and then kept.
                if (_Settings == null)
                {
                    _Settings = SettingsManager.GetSettings(false);
                }

                return _Settings;
            }
            set
            {
                _Settings = value;
            }
        }

        [LateBinderType(typeof(string))]
        [DefaultValue("")]
        public object ValueText
        {
            get
            {
                // Without a value this returns an empty string for Text and the double 0.0
                // for the numeric formats.
                if (LastValue == null)
                    return DefaultValue();

                return (LastValue);
            }
            set
            {
                // Re-entry, e.g. from TestValueTextChanged after the Text assignment below: only
                // the value is recorded, and nothing is formatted again.
                if (RecursionLock_ValueTextSet)
                {
                    if (!Focused)
                    {
                        LastValue = value;
                    }

                    return;
                }
                RecursionLock_ValueTextSet = true;
                try
                {
                    // Ein leeres Datenfeld kommt unter .NET über die Bindung als null an, unter Mono als DBNull.
                    object h = value == DBNull.Value ? null : value;
                    // A string under a numeric format is parsed; a string that fails to parse
                    // becomes null and therefore an empty text.
                    if (value is string && Format != FormatTyp.Text)
                    {
                        h = this.ParseToObject((String)value);

                        // A parsed percent string without a '%' sign is multiplied by 100 before
                        // formatting, so a parsed 0.5 becomes 50.0.
                        if (_Format == FormatTyp.Percent && h is decimal && !((string)value).Contains("%"))
                            h = (decimal)h * 100;
                    }

                    Text = ValueToString(h);

                    // While focused, the value being edited is not committed; OnLostFocus commits
                    // it through TestValueTextChanged.
                    if (!Focused)
                    {
                        LastValue = h;
                    }

                    // If parsing the displayed text does not give back an equal object, the
                    // display counts as rounded and the full value is kept as unformatted text.
                    if (!object.Equals(h, this.ParseToObject(Text)))
                    {
                        _IsDisplayRounded = true;
                        UnroundedValue = ValueToString(h, false);
                    }
                    else
                    {
                        _IsDisplayRounded = false;
                        UnroundedValue = null;
                    }
                }
                finally
                {
                    RecursionLock_ValueTextSet = false;
                }
            }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool IsDisplayRounded
        {
            get
            {
                return _IsDisplayRounded;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Decimals are formatted with FormatString directly and doubles after conversion to
        /// decimal. Any other value goes through its ToString, Parse and decimal.TryParse, and a
        /// value that does not parse gives an empty text.
        /// </summary>
        private String ValueToString(object value)
        {
            // Only null and a boxed int 0 give an empty text here; a decimal or double zero is
            // formatted.
            if (value == null || object.Equals(value, 0))
                return string.Empty;

            if (value is decimal)
            {
                var d = (decimal)value;
                return d.ToString(this.FormatString);
            }

            // The cast to decimal throws OverflowException for NaN, infinities and values outside
            // the decimal range.
            if (value is Double)
            {
                var d = (decimal)((Double)value);
                return d.ToString(this.FormatString);
            }

            decimal t;
            if (decimal.TryParse(this.Parse(value.ToString()), out t))
            {
                return t.ToString(this.FormatString);
            }

            return string.Empty;
        }
        /// <summary>
        /// With ValueRounding false this builds the text kept in UnroundedValue: the plain number
        /// with a unit suffix instead of FormatString. Percent is multiplied by 100, so decimal
        /// 0.25 gives 25.00% because decimal keeps the scale. Currency appends
        /// Format_WaehrungSymbol after a space and weight appends kg, all in the current culture's
        /// notation.
        /// </summary>
        private String ValueToString(object value, bool ValueRounding)
        {
            if (ValueRounding)
                return ValueToString(value);

            if (value == null || object.Equals(value, 0))
                return string.Empty;

            if (value is Double)
            {
                switch (_Format)
                {
                    case FormatTyp.Percent:
                        return string.Format("{0}%", ((double)value) * 100);

                    case FormatTyp.Currency:
                        return string.Format("{0} {1}", (double)value, this.Settings[SettingsManager.GlobalSetting.Format_WaehrungSymbol]);

                    case FormatTyp.Weight_Kg:
                        return string.Format("{0}kg", (double)value);

                    default:
                        return string.Format("{0}", (double)value);
                }
            }
            if (value is decimal)
            {
                switch (_Format)
                {
                    case FormatTyp.Percent:
                        return string.Format("{0}%", ((decimal)value) * 100);

                    case FormatTyp.Currency:
                        return string.Format("{0} {1}", (decimal)value, this.Settings[SettingsManager.GlobalSetting.Format_WaehrungSymbol]);

                    case FormatTyp.Weight_Kg:
                        return string.Format("{0}kg", (decimal)value);

                    default:
                        return string.Format("{0}", (decimal)value);
                }
            }

            // Other types go through their ToString and Parse; text that decimal.TryParse rejects
            // gives an empty string.
            decimal t;
            if (decimal.TryParse(this.Parse(value.ToString()), out t))
            {
                switch (_Format)
                {
                    case FormatTyp.Percent:
                        t = t * 100;
                        return string.Format("{0}%", t);

                    case FormatTyp.Currency:
                        return string.Format("{0} {1}", t, this.Settings[SettingsManager.GlobalSetting.Format_WaehrungSymbol]);

                    case FormatTyp.Weight_Kg:
                        return string.Format("{0}kg", t);

                    default:
                        return string.Format("{0}", t);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Turns a formatted text into plain text using the current format and settings. Its result
        /// goes to decimal.TryParse and, in RemoveFormat, is shown as the edit text.
        /// </summary>
        private String Parse(String s)
        {
            return IxvoTia.OfficeKit.Shared.FloatFormatHelpers.Parse(s, this.Format, this.Settings);
        }
        /// <summary>
        /// Returns a string for Text and a decimal for the numeric formats. It returns null
        /// when parsing fails or the format is not listed.
        /// </summary>
        private object ParseToObject(String FormattedValue)
        {
            switch (Format)
            {
                case FormatTyp.Text:
                    string t;
                    if (IxvoTia.OfficeKit.Shared.FloatFormatHelpers.TryParse<string>(FormattedValue, this.Format, this.Settings, out t))
                        return t;
                    else
                        return null;
                case FormatTyp.Naturalnumber:
                case FormatTyp.Percent:
                case FormatTyp.Currency:
                case FormatTyp.Float:
                case FormatTyp.Weight_Kg:
                    decimal d;
                    if (IxvoTia.OfficeKit.Shared.FloatFormatHelpers.TryParse<decimal>(FormattedValue, this.Format, this.Settings, out d))
                        return d;
                    else
                        return null;
            }

            return null;
        }
        /// <summary>
        /// Value that ValueText reports while nothing is set.
        /// </summary>
        private object DefaultValue()
        {
            switch (Format)
            {
                case FormatTyp.Text:
                    return String.Empty;
                case FormatTyp.Naturalnumber:
                case FormatTyp.Percent:
                case FormatTyp.Currency:
                case FormatTyp.Float:
                case FormatTyp.Weight_Kg:
                    // The numeric default is a double, while parsed values are decimals.
                    return 0.0;
            }

            // Any FormatTyp not listed above makes this throw.
            throw new Exception(String.Format("Der FormatTyp {0} wird nicht unterstützt.", Format.ToString()));
        }

        #region only used for DirectBindung

        /// <summary>
        /// Is fired each time ValueText is changed.
        /// </summary>
        [Category("KIT.Event")]
        public event EventHandler ValueTextChanged;

        /// <summary>
        /// Typing while focused does not update the value; only text changes made while unfocused,
        /// such as programmatic Text assignments, are checked at once.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (Focused)
                return;

            TestValueTextChanged();
        }

        private void TestValueTextChanged()
        {
            TestValueTextChanged(false);
        }
        /// <summary>
        /// Parses Text and compares the result with LastValue. It writes ValueText when the value
        /// changed or when ResetTextAsFormatted asks for the text to be formatted again, and raises
        /// PropertyChanged and ValueTextChanged only on a real change.
        /// </summary>
        private void TestValueTextChanged(bool ResetTextAsFormatted)
        {
            // Writing ValueText below assigns Text, which calls back here through OnTextChanged;
            // this lock stops that.
            if (RecursionLock_TestValueTextChanged)
                return;

            RecursionLock_TestValueTextChanged = true;
            try
            {
                String Text = this.Text;
                // Until the deferred GotFocus call runs, the text may still be the rounded
                // display, so the unrounded value is checked instead and the rounded number is not
                // committed.
                if (invokesGotFocus && this.IsDisplayRounded)
                    Text = UnroundedValue;

                object LastValue = this.LastValue;

                var InvokeEvents = false;

                // Empty text means no value; it counts as a change only if a value was set.
                if (String.IsNullOrEmpty(Text))
                {
                    InvokeEvents = LastValue != null;

                    if (InvokeEvents || ResetTextAsFormatted)
                        this.ValueText = null;
                }
                else
                {
                    switch (Format)
                    {
                        case FormatTyp.Text:
                            // The Text format compares the strings directly.
                            InvokeEvents = !object.Equals(LastValue, Text);

                            if (InvokeEvents || ResetTextAsFormatted)
                                this.ValueText = this.Text;

                            break;

                        default:
                            decimal temp3;
                            if (decimal.TryParse(Parse(Text), out temp3))
                            {
                                // Percent text is read as percent points: a text that Parse turns
                                // into 25 yields the value 0.25.
                                if (this.Format == FormatTyp.Percent)
                                {
                                    temp3 = temp3 / 100;
                                    InvokeEvents = !object.Equals(LastValue, temp3);

                                    if (InvokeEvents || ResetTextAsFormatted)
                                        this.ValueText = temp3;
                                }
                                else
                                {
                                    InvokeEvents = !object.Equals(LastValue, temp3);

                                    if (InvokeEvents || ResetTextAsFormatted)
                                        this.ValueText = temp3;
                                }
                            }
                            else
                            {
                                // Text that does not parse clears the value.
                                InvokeEvents = LastValue != null;

                                if (InvokeEvents || ResetTextAsFormatted)
                                    this.ValueText = null;
                            }
                            break;
                    }
                }

                if (InvokeEvents)
                {
                    //HINWEIS: durch diese Abfrage ist sichergestellt, dass das Event hier
                    //sowohl bei manuellen änderungen im TextField, weiterhin fliegt,
                    //aber nicht beim setzen von this.Text = ... im ValueText setter
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("ValueText"));

                    if (ValueTextChanged != null)
                        ValueTextChanged(this, EventArgs.Empty);
                }
            }
            finally
            {
                RecursionLock_TestValueTextChanged = false;
            }
        }

        /// <summary>
        /// RemoveFormat is deferred with BeginInvoke so it runs after the focus handling has
        /// finished; invokesGotFocus stops a second call from being queued before the first has
        /// run.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            
           if (invokesGotFocus) 
                return;

            invokesGotFocus = true;
            BeginInvoke(new ThreadStart(GotFocus));
        }

        /// <summary>
        /// Runs later from the UI thread's message queue; focus may have moved on by then, so the
        /// format is removed only if the box is still focused.
        /// </summary>
        private void GotFocus()
        {
            invokesGotFocus = false;
            if (Focused)
                RemoveFormat();
        }

        /// <summary>
        /// Shows the plain number for editing, preferring the unrounded value so no precision is
        /// lost, then selects it all. Because the control is focused, OnTextChanged ignores this
        /// text change.
        /// </summary>
        private void RemoveFormat()
        {
            if (string.IsNullOrEmpty(UnroundedValue))
                Text = Parse(Text);
            else
                Text = Parse(UnroundedValue);

            base.SelectAll();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Leaving commits the edited text and, through ResetTextAsFormatted, always writes
            // ValueText again, so the display is formatted even when the value is unchanged.
            TestValueTextChanged(true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
