/*
 * Scales cyneNia1 by w1 / w2 and converts ft/s to mph via 60/88.
 */
namespace Calculators.ChangeVelocityScalar;

public class DeltaS2VCalc
{
    public decimal Calculate(decimal w1, decimal w2, decimal cyneNia1)
    {
        return MathUtil.Truncate2(
            w1 * cyneNia1 * 60m / (w2 * 88m)
        );
    }
}
