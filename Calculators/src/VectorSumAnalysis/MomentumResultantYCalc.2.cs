/*
 * Adds the two y momenta in decimal, with no trigonometry involved.
 */
namespace Calculators.VectorSumAnalysis
{
    public class MomentumResultantYCalc
    {
        public decimal Calculate(decimal p1y, decimal p2y)
        {
            return Math.Round(p1y + p2y, 2);
        }
    }
}
