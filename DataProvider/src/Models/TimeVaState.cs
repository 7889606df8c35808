namespace DataProvider.Models;

using DataProvider.Contracts;

/// <summary>
/// Holds CyneNia and ADRate inputs; TimeVa holds the time result for TIME_VA.
/// </summary>
public class TimeVaState : ICalcModel
{
    public decimal CyneNia { get; set; }
    public decimal ADRate { get; set; }
    public decimal TimeVa { get; set; }
    public ECalcType CalcType = ECalcType.TIME_VA;
}
