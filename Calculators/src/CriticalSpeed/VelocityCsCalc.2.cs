/*
 * Returns 5.67·√(radius·f); radius 100 and f 0.25 give 5.67·5 = 28.35.
 */
namespace Calculators.CriticalSpeed
{
    public class VelocityCsCalc
    {
        public decimal Calculate(decimal radius, decimal f)
        {
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * (double)f)), 2);
        }
    }
}
