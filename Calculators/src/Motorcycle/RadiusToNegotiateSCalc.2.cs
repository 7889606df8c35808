/*
 * Returns speed²/(15·f); 30 at f 0.3 gives 200.00.
 */
namespace Calculators.Motorcycle
{
    public class RadiusToNegotiateSCalc
    {
        public decimal Calculate(decimal speed, decimal f)
        {
            return Math.Round(speed * speed / (15m * f), 2);
        }
    }
}
