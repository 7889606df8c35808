/*
 * Uses the same rise/run division as GradeCalc; 3 over 50 gives 0.06.
 */
namespace Calculators.GradeSuperelevation
{
    public class SuperelevationCalc
    {
        public decimal Calculate(decimal rise, decimal run)
        {
            return Math.Round(rise / run, 2);
        }
    }
}
