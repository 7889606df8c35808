using Calculators;

namespace Calculators._360Momentum;

/// <summary>
/// Velocity related 360 momentum — velocity of #1
/// v1 = sqrt((Σ W*vf*sin dep − W2*v2*sin app2)^2 + (Σ W*vf*cos dep − W2*v2*cos app2)^2) / W1
/// w1, w2 = weights
/// vf1, vf2 departure velocities, dep1, dep2 departure angles, v2, app2 approach velocity and angle.
/// </summary>
public class ThreeSixtyMomentumV1Calc
{
    public decimal Calculate(decimal w1, decimal w2,
        decimal vf1, decimal dep1Deg,
        decimal vf2, decimal dep2Deg,
        decimal v2, decimal app2Deg)
    {
        double dep1 = (double)dep1Deg * Math.PI / 180.0;
        double dep2 = (double)dep2Deg * Math.PI / 180.0;
        double app2 = (double)app2Deg * Math.PI / 180.0;

        // Same arithmetic as ThreeSixtyMomentumS1Calc with velocities; all velocities must share
        // one unit, and the result is in that unit.
        double xDep = (double)w1 * (double)vf1 * Math.Sin(dep1) + (double)w2 * (double)vf2 * Math.Sin(dep2);
        double yDep = (double)w1 * (double)vf1 * Math.Cos(dep1) + (double)w2 * (double)vf2 * Math.Cos(dep2);
        double xApp = (double)w2 * (double)v2 * Math.Sin(app2);
        double yApp = (double)w2 * (double)v2 * Math.Cos(app2);

        double dx = xDep - xApp;
        double dy = yDep - yApp;
        double numerator = MathUtil.Sqrt(dx * dx + dy * dy);
        // Weights only need a common unit: scaling w1 and w2 by the same factor leaves the result
        // unchanged.
        decimal result = (decimal)(numerator / (double)w1);
        return MathUtil.Truncate2(result);
    }
}
