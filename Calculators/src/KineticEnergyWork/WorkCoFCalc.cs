/*
 * Multiplies f, weight and distance, truncated toward zero at two decimals.
 */
namespace Calculators.KineticEnergyWork;

public class WorkCoFCalc
{
    public decimal Calculate(decimal f, decimal weight, decimal distance)
    {
        return MathUtil.Truncate2(f * weight * distance);
    }
}
