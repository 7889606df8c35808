/*
 * Stores Distance, Drop and Velocity as zero-default decimals, with CalcType initialised to
 * VELOCITY_AIR_LEVEL.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class VelocityAirLevelState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Drop { get; set; }
    public decimal Velocity { get; set; }
    public ECalcType CalcType = ECalcType.VELOCITY_AIR_LEVEL;
}
