namespace Calculators.AnglePercentgrade;

public class GradeAngleDegreesCalc
{
    // gradeRatio is the unitless rise/run ratio (e.g. 0.10 for a 10% grade).
    // Returns grade angle in degrees.
    public decimal Calculate(decimal gradeRatio)
    {
        // Four places keep small angles visible; 0.10 gives about 5.71 degrees.
        return MathUtil.Truncate4(
            (decimal)(Math.Atan((double)gradeRatio) * 180.0 / Math.PI)
        );
    }
}
