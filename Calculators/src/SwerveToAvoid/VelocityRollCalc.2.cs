/*
 * Returns 5.67·√(radius·propensityToRoll); radius 100 and 1.25 give 5.67·√125 = 63.39.
 */
namespace Calculators.SwerveToAvoid
{
    public class VelocityRollCalc
    {
        public decimal Calculate(decimal radius, decimal propensityToRoll)
        {
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * (double)propensityToRoll)), 2);
        }
    }
}
