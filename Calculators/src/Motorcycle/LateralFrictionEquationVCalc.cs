/*
 * Computes velocity² / (32.2 * radius) in decimal; zero radius throws DivideByZeroException.
 */
namespace Calculators.Motorcycle;

public class LateralFrictionEquationVCalc
{
    // f = V² / (32.2 * R) — velocity form
    public decimal Calculate(decimal velocity, decimal radius)
    {
        return MathUtil.Truncate2(
            velocity * velocity / (32.2m * radius)
        );
    }
}
