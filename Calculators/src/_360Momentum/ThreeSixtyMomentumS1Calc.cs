using Calculators;

namespace Calculators._360Momentum;

/// <summary>
/// Speed related 360 momentum problem — solve speed of #1
/// w1, w2 = weights
/// sf1, sf2, dep1, dep2, s2, app2 = speeds and angles (degrees)
/// s1 = sqrt((Σ W*sf*sin dep − W2*s2*sin app2)^2 + (Σ W*sf*cos dep − W2*s2*cos app2)^2) / W1
/// </summary>
public class ThreeSixtyMomentumS1Calc
{
    public decimal Calculate(decimal w1, decimal w2,
        decimal sf1, decimal dep1Deg,
        decimal sf2, decimal dep2Deg,
        decimal s2, decimal app2Deg)
    {
        double dep1 = (double)dep1Deg * Math.PI / 180.0;
        double dep2 = (double)dep2Deg * Math.PI / 180.0;
        double app2 = (double)app2Deg * Math.PI / 180.0;

        // Sine terms form the x component and cosine terms the y component, so angles are measured
        // from the y axis.
        double xDep = (double)w1 * (double)sf1 * Math.Sin(dep1) + (double)w2 * (double)sf2 * Math.Sin(dep2);
        double yDep = (double)w1 * (double)sf1 * Math.Cos(dep1) + (double)w2 * (double)sf2 * Math.Cos(dep2);
        double xApp = (double)w2 * (double)s2 * Math.Sin(app2);
        double yApp = (double)w2 * (double)s2 * Math.Cos(app2);

        // Subtracting vehicle 2's approach leaves vehicle 1's approach momentum; only its length
        // is kept, not its direction.
        double dx = xDep - xApp;
        double dy = yDep - yApp;
        double numerator = MathUtil.Sqrt(dx * dx + dy * dy);
        decimal result = (decimal)(numerator / (double)w1);
        return MathUtil.Truncate2(result);
    }
}
