/*
 * Stores Radius, AngleDegrees and Velocity as zero-default decimals; CalcType starts as
 * VELOCITY_ANGLE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class VelocityAngleState : ICalcModel
{
    public decimal Radius { get; set; }
    public decimal AngleDegrees { get; set; }
    public decimal Velocity { get; set; }
    public ECalcType CalcType = ECalcType.VELOCITY_ANGLE;
}
