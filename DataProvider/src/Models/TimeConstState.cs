/*
 * Stores Distance, Velocity and TimeConst as zero-default decimals; CalcType starts as
 * TIME_CONSTANT.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TimeConstState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Velocity { get; set; }
    public decimal TimeConst { get; set; }
    public ECalcType CalcType = ECalcType.TIME_CONSTANT;
}
