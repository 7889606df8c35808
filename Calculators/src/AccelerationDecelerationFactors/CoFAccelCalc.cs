using Calculators;

namespace Calculators.AccelerationDecelerationFactors;

/// <summary>
/// Co. Friction Acceleration Rate.
/// v = velocity, g = 32.2 (or 20), t = time
/// f = v / (g × t)
/// </summary>
public class CoFAccelCalc
{
    public decimal Calculate(decimal velocity, decimal g, decimal t)
    {
        // Decimal division throws DivideByZeroException when g or t is zero. Example: 32.2 / (32.2
        // × 2) = 0.5.
        decimal result = velocity / (g * t);
        return MathUtil.Truncate2(result);
    }
}
