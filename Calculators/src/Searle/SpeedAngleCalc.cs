/*
 * Converts the angle to radians, divides the root of 30 * f * d by cos plus f times sin, and
 * truncates to two decimals.
 */
namespace Calculators.Searle;

public class SpeedAngleCalc
{
    // SPEED = sqrt(30 * f * distance) / (cos(angle) + f * sin(angle))
    public decimal Calculate(decimal distance, decimal friction, decimal angleDegrees)
    {
        double d = (double)distance;
        double f = (double)friction;
        double angleRad = (double)angleDegrees * Math.PI / 180.0;

        double denominator = Math.Cos(angleRad) + f * Math.Sin(angleRad);
        // Negative f * d throws NegativeRadicandException.
        double numerator = MathUtil.Sqrt(30 * f * d);
        double checkSpeed = numerator / denominator;
        return MathUtil.Truncate2((decimal)checkSpeed);
    }
}
