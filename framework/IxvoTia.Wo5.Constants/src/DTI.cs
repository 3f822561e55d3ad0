/*
 * Holds shared RELATIVEDATELITERAL instances so portal code can use predefined relative date
 * ranges instead of building them. Each one wraps an OfficeKit.DateOffset built from an offset
 * and, in all but one, a start point. Each field is created once by the static initializer, and
 * the same instance is handed to every caller.
 */
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using System;

namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Stellt WERTE zur Verfuegung, die dazu dienen, innerhalb des Portals vordefinierte, definition verwenden zu können.
    /// </summary>
    public static class DTI
    {
        /// <summary>
        /// This is the only entry without an explicit start point; its offset is a plain TimeSpan
        /// of minus seven days.
        /// </summary>
        public static RELATIVEDATELITERAL LastSevenDays = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(TimeSpan.FromDays(-7)));
        public static RELATIVEDATELITERAL ThisMonth = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(TimeSpan.Zero, OfficeKit.DateOffset.OffsetStartPoint.Month));
        public static RELATIVEDATELITERAL LastMonth = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(new OfficeKit.TimeSpanExtra(0,-1, 0), OfficeKit.DateOffset.OffsetStartPoint.Month));
        public static RELATIVEDATELITERAL ThisQuarterYear = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(TimeSpan.Zero, OfficeKit.DateOffset.OffsetStartPoint.QuarterYear));
        public static RELATIVEDATELITERAL ThisHalfYear = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(TimeSpan.Zero, OfficeKit.DateOffset.OffsetStartPoint.HalfYear));
        public static RELATIVEDATELITERAL ThisYear = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(TimeSpan.Zero, OfficeKit.DateOffset.OffsetStartPoint.Year));
        public static RELATIVEDATELITERAL LastYear = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(new OfficeKit.TimeSpanExtra(-1, 0, 0), OfficeKit.DateOffset.OffsetStartPoint.Year));
        /// <summary>
        /// The three Last…Month entries differ only in the second TimeSpanExtra argument (-12, -24,
        /// -36), and all of them use the Tick start point rather than a calendar unit.
        /// </summary>
        public static RELATIVEDATELITERAL Last12Month = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(new OfficeKit.TimeSpanExtra(0, -12, 0), OfficeKit.DateOffset.OffsetStartPoint.Tick));
        public static RELATIVEDATELITERAL Last24Month = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(new OfficeKit.TimeSpanExtra(0, -24, 0), OfficeKit.DateOffset.OffsetStartPoint.Tick));
        public static RELATIVEDATELITERAL Last36Month = new RELATIVEDATELITERAL(new OfficeKit.DateOffset(new OfficeKit.TimeSpanExtra(0, -36, 0), OfficeKit.DateOffset.OffsetStartPoint.Tick));
    }
}
