/*
 * Returns √(30·f·distance); f 0.5 and distance 60 give √900 = 30.00.
 */
namespace Calculators.ChangeVelocityScalar
{
    public class DeltaS1Calc
    {
        public decimal Calculate(decimal f, decimal distance)
        {
            return Math.Round((decimal)Math.Sqrt(30.00 * (double)f * (double)distance), 2);
        }
    }
}
