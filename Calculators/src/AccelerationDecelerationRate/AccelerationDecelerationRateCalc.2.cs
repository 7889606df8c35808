/*
 * Multiplies f by g and rounds the product to two decimals; e.g. 0.7 and 32.2 give 22.54.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationRate
{
    public class AccelerationDecelerationRateCalc
    {
        public decimal Calculate(decimal f, decimal g)
        {
            decimal a = f * g;
            return Math.Round(a, 2);
        }
    }
}
