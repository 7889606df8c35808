/*
 * Divides distance by velocity, truncated to two decimals; zero velocity throws.
 */
namespace Calculators.ConstantUniformAverageKinematic;

public class TimeConstCalc
{
    public decimal Calculate(decimal distance, decimal velocity)
    {
        return MathUtil.Truncate2(distance / velocity);
    }
}
