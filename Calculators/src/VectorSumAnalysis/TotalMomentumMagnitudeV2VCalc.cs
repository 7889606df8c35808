namespace Calculators.VectorSumAnalysis;

public class TotalMomentumMagnitudeV2VCalc
{
    // PT = sqrt{ W1*V1*sin θ1 + W2*V2*sin θ2 }^2 + { W1*V1*cos θ1 + W2*V2*cos θ2 }^2  — velocity form (ft/s)
    // Identical formula to the speed branch
    public decimal Calculate(
        decimal w1, decimal vf1, decimal dep1Deg,
        decimal w2, decimal vf2, decimal dep2Deg)
    {
        double theta1 = (double)dep1Deg * Math.PI / 180.0;
        double theta2 = (double)dep2Deg * Math.PI / 180.0;
        // Which sum is labelled x or y does not change PT, because both sums are squared.
        double sumY = (double)w1 * (double)vf1 * Math.Sin(theta1) + (double)w2 * (double)vf2 * Math.Sin(theta2);
        double sumX = (double)w1 * (double)vf1 * Math.Cos(theta1) + (double)w2 * (double)vf2 * Math.Cos(theta2);
        // Example: both weights 1000 and both velocities 50, each at 0 degrees, give PT 100000.00.
        double pt = MathUtil.Sqrt(sumY * sumY + sumX * sumX);
        return MathUtil.Truncate2((decimal)pt);
    }
}
