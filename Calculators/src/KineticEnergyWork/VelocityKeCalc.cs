namespace Calculators.KineticEnergyWork;

public class VelocityKeCalc
{
    // V = SQRT(64.4 * KE / W)  — kinetic energy form (ft·lb) → velocity (ft/s)
    public decimal Calculate(decimal ke, decimal weight)
    {
        // A zero weight gives infinity or NaN, and the decimal cast then throws.
        return MathUtil.Truncate2(
            (decimal)MathUtil.Sqrt((64.4 * (double)ke) / (double)weight)
        );
    }
}
