namespace Calculators.KineticEnergyWork;

public class KineticEnergyCalc
{
    // KE = 0.5 * mass * velocity² — mass in slugs (pound-force * s²/ft), velocity in ft/s
    public decimal Calculate(decimal mass, decimal velocity)
    {
        // Example: mass 100 and velocity 44 give 0.5 * 100 * 1936 = 96800.00.
        return MathUtil.Truncate2(
            (decimal)(0.5 * (double)mass * Math.Pow((double)velocity, 2))
        );
    }
}
