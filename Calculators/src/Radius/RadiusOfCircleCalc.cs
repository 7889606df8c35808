namespace Calculators.Radius;

public class RadiusOfCircleCalc
{
    // Radius of a circle from a chord and its middle ordinate (user-unit)
    public decimal Calculate(decimal chord, decimal middleOrdinate)
    {
        // Example: chord 100 and middle ordinate 5 give 10000 / 40 + 2.5 = 252.50.
        return MathUtil.Truncate2(
            (chord * chord) / (8m * middleOrdinate) + (middleOrdinate / 2m)
        );
    }
}
