/*
 * Returns √(speed_original² + 30·distance·CoF); 30, 100 and 0.3 give √(900+900) = 42.43.
 */
namespace Calculators.CombinedSpeed
{
    public class SpeedCombinedCalc
    {
        public decimal Calculate(decimal speed_original, decimal distance, decimal CoF)
        {
            return Math.Round((decimal)Math.Sqrt(Math.Pow((double)speed_original, 2) + 30.00 * (double)distance * (double)CoF), 2);
        }
    }
}
