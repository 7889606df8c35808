/*
 * Returns v_o + a * t in decimal, truncated toward zero.
 */
namespace Calculators.Time;

public class VelocityTCalc
{
    public decimal Calculate(decimal v_o, decimal a, decimal t)
    {
        return MathUtil.Truncate2(v_o + a * t);
    }
}
