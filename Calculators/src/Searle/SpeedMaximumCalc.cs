namespace Calculators.Searle;

public class SpeedMaximumCalc
{
    // Maximum curve speed (mph) — SPEED = 3.86 * sqrt(R * (f + tan(angle)))
    public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
    {
        double angleRad = (double)angleDegrees * Math.PI / 180.0;
        // Example: radius 100, f 0.7 and angle 0 give 3.86 * sqrt(70) = 32.29.
        double v = 3.86 * MathUtil.Sqrt((double)radius * ((double)f + Math.Tan(angleRad)));
        return MathUtil.Truncate2((decimal)v);
    }
}
