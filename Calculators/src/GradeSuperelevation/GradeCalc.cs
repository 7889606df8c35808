namespace Calculators.GradeSuperelevation;

public class GradeCalc
{
    // Unitless grade ratio (vertical rise / horizontal run). Multiply by 100 for percent grade.
    public decimal Calculate(decimal rise, decimal run)
    {
        // Example: rise 5 and run 100 give 0.05; a zero run throws DivideByZeroException.
        return MathUtil.Truncate2(rise / run);
    }
}
