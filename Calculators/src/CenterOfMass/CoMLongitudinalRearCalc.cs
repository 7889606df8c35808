/*
 * Computes w_front * wb / w, truncated toward zero at two decimals; zero w throws.
 */
namespace Calculators.CenterOfMass;

public class CoMLongitudinalRearCalc
{
    public decimal Calculate(decimal w_front, decimal wb, decimal w)
    {
        return MathUtil.Truncate2(
            w_front * wb / w
        );
    }
}
