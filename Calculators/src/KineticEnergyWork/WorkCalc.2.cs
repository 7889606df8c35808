namespace Calculators.KineticEnergyWork
{
    public class WorkCalc
    {
        public decimal Calculate(decimal force, decimal distance)
        {
            // Assumes constant force along the distance.
            return Math.Round(force * distance, 2);
        }
    }
}
