namespace Calculators.VectorSumAnalysis;

public class ImpactMomentumV2XVCalc
{
    // post-impact x-momentum component from velocities; identical formula to speed branch
    public decimal Calculate(decimal w2, decimal velocity, decimal angleDeg)
    {
        // Same arithmetic as the speed form; for example, 30 degrees halves w2 * velocity.
        double angleRad = (double)angleDeg * Math.PI / 180.0;
        return MathUtil.Truncate2((decimal)((double)w2 * (double)velocity * Math.Sin(angleRad)));
    }
}
