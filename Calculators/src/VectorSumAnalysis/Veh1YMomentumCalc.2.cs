/*
 * Returns w1·speed·cos θ; 1000 and 20 at 60° give 10000.00, and 90° gives 0.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class Veh1YMomentumCalc
    {
        public decimal Calculate(decimal w1, decimal speed, decimal angleDeg)
        {
            double angleRad = (double)angleDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)w1 * (double)speed * Math.Cos(angleRad)), 2);
        }
    }
}
