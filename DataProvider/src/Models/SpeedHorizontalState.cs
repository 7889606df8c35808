/*
 * Stores AngleDegrees, SpeedHyp and SpeedHorizontal as zero-default decimals; CalcType starts as
 * SPEED_HORIZONTAL.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedHorizontalState : ICalcModel
{
    public decimal AngleDegrees { get; set; }
    public decimal SpeedHyp { get; set; }
    public decimal SpeedHorizontal { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_HORIZONTAL;
}
