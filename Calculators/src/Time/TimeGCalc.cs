/*
 * Divides velocity by f * g; either factor zero throws DivideByZeroException.
 */
namespace Calculators.Time;

public class TimeGCalc
{
    public decimal Calculate(decimal velocity, decimal f, decimal g)
    {
        return MathUtil.Truncate2(velocity / (f * g));
    }
}
