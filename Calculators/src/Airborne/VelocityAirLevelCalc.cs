namespace Calculators.Airborne;

/// <summary>
/// Velocity in Level Airborne.
/// v_ab = 4.01 * d / sqrt(drop)
/// </summary>
public class VelocityAirLevelCalc
{
    public decimal Calculate(decimal distance, decimal drop)
    {
        // Example: distance 40, drop 4 gives 4.01 × 40 / 2 = 80.2.
        decimal result = (decimal)((4.01 * (double)distance) / MathUtil.Sqrt((double)drop));
        return MathUtil.Truncate2(result);
    }
}
