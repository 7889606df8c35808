namespace Calculators.Airborne;

/// <summary>
/// Apogee (parabolic launch).
/// v_o = velocity fps, A = angle degrees, g = 32.2.
/// a = (v_o sin A)^2 / (2g)       with g=32.2 → divisor 64.4
/// </summary>
public class ApogeeCalc
{
    public decimal Calculate(decimal velocity, decimal angleDegrees)
    {
        // Example: 40 fps at 30° gives (40 × 0.5)² / 64.4 = 6.21 after truncation.
        double radians = (double)angleDegrees * Math.PI / 180.0;
        double vSin = (double)velocity * Math.Sin(radians);
        decimal r = (decimal)(vSin * vSin / 64.4);
        return MathUtil.Truncate2(r);
    }
}
