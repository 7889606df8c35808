/*
 * Returns speedHyp times the sine of angleDegrees, the partner of SpeedHorizontalCalc; 50 at 30°
 * gives 25.00.
 */
namespace Calculators.HorizontalVerticalSpeed
{
    public class SpeedVerticalCalc
    {
        public decimal Calculate(decimal angleDegrees, decimal speedHyp)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            return Math.Round((decimal)(Math.Sin(angleRad) * (double)speedHyp), 2);
        }
    }
}
