/*
 * Converts angleDegrees to radians; when radius times the tangent is negative, MathUtil.Sqrt
 * throws NegativeRadicandException.
 */
namespace Calculators.Searle;

public class VelocityAngleCalc
{
    // V = 5.67 * sqrt(R * tan(beta)), zero-friction banked curve (ft/s)
    public decimal Calculate(decimal radius, decimal angleDegrees)
    {
        double angleRad = (double)angleDegrees * Math.PI / 180.0;
        double v = 5.67 * MathUtil.Sqrt((double)radius * Math.Tan(angleRad));
        return MathUtil.Truncate2((decimal)v);
    }
}
