/*
 * Returns √(30·f·distance) divided by cos θ + f·sin θ; at 0° the divisor is 1, so f 0.5 and
 * distance 60 give 30.00.
 */
namespace Calculators.Searle
{
    public class SpeedAngleCalc
    {
        public decimal Calculate(decimal distance, decimal friction, decimal angleDegrees)
        {
            double d = (double)distance;
            double f = (double)friction;
            double angleRad = (double)angleDegrees * Math.PI / 180.0;
            // When this divisor reaches zero the quotient is infinite, and the decimal cast
            // throws.
            double denominator = Math.Cos(angleRad) + f * Math.Sin(angleRad);
            return Math.Round((decimal)(Math.Sqrt(30.0 * f * d) / denominator), 2);
        }
    }
}
