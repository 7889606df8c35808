namespace Calculators.Momentum
{
    public class GeneralMomentumVCalc
    {
        public decimal Calculate(decimal weight, decimal velocity)
        {
            // Mass times velocity, with mass = weight/32.2.
            return Math.Round(weight * velocity / 32.2m, 2);
        }
    }
}
