/*
 * Multiplies w2 by speed and the sine of angleDeg, converted to radians first; e.g. 90 degrees
 * leaves w2 * speed.
 */
namespace Calculators.VectorSumAnalysis;

public class ImpactMomentumV2XSCalc
{
    // post-impact x-momentum component from speeds
    public decimal Calculate(decimal w2, decimal speed, decimal angleDeg)
    {
        double angleRad = (double)angleDeg * Math.PI / 180.0;
        return MathUtil.Truncate2((decimal)((double)w2 * (double)speed * Math.Sin(angleRad)));
    }
}
