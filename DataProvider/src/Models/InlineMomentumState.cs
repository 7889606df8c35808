/*
 * Stores six decimals and one bool, all zero or false by default, with CalcType initialised to
 * INLINE_MOMENTUM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class InlineMomentumState : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal V2 { get; set; }
    public decimal V3 { get; set; }
    public decimal V4 { get; set; }
    /// <summary>
    /// V1 is declared after V4, so any member-order processing puts it last.
    /// </summary>
    public decimal V1 { get; set; }
    public bool IsHeadOn { get; set; }
    public ECalcType CalcType = ECalcType.INLINE_MOMENTUM;
}
