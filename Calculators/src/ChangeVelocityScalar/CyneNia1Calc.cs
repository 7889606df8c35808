/*
 * Returns sqrt(64.4 * f * distance) truncated to two decimals; a negative product throws
 * NegativeRadicandException.
 */
namespace Calculators.ChangeVelocityScalar;

public class CyneNia1Calc
{
    public decimal Calculate(decimal f, decimal distance)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(64.4 * (double)f * (double)distance)
        );
    }
}
