/*
 * Returns ½·a·t² from rest; a of 10 for 3 gives 45.00.
 */
namespace Calculators.Distance
{
    public class DistanceTCalc
    {
        public decimal Calculate(decimal a, decimal t)
        {
            return Math.Round((decimal)(0.5 * (double)a * Math.Pow((double)t, 2)), 2);
        }
    }
}
