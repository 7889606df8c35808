/*
 * Stores Distance, Drop and Speed as zero-default decimals; CalcType starts as SPEED_AIR_LEVEL.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedAirLevelState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Drop { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_AIR_LEVEL;
}
