/*
 * Subtracts s2 from s1 in decimal, then scales by 0.0455 / f in double math.
 */
namespace Calculators.Time;

public class TimeSCalc
{
    public decimal Calculate(decimal s1, decimal s2, decimal f)
    {
        return MathUtil.Truncate2(
            (decimal)(0.0455 * (double)(s1 - s2) / (double)f)
        );
    }
}
