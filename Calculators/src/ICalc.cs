/*
 * Declares a parameterless contract whose Calculate returns one decimal.
 */
namespace Calculators;

public interface ICalc
{
    decimal Calculate();
}
