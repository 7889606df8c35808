/*
 * Returns w2·speed·cos θ; 1500 and 20 give 30000.00 at 0° and −30000.00 at 180°.
 */
namespace Calculators.VectorSumAnalysis
{
    public class Veh2YMomentumCalc
    {
        public decimal Calculate(decimal w2, decimal speed, decimal angleDeg)
        {
            double angleRad = (double)angleDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)w2 * (double)speed * Math.Cos(angleRad)), 2);
        }
    }
}
