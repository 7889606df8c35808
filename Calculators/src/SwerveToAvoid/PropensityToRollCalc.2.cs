/*
 * Returns trackWidth/(2·cgHeight) to 4 places; 60 over 2·24 gives 1.2500.
 */
namespace Calculators.SwerveToAvoid
{
    public class PropensityToRollCalc
    {
        public decimal Calculate(decimal trackWidth, decimal cgHeight)
        {
            return Math.Round(trackWidth / (2 * cgHeight), 4);
        }
    }
}
