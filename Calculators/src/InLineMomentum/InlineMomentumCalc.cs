namespace Calculators.InLineMomentum;

public class InlineMomentumCalc
{
    // head_on=true  → result = (w1*v3 - w2*v4 + w2*v2) / w1
    // head_on=false → result = (w1*v3 + w2*v4 - w2*v2) / w1
    public decimal Calculate(
        decimal w1, decimal w2,
        decimal v2, decimal v3, decimal v4,
        bool isHeadOn)
    {
        // isHeadOn only flips the signs of the w2 terms; a zero w1 throws DivideByZeroException.
        return MathUtil.Truncate2(
            (isHeadOn ? (w1 * v3) - (w2 * v4) + (w2 * v2) : (w1 * v3) + (w2 * v4) - (w2 * v2)) / w1
        );
    }
}
