/*
 * Uses the same sine product as Veh1XMomentumCalc for vehicle 2; 1500 and 20 at 30° give 15000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class Veh2XMomentumCalc
    {
        public decimal Calculate(decimal w2, decimal speed, decimal angleDeg)
        {
            double angleRad = (double)angleDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)w2 * (double)speed * Math.Sin(angleRad)), 2);
        }
    }
}
