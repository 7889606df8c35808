namespace Calculators.Motorcycle;

public class LeanAngleCalc
{
    // LEAN = inverse-tan(V² / (32.2 * R)), converted to degrees; V in ft/s, R in ft
    public decimal Calculate(decimal velocity, decimal radius)
    {
        // Atan keeps the angle within ±90 degrees; a zero radius with non-zero velocity gives
        // about 90 through infinity.
        double leanRad = Math.Atan((double)velocity * (double)velocity / (32.2 * (double)radius));
        double leanDeg = leanRad * 180.0 / Math.PI;
        return MathUtil.Truncate4((decimal)leanDeg);
    }
}
