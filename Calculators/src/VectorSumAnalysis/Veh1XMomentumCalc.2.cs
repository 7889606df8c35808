/*
 * Returns w1·speed·sin θ, so 0° puts nothing on x; 1000 and 20 at 90° give 20000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class Veh1XMomentumCalc
    {
        public decimal Calculate(decimal w1, decimal speed, decimal angleDeg)
        {
            double angleRad = (double)angleDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)w1 * (double)speed * Math.Sin(angleRad)), 2);
        }
    }
}
