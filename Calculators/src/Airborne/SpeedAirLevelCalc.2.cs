/*
 * Returns 2.73·distance/√drop; distance 50 and drop 4 give 68.25, and a drop of 0 throws on the
 * decimal cast.
 */
namespace Calculators.Airborne
{
    public class SpeedAirLevelCalc
    {
        public decimal Calculate(decimal distance, decimal drop)
        {
            return Math.Round((decimal)(2.73 * (double)distance / Math.Sqrt((double)drop)), 2);
        }
    }
}
