/*
 * Returns v_o * t + 0.5 * a * t², e.g. v_o 10, t 2, a 3 give 26.00.
 */
namespace Calculators.Distance;

public class DistanceVaCalc
{
    public decimal Calculate(decimal v_o, decimal t, decimal a)
    {
        return MathUtil.Truncate2(
            (decimal)((double)v_o * (double)t + 0.5 * (double)a * Math.Pow((double)t, 2))
        );
    }
}
