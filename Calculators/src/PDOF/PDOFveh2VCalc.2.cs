/*
 * Divides cyneNia2 by cos(pdofDeg) in the same way as PDOFveh1VCalc; 12 at 60° gives 24.00.
 */
namespace Calculators.PDOF
{
    public class PDOFveh2VCalc
    {
        public decimal Calculate(decimal cyneNia2, decimal pdofDeg)
        {
            double pdofRad = (double)pdofDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)cyneNia2 / Math.Cos(pdofRad)), 2);
        }
    }
}
