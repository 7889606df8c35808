/*
 * Returns w1 * deltaS1 / w2 times 88/60, the mph-to-ft/s factor; zero w2 throws.
 */
namespace Calculators.ChangeVelocityScalar;

public class CyneNia2SCalc
{
    public decimal Calculate(decimal w1, decimal w2, decimal deltaS1)
    {
        return MathUtil.Truncate2(
            w1 * deltaS1 * 1.4666666666666666666666666667m / w2
        );
    }
}
