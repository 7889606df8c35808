/*
 * Divides distance by 16.1 times t squared in double, then rounds to two decimals; e.g. 161 and 2
 * give 2.5.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationFactors
{
    public class CoFDistCalc
    {
        public decimal Calculate(decimal distance, decimal t)
        {
            // A t of zero gives infinity, and the decimal cast then throws OverflowException.
            return Math.Round((decimal)((double)distance / (16.1 * Math.Pow((double)t, 2))), 2);
        }
    }
}
