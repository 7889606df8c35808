/*
 * Provides truncation to two or four decimals and a square root that throws
 * NegativeRadicandException for negative radicands.
 */
namespace Calculators;

public class NegativeRadicandException : Exception
{
    public NegativeRadicandException()
        : base("Cannot take the square root of a negative number.") { }
}

public static class MathUtil
{
    // Truncation to 2 decimal places
    public static decimal Truncate2(decimal value)
        => Math.Truncate(value * 100) / 100;

    /// <summary>
    /// Drops digits beyond four places toward zero, e.g. -1.23456 becomes -1.2345.
    /// </summary>
    public static decimal Truncate4(decimal value)
        => Math.Truncate(value * 10000) / 10000;

    public static double Sqrt(double radicand)
    {
        if (radicand < 0)
            throw new NegativeRadicandException();
        return Math.Sqrt(radicand);
    }
}
