/*
 * Splits w·vf for each vehicle by its departure angle, with the sine going to x and the cosine to
 * y. It sums the parts and returns the hypotenuse of the totals.
 */
namespace Calculators.VectorSumAnalysis
{
    public class TotalMomentumMagnitudeV2VCalc
    {
        public decimal Calculate(decimal w1, decimal vf1, decimal dep1Deg, decimal w2, decimal vf2, decimal dep2Deg)
        {
            double dep1Rad = (double)dep1Deg * Math.PI / 180.0;
            double dep2Rad = (double)dep2Deg * Math.PI / 180.0;
            // For example, 2000·10 at 90° and 1000·30 at 0° give an x of 20000, a y of 30000 and a
            // magnitude of 36055.51.
            double pxTotal = (double)w1 * (double)vf1 * Math.Sin(dep1Rad) + (double)w2 * (double)vf2 * Math.Sin(dep2Rad);
            double pyTotal = (double)w1 * (double)vf1 * Math.Cos(dep1Rad) + (double)w2 * (double)vf2 * Math.Cos(dep2Rad);
            return Math.Round((decimal)Math.Sqrt(pxTotal * pxTotal + pyTotal * pyTotal), 2);
        }
    }
}
