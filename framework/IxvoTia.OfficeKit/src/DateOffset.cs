/*
 * Describes a point in time relative to a base moment: the base is first cut back to the start of
 * a unit chosen by StartPoint, such as a second, day, week or quarter, and then Amount is added
 * through TimeSpanExtra.AddTo. GetResultDateTime does this resolution, using the current local
 * time as the default base, and the other members build on it. ToString prints the resolved date
 * with the unit name, Parse turns such text back into an amount measured from the anchor as of
 * now, and CompareTo orders offsets by their resolved moments. Static properties hold ready-made
 * offsets for the weekdays of the current week and the months of the current quarter or year, each
 * built once when the type is initialized.
 */
namespace IxvoTia.OfficeKit
{
    using System;
    using System.Globalization;

    [Serializable]
    public class DateOffset : IComparable<DateOffset>, IConvertible
    {
        /// <summary>
        /// Unit to whose start the base moment is cut back before Amount is added; Tick means no
        /// cutting. Values run 0 to 10 in declaration order, so HalfYear (10) is numerically above
        /// Year (9), which matters for the tie-break in CompareTo. StartOfWeek shares Week's value
        /// 6, so both names parse to the same unit.
        /// </summary>
        public enum OffsetStartPoint
        {
            Tick,
            Milisecond,
            Second,
            Minute,
            Hour,
            Day,
            Week,
            Month,
            QuarterYear,
            Year,
            HalfYear,
            /// <summary>
            /// Andere Schreibweise von Week (Beginn der Woche)
            /// </summary>
            StartOfWeek = Week
        }
        /// <summary>
        /// Added to the cut-back anchor through TimeSpanExtra.AddTo. Both public fields are mutable
        /// and feed Equals and GetHashCode, so changing them after an instance is used as a hash
        /// key breaks lookups.
        /// </summary>
        public TimeSpanExtra Amount;
        public OffsetStartPoint StartPoint;
        /// <summary>
        /// Zero amount with the Day unit, reached through the TimeSpanExtra constructor below, so
        /// it resolves to midnight of the base date.
        /// </summary>
        public DateOffset() : this(TimeSpan.Zero)
        {
        }
        /// <summary>
        /// Takes both fields from Parse, so the amount is measured against the anchor at the moment
        /// of construction.
        /// </summary>
        public DateOffset(string StringRepresentation)
        {
            var tmp = DateOffset.Parse(StringRepresentation);
            this.Amount = tmp.Amount;
            this.StartPoint = tmp.StartPoint;
        }
        public DateOffset(TimeSpan Amount, OffsetStartPoint StartPoint) : this(new TimeSpanExtra(Amount), StartPoint)
        {
        }
        public DateOffset(TimeSpan Amount) : this(new TimeSpanExtra(Amount))
        {
        }
        public DateOffset(TimeSpanExtra Amount, OffsetStartPoint StartPoint)
        {
            this.Amount = Amount;
            this.StartPoint = StartPoint;
        }
        /// <summary>
        /// Day is the default unit for every constructor that takes no StartPoint.
        /// </summary>
        public DateOffset(TimeSpanExtra Amount) : this(Amount, OffsetStartPoint.Day)
        {
        }
        /// <summary>
        /// Resolves against the current local time, so two calls can differ once the clock crosses
        /// a unit boundary.
        /// </summary>
        public virtual DateTime GetResultDateTime()
        {
            return GetResultDateTime(DateTime.Now);
        }
        /// <summary>
        /// Each case rebuilds the date from the base's own year, month, day and time fields, keeps
        /// the parts above the chosen unit and zeroes the rest. The base's Kind is carried over, so
        /// a UTC base gives a UTC result.
        /// </summary>
        public virtual DateTime GetResultDateTime(DateTime StartPointBase)
        {
            var Cal = new GregorianCalendar();
            DateTime tmp;
            switch (this.StartPoint)
            {
                case OffsetStartPoint.Milisecond:
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, StartPointBase.Day, StartPointBase.Hour, StartPointBase.Minute, StartPointBase.Second, StartPointBase.Millisecond, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.Second:
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, StartPointBase.Day, StartPointBase.Hour, StartPointBase.Minute, StartPointBase.Second, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.Minute:
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, StartPointBase.Day, StartPointBase.Hour, StartPointBase.Minute, 0, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.Hour:
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, StartPointBase.Day, StartPointBase.Hour, 0, 0, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.Day:
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, StartPointBase.Day, 0, 0, 0, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.Week:
                    // Counts the days back to the configured week start. For a Thursday base (4)
                    // and a setting that casts to 1, (7 + 4 - 1) % 7 = 3, so midnight moves back
                    // three days.
                    var DateSub = TimeSpan.FromDays(WeekStartOffsetInDays(StartPointBase.DayOfWeek));
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, StartPointBase.Day, 0, 0, 0, 0, Cal, StartPointBase.Kind);
                    tmp = tmp.Subtract(DateSub);
                    break;
                case OffsetStartPoint.Month:
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month, 1, 0, 0, 0, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.QuarterYear:
                    // Moves back to the first month of the quarter: month 8 gives 8 - (7 % 3) = 7,
                    // and month 3 gives 3 - (2 % 3) = 1.
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month - ((StartPointBase.Month - 1) % 3), 1, 0, 0, 0, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.HalfYear:
                    // Same pattern with 6: month 8 gives 8 - (7 % 6) = 7, and month 5 gives 5 - (4
                    // % 6) = 1.
                    tmp = new DateTime(StartPointBase.Year, StartPointBase.Month - ((StartPointBase.Month - 1) % 6), 1, 0, 0, 0, 0, Cal, StartPointBase.Kind);
                    break;
                case OffsetStartPoint.Year:
                    tmp = new DateTime(StartPointBase.Year, 1, 1, 0, 0, 0, 0, Cal, StartPointBase.Kind);
                    break;
                // Tick, and any value outside the enum, skip the cutting and add Amount to the
                // base unchanged.
                case OffsetStartPoint.Tick:
                default:
                    return this.Amount.AddTo(StartPointBase);
            }

            return this.Amount.AddTo(tmp);
        }

        private static TimeSpanExtra WeekStartOffset(DayOfWeek dayOfWeek)
        {
            return new TimeSpanExtra(TimeSpan.FromDays(WeekStartOffsetInDays(dayOfWeek)));
        }
        /// <summary>
        /// Returns the days from the configured week start to the given day. Adding 7 keeps the
        /// dividend non-negative when the day comes before the start in DayOfWeek order, where
        /// Sunday is 0: Sunday with a setting of 1 gives (7 + 0 - 1) % 7 = 6.
        /// </summary>
        private static int WeekStartOffsetInDays(DayOfWeek dayOfWeek)
        {
            return (7 + (int)(dayOfWeek) - (int)Remoting.Properties.Settings.Default.WeekStartpoint) % 7;
        }
        /// <summary>
        /// The day count is computed once, during type initialization, while the Week anchor reads
        /// the setting on every resolution. Both therefore agree only if WeekStartpoint does not
        /// change after the type is loaded.
        /// </summary>
        private static DateOffset _MondayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Monday), OffsetStartPoint.Week);
        public static DateOffset MondayThisWeek
        {
            get
            {
                return _MondayThisWeek;
            }
        }
        private static DateOffset _TuesdayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Tuesday), OffsetStartPoint.Week);
        public static DateOffset TuesdayThisWeek
        {
            get
            {
                return _TuesdayThisWeek;
            }
        }
        private static DateOffset _WednesdayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Wednesday), OffsetStartPoint.Week);
        public static DateOffset WednesdayThisWeek
        {
            get
            {
                return _WednesdayThisWeek;
            }
        }
        private static DateOffset _ThurstdayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Thursday), OffsetStartPoint.Week);
        public static DateOffset ThurstdayThisWeek
        {
            get
            {
                return _ThurstdayThisWeek;
            }
        }
        private static DateOffset _FridayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Friday), OffsetStartPoint.Week);
        public static DateOffset FridayThisWeek
        {
            get
            {
                return _FridayThisWeek;
            }
        }
        private static DateOffset _SaturdayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Saturday), OffsetStartPoint.Week);
        public static DateOffset SaturdayThisWeek
        {
            get
            {
                return _SaturdayThisWeek;
            }
        }
        private static DateOffset _SundayThisWeek = new DateOffset(WeekStartOffset(DayOfWeek.Sunday), OffsetStartPoint.Week);
        public static DateOffset SundayThisWeek
        {
            get
            {
                return _SundayThisWeek;
            }
        }

        /// <summary>
        /// Throws ArgumentException outside 1 to 12; otherwise it passes Month - 1 (0 for January,
        /// 11 for December) as the second TimeSpanExtra argument.
        /// </summary>
        private static TimeSpanExtra MonthStartOffset(int Month)
        {
            if (Month < 1 || Month > 12)
            {
                throw new ArgumentException("Monat muss zwischen 1 und 12 liegen!", nameof(Month));
            }
            return new TimeSpanExtra(0, Month - 1, new TimeSpan());
        }
        /// <summary>
        /// Quarter months use the same second-argument scheme, counting 0 to 2 from the QuarterYear
        /// anchor.
        /// </summary>
        private static DateOffset _MonthThisQuarter_1 = new DateOffset(new TimeSpanExtra(0, 0, new TimeSpan()), OffsetStartPoint.QuarterYear);
        public static DateOffset MonthThisQuarter_1
        {
            get
            {
                return _MonthThisQuarter_1;
            }
        }
        private static DateOffset _MonthThisQuarter_2 = new DateOffset(new TimeSpanExtra(0, 1, new TimeSpan()), OffsetStartPoint.QuarterYear);
        public static DateOffset MonthThisQuarter_2
        {
            get
            {
                return _MonthThisQuarter_2;
            }
        }
        private static DateOffset _MonthThisQuarter_3 = new DateOffset(new TimeSpanExtra(0, 2, new TimeSpan()), OffsetStartPoint.QuarterYear);
        public static DateOffset MonthThisQuarter_3
        {
            get
            {
                return _MonthThisQuarter_3;
            }
        }
        /// <summary>
        /// Each month offset pairs the Year anchor with the index from MonthStartOffset and is
        /// built once when the type initializes.
        /// </summary>
        private static DateOffset _JanuaryThisYear = new DateOffset(MonthStartOffset(1), OffsetStartPoint.Year);
        public static DateOffset JanuaryThisYear
        {
            get
            {
                return _JanuaryThisYear;
            }
        }
        private static DateOffset _FebruaryThisYear = new DateOffset(MonthStartOffset(2), OffsetStartPoint.Year);
        public static DateOffset FebruaryThisYear
        {
            get
            {
                return _FebruaryThisYear;
            }
        }
        private static DateOffset _MarchThisYear = new DateOffset(MonthStartOffset(3), OffsetStartPoint.Year);
        public static DateOffset MarchThisYear
        {
            get
            {
                return _MarchThisYear;
            }
        }
        private static DateOffset _AprilThisYear = new DateOffset(MonthStartOffset(4), OffsetStartPoint.Year);
        public static DateOffset AprilThisYear
        {
            get
            {
                return _AprilThisYear;
            }
        }
        private static DateOffset _MayThisYear = new DateOffset(MonthStartOffset(5), OffsetStartPoint.Year);
        public static DateOffset MayThisYear
        {
            get
            {
                return _MayThisYear;
            }
        }
        private static DateOffset _JuneThisYear = new DateOffset(MonthStartOffset(6), OffsetStartPoint.Year);
        public static DateOffset JuneThisYear
        {
            get
            {
                return _JuneThisYear;
            }
        }
        private static DateOffset _JulyThisYear = new DateOffset(MonthStartOffset(7), OffsetStartPoint.Year);
        public static DateOffset JulyThisYear
        {
            get
            {
                return _JulyThisYear;
            }
        }
        private static DateOffset _AugustThisYear = new DateOffset(MonthStartOffset(8), OffsetStartPoint.Year);
        public static DateOffset AugustThisYear
        {
            get
            {
                return _AugustThisYear;
            }
        }
        private static DateOffset _SeptemberThisYear = new DateOffset(MonthStartOffset(9), OffsetStartPoint.Year);
        public static DateOffset SeptemberThisYear
        {
            get
            {
                return _SeptemberThisYear;
            }
        }
        private static DateOffset _OctoberThisYear = new DateOffset(MonthStartOffset(10), OffsetStartPoint.Year);
        public static DateOffset OctoberThisYear
        {
            get
            {
                return _OctoberThisYear;
            }
        }
        private static DateOffset _NovemberThisYear = new DateOffset(MonthStartOffset(11), OffsetStartPoint.Year);
        public static DateOffset NovemberThisYear
        {
            get
            {
                return _NovemberThisYear;
            }
        }
        private static DateOffset _DecemberThisYear = new DateOffset(MonthStartOffset(12), OffsetStartPoint.Year);
        public static DateOffset DecemberThisYear
        {
            get
            {
                return _DecemberThisYear;
            }
        }

        /// <summary>
        /// Returns the same instance as JanuaryThisYear, so the quarter and month properties are
        /// equal by reference as well as by Equals.
        /// </summary>
        public static DateOffset QuarterThisYear_1
        {
            get
            {
                return JanuaryThisYear;
            }
        }
        public static DateOffset QuarterThisYear_2
        {
            get
            {
                return AprilThisYear;
            }
        }
        public static DateOffset QuarterThisYear_3
        {
            get
            {
                return JulyThisYear;
            }
        }
        public static DateOffset QuarterThisYear_4
        {
            get
            {
                return OctoberThisYear;
            }
        }

        /// <summary>
        /// The resolved date as of now, in short date form, then " | " and the unit name; Parse
        /// reads this form back. Only the date part is printed, so Parse measures up to that date's
        /// midnight.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} | {1}", GetResultDateTime().ToShortDateString(), StartPoint.ToString());
        }

        /// <summary>
        /// Null or empty input gives a zero offset with the Day unit.
        /// </summary>
        public static DateOffset Parse(string Input)
        {
            var Result = new DateOffset(TimeSpan.Zero);
            if (string.IsNullOrEmpty(Input))
            {
                return Result;
            }
            // The first part is a date and the optional second part an OffsetStartPoint name;
            // Enum.Parse is case-sensitive and throws on an unknown name.
            var parts = Input.Split(new string[] { " | " }, StringSplitOptions.None);
            if (parts.Length >= 2)
            {
                Result.StartPoint = (OffsetStartPoint)Enum.Parse(typeof(OffsetStartPoint), parts[1]);
            }
            else
            {
                Result.StartPoint = OffsetStartPoint.Day;
            }

            // Amount is the parsed date minus the anchor resolved now, so the same text parsed on
            // another day yields a different Amount. DateTime.Parse follows the current culture
            // and throws on text it cannot read.
            var Start = Result.GetResultDateTime(DateTime.Now);
            var End = DateTime.Parse(parts[0]);
            Result.Amount = new TimeSpanExtra(End.Subtract(Start));

            return Result;
        }


        #region IComparable<DateOffset> implementation
        /// <summary>
        /// Value equality on both fields. DateOffsetExtra does not override this, so its pre-offset
        /// is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o2 = obj as DateOffset;
            if (o2 == null)
            {
                return false;
            }


            return this.Amount.Equals(o2.Amount) && this.StartPoint.Equals(o2.StartPoint);
        }
        public override int GetHashCode()
        {
            return this.Amount.GetHashCode() ^ this.StartPoint.GetHashCode();
        }

        /// <summary>
        /// Equal offsets give 0 without resolving; otherwise both are resolved against the current
        /// time, so other must not be null.
        /// </summary>
        public int CompareTo(DateOffset other)
        {
            if (Equals(other))
            {
                return 0;
            }

            int res = this.GetResultDateTime().CompareTo(other.GetResultDateTime());
            if (res != 0)
            {
                return res;
            }

            // Same moment but different unit: the negated values put the larger unit first. Year
            // (9) against Day (5) compares -9 with -5 and gives -1.
            return (-(int)this.StartPoint).CompareTo(-(int)other.StartPoint);
        }
        #endregion
        #region IConvertible implementation
        /// <summary>
        /// Reports String, matching ToString(IFormatProvider), the conversion here that returns a
        /// value.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public bool ToBoolean(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public byte ToByte(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public char ToChar(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public double ToDouble(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public short ToInt16(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int ToInt32(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public long ToInt64(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public float ToSingle(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Ignores the provider and returns the same text as ToString().
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            return this.ToString();
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
