/*
 * Divides distance by t, truncated to two decimals; zero t throws.
 */
namespace Calculators.ConstantUniformAverageKinematic;

public class VelocityConstCalc
{
    public decimal Calculate(decimal distance, decimal t)
    {
        return MathUtil.Truncate2(distance / t);
    }
}
