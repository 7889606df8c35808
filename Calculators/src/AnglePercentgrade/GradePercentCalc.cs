namespace Calculators.AnglePercentgrade;

public class GradePercentCalc
{
    // angleDegrees is in degrees.
    // Returns unitless rise/run ratio (multiply by 100 for percent grade).
    public decimal Calculate(decimal angleDegrees)
    {
        // 45 degrees yields 0.9999, because the double tan is just under 1.
        return MathUtil.Truncate4(
            (decimal)Math.Tan((double)angleDegrees * Math.PI / 180.0)
        );
    }
}
