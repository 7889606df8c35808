namespace DataProvider.Contracts;

/// <summary>
/// Marks the state class of a calculator.
/// </summary>
public interface ICalcModel
{
}
