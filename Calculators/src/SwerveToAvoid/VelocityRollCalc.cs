namespace Calculators.SwerveToAvoid;

public class VelocityRollCalc
{
    // Critical vehicle velocity (ft/s) to initiate TILT/roll
    public decimal Calculate(decimal radius, decimal propensityToRoll)
    {
        // Example: radius 100 and P' 1.5 give 5.67 * sqrt(150) = 69.44.
        return MathUtil.Truncate2(
            (decimal)(5.67 * MathUtil.Sqrt((double)radius * (double)propensityToRoll))
        );
    }
}
