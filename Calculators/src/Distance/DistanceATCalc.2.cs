/*
 * Returns 16.10·f·t²; f 0.5 over 2 seconds gives 32.20.
 */
namespace Calculators.Distance
{
    public class DistanceATCalc
    {
        public decimal Calculate(decimal f, decimal t)
        {
            return Math.Round((decimal)(16.10 * (double)f * Math.Pow((double)t, 2)), 2);
        }
    }
}
