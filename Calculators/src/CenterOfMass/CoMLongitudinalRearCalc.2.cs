/*
 * Returns w_front·wb/w; front 1800, wb 100 and total 3000 give 60.00.
 */
namespace Calculators.CenterOfMass
{
    public class CoMLongitudinalRearCalc
    {
        public decimal Calculate(decimal w_front, decimal wb, decimal w)
        {
            return Math.Round((decimal)(w_front * wb / w), 2);
        }
    }
}
