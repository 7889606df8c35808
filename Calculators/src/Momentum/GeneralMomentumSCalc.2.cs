namespace Calculators.Momentum
{
    public class GeneralMomentumSCalc
    {
        public decimal Calculate(decimal weight, decimal speed)
        {
            // 21.97 stands alongside 32.2 for mph input.
            return Math.Round(weight * speed / 21.97m, 2);
        }
    }
}
