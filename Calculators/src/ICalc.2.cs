/*
 * Declares a Calculate contract that takes no arguments and returns a decimal.
 */
namespace Calculators
{
    public interface ICalc
    {
        decimal Calculate();
    }
}
