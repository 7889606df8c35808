/*
 * Returns 0.249 * sqrt(distance / f); a negative quotient throws NegativeRadicandException.
 */
namespace Calculators.Time;

public class TimeDCalc
{
    public decimal Calculate(decimal distance, decimal f)
    {
        return MathUtil.Truncate2(
            (decimal)(0.249 * MathUtil.Sqrt((double)distance / (double)f))
        );
    }
}
