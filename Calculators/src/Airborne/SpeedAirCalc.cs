namespace Calculators.Airborne;

/// <summary>
/// Speed in Airborne.
/// d = distance; signedDrop = drop (ft, negative=landing
/// above takeoff, positive=landing below); u = gradient angle in
/// degrees; takeoffSign = sign applied to the d * tan u term.
/// s = (2.73 d) / (cos u * sqrt(signedDrop + takeoffSign * d * tan u))
/// </summary>
public class SpeedAirCalc
{
    public decimal Calculate(decimal distance, decimal signedDrop, decimal thetaDegrees, decimal takeoffSign)
    {
        double d = (double)distance;
        double dv = (double)signedDrop;
        double u = (double)thetaDegrees * Math.PI / 180.0;
        double sign = (double)takeoffSign;
        // With u = 0 the tan term drops out and this matches SpeedAirLevelCalc; takeoffSign
        // decides whether the grade adds to or subtracts from signedDrop.
        double denom = Math.Cos(u) * MathUtil.Sqrt(dv + sign * d * Math.Tan(u));
        decimal r = (decimal)((2.73 * d) / denom);
        return MathUtil.Truncate2(r);
    }
}
