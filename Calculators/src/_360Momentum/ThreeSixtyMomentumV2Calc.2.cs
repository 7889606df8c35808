/*
 * Solves for v2 from a planar momentum balance: the w1·vf1 and w2·vf2 vectors at dep1 and dep2 are
 * summed into east and north parts, the w1·v1 vector at app1 is subtracted, and the remaining
 * length is divided by w2. Angles arrive in degrees and are converted to radians.
 */
using System;
using Calculators;

namespace Calculators._360Momentum
{
    public class ThreeSixtyMomentumV2Calc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal vf1, decimal dep1Deg,
                                 decimal vf2, decimal dep2Deg, decimal v1, decimal app1Deg)
        {
            double dep1 = (double)dep1Deg * Math.PI / 180.0;
            double dep2 = (double)dep2Deg * Math.PI / 180.0;
            double app1 = (double)app1Deg * Math.PI / 180.0;

            // Sine gives the east part and cosine the north, so 0 degrees points north and 90
            // east.
            double east = (double)w1 * (double)vf1 * Math.Sin(dep1) +
                          (double)w2 * (double)vf2 * Math.Sin(dep2);
            double north = (double)w1 * (double)vf1 * Math.Cos(dep1) +
                           (double)w2 * (double)vf2 * Math.Cos(dep2);

            double subEast = (double)w1 * (double)v1 * Math.Sin(app1);
            double subNorth = (double)w1 * (double)v1 * Math.Cos(app1);

            double deltaE = east - subEast;
            double deltaN = north - subNorth;

            // E.g. deltaE 3000, deltaN 4000 and w2 2500 give 2.0; w2 of zero yields infinity or
            // NaN and the decimal cast throws OverflowException.
            double v2 = Math.Sqrt(deltaE * deltaE + deltaN * deltaN) / (double)w2;

            return Math.Round((decimal)v2, 2);
        }
    }
}
