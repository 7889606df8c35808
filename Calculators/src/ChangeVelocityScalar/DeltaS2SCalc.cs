/*
 * Scales deltaS1 by the ratio w1 / w2; zero w2 throws DivideByZeroException.
 */
namespace Calculators.ChangeVelocityScalar;

public class DeltaS2SCalc
{
    public decimal Calculate(decimal w1, decimal w2, decimal deltaS1)
    {
        return MathUtil.Truncate2(
            w1 * deltaS1 / w2
        );
    }
}
