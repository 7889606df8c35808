/*
 * Divides velocity by f·g; 64.4 over 1·32.2 gives 2.00.
 */
namespace Calculators.Time
{
    public class TimeGCalc
    {
        public decimal Calculate(decimal velocity, decimal f, decimal g)
        {
            return Math.Round(velocity / (f * g), 2);
        }
    }
}
