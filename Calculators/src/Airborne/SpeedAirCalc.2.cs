/*
 * Returns 2.73·d·√(1+g²)/√(h+d·g) to 2 places; with g 0, d 50 and h 4 that is 136.5/2 = 68.25.
 */
namespace Calculators.Airborne
{
    public class SpeedAirCalc
    {
        public decimal Calculate(decimal distance, decimal drop, decimal gradeRatio)
        {
            double d = (double)distance;
            double h = (double)drop;
            double g = (double)gradeRatio;
            return Math.Round((decimal)(2.73 * d * Math.Sqrt(1.0 + g * g) / Math.Sqrt(h + d * g)), 2);
        }
    }
}
