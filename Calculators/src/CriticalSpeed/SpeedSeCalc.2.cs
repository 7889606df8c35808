/*
 * Returns 3.86·√(radius·(f+e)/(1−f·e)); an e of 0 reduces it to SpeedCsCalc, and an f·e of 1
 * throws on the cast.
 */
namespace Calculators.CriticalSpeed
{
    public class SpeedSeCalc
    {
        public decimal Calculate(decimal radius, decimal f, decimal e)
        {
            return Math.Round((decimal)(3.86 * Math.Sqrt((double)radius * ((double)f + (double)e) / (1.0 - (double)f * (double)e))), 2);
        }
    }
}
