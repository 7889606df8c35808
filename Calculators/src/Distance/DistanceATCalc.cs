/*
 * Returns 16.1 * f * t², truncated; e.g. f 1 and t 2 give 64.40.
 */
namespace Calculators.Distance;

public class DistanceATCalc
{
    public decimal Calculate(decimal f, decimal t)
    {
        return MathUtil.Truncate2(
            (decimal)(16.1 * (double)f * Math.Pow((double)t, 2))
        );
    }
}
