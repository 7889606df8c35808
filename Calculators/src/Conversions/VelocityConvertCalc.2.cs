/*
 * Multiplies speed by 1.466, the inverse of SpeedConvertCalc; 30 gives 43.98.
 */
namespace Calculators.Conversions
{
    public class VelocityConvertCalc
    {
        public decimal Calculate(decimal speed)
        {
            return Math.Round(1.466m * speed, 2);
        }
    }
}
