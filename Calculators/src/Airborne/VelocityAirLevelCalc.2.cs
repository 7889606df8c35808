/*
 * Grade formula with the grade fixed at zero: 4.01 times distance over the square root of drop.
 */
using System;
using Calculators;

namespace Calculators.Airborne
{
    public class VelocityAirLevelCalc
    {
        public decimal Calculate(decimal distance, decimal drop)
        {
            double d = (double)distance;
            double h = (double)drop;
            // E.g. 20 and 4 give 40.1; a drop of zero gives infinity and the decimal cast throws
            // OverflowException.
            double v = 4.01 * d / Math.Sqrt(h);
            return Math.Round((decimal)v, 2);
        }
    }
}
