/*
 * Returns velocity²/(32.2·f); 44 at f 0.3 gives 200.41.
 */
namespace Calculators.Motorcycle
{
    public class RadiusToNegotiateVCalc
    {
        public decimal Calculate(decimal velocity, decimal f)
        {
            return Math.Round(velocity * velocity / (32.2m * f), 2);
        }
    }
}
