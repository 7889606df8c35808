/*
 * Computes w_left * tw / w, truncated to two decimals; zero w throws.
 */
namespace Calculators.CenterOfMass;

public class CoMLateralRightCalc
{
    public decimal Calculate(decimal w_left, decimal tw, decimal w)
    {
        return MathUtil.Truncate2(
            w_left * tw / w
        );
    }
}
