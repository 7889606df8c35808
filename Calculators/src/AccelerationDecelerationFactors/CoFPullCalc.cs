using Calculators;

namespace Calculators.AccelerationDecelerationFactors;

/// <summary>
/// Co. Friction Pull.
/// force = force in pounds, weight = weight in pounds
/// f = force / weight
/// </summary>
public class CoFPullCalc
{
    public decimal Calculate(decimal force, decimal weight)
    {
        // Example: a 1500 lb pull on a 3000 lb weight gives 0.5; zero weight throws.
        decimal result = force / weight;
        return MathUtil.Truncate2(result);
    }
}
