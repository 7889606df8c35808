namespace Calculators.SwerveToAvoid;

public class PropensityToRollCalc
{
    // Vehicle stability — P' = track_width / (2 * CG_height), dimensionless
    public decimal Calculate(decimal trackWidth, decimal cgHeight)
    {
        // Example: track 60 and CG height 20 give 1.50; a zero height throws
        // DivideByZeroException.
        return MathUtil.Truncate2(
            trackWidth / (2m * cgHeight)
        );
    }
}
