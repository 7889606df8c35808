/*
 * Returns v_o + 32.2·f·t; 0, 0.5 and 2 give 32.20.
 */
namespace Calculators.Time
{
    public class VelocityTaCalc
    {
        public decimal Calculate(decimal v_o, decimal f, decimal t)
        {
            return Math.Round((decimal)((double)v_o + 32.2 * (double)f * (double)t), 2);
        }
    }
}
