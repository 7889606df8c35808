namespace Calculators.KineticEnergyWork;

public class KineticEnergySCalc
{
    // KE = (W * SPEED²) / 30 — weight (pound-force lbs), speed (mph)
    public decimal Calculate(decimal weight, decimal speed)
    {
        // Example: weight 3000 and speed 30 give 3000 * 900 / 30 = 90000.00.
        return MathUtil.Truncate2(
            (decimal)((double)weight * Math.Pow((double)speed, 2) / 30.0)
        );
    }
}
