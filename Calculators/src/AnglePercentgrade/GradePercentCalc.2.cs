/*
 * Returns the tangent of angleDegrees as a ratio, not a percent, to 4 places; 45° gives 1.0000.
 */
namespace Calculators.AnglePercentgrade
{
    public class GradePercentCalc
    {
        public decimal Calculate(decimal angleDegrees)
        {
            return Math.Round((decimal)(Math.Tan((double)angleDegrees * Math.PI / 180.0)), 4);
        }
    }
}
