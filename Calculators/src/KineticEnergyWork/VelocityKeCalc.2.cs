namespace Calculators.KineticEnergyWork
{
    public class VelocityKeCalc
    {
        public decimal Calculate(decimal ke, decimal weight)
        {
            // Inverse of the ft/s energy form.
            return Math.Round((decimal)Math.Sqrt(64.4 * (double)ke / (double)weight), 2);
        }
    }
}
