/*
 * Removes vehicle 2's components from the totals and divides the remaining magnitude by w1;
 * remainders of 3000 and 4000 over w1 1000 give 5.00.
 */
namespace Calculators.VectorSumAnalysis
{
    public class SpeedVeh1Calc
    {
        public decimal Calculate(decimal pxTotal, decimal pyTotal, decimal p2x, decimal p2y, decimal w1)
        {
            double diffX = (double)(pxTotal - p2x);
            double diffY = (double)(pyTotal - p2y);
            return Math.Round((decimal)(Math.Sqrt(diffX * diffX + diffY * diffY) / (double)w1), 2);
        }
    }
}
