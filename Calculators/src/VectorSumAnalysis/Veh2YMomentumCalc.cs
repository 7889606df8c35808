namespace Calculators.VectorSumAnalysis;

public class Veh2YMomentumCalc
{
    // pre-impact vehicle 2 y-momentum component: P2y = W2 * speed * cos(angle_deg)
    public decimal Calculate(decimal w2, decimal speed, decimal angleDeg)
    {
        // Angles between 90 and 270 degrees give a negative cosine and a negative y component.
        double angleRad = (double)angleDeg * Math.PI / 180.0;
        return MathUtil.Truncate2((decimal)((double)w2 * (double)speed * Math.Cos(angleRad)));
    }
}
