/*
 * Solves vehicle #2's speed by momentum balance: both vehicles' summed departure momentum minus
 * #1's approach momentum leaves #2's approach momentum, whose magnitude over w2 is the speed.
 * Degree inputs become radians, and the result is truncated to two decimals.
 */
using Calculators;

namespace Calculators._360Momentum;

/// <summary>
/// Speed related 360 momentum problem — solve speed of #2
/// s2 = sqrt((Σ W*sf*sin dep − W1*s1*sin app1)^2 + (Σ W*sf*cos dep − W1*s1*cos app1)^2) / W2
/// </summary>
public class ThreeSixtyMomentumS2Calc
{
    public decimal Calculate(decimal w1, decimal w2,
        decimal sf1, decimal dep1Deg,
        decimal sf2, decimal dep2Deg,
        decimal s1, decimal app1Deg)
    {
        double dep1 = (double)dep1Deg * Math.PI / 180.0;
        double dep2 = (double)dep2Deg * Math.PI / 180.0;
        double app1 = (double)app1Deg * Math.PI / 180.0;

        // Sine feeds x and cosine feeds y, so every angle is measured from the y axis.
        double xDep = (double)w1 * (double)sf1 * Math.Sin(dep1) + (double)w2 * (double)sf2 * Math.Sin(dep2);
        double yDep = (double)w1 * (double)sf1 * Math.Cos(dep1) + (double)w2 * (double)sf2 * Math.Cos(dep2);
        double xApp = (double)w1 * (double)s1 * Math.Sin(app1);
        double yApp = (double)w1 * (double)s1 * Math.Cos(app1);

        double dx = xDep - xApp;
        double dy = yDep - yApp;
        double numerator = MathUtil.Sqrt(dx * dx + dy * dy);
        decimal result = (decimal)(numerator / (double)w2);
        return MathUtil.Truncate2(result);
    }
}
