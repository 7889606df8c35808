/*
 * Multiplies velocity by t and truncates toward zero at two decimals.
 */
namespace Calculators.ConstantUniformAverageKinematic;

public class DistanceConstCalc
{
    public decimal Calculate(decimal velocity, decimal t)
    {
        return MathUtil.Truncate2(velocity * t);
    }
}
