/*
 * Returns v_o + a·t in decimal; 10, 5 and 2 give 20.00.
 */
namespace Calculators.Time
{
    public class VelocityTCalc
    {
        public decimal Calculate(decimal v_o, decimal a, decimal t)
        {
            return Math.Round(v_o + a * t, 2);
        }
    }
}
