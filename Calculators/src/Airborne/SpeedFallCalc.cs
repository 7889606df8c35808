namespace Calculators.Airborne;

/// <summary>
/// Speed in the Fall.
/// d = distance, k = signed drop, u = angle, TO = takeoff sign.
/// r_f = (2.73 d) / (cos u * sqrt(k + (TO)(d) tan u))
/// </summary>
public class SpeedFallCalc
{
    public decimal Calculate(decimal distance, decimal signedDrop, decimal angleDegrees, decimal takeoffSign)
    {
        double d = (double)distance;
        double k = (double)signedDrop;
        double u = (double)angleDegrees * Math.PI / 180.0;
        double to = (double)takeoffSign;
        double denom = Math.Cos(u) * MathUtil.Sqrt(k + to * d * Math.Tan(u));
        // Same computation as SpeedAirCalc. A zero divisor leaves an infinite or NaN double, which
        // the decimal conversion rejects with OverflowException.
        decimal r = (decimal)((2.73 * d) / denom);
        return MathUtil.Truncate2(r);
    }
}
