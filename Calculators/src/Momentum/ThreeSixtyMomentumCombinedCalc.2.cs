/*
 * Solves two approach speeds from the departure momenta. Each vehicle's w·sf is split into sine
 * and cosine parts, and those parts are summed. Vehicle 1's approach has no sine term, so the sine
 * total alone fixes v2, and the cosine remainder then fixes v1. Both results are returned in mph
 * and ft/s.
 */
namespace Calculators.Momentum
{
    public class ThreeSixtyMomentumCombinedCalc
    {
        public (decimal V1mph, decimal V2mph, decimal V1Fps, decimal V2Fps) Calculate(
            decimal w1, decimal sf1, decimal dep1Deg,
            decimal w2, decimal sf2, decimal dep2Deg,
            decimal app2Deg)
        {
            double dep1Rad = (double)dep1Deg * Math.PI / 180.0;
            double dep2Rad = (double)dep2Deg * Math.PI / 180.0;
            double app2Rad = (double)app2Deg * Math.PI / 180.0;

            double pyTotal = (double)w1 * (double)sf1 * Math.Sin(dep1Rad)
                           + (double)w2 * (double)sf2 * Math.Sin(dep2Rad);
            double pxTotal = (double)w1 * (double)sf1 * Math.Cos(dep1Rad)
                           + (double)w2 * (double)sf2 * Math.Cos(dep2Rad);

            // An app2Deg of 0 makes the sine zero, so v2Mph becomes infinite or NaN and the
            // decimal cast throws.
            double v2Mph = pyTotal / ((double)w2 * Math.Sin(app2Rad));
            // This step needs v2Mph from the line above. For example, w 1000 each, sf 20 at dep 0°
            // and 90°, and app2 90° give v2 20, v1 20 and 29.33 ft/s.
            double v1Mph = (pxTotal - (double)w2 * v2Mph * Math.Cos(app2Rad)) / (double)w1;

            // mph * 22/15 = ft/s
            double v1Fps = v1Mph * 22.0 / 15.0;
            double v2Fps = v2Mph * 22.0 / 15.0;

            return (
                Math.Round((decimal)v1Mph, 2),
                Math.Round((decimal)v2Mph, 2),
                Math.Round((decimal)v1Fps, 2),
                Math.Round((decimal)v2Fps, 2)
            );
        }
    }
}
