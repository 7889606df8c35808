/*
 * Returns speed² / (30 * f) in double math; zero f overflows the decimal cast.
 */
namespace Calculators.ConstantUniformAverageKinematic;

public class DistanceCalc
{
    public decimal Calculate(decimal speed, decimal f)
    {
        return MathUtil.Truncate2(
            (decimal)(Math.Pow((double)speed, 2) / (30.0 * (double)f))
        );
    }
}
