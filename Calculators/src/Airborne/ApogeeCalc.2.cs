/*
 * Squares velocity's vertical part at angleDegrees and divides by 64.4; 40 at 30° gives 20², so
 * 400/64.4 = 6.21.
 */
namespace Calculators.Airborne
{
    public class ApogeeCalc
    {
        public decimal Calculate(decimal velocity, decimal angleDegrees)
        {
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            double verticalVelocity = (double)velocity * Math.Sin(angleRad);
            return Math.Round((decimal)(verticalVelocity * verticalVelocity / 64.4), 2);
        }
    }
}
