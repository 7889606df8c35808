namespace Calculators.Momentum;

public class GeneralMomentumSCalc
{
    // M = (W * S) / 21.97 — weight (lbs), speed (mph)
    // 21.97 = 32.2 / 1.4667 — g divided by the mph→ft/s factor
    public decimal Calculate(decimal weight, decimal speed)
    {
        // Example: weight 3000 and speed 30 give 90000 / 21.97 = 4096.49.
        return MathUtil.Truncate2(weight * speed / 21.97m);
    }
}
