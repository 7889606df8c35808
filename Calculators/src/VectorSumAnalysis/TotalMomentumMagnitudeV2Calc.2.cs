/*
 * Multiplies w2 by speed in decimal; 1500 at 20 gives 30000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class TotalMomentumMagnitudeV2Calc
    {
        public decimal Calculate(decimal w2, decimal speed)
        {
            return Math.Round(w2 * speed, 2);
        }
    }
}
