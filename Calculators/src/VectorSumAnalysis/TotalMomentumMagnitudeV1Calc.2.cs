/*
 * Multiplies w1 by speed in decimal; 1000 at 20 gives 20000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class TotalMomentumMagnitudeV1Calc
    {
        public decimal Calculate(decimal w1, decimal speed)
        {
            return Math.Round(w1 * speed, 2);
        }
    }
}
