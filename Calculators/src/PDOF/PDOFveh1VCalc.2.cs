/*
 * Divides cyneNia1 by cos(pdofDeg); 0° leaves it unchanged, and 60° doubles it, so 15 gives 30.00.
 */
namespace Calculators.PDOF
{
    public class PDOFveh1VCalc
    {
        public decimal Calculate(decimal cyneNia1, decimal pdofDeg)
        {
            double pdofRad = (double)pdofDeg * Math.PI / 180.0;
            return Math.Round((decimal)((double)cyneNia1 / Math.Cos(pdofRad)), 2);
        }
    }
}
