/*
 * Adds w1·v3 to vehicle-2 terms whose signs isHeadOn flips, then divides by w1; a rear-end case
 * with 3000, 1500, v2 20, v3 30 and v4 40 gives 40.00.
 */
namespace Calculators.InLineMomentum
{
    public class InlineMomentumCalc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal v2, decimal v3, decimal v4, bool isHeadOn)
        {
            decimal totalMomentum = isHeadOn
                ? (w1 * v3) - (w2 * v4) + (w2 * v2)  // head-on: (W1xV3) - (W2xV4) + (W2xV2)
                : (w1 * v3) + (w2 * v4) - (w2 * v2);  // rear-end: (W1xV3) + (W2xV4) - (W2xV2)

            // A zero w1 throws DivideByZeroException here.
            return Math.Round(totalMomentum / w1, 2);
        }
    }
}
