/*
 * Converts the angle from degrees to radians, evaluates 2.73 times d over cos θ times the square
 * root of h plus d tan θ in double, and rounds to two decimals.
 */
using System;
using Calculators;

namespace Calculators.Airborne
{
    public class SpeedFallCalc
    {
        public decimal Calculate(decimal distance, decimal drop, decimal angleDegrees)
        {
            double d = (double)distance;
            double h = (double)drop;
            double theta = (double)angleDegrees * Math.PI / 180.0;
            // If h plus d tan θ is negative the root is NaN, and the decimal cast throws
            // OverflowException.
            double s = 2.73 * d / (Math.Cos(theta) * Math.Sqrt(h + d * Math.Tan(theta)));
            return Math.Round((decimal)s, 2);
        }
    }
}
