/*
 * Returns speed² / (15 * f) in decimal; zero f throws.
 */
namespace Calculators.Motorcycle;

public class RadiusToNegotiateSCalc
{
    public decimal Calculate(decimal speed, decimal f)
    {
        return MathUtil.Truncate2(
            (speed * speed) / (15m * f)
        );
    }
}
