namespace Calculators.Airborne;

/// <summary>
/// Velocity in Airborne with a gradient.
/// d=distance, drop=drop, r=gradient ratio.
/// v = 4.01 d sqrt(1+r^2) / sqrt(drop + d*r)
/// </summary>
public class VelocityAirCalc
{
    public decimal Calculate(decimal distance, decimal drop, decimal gradeRatio)
    {
        double d = (double)distance;
        double k = (double)drop;
        double r = (double)gradeRatio;
        // sqrt(1 + r²) equals 1 / cos of the grade angle, so with r = tan u this matches
        // VelocityFallCalc at takeoffSign 1.
        double numerator = 4.01 * d * MathUtil.Sqrt(1.0 + r * r);
        double denom = MathUtil.Sqrt(k + d * r);
        decimal result = (decimal)(numerator / denom);
        return MathUtil.Truncate2(result);
    }
}
