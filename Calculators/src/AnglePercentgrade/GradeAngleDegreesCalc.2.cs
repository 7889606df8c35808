/*
 * Converts a rise/run ratio to degrees through the arctangent; a ratio of 1 gives 45.00.
 */
namespace Calculators.AnglePercentgrade
{
    public class GradeAngleDegreesCalc
    {
        public decimal Calculate(decimal gradeRatio)
        {
            return Math.Round((decimal)(Math.Atan((double)gradeRatio) * 180.0 / Math.PI), 2);
        }
    }
}
