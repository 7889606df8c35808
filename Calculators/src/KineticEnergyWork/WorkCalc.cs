/*
 * Multiplies force by distance in decimal, truncated to two decimals.
 */
namespace Calculators.KineticEnergyWork;

public class WorkCalc
{
    public decimal Calculate(decimal force, decimal distance)
    {
        return MathUtil.Truncate2(force * distance);
    }
}
