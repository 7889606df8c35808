/*
 * Returns 64.4·distance/velocity² to 4 places; 10 at 25 gives 644/625 = 1.0304.
 */
namespace Calculators.PedestrianBicycleProjection
{
    public class ProjectionEfficiencyCalc
    {
        public decimal Calculate(decimal velocity, decimal distance)
        {
            return Math.Round(64.4m * distance / (velocity * velocity), 4);
        }
    }
}
