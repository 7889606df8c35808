/*
 * Divides velocity by a, truncated; zero a throws DivideByZeroException.
 */
namespace Calculators.Time;

public class TimeACalc
{
    public decimal Calculate(decimal velocity, decimal a)
    {
        return MathUtil.Truncate2(velocity / a);
    }
}
