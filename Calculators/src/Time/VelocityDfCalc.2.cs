/*
 * Returns √(v_o² + 64.4·f·distance); 0, 1 and 10 give 25.38, and a negative sum throws on the
 * cast.
 */
namespace Calculators.Time
{
    public class VelocityDfCalc
    {
        public decimal Calculate(decimal v_o, decimal f, decimal distance)
        {
            return Math.Round((decimal)Math.Sqrt(Math.Pow((double)v_o, 2) + 64.4 * (double)f * (double)distance), 2);
        }
    }
}
