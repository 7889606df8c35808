/*
 * Uses the same speed²/(30·f) as DistanceCalc; speed 30 and f 0.75 give 900/22.5 = 40.00.
 */
namespace Calculators.Distance
{
    public class DistanceStopCalc
    {
        public decimal Calculate(decimal speed, decimal f)
        {
            return Math.Round((decimal)(Math.Pow((double)speed, 2) / (30.00 * (double)f)), 2);
        }
    }
}
