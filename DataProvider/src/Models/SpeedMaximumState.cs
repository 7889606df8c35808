/*
 * Stores Radius, CoF, AngleDegrees and Speed as zero-default decimals, with CalcType initialised
 * to SPEED_MAXIMUM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedMaximumState : ICalcModel
{
    public decimal Radius { get; set; }
    public decimal CoF { get; set; }
    public decimal AngleDegrees { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_MAXIMUM;
}
