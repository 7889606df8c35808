namespace Calculators.Searle;

public class VelocityMaximumCalc
{
    // V = 5.67 * sqrt(R * (f + tan(beta))), maximum curve velocity (ft/s)
    public decimal Calculate(decimal radius, decimal f, decimal angleDegrees)
    {
        double angleRad = (double)angleDegrees * Math.PI / 180.0;
        // Near 90 degrees tan grows without bound; at 0 degrees this reduces to 5.67 * sqrt(R *
        // f).
        double v = 5.67 * MathUtil.Sqrt((double)radius * ((double)f + Math.Tan(angleRad)));
        return MathUtil.Truncate2((decimal)v);
    }
}
