/*
 * Subtracts tan θ from f; once tan θ exceeds f the root is NaN, and the decimal cast throws.
 */
namespace Calculators.Searle
{
    public class SpeedMinimumCalc
    {
        public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(3.86 * Math.Sqrt((double)radius * ((double)f - Math.Tan(angleRad)))), 2);
        }
    }
}
