/*
 * Returns speed²/(15·radius) to 4 places; 30 on a radius of 200 gives 0.3000.
 */
namespace Calculators.Motorcycle
{
    public class LateralFrictionEquationSCalc
    {
        public decimal Calculate(decimal speed, decimal radius)
        {
            return Math.Round(speed * speed / (15m * radius), 4);
        }
    }
}
