/*
 * Converts degrees to radians and returns 4.01 times d over cos θ times the square root of h plus
 * d tan θ, rounded to two decimals; only the constant differs from SpeedFallCalc.
 */
using System;
using Calculators;

namespace Calculators.Airborne
{
    public class VelocityFallCalc
    {
        public decimal Calculate(decimal distance, decimal drop, decimal angleDegrees)
        {
            double d = (double)distance;
            double h = (double)drop;
            double theta = (double)angleDegrees * Math.PI / 180.0;
            // At 0 degrees this reduces to the zero-grade formula, so d 20 and h 4 give 40.1.
            double v = 4.01 * d / (Math.Cos(theta) * Math.Sqrt(h + d * Math.Tan(theta)));
            return Math.Round((decimal)v, 2);
        }
    }
}
