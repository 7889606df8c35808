/*
 * Scales deltaS1 by w1/w2; 3000, 1500 and 10 give 20.00, and a zero w2 throws.
 */
namespace Calculators.ChangeVelocityScalar
{
    public class DeltaS2SCalc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal deltaS1)
        {
            return Math.Round(w1 * deltaS1 / w2, 2);
        }
    }
}
