/*
 * Divides the difference v1 minus v2 by g times t and rounds to two decimals; e.g. 50, 20, 32.2
 * and 1 give 0.93.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationFactors
{
    public class CoFHiLoCalc
    {
        public decimal Calculate(decimal v1, decimal v2, decimal g, decimal t)
        {
            return Math.Round((v1 - v2) / (g * t), 2);
        }
    }
}
