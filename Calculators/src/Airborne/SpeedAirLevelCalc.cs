namespace Calculators.Airborne;

/// <summary>
/// Speed in Level Airborne.
/// r_ab = 2.73 * d / sqrt(drop)
/// </summary>
public class SpeedAirLevelCalc
{
    public decimal Calculate(decimal distance, decimal drop)
    {
        // Example: distance 40, drop 4 gives 2.73 × 40 / 2 = 54.6.
        decimal r = (decimal)((2.73 * (double)distance) / MathUtil.Sqrt((double)drop));
        return MathUtil.Truncate2(r);
    }
}
