/*
 * Converts mph to ft/s, e.g. 60 becomes 88.00 after truncation.
 */
namespace Calculators.Conversions;

public class VelocityConvertCalc
{
    // 1 mph = 88/60 fps
    public decimal Calculate(decimal speed)
    {
        return MathUtil.Truncate2(
            1.4666666666666666666666666667m * speed
        );
    }
}
