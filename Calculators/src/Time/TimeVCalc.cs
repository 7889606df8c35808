/*
 * Divides v1 - v2 by a; zero a throws DivideByZeroException.
 */
namespace Calculators.Time;

public class TimeVCalc
{
    public decimal Calculate(decimal v1, decimal v2, decimal a)
    {
        return MathUtil.Truncate2((v1 - v2) / a);
    }
}
