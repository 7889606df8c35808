using Calculators;

namespace Calculators.AccelerationDecelerationFactors;

/// <summary>
/// Co. Friction from Acceleration Rate.
/// f = a / g — a = acceleration rate (ft/s²), g = 32.2 (or 20).
/// </summary>
public class CoFRateCalc
{
    public decimal Calculate(decimal a, decimal g)
    {
        // Inverse of AccelerationDecelerationRateCalc: 22.54 / 32.2 gives back 0.7.
        decimal result = a / g;
        return MathUtil.Truncate2(result);
    }
}
