using Calculators;

namespace Calculators._360Momentum;

/// <summary>
/// Velocity related 360 momentum — velocity of #2
/// v2 = sqrt((Σ W*vf*sin dep − W1*v1*sin app1)^2 + (Σ W*vf*cos dep − W1*v1*cos app1)^2) / W2
/// w1, w2 = weights
/// </summary>
public class ThreeSixtyMomentumV2Calc
{
    public decimal Calculate(decimal w1, decimal w2,
        decimal vf1, decimal dep1Deg,
        decimal vf2, decimal dep2Deg,
        decimal v1, decimal app1Deg)
    {
        double dep1 = (double)dep1Deg * Math.PI / 180.0;
        double dep2 = (double)dep2Deg * Math.PI / 180.0;
        double app1 = (double)app1Deg * Math.PI / 180.0;

        double xDep = (double)w1 * (double)vf1 * Math.Sin(dep1) + (double)w2 * (double)vf2 * Math.Sin(dep2);
        double yDep = (double)w1 * (double)vf1 * Math.Cos(dep1) + (double)w2 * (double)vf2 * Math.Cos(dep2);
        // Vehicle 1's approach momentum is removed, leaving vehicle 2's; the approach angle of
        // vehicle 2 is not returned.
        double xApp = (double)w1 * (double)v1 * Math.Sin(app1);
        double yApp = (double)w1 * (double)v1 * Math.Cos(app1);

        double dx = xDep - xApp;
        double dy = yDep - yApp;
        double numerator = MathUtil.Sqrt(dx * dx + dy * dy);
        // A zero w2 makes the double infinite or NaN, and the decimal conversion then throws
        // OverflowException.
        decimal result = (decimal)(numerator / (double)w2);
        return MathUtil.Truncate2(result);
    }
}
