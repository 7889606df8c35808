/*
 * Returns 3.86 * sqrt(radius * (f + e) / (1 - f * e)); a negative quotient throws
 * NegativeRadicandException.
 */
namespace Calculators.CriticalSpeed;

public class SpeedSeCalc
{
    public decimal Calculate(decimal radius, decimal f, decimal e)
    {
        return MathUtil.Truncate2(
            (decimal)(3.86 * MathUtil.Sqrt((double)radius * ((double)f + (double)e) / (1.0 - (double)f * (double)e)))
        );
    }
}
