namespace DataProvider.Models;

using DataProvider.Contracts;
using DataProvider.Common;

/// <summary>
/// Holds SpeedOriginal, Distance and CoF inputs; SpeedCombined holds the combined speed result.
/// </summary>
public class SpeedCombinedState : ICalcModel
{
    public decimal SpeedOriginal { get; set; }
    public decimal Distance { get; set; }
    public decimal CoF { get; set; }
    public decimal SpeedCombined { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_COMBINED;
}
