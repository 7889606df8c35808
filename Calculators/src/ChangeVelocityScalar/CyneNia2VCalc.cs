namespace Calculators.ChangeVelocityScalar;

public class CyneNia2VCalc
{
    public decimal Calculate(decimal w1, decimal w2, decimal cyneNia1)
    {
        // Weight ratio only; when w1 equals w2, cyneNia1 is returned truncated.
        return MathUtil.Truncate2(
            w1 * cyneNia1 / w2
        );
    }
}
