/*
 * Returns √(velocity_original² + 64.4·distance·cof); 0, 10 and 1 give √644 = 25.38, and a negative
 * sum throws on the cast.
 */
namespace Calculators.CombinedSpeed
{
    public class VelocityCombinedCalc
    {
        public decimal Calculate(decimal velocity_original, decimal distance, decimal cof)
        {
            return Math.Round((decimal)Math.Sqrt(Math.Pow((double)velocity_original, 2) + 64.4 * (double)distance * (double)cof), 2);
        }
    }
}
