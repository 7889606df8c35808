/*
 * Returns speed²/(30·f); speed 30 and f 0.5 give 900/15 = 60.00, and an f of 0 throws on the cast.
 */
namespace Calculators.ConstantUniformAverageKinematic
{
    public class DistanceCalc
    {
        public decimal Calculate(decimal speed, decimal f)
        {
            return Math.Round((decimal)(Math.Pow((double)speed, 2) / (30.00 * (double)f)), 2);
        }
    }
}
