namespace Calculators.VectorSumAnalysis;

public class SpeedVeh2Calc
{
    // post-impact speed of vehicle 2 via triangular vector inversion (vehicle 1 most seriously affected)
    public decimal Calculate(decimal pxTotal, decimal pyTotal, decimal p1x, decimal p1y, decimal w2)
    {
        double dx = (double)(pxTotal - p1x);
        double dy = (double)(pyTotal - p1y);
        // Zero w2 makes the double division infinite or NaN, and the decimal cast then throws
        // OverflowException.
        return MathUtil.Truncate2((decimal)(MathUtil.Sqrt(dx * dx + dy * dy) / (double)w2));
    }
}
