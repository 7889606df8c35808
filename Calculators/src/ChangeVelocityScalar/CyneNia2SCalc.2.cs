/*
 * Scales deltaS1 by w1/w2 and by 1.4667; 3000, 1500 and 10 give 29.33.
 */
namespace Calculators.ChangeVelocityScalar
{
    public class CyneNia2SCalc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal deltaS1)
        {
            return Math.Round(w1 * deltaS1 * 1.4667m / w2, 2);
        }
    }
}
