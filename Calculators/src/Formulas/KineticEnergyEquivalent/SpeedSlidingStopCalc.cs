/*
 * Computes slide-to-stop speed with decimal multiplication before the double square root; a
 * negative product throws NegativeRadicandException.
 */
using Calculators;

namespace Formulas.KineticEnergyEquivalent;

public class SpeedSlidingStopCalc
{
    // Slide-to-stop speed: SPEED = sqrt(30 * distance * CoF)
    public decimal Calculate(decimal distance, decimal CoF)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt((double)(30m * distance * CoF))
        );
    }

}
