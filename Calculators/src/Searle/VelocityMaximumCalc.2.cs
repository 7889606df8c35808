/*
 * Returns 5.67·√(radius·(f + tan θ)); radius 100 and f 0.25 at 0° give 28.35, the same as
 * VelocityCsCalc.
 */
namespace Calculators.Searle
{
    public class VelocityMaximumCalc
    {
        public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * ((double)f + Math.Tan(angleRad)))), 2);
        }
    }
}
