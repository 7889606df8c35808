/*
 * Stores Distance, CoF and Speed as zero-default decimals; CalcType starts as SPEED_SLIDING_STOP.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedSlidingStopState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal CoF { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_SLIDING_STOP; 
}
