namespace Calculators.VectorSumAnalysis;

public class TotalMomentumMagnitudeV1Calc
{
    // P1 = W1 * speed — pre-impact momentum magnitude of vehicle 1 given speed (km/h or mph)
    public decimal Calculate(decimal w1, decimal speed)
    {
        // Exact decimal product; w1 3000 and speed 30 give 90000.00.
        return MathUtil.Truncate2(w1 * speed);
    }
}
