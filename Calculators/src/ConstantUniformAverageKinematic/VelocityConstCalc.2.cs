/*
 * Divides distance by t; 132 over 3 gives 44.00, and a zero t throws.
 */
namespace Calculators.ConstantUniformAverageKinematic
{
    public class VelocityConstCalc
    {
        public decimal Calculate(decimal distance, decimal t)
        {
            return Math.Round(distance / t, 2);
        }
    }
}
