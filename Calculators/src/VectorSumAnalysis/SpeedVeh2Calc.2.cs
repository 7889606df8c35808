/*
 * Mirrors SpeedVeh1Calc, removing vehicle 1's components and dividing by w2; a zero w2 gives
 * infinity or NaN, and the cast throws.
 */
namespace Calculators.VectorSumAnalysis
{
    public class SpeedVeh2Calc
    {
        public decimal Calculate(decimal pxTotal, decimal pyTotal, decimal p1x, decimal p1y, decimal w2)
        {
            double diffX = (double)(pxTotal - p1x);
            double diffY = (double)(pyTotal - p1y);
            return Math.Round((decimal)(Math.Sqrt(diffX * diffX + diffY * diffY) / (double)w2), 2);
        }
    }
}
