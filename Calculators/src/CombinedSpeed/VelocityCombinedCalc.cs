/*
 * Adds 64.4 * distance * cof to velocity_original squared and takes the root; a negative total
 * throws NegativeRadicandException.
 */
namespace Calculators.CombinedSpeed;

public class VelocityCombinedCalc
{
    public decimal Calculate(decimal velocity_original, decimal distance, decimal cof)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(Math.Pow((double)velocity_original, 2) + 64.4 * (double)distance * (double)cof)
        );
    }
}
