namespace Calculators.KineticEnergyWork
{
    public class KineticEnergySCalc
    {
        public decimal Calculate(decimal weight, decimal speed)
        {
            // Weight·S²/30 gives foot-pounds that match the 30·d·f speed forms.
            return Math.Round((decimal)((double)weight * Math.Pow((double)speed, 2) / 30.0), 2);
        }
    }
}
