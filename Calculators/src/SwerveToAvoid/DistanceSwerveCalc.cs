/*
 * Returns speed² / (30 * f) in decimal arithmetic; zero f throws DivideByZeroException.
 */
namespace Calculators.SwerveToAvoid;

public class DistanceSwerveCalc
{
    // speed² / (30 * f)
    public decimal Calculate(decimal speed, decimal f)
    {
        return MathUtil.Truncate2(
            speed * speed / (30m * f)
        );
    }
}
