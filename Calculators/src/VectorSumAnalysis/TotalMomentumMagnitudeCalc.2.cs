/*
 * Returns √(px² + py²); 3000 and 4000 give 5000.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class TotalMomentumMagnitudeCalc
    {
        public decimal Calculate(decimal px, decimal py)
        {
            return Math.Round((decimal)Math.Sqrt(Math.Pow((double)px, 2) + Math.Pow((double)py, 2)), 2);
        }
    }
}
