namespace Calculators.PedestrianBicycleProjection;

public class ProjectionEfficiencyCalc
{
    // f = 64.4 * Y / V^2
    // V = projection velocity
    // Y = distance of throw
    public decimal Calculate(decimal velocity, decimal distance)
    {
        // Example: distance 100 and velocity 20 give 6440 / 400 = 16.1; a zero velocity throws.
        return MathUtil.Truncate2(
            (64.4m * distance) / (velocity * velocity)
        );
    }
}
