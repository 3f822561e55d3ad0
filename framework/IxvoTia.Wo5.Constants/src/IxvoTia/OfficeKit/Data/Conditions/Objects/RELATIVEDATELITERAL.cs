using System;
using System.Collections.Generic;
using System.Text;

namespace IxvoTia.OfficeKit.Data.Conditions.Objects
{
    /// <summary>
    /// Ein Datum relativ zum Zeitpunkt des Renderns (z.B. "Beginn dieses Monats"): der
    /// <see cref="DateOffset"/> wird erst beim Schreiben der Bedingung aufgelöst, so bleibt eine
    /// gespeicherte Bedingung auch an späteren Tagen richtig.
    /// </summary>
    [Serializable]
    public sealed class RELATIVEDATELITERAL : SqlConditionObject<DateTime>
    {
        private readonly DateOffset Offset;

        public RELATIVEDATELITERAL(DateOffset Offset)
        {
            this.Offset = Offset ?? throw new ArgumentNullException(nameof(Offset));
        }

        /// <summary>Der Zeitpunkt, für den das Datum jetzt steht.</summary>
        public override object GetValueObject()
        {
            return Offset.GetResultDateTime();
        }

        protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
        {
            RenderingTools.AppendLiteral<PatternSourceType>(sb, Offset.GetResultDateTime());
        }

        public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.RELATIVEDATELITERAL;

        public override bool Equals(object obj)
        {
            return obj is RELATIVEDATELITERAL other && Equals(other.Offset, Offset);
        }

        public override int GetHashCode()
        {
            return Offset.GetHashCode();
        }
    }
}
