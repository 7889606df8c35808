namespace Calculators.SwerveToAvoid;

public class VelocityRollPropCalc
{
    // Critical vehicle velocity (ft/s) to initiate TILT — V = 5.67 * sqrt(R * w / (2h))
    // Inlines P' = w / (2h)
    public decimal Calculate(decimal radius, decimal trackWidth, decimal cgHeight)
    {
        // P' is not truncated first here, so results can differ slightly from VelocityRollCalc fed
        // by PropensityToRollCalc.
        return MathUtil.Truncate2(
            (decimal)(5.67 * MathUtil.Sqrt((double)radius * (double)trackWidth / (2.0 * (double)cgHeight)))
        );
    }
}
