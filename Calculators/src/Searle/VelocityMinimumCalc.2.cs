/*
 * Uses f − tan θ; a bank angle whose tangent exceeds f gives a negative root argument, and the
 * cast throws.
 */
namespace Calculators.Searle
{
    public class VelocityMinimumCalc
    {
        public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * ((double)f - Math.Tan(angleRad)))), 2);
        }
    }
}
