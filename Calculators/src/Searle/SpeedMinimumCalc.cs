namespace Calculators.Searle;

public class SpeedMinimumCalc
{
    // Minimum curve speed (mph) — SPEED = 3.86 * sqrt(R * (f - tan(angle)))
    public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
    {
        double angleRad = (double)angleDegrees * Math.PI / 180.0;
        // When tan(angle) exceeds f, the radicand turns negative and NegativeRadicandException is
        // thrown.
        double v = 3.86 * MathUtil.Sqrt((double)radius * ((double)f - Math.Tan(angleRad)));
        return MathUtil.Truncate2((decimal)v);
    }
}
