namespace Calculators.Time
{
    public class TimeVaCalc
    {
        public decimal Calculate(decimal cyneNia, decimal a)
        {
            // Time to produce cyneNia at acceleration a. A zero a throws.
            return Math.Round(cyneNia / a, 2);
        }
    }
}
