/*
 * Divides velocity by 1.466; 44 gives 30.01, not exactly 30.
 */
namespace Calculators.Conversions
{
    public class SpeedConvertCalc
    {
        public decimal Calculate(decimal velocity)
        {
            return Math.Round(velocity / 1.466m, 2);
        }
    }
}
