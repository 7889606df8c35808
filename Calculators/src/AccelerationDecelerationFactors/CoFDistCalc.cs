using Calculators;

namespace Calculators.AccelerationDecelerationFactors;

/// <summary>
/// Co. Friction Acceleration Rate Distance.
/// d = distance, t = time
/// f = d / (16.1 × t²)
/// </summary>
public class CoFDistCalc
{
    public decimal Calculate(decimal distance, decimal t)
    {
        // 16.1 is 32.2 / 2, so g is fixed here. Example: distance 64.4 over 2 s gives 1.
        decimal result = (decimal)((double)distance / (16.1 * Math.Pow((double)t, 2)));
        return MathUtil.Truncate2(result);
    }
}
