/*
 * Returns velocity²/(32.2·radius) to 4 places; 44 on a radius of 200 gives 0.3006.
 */
namespace Calculators.Motorcycle
{
    public class LateralFrictionEquationVCalc
    {
        public decimal Calculate(decimal velocity, decimal radius)
        {
            return Math.Round(velocity * velocity / (32.2m * radius), 4);
        }
    }
}
