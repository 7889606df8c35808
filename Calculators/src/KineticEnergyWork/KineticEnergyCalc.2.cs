namespace Calculators.KineticEnergyWork
{
    public class KineticEnergyCalc
    {
        public decimal Calculate(decimal mass, decimal velocity)
        {
            // Uses mass, not weight, so no 32.2 divisor is applied.
            return Math.Round((decimal)(0.5 * (double)mass * Math.Pow((double)velocity, 2)), 2);
        }
    }
}
