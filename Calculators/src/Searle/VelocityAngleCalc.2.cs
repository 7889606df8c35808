/*
 * Returns 5.67·√(radius·tan θ) with no friction term; radius 100 at 45° gives 56.70.
 */
namespace Calculators.Searle
{
    public class VelocityAngleCalc
    {
        public decimal Calculate(decimal radius, decimal angleDegrees)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * Math.Tan(angleRad))), 2);
        }
    }
}
