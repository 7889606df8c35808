namespace Calculators.GradeSuperelevation;

public class SuperelevationCalc
{
    // Unitless superelevation ratio (y / w).
    public decimal Calculate(decimal rise, decimal run)
    {
        // Same arithmetic as GradeCalc; two places drop detail, so 0.0549 becomes 0.05.
        return MathUtil.Truncate2(rise / run);
    }
}
