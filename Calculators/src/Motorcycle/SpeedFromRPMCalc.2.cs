/*
 * Returns π·rpm·tireDiameterInches/(gearRatio·axleRatio·1056); a zero ratio makes the divisor 0,
 * and the decimal cast throws.
 */
namespace Calculators.Motorcycle
{
    public class SpeedFromRPMCalc
    {
        public decimal Calculate(decimal rpm, decimal tireDiameterInches, decimal gearRatio, decimal axleRatio)
        {
            return Math.Round((decimal)(Math.PI * (double)rpm * (double)tireDiameterInches / ((double)gearRatio * (double)axleRatio * 1056.0)), 2);
        }
    }
}
