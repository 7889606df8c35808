/*
 * Returns speed²/(30·f) in decimal; an f of 0 throws DivideByZeroException.
 */
namespace Calculators.SwerveToAvoid
{
    public class DistanceSwerveCalc
    {
        public decimal Calculate(decimal speed, decimal f)
        {
            return Math.Round(speed * speed / (30m * f), 2);
        }
    }
}
