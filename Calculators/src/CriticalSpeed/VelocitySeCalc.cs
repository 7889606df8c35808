/*
 * Returns 5.67 * sqrt(radius * (f + e) / (1 - f * e)); a negative quotient throws
 * NegativeRadicandException.
 */
namespace Calculators.CriticalSpeed;

public class VelocitySeCalc
{
    public decimal Calculate(decimal radius, decimal f, decimal e)
    {
        return MathUtil.Truncate2(
            (decimal)(5.67 * MathUtil.Sqrt((double)radius * ((double)f + (double)e) / (1.0 - (double)f * (double)e)))
        );
    }
}
