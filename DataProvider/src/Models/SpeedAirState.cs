/*
 * Stores five decimals and three bool switches, with CalcType initialised to SPEED_AIR.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedAirState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Drop { get; set; }
    public decimal GradeRatio { get; set; }
    /// <summary>
    /// LandsLower and TakeoffUphill default to true, while UseGradeInput defaults to false, so
    /// GradeRatio is off until enabled.
    /// </summary>
    public bool LandsLower { get; set; } = true;
    public bool TakeoffUphill { get; set; } = true;
    public bool UseGradeInput { get; set; }
    public decimal ThetaDegrees { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_AIR;
}
