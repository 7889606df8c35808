/*
 * Returns velocity² / (32.2 * f) in decimal; zero f throws DivideByZeroException.
 */
namespace Calculators.Motorcycle;

public class RadiusToNegotiateVCalc
{
    public decimal Calculate(decimal velocity, decimal f)
    {
        return MathUtil.Truncate2(
            (velocity * velocity) / (32.2m * f)
        );
    }
}
