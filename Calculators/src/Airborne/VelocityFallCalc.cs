namespace Calculators.Airborne;

/// <summary>
/// Velocity in the Fall.
/// d = distance, k = signed drop, u = angle, TO = takeoff sign.
/// v_f = (4.01 d) / (cos u * sqrt(k + (TO)(d) tan u))
/// </summary>
public class VelocityFallCalc
{
    public decimal Calculate(decimal distance, decimal signedDrop, decimal angleDegrees, decimal takeoffSign)
    {
        double d = (double)distance;
        double k = (double)signedDrop;
        double u = (double)angleDegrees * Math.PI / 180.0;
        double to = (double)takeoffSign;
        // takeoffSign scales only the d tan u term; at u = 0 it has no effect and the result
        // matches VelocityAirLevelCalc.
        double denom = Math.Cos(u) * MathUtil.Sqrt(k + to * d * Math.Tan(u));
        decimal r = (decimal)((4.01 * d) / denom);
        return MathUtil.Truncate2(r);
    }
}
