namespace Calculators.Conversions;

public class SpeedConvertCalc
{
    // 1 mph = 88/60 fps
    public decimal Calculate(decimal velocity)
    {
        // Converts ft/s to mph by dividing by 88/60 exactly, so 88 ft/s is 60 mph.
        return MathUtil.Truncate2(
            velocity * 60m / 88m
        );
    }
}
