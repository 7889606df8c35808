using Calculators;

namespace Calculators.AccelerationDecelerationRate;

/// <summary>
/// Acceleration/Deceleration Rate.
/// f = Co. Friction, g = 32.2 (or 20)
/// a = f × g
/// </summary>
public class AccelerationDecelerationRateCalc
{
    public decimal Calculate(decimal f, decimal g)
    {
        // Pure decimal multiply with no double conversion. Example: f 0.7, g 32.2 gives 22.54.
        decimal a = f * g;
        return MathUtil.Truncate2(a);
    }
}
