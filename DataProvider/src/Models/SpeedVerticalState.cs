/*
 * Stores AngleDegrees, SpeedHyp and SpeedVertical as zero-default decimals; CalcType starts as
 * SPEED_VERTICAL.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedVerticalState : ICalcModel
{
    public decimal AngleDegrees { get; set; }
    public decimal SpeedHyp { get; set; }
    public decimal SpeedVertical { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_VERTICAL;
}
