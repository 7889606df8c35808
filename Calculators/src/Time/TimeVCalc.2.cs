/*
 * Returns (v1 − v2)/a; 44 to 0 at 22 gives 2.00.
 */
namespace Calculators.Time
{
    public class TimeVCalc
    {
        public decimal Calculate(decimal v1, decimal v2, decimal a)
        {
            return Math.Round((v1 - v2) / a, 2);
        }
    }
}
