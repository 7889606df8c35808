/*
 * Returns w_left·tw/w; 1500·60/3000 gives 30.00, and a zero w throws.
 */
namespace Calculators.CenterOfMass
{
    public class CoMLateralRightCalc
    {
        public decimal Calculate(decimal w_left, decimal tw, decimal w)
        {
            return Math.Round((decimal)(w_left * tw / w), 2);
        }
    }
}
