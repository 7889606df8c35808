/*
 * Multiplies velocity by t in decimal; 44 for 3 gives 132.00.
 */
namespace Calculators.ConstantUniformAverageKinematic
{
    public class DistanceConstCalc
    {
        public decimal Calculate(decimal velocity, decimal t)
        {
            return Math.Round(velocity * t, 2);
        }
    }
}
