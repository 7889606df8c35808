namespace Calculators.Conversions;

public class SpeedConvertCalc
{
    // 1 mph = 88/60 fps
    public decimal Calculate(decimal velocity)
    {
        // Converts ft/s to mph by dividing by the 28-digit decimal form of 88/60.
        return MathUtil.Truncate2(
            velocity / 1.4666666666666666666666666667m
        );
    }
}
