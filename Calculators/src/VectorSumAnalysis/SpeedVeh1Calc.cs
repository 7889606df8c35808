namespace Calculators.VectorSumAnalysis;

public class SpeedVeh1Calc
{
    // post-impact speed of vehicle 1 via triangular vector inversion (vehicle 2 most seriously affected)
    public decimal Calculate(decimal pxTotal, decimal pyTotal, decimal p2x, decimal p2y, decimal w1)
    {
        double dx = (double)(pxTotal - p2x);
        double dy = (double)(pyTotal - p2y);
        // Example: a residual of (3000, 4000) with w1 1000 gives 5000 / 1000 = 5.00.
        return MathUtil.Truncate2((decimal)(MathUtil.Sqrt(dx * dx + dy * dy) / (double)w1));
    }
}
