/*
 * Solves for s2 from the same planar momentum balance: the w1·sf1 and w2·sf2 vectors at dep1 and
 * dep2 are summed into east and north parts, the w1·s1 vector at app1 is subtracted, and the
 * remaining length is divided by w2. Angles arrive in degrees and are converted to radians.
 */
using System;
using Calculators;

namespace Calculators._360Momentum
{
    public class ThreeSixtyMomentumS2Calc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal sf1, decimal dep1Deg,
                                 decimal sf2, decimal dep2Deg, decimal s1, decimal app1Deg)
        {
            double dep1 = (double)dep1Deg * Math.PI / 180.0;
            double dep2 = (double)dep2Deg * Math.PI / 180.0;
            double app1 = (double)app1Deg * Math.PI / 180.0;

            // Sine gives the east part and cosine the north, so 0 degrees points north and 90
            // east.
            double east = (double)w1 * (double)sf1 * Math.Sin(dep1) +
                          (double)w2 * (double)sf2 * Math.Sin(dep2);
            double north = (double)w1 * (double)sf1 * Math.Cos(dep1) +
                           (double)w2 * (double)sf2 * Math.Cos(dep2);

            double subEast = (double)w1 * (double)s1 * Math.Sin(app1);
            double subNorth = (double)w1 * (double)s1 * Math.Cos(app1);

            double deltaE = east - subEast;
            double deltaN = north - subNorth;

            // E.g. deltaE 3000, deltaN 4000 and w2 2500 give 2.0; w2 of zero yields infinity or
            // NaN and the decimal cast throws OverflowException.
            double s2 = Math.Sqrt(deltaE * deltaE + deltaN * deltaN) / (double)w2;

            return Math.Round((decimal)s2, 2);
        }
    }
}
