/*
 * Scales cyneNia1 by w1/w2; 3000, 1500 and 20 give 40.00, and a zero w2 throws.
 */
namespace Calculators.ChangeVelocityScalar
{
    public class CyneNia2VCalc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal cyneNia1)
        {
            return Math.Round(w1 * cyneNia1 / w2, 2);
        }
    }
}
