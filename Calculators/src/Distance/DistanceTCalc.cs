/*
 * Returns 0.5 * a * t² in double math, truncated to two decimals.
 */
namespace Calculators.Distance;

public class DistanceTCalc
{
    public decimal Calculate(decimal a, decimal t)
    {
        return MathUtil.Truncate2(
            (decimal)(0.5 * (double)a * Math.Pow((double)t, 2))
        );
    }
}
