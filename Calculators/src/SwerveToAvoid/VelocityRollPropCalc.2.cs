/*
 * Folds in trackWidth/(2·cgHeight) without PropensityToRollCalc's 4-place rounding; 100, 60 and 24
 * give 63.39.
 */
namespace Calculators.SwerveToAvoid
{
    public class VelocityRollPropCalc
    {
        public decimal Calculate(decimal radius, decimal trackWidth, decimal cgHeight)
        {
            return Math.Round((decimal)(5.67 * Math.Sqrt((double)radius * (double)trackWidth / (2.0 * (double)cgHeight))), 2);
        }
    }
}
