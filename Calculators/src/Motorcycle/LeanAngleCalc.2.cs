/*
 * Takes the arctangent of velocity²/(32.2·radius) in degrees; velocity 32.2 on radius 32.2 makes
 * the ratio 1, giving 45.00.
 */
namespace Calculators.Motorcycle
{
    public class LeanAngleCalc
    {
        public decimal Calculate(decimal velocity, decimal radius)
        {
            return Math.Round((decimal)(Math.Atan((double)velocity * (double)velocity / (32.2 * (double)radius)) * 180.0 / Math.PI), 2);
        }
    }
}
