/*
 * Returns a divided by g, rounded to two decimals; g of zero throws DivideByZeroException.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationFactors
{
    public class CoFRateCalc
    {
        public decimal Calculate(decimal a, decimal g)
        {
            return Math.Round(a / g, 2);
        }
    }
}
