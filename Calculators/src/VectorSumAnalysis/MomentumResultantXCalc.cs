/*
 * Adds p1x and p2x in decimal, truncated toward zero at two decimals.
 */
namespace Calculators.VectorSumAnalysis;

public class MomentumResultantXCalc
{
    public decimal Calculate(decimal p1x, decimal p2x)
    {
        return MathUtil.Truncate2(p1x + p2x);
    }
}
