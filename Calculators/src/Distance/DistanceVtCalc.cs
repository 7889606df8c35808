/*
 * Returns v_o * t + 16.1 * f * t² in double math, truncated to two decimals.
 */
namespace Calculators.Distance;

public class DistanceVtCalc
{
    public decimal Calculate(decimal v_o, decimal t, decimal f)
    {
        return MathUtil.Truncate2(
            (decimal)((double)v_o * (double)t + 16.1 * (double)f * Math.Pow((double)t, 2))
        );
    }
}
