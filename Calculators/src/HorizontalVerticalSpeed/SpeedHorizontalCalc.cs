/*
 * Converts angleDegrees to radians before Math.Cos; the projection is truncated toward zero at two
 * decimals, so negative results move up.
 */
namespace Calculators.HorizontalVerticalSpeed;

public class SpeedHorizontalCalc
{
    // Horizontal projection: S_horiz = cos(angle_deg) * speed_hyp.
    public decimal Calculate(decimal angleDegrees, decimal speedHyp)
    {
        return MathUtil.Truncate2(
            (decimal)(Math.Cos((double)angleDegrees * Math.PI / 180.0) * (double)speedHyp)
        );
    }
}
