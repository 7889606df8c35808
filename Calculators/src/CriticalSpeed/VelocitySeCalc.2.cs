/*
 * Uses the same superelevation form as SpeedSeCalc with the factor 5.67; an f·e above 1 makes the
 * root NaN, and the cast throws.
 */
namespace Calculators.CriticalSpeed
{
    public class VelocitySeCalc
    {
        public decimal Calculate(decimal radius, decimal f, decimal e)
        {
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * ((double)f + (double)e) / (1.0 - (double)f * (double)e))), 2);
        }
    }
}
