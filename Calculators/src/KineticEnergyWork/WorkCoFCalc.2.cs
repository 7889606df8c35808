namespace Calculators.KineticEnergyWork
{
    public class WorkCoFCalc
    {
        public decimal Calculate(decimal f, decimal weight, decimal distance)
        {
            // Work of friction. The result equals the kinetic energy lost.
            return Math.Round(f * weight * distance, 2);
        }
    }
}
