namespace Calculators.VectorSumAnalysis;

public class Veh1YMomentumCalc
{
    // pre-impact vehicle 1 y-momentum component: P1y = W1 * speed * cos(angle_deg)
    public decimal Calculate(decimal w1, decimal speed, decimal angleDeg)
    {
        // At 90 degrees the double cosine is about 6e-17, so the product truncates to 0.00.
        double angleRad = (double)angleDeg * Math.PI / 180.0;
        return MathUtil.Truncate2((decimal)((double)w1 * (double)speed * Math.Cos(angleRad)));
    }
}
