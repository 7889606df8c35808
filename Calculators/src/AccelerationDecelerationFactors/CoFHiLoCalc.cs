using Calculators;

namespace Calculators.AccelerationDecelerationFactors;

/// <summary>
/// Co. Friction between High & Low Speeds.
/// v1 = high speed, v2 = low speed, g = 32.2 (or 20), t = time
/// f = (v1 - v2) / (g × t)
/// </summary>
public class CoFHiLoCalc
{
    public decimal Calculate(decimal v1, decimal v2, decimal g, decimal t)
    {
        // If v2 exceeds v1 the factor comes out negative; no error is raised.
        decimal result = (v1 - v2) / (g * t);
        return MathUtil.Truncate2(result);
    }
}
