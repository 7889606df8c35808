/*
 * Uses the same w2·velocity·sin θ product as ImpactMomentumV2XSCalc; at 90° the full w2·velocity
 * comes back.
 */
namespace Calculators.VectorSumAnalysis
{
    public class ImpactMomentumV2XVCalc
    {
        public decimal Calculate(decimal w2, decimal velocity, decimal angleDeg)
        {
            double angleRad = (double)angleDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)w2 * (double)velocity * Math.Sin(angleRad)), 2);
        }
    }
}
