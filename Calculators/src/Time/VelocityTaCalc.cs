/*
 * Returns v_o + 32.2 * f * t in double math, truncated to two decimals.
 */
namespace Calculators.Time;

public class VelocityTaCalc
{
    public decimal Calculate(decimal v_o, decimal f, decimal t)
    {
        return MathUtil.Truncate2(
            (decimal)((double)v_o + 32.2 * (double)f * (double)t)
        );
    }
}
