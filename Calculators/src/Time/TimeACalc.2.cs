/*
 * Divides velocity by a; 44 over 22 gives 2.00, and a zero a throws.
 */
namespace Calculators.Time
{
    public class TimeACalc
    {
        public decimal Calculate(decimal velocity, decimal a)
        {
            return Math.Round(velocity / a, 2);
        }
    }
}
