/*
 * Stores Velocity, Radius and LeanAngle as zero-default decimals; CalcType starts as LEAN_ANGLE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class LeanAngleState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal Radius { get; set; }
    public decimal LeanAngle { get; set; }
    public ECalcType CalcType = ECalcType.LEAN_ANGLE;
}
