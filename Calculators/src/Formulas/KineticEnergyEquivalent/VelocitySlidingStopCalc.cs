/*
 * Computes slide-to-stop velocity in double math, truncating to two decimals; a negative
 * distance-friction product throws NegativeRadicandException.
 */
using Calculators;

namespace Formulas.KineticEnergyEquivalent;

public class VelocitySlidingStopCalc
{
    // Slide-to-stop velocity: V = sqrt(64.4 * distance * CoF)
    public decimal Calculate(decimal distance, decimal CoF)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(64.4 * (double)distance * (double)CoF)
        );
    }
}
