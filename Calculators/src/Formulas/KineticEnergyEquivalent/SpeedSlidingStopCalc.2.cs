/*
 * Multiplies 30·distance·CoF in decimal before taking the root; 60 and 0.5 give √900 = 30.00.
 */
namespace Formulas.KineticEnergyEquivalent
{
    public class SpeedSlidingStopCalc
    {
        public decimal Calculate(decimal distance, decimal CoF)
        {
            return Math.Round((decimal)Math.Sqrt((double)(30 * distance * CoF)), 2);
        }
    }
}
