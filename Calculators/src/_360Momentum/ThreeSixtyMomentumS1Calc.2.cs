/*
 * Solves for s1 from a momentum balance in the plane: the w1·sf1 and w2·sf2 vectors at dep1 and
 * dep2 are summed into east and north parts, the w2·s2 vector at app2 is subtracted, and the
 * remaining vector's length is divided by w1. All angles come in degrees and are converted to
 * radians first.
 */
using System;
using Calculators;

namespace Calculators._360Momentum
{
    public class ThreeSixtyMomentumS1Calc
    {
        public decimal Calculate(decimal w1, decimal w2, decimal sf1, decimal dep1Deg,
                                 decimal sf2, decimal dep2Deg, decimal s2, decimal app2Deg)
        {
            double dep1 = (double)dep1Deg * Math.PI / 180.0;
            double dep2 = (double)dep2Deg * Math.PI / 180.0;
            double app2 = (double)app2Deg * Math.PI / 180.0;

            // Sine yields the east part and cosine the north, so 0 degrees points north and 90
            // points east.
            double east = (double)w1 * (double)sf1 * Math.Sin(dep1) +
                          (double)w2 * (double)sf2 * Math.Sin(dep2);
            double north = (double)w1 * (double)sf1 * Math.Cos(dep1) +
                           (double)w2 * (double)sf2 * Math.Cos(dep2);

            double subEast = (double)w2 * (double)s2 * Math.Sin(app2);
            double subNorth = (double)w2 * (double)s2 * Math.Cos(app2);

            double deltaE = east - subEast;
            double deltaN = north - subNorth;

            // E.g. deltaE 3000, deltaN 4000 and w1 2500 give 5000 / 2500 = 2.0; w1 of zero yields
            // infinity or NaN and the decimal cast throws OverflowException.
            double s1 = Math.Sqrt(deltaE * deltaE + deltaN * deltaN) / (double)w1;

            return Math.Round((decimal)s1, 2);
        }
    }
}
