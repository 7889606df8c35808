/*
 * Returns √(v_o² + 2·a·distance); 0, 10 and 20 give √400 = 20.00.
 */
namespace Calculators.Time
{
    public class VelocityDaCalc
    {
        public decimal Calculate(decimal v_o, decimal a, decimal distance)
        {
            return Math.Round((decimal)Math.Sqrt(Math.Pow((double)v_o, 2) + 2 * (double)a * (double)distance), 2);
        }
    }
}
