/*
 * Stores Radius, CoF and Speed as zero-default decimals; CalcType starts as SPEED_CS.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedCsState : ICalcModel
{
    public decimal Radius { get; set; }
    public decimal CoF { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_CS;
}
