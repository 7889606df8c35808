/*
 * Builds total x and y momenta from each vehicle's weight, sf and departure angle, using the sine
 * for x and the cosine for y. It then returns the length of that total.
 */
namespace Calculators.VectorSumAnalysis
{
    public class TotalMomentumMagnitudeV2SCalc
    {
        public decimal Calculate(decimal w1, decimal sf1, decimal dep1Deg, decimal w2, decimal sf2, decimal dep2Deg)
        {
            double dep1Rad = (double)dep1Deg * Math.PI / 180.0;
            double dep2Rad = (double)dep2Deg * Math.PI / 180.0;
            // For example, 1000·20 at 0° and 1000·15 at 90° give an x of 15000, a y of 20000 and a
            // magnitude of 25000.00.
            double pxTotal = (double)w1 * (double)sf1 * Math.Sin(dep1Rad) + (double)w2 * (double)sf2 * Math.Sin(dep2Rad);
            double pyTotal = (double)w1 * (double)sf1 * Math.Cos(dep1Rad) + (double)w2 * (double)sf2 * Math.Cos(dep2Rad);
            return Math.Round((decimal)Math.Sqrt(pxTotal * pxTotal + pyTotal * pyTotal), 2);
        }
    }
}
