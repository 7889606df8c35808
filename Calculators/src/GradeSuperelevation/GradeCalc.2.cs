/*
 * Divides rise by run; 1 over 20 gives 0.05, and a zero run throws.
 */
namespace Calculators.GradeSuperelevation
{
    public class GradeCalc
    {
        public decimal Calculate(decimal rise, decimal run)
        {
            return Math.Round(rise / run, 2);
        }
    }
}
