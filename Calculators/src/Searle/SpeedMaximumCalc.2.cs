/*
 * Returns 3.86·√(radius·(f + tan θ)); at 0° it matches SpeedCsCalc, so radius 100 and f 0.25 give
 * 19.30.
 */
namespace Calculators.Searle
{
    public class SpeedMaximumCalc
    {
        public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(3.86 * Math.Sqrt((double)radius * ((double)f + Math.Tan(angleRad)))), 2);
        }
    }
}
