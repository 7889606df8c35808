/*
 * Returns chord²/(8·m) + m/2; a chord of 40 and an ordinate of 5 give 40 + 2.5 = 42.50.
 */
namespace Calculators.Radius
{
    public class RadiusOfCircleCalc
    {
        public decimal Calculate(decimal chord, decimal middleOrdinate)
        {
            return Math.Round(chord * chord / (8m * middleOrdinate) + middleOrdinate / 2m, 2);
        }
    }
}
