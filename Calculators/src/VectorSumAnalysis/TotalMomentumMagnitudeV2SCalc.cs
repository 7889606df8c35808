namespace Calculators.VectorSumAnalysis;

public class TotalMomentumMagnitudeV2SCalc
{
    // PT = sqrt{ W1*S1*sin θ1 + W2*S2*sin θ2 }^2 + { W1*S1*cos θ1 + W2*S2*cos θ2 }^2  — speeds form (km/h or mph)
    public decimal Calculate(
        decimal w1, decimal sf1, decimal dep1Deg,
        decimal w2, decimal sf2, decimal dep2Deg)
    {
        // Both departure angles are in degrees and are converted to radians here.
        double theta1 = (double)dep1Deg * Math.PI / 180.0;
        double theta2 = (double)dep2Deg * Math.PI / 180.0;
        double sumY = (double)w1 * (double)sf1 * Math.Sin(theta1) + (double)w2 * (double)sf2 * Math.Sin(theta2);
        double sumX = (double)w1 * (double)sf1 * Math.Cos(theta1) + (double)w2 * (double)sf2 * Math.Cos(theta2);
        // A sum of squares cannot be negative, so Sqrt never throws here; with w2 0, PT reduces to
        // |w1 * sf1|.
        double pt = MathUtil.Sqrt(sumY * sumY + sumX * sumX);
        return MathUtil.Truncate2((decimal)pt);
    }
}
