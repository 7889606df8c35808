/*
 * Computes w_rear * wb / w, truncated toward zero at two decimals; zero w throws.
 */
namespace Calculators.CenterOfMass;

public class CoMLongitudinalFrontCalc
{
    public decimal Calculate(decimal w_rear, decimal wb, decimal w)
    {
        return MathUtil.Truncate2(
            w_rear * wb / w
        );
    }
}
