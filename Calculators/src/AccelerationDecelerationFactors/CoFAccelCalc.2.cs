/*
 * Divides velocity by g times t and rounds to two decimals; g or t of zero throws
 * DivideByZeroException.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationFactors
{
    public class CoFAccelCalc
    {
        public decimal Calculate(decimal velocity, decimal g, decimal t)
        {
            return Math.Round(velocity / (g * t), 2);
        }
    }
}
