/*
 * Divides distance by velocity; 132 over 44 gives 3.00, and a zero velocity throws.
 */
namespace Calculators.ConstantUniformAverageKinematic
{
    public class TimeConstCalc
    {
        public decimal Calculate(decimal distance, decimal velocity)
        {
            return Math.Round(distance / velocity, 2);
        }
    }
}
