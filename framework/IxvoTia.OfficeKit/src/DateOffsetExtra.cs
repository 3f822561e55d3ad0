/*
 * Extends DateOffset with an optional pre-offset, which is resolved first; its result becomes the
 * base that this offset cuts back and shifts, so offsets can be chained. With no pre-offset it
 * behaves exactly like DateOffset.
 */
namespace IxvoTia.OfficeKit
{
    using System;

    [Serializable]
    public sealed class DateOffsetExtra : DateOffset
    {
        private DateOffset StartPointOffset;
        public DateOffsetExtra(DateOffset PreOffset, TimeSpanExtra Amount, OffsetStartPoint StartPoint) : base(Amount, StartPoint)
        {
            this.StartPointOffset = PreOffset;
        }
        public DateOffsetExtra(DateOffset PreOffset, TimeSpanExtra Amount) : this(PreOffset, Amount, OffsetStartPoint.Day)
        {
        }

        public DateOffsetExtra(DateOffset PreOffset, TimeSpan Amount, OffsetStartPoint StartPoint) : this(PreOffset, new TimeSpanExtra(Amount), StartPoint)
        {
        }
        public DateOffsetExtra(DateOffset PreOffset, TimeSpan Amount) : this(PreOffset, new TimeSpanExtra(Amount))
        {
        }
        /// <summary>
        /// Without a pre-offset or a unit, this resolves like a plain Day offset.
        /// </summary>
        public DateOffsetExtra(TimeSpan Amount) : this(null, Amount)
        {
        }

        public DateOffsetExtra(TimeSpan Amount, OffsetStartPoint StartPoint) : this(null, Amount, StartPoint)
        {
        }
        public override DateTime GetResultDateTime()
        {
            if (this.StartPointOffset == null)
            {
                return base.GetResultDateTime();
            }
            // The chain is resolved from the inside out: the pre-offset reads the clock, and this
            // offset works on its result.
            return base.GetResultDateTime(this.StartPointOffset.GetResultDateTime());
        }
        public override DateTime GetResultDateTime(DateTime StartPointBase)
        {
            if (this.StartPointOffset == null)
            {
                return base.GetResultDateTime(StartPointBase);
            }
            return base.GetResultDateTime(this.StartPointOffset.GetResultDateTime(StartPointBase));
        }

        /// <summary>
        /// The text carries no pre-offset, so the result has none. Because new hides rather than
        /// overrides, a call through DateOffset.Parse still returns the base type.
        /// </summary>
        public static new DateOffsetExtra Parse(string Input)
        {
            var Pass1 = DateOffset.Parse(Input);
            return new DateOffsetExtra(null, Pass1.Amount, Pass1.StartPoint);
        }
    }
}
