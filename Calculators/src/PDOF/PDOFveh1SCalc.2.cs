/*
 * Divides deltaS1 by the cosine of pdofDeg; 10 at 60° gives 20.00, and near 90° the result grows
 * very large.
 */
namespace Calculators.PDOF
{
    public class PDOFveh1SCalc
    {
        public decimal Calculate(decimal deltaS1, decimal pdofDeg)
        {
            double pdofRad = (double)pdofDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)deltaS1 / Math.Cos(pdofRad)), 2);
        }
    }
}
