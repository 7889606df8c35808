/*
 * Returns 0.249·√(distance/f); distance 100 and f 1 give 2.49.
 */
namespace Calculators.Time
{
    public class TimeDCalc
    {
        public decimal Calculate(decimal distance, decimal f)
        {
            return Math.Round((decimal)(0.249 * Math.Sqrt((double)distance / (double)f)), 2);
        }
    }
}
