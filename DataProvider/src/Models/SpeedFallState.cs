/*
 * Stores four decimals and two bools, with CalcType initialised to SPEED_FALL.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedFallState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Drop { get; set; }
    public decimal AngleDegrees { get; set; }
    /// <summary>
    /// Both bools start true, so a new instance has LandsLower and TakeoffUphill set until changed.
    /// </summary>
    public bool LandsLower { get; set; } = true;
    public bool TakeoffUphill { get; set; } = true;
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_FALL;
}
