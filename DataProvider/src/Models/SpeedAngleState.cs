/*
 * Stores Distance, Friction, AngleDegrees and Speed as zero-default decimals, with CalcType
 * initialised to SPEED_ANGLE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedAngleState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Friction { get; set; }
    public decimal AngleDegrees { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_ANGLE;
}
