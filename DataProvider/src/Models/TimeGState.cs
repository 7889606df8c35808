/*
 * Stores four decimals, one of which, Gravity, starts at 32.2 rather than zero; CalcType starts as
 * TIME_G.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TimeGState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal CoF { get; set; }
    public decimal TimeG { get; set; }
    public decimal Gravity { get; set; } = 32.2M;
    public ECalcType CalcType = ECalcType.TIME_G;
}
