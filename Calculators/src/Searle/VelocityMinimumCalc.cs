namespace Calculators.Searle;

public class VelocityMinimumCalc
{
    // V = 5.67 * sqrt(R * (f - tan(beta))), minimum curve velocity (ft/s)
    public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
    {
        double angleRad = (double)angleDegrees * Math.PI / 180.0;
        // Throws NegativeRadicandException once tan(angle) exceeds f, for example 45 degrees with
        // f 0.7.
        double v = 5.67 * MathUtil.Sqrt((double)radius * ((double)f - Math.Tan(angleRad)));
        return MathUtil.Truncate2((decimal)v);
    }
}
