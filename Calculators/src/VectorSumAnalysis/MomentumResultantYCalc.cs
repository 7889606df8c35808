/*
 * Adds p1y and p2y in decimal, truncated toward zero at two decimals.
 */
namespace Calculators.VectorSumAnalysis;

public class MomentumResultantYCalc
{
    public decimal Calculate(decimal p1y, decimal p2y)
    {
        return MathUtil.Truncate2(p1y + p2y);
    }
}
