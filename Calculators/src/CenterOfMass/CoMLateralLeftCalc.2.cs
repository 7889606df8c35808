/*
 * Returns w_right·tw/w to 2 places; a zero w throws DivideByZeroException.
 */
namespace Calculators.CenterOfMass
{
    public class CoMLateralLeftCalc
    {
        public decimal Calculate(decimal w_right, decimal tw, decimal w)
        {
            return Math.Round(w_right * tw / w, 2);
        }
    }
}
