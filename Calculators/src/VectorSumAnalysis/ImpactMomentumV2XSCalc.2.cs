/*
 * Returns w2·speed·sin θ, the same sine product as Veh2XMomentumCalc; 1000 and 20 at 30° give
 * 10000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class ImpactMomentumV2XSCalc
    {
        public decimal Calculate(decimal w2, decimal speed, decimal angleDeg)
        {
            double angleRad = (double)angleDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)w2 * (double)speed * Math.Sin(angleRad)), 2);
        }
    }
}
