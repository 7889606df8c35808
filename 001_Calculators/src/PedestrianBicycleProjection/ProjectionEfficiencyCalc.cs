namespace Calculators.PedestrianBicycleProjection;

public class ProjectionEfficiencyCalc
{
    // f = 0.0644 * Y / V^2
    // V = projection velocity
    // Y = distance of throw
    public decimal Calculate(decimal velocity, decimal distance)
    {
        // Example: distance 100 and velocity 2 give 6.44 / 4 = 1.61; a zero velocity throws.
        return MathUtil.Truncate2(
            (0.0644m * distance) / (velocity * velocity)
        );
    }
}
