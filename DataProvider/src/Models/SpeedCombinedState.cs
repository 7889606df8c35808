/*
 * Stores three scalar decimals, three per-entry lists and a SpeedCombined decimal, with CalcType
 * initialised to SPEED_COMBINED.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedCombinedState : ICalcModel
{
    public decimal SpeedOriginal { get; set; }
    public decimal Distance { get; set; }
    public decimal CoF { get; set; }
    // One entry per surface; the page starts with one surface.
    public List<decimal> Distances { get; set; } = new() { 0m };
    public List<decimal> CoFs { get; set; } = new() { 0m };
    /// <summary>
    /// The three lists each start with one element at index 0, but they are separate objects, so
    /// nothing here keeps their lengths equal afterwards.
    /// </summary>
    public List<bool> IsAdd { get; set; } = new() { true };
    public decimal SpeedCombined { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_COMBINED;
}
