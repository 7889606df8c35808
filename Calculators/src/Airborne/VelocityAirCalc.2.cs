/*
 * Takes the grade as a rise-over-run ratio rather than an angle, so the square root of 1 plus g
 * squared stands in for 1 over cos θ and d times g for d tan θ.
 */
using System;
using Calculators;

namespace Calculators.Airborne
{
    public class VelocityAirCalc
    {
        public decimal Calculate(decimal distance, decimal drop, decimal gradeRatio)
        {
            double d = (double)distance;
            double h = (double)drop;
            double g = (double)gradeRatio;
            // With grade 0, distance 10 and drop 1 this gives 4.01 × 10 / 1 = 40.1.
            double v = 4.01 * d * Math.Sqrt(1.0 + g * g) / Math.Sqrt(h + d * g);
            return Math.Round((decimal)v, 2);
        }
    }
}
