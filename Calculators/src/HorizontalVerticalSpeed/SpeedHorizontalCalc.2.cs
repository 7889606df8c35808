/*
 * Returns speedHyp times the cosine of angleDegrees; 50 at 60° gives 25.00, and 90° gives 0.00.
 */
namespace Calculators.HorizontalVerticalSpeed
{
    public class SpeedHorizontalCalc
    {
        public decimal Calculate(decimal angleDegrees, decimal speedHyp)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(Math.Cos(angleRad) * (double)speedHyp), 2);
        }
    }
}
