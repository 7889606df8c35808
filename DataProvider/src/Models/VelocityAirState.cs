/*
 * Stores four zero-default decimals and two bools, with a public CalcType field initialised to
 * VELOCITY_AIR.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class VelocityAirState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Drop { get; set; }
    public decimal GradeRatio { get; set; }
    /// <summary>
    /// Both bools start true, so a new instance has LandsLower and TakeoffUphill set until cleared.
    /// </summary>
    public bool LandsLower { get; set; } = true;
    public bool TakeoffUphill { get; set; } = true;
    public decimal Velocity { get; set; }
    public ECalcType CalcType = ECalcType.VELOCITY_AIR;
}
