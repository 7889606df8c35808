namespace Calculators.VectorSumAnalysis;

public class TotalMomentumMagnitudeV2Calc
{
    // P2 = W2 * speed — pre-impact momentum magnitude of vehicle 2 given speed (km/h or mph)
    public decimal Calculate(decimal w2, decimal speed)
    {
        // Exact decimal product; a product beyond the decimal range throws OverflowException.
        return MathUtil.Truncate2(w2 * speed);
    }
}
