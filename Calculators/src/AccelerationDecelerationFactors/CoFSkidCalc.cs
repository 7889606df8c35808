using Calculators;

namespace Calculators.AccelerationDecelerationFactors;

/// <summary>
/// Co. Friction Skid Factor.
/// speed = speed, distance = distance of skid
/// f = speed² / (30 × distance)
/// </summary>
public class CoFSkidCalc
{
    public decimal Calculate(decimal speed, decimal distance)
    {
        // Example: speed 30, distance 45 gives 900 / 1350 = 0.666…, truncated to 0.66.
        decimal result = (decimal)(Math.Pow((double)speed, 2) / (30.0 * (double)distance));
        return MathUtil.Truncate2(result);
    }
}
