/*
 * Returns sqrt(v_o² + 64.4 * f * distance); a negative radicand throws NegativeRadicandException.
 */
namespace Calculators.Time;

public class VelocityDfCalc
{
    public decimal Calculate(decimal v_o, decimal f, decimal distance)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(Math.Pow((double)v_o, 2) + 64.4 * (double)f * (double)distance)
        );
    }
}
