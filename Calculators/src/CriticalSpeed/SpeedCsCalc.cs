/*
 * Returns 3.86 * sqrt(radius * f), truncated; a negative product throws NegativeRadicandException.
 */
namespace Calculators.CriticalSpeed;

public class SpeedCsCalc
{
    public decimal Calculate(decimal radius, decimal f)
    {
        return MathUtil.Truncate2(
            (decimal)(3.86 * MathUtil.Sqrt((double)radius * (double)f))
        );
    }
}
