namespace Calculators.VectorSumAnalysis;

public class Veh1XMomentumCalc
{
    // pre-impact vehicle 1 x-momentum component: P1x = W1 * speed * sin(angle_deg)
    public decimal Calculate(decimal w1, decimal speed, decimal angleDeg)
    {
        // Sine supplies the x component, so 30 degrees halves w1 * speed.
        double angleRad = (double)angleDeg * Math.PI / 180.0;
        return MathUtil.Truncate2((decimal)((double)w1 * (double)speed * Math.Sin(angleRad)));
    }
}
