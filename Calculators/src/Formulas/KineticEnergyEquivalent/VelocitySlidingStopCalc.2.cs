/*
 * Returns √(64.4·distance·CoF); 10 and 1 give √644 = 25.38, and a negative product throws on the
 * cast.
 */
namespace Formulas.KineticEnergyEquivalent
{
    public class VelocitySlidingStopCalc
    {
        public decimal Calculate(decimal distance, decimal CoF)
        {
            return Math.Round((decimal)Math.Sqrt(64.4 * (double)distance * (double)CoF), 2);
        }
    }
}
