namespace Calculators.VectorSumAnalysis;

public class Veh2XMomentumCalc
{
    // pre-impact vehicle 2 x-momentum component: P2x = W2 * speed * sin(angle_deg)
    public decimal Calculate(decimal w2, decimal speed, decimal angleDeg)
    {
        // Angles between 180 and 360 degrees give a negative sine and a negative x component.
        double angleRad = (double)angleDeg * Math.PI / 180.0;
        return MathUtil.Truncate2((decimal)((double)w2 * (double)speed * Math.Sin(angleRad)));
    }
}
