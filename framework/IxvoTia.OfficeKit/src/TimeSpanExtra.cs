namespace IxvoTia.OfficeKit
{
    using System;

    /// <summary>
    /// Eine Zeitspanne aus Jahren, Monaten und einem festen Rest. Jahre und Monate sind
    /// kalendarisch (ein Monat ist mal 28, mal 31 Tage lang), daher erst beim Addieren auf ein
    /// Datum aufgelöst: erst Jahre, dann Monate, dann der Rest.
    /// </summary>
    [Serializable]
    public sealed class TimeSpanExtra
    {
        public readonly int Years;
        public readonly int Months;
        public readonly TimeSpan Rest;

        public TimeSpanExtra(TimeSpan Rest) : this(0, 0, Rest)
        {
        }

        /// <summary>
        /// (0, 3, -1) heißt: drei Monate weiter, dann einen Tag zurück.
        /// </summary>
        public TimeSpanExtra(int Years, int Months, int Days) : this(Years, Months, TimeSpan.FromDays(Days))
        {
        }

        public TimeSpanExtra(int Years, int Months, TimeSpan Rest)
        {
            this.Years = Years;
            this.Months = Months;
            this.Rest = Rest;
        }

        public DateTime AddTo(DateTime Start)
        {
            return Start.AddYears(Years).AddMonths(Months).Add(Rest);
        }

        public override bool Equals(object obj)
        {
            return obj is TimeSpanExtra other && other.Years == Years && other.Months == Months && other.Rest == Rest;
        }

        public override int GetHashCode()
        {
            return (Years * 12 + Months).GetHashCode() ^ Rest.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}J {1}M {2}", Years, Months, Rest);
        }
    }
}
