namespace Calculators.Momentum;

public class GeneralMomentumVCalc
{
    // M = (W * V) / 32.2 — weight (lbs), velocity (ft/s)
    // 32.2 = g (ft/s²) — slug unit of mass
    public decimal Calculate(decimal weight, decimal velocity)
    {
        // Example: weight 3220 and velocity 44 give 141680 / 32.2 = 4400.00.
        return MathUtil.Truncate2(weight * velocity / 32.2m);
    }
}
