/*
 * Squares speed and divides by 30 times distance in double, rounding to two decimals; e.g. 30 and
 * 40 give 0.75.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationFactors
{
    public class CoFSkidCalc
    {
        public decimal Calculate(decimal speed, decimal distance)
        {
            return Math.Round((decimal)(Math.Pow((double)speed, 2) / (30 * (double)distance)), 2);
        }
    }
}
