/*
 * Returns sqrt(v_o² + 2 * a * distance); e.g. v_o 10, a -10, distance 10 throws.
 */
namespace Calculators.Time;

public class VelocityDaCalc
{
    public decimal Calculate(decimal v_o, decimal a, decimal distance)
    {
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt(Math.Pow((double)v_o, 2) + 2 * (double)a * (double)distance)
        );
    }
}
