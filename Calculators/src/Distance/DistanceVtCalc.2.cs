/*
 * Returns v_o·t + 16.10·f·t²; 10, 2 and 0.5 give 20 + 32.2 = 52.20.
 */
namespace Calculators.Distance
{
    public class DistanceVtCalc
    {
        public decimal Calculate(decimal v_o, decimal t, decimal f)
        {
            return Math.Round((decimal)((double)v_o * (double)t + 16.10 * (double)f * Math.Pow((double)t, 2)), 2);
        }
    }
}
