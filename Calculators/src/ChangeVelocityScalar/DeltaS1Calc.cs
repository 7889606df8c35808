/*
 * Returns sqrt(30 * f * distance) truncated to two decimals; a negative product throws
 * NegativeRadicandException.
 */
namespace Calculators.ChangeVelocityScalar;

public class DeltaS1Calc
{
    public decimal Calculate(decimal f, decimal distance)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(30.0 * (double)f * (double)distance)
        );
    }
}
