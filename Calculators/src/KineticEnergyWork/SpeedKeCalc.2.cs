namespace Calculators.KineticEnergyWork
{
    public class SpeedKeCalc
    {
        public decimal Calculate(decimal ke, decimal weight)
        {
            // Inverse of KineticEnergySCalc. A zero weight makes the cast throw.
            return Math.Round((decimal)Math.Sqrt(30.0 * (double)ke / (double)weight), 2);
        }
    }
}
