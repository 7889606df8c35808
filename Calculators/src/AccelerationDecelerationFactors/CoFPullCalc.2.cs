/*
 * Returns force over weight rounded to two decimals; e.g. 60 and 200 give 0.3.
 */
using System;
using Calculators;

namespace Calculators.AccelerationDecelerationFactors
{
    public class CoFPullCalc
    {
        public decimal Calculate(decimal force, decimal weight)
        {
            return Math.Round(force / weight, 2);
        }
    }
}
