/*
 * Divides w1·cyneNia1 by w2·1.4667, undoing the 1.4667 factor that CyneNia2SCalc applies.
 */
namespace Calculators.ChangeVelocityScalar
{
    public class DeltaS2VCalc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal cyneNia1)
        {
            return Math.Round(w1 * cyneNia1 / (w2 * 1.4667m), 2);
        }
    }
}
