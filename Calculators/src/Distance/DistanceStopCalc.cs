namespace Calculators.Distance;

public class DistanceStopCalc
{
    // speed in mph, f = drag factor
    public decimal Calculate(decimal speed, decimal f)
    {
        // Example: speed 30 and f 0.75 give 900 / 22.5 = 40.00; a zero f makes the cast throw.
        return MathUtil.Truncate2(
            (decimal)(Math.Pow((double)speed, 2) / (30.0 * (double)f))
        );
    }
}
