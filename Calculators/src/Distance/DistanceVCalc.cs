namespace Calculators.Distance;

public class DistanceVCalc
{
    // velocity in ft/s, f = drag factor
    public decimal Calculate(decimal velocity, decimal f)
    {
        // Example: velocity 44 and f 0.75 give 1936 / 48.3 = 40.08.
        return MathUtil.Truncate2(
            (decimal)(Math.Pow((double)velocity, 2) / (64.4 * (double)f))
        );
    }
}
