/*
 * Converts angleDegrees to radians before Math.Sin; angles below zero give negative projections,
 * truncated toward zero at two decimals.
 */
namespace Calculators.HorizontalVerticalSpeed;

public class SpeedVerticalCalc
{
    // Vertical projection: S_vert = sin(angle_deg) * speed_hyp.
    public decimal Calculate(decimal angleDegrees, decimal speedHyp)
    {
        return MathUtil.Truncate2(
            (decimal)(Math.Sin((double)angleDegrees * Math.PI / 180.0) * (double)speedHyp)
        );
    }
}
