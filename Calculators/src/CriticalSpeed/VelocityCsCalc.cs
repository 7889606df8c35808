/*
 * Returns 5.67 * sqrt(radius * f), truncated to two decimals; negative products throw.
 */
namespace Calculators.CriticalSpeed;

public class VelocityCsCalc
{
    public decimal Calculate(decimal radius, decimal f)
    {
        return MathUtil.Truncate2(
            (decimal)(5.67 * MathUtil.Sqrt((double)radius * (double)f))
        );
    }
}
