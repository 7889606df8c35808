/*
 * Computes w_right * tw / w, truncated to two decimals; zero w throws.
 */
namespace Calculators.CenterOfMass;

public class CoMLateralLeftCalc
{
    public decimal Calculate(decimal w_right, decimal tw, decimal w)
    {
        return MathUtil.Truncate2(
            w_right * tw / w
        );
    }
}
