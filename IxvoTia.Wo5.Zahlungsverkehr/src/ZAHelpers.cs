/*
 * Unboxes gross and discount values given as decimal or double and reduces the gross by the
 * discount percentage through a shared routine.
 */
namespace IxvoTia.Wo5.Zahlungsverkehr
{
    public static class ZAHelpers
    {

        public static decimal CalculateNetto (object Brutto, object Skonto)
        {
            decimal b = 0, s = 0, result = 0;

            if (Brutto is decimal)
            {
                b = (decimal)Brutto;
            }
            else if (Brutto is double)
            {
              b = (decimal)(double)Brutto;
            }

            if (Skonto is double)
            {
                s = (decimal)(double)Skonto;
            }
            else if (Skonto is decimal)
            {
                s = (decimal)Skonto;
            }

            // An unsupported Brutto type returns 0, while an unsupported Skonto type only leaves s
            // at 0.
            if (Brutto is decimal || Brutto is double)
            {
                result = IxvoTia.OfficeKit.Shared.Calculations.ReduceByPercentage(b, s);
            }

            return result;
        }
    }
}
