/*
 * Computes speed² / (15 * radius) in decimal arithmetic; zero radius throws DivideByZeroException.
 */
namespace Calculators.Motorcycle;

public class LateralFrictionEquationSCalc
{
    // f = SPEED² / (15 * R) — speed form
    public decimal Calculate(decimal speed, decimal radius)
    {
        return MathUtil.Truncate2(
            speed * speed / (15m * radius)
        );
    }
}
