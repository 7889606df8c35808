/*
 * Divides deltaS2 by the cosine of pdofDeg; 8 at 60° gives 16.00, and 90° yields a huge value.
 */
namespace Calculators.PDOF
{
    public class PDOFveh2SCalc
    {
        public decimal Calculate(decimal deltaS2, decimal pdofDeg)
        {
            double pdofRad = (double)pdofDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)deltaS2 / Math.Cos(pdofRad)), 2);
        }
    }
}
