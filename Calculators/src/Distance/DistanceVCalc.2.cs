/*
 * Returns velocity²/(64.4·f); 44 at f 1 gives 1936/64.4 = 30.06.
 */
namespace Calculators.Distance
{
    public class DistanceVCalc
    {
        public decimal Calculate(decimal velocity, decimal f)
        {
            return Math.Round((decimal)(Math.Pow((double)velocity, 2) / (64.4 * (double)f)), 2);
        }
    }
}
