/*
 * Stores Radius, CoF, Superelevation and Speed as zero-default decimals, with CalcType initialised
 * to SPEED_SE.
 */
namespace DataProvider.Models;
using DataProvider.Contracts;
public class SpeedSeState : ICalcModel
{
    public decimal Radius { get; set; }
    public decimal CoF { get; set; }
    public decimal Superelevation { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_SE;
}
