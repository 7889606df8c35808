/*
 * Returns w_rear·wb/w; rear 1200, wb 100 and total 3000 give 40.00.
 */
namespace Calculators.CenterOfMass
{
    public class CoMLongitudinalFrontCalc
    {
        public decimal Calculate(decimal w_rear, decimal wb, decimal w)
        {
            return Math.Round((decimal)(w_rear * wb / w), 2);
        }
    }
}
