/*
 * Returns 3.86·√(radius·f); radius 100 and f 0.25 give 3.86·5 = 19.30.
 */
namespace Calculators.CriticalSpeed
{
    public class SpeedCsCalc
    {
        public decimal Calculate(decimal radius, decimal f)
        {
            return Math.Round((decimal)(3.86 * Math.Sqrt((double)radius * (double)f)), 2);
        }
    }
}
