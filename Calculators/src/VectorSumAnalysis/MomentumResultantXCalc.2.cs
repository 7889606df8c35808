/*
 * Adds the two x momenta; 10000 and −4000 give 6000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class MomentumResultantXCalc
    {
        public decimal Calculate(decimal p1x, decimal p2x)
        {
            return Math.Round(p1x + p2x, 2);
        }
    }
}
