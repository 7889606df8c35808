/*
 * Returns v_o·t + ½·a·t²; 10, 2 and 4 give 20 + 8 = 28.00.
 */
namespace Calculators.Distance
{
    public class DistanceVaCalc
    {
        public decimal Calculate(decimal v_o, decimal t, decimal a)
        {
            return Math.Round((decimal)((double)v_o * (double)t + 0.5 * (double)a * Math.Pow((double)t, 2)), 2);
        }
    }
}
