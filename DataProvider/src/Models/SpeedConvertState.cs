/*
 * Stores Velocity and Speed as zero-default decimals, tagged SPEED_CONVERT.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedConvertState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_CONVERT;
}
