/*
 * Returns √(64.4·f·distance) to 2 places; f 1 and distance 10 give √644 = 25.38.
 */
namespace Calculators.ChangeVelocityScalar
{
    public class CyneNia1Calc
    {
        public decimal Calculate(decimal f, decimal distance)
        {
            return Math.Round((decimal)Math.Sqrt(64.4 * (double)f * (double)distance), 2);
        }
    }
}
