/*
 * Returns 0.0455·(s1 − s2)/f; 30 to 10 at f 0.5 gives 1.82.
 */
namespace Calculators.Time
{
    public class TimeSCalc
    {
        public decimal Calculate(decimal s1, decimal s2, decimal f)
        {
            return Math.Round((decimal)(0.0455 * (double)(s1 - s2) / (double)f), 2);
        }
    }
}
