/*
 * Stores Velocity, ADRate and TimeA as zero-default decimals, tagged TIME_A.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TimeAState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal ADRate { get; set; }
    public decimal TimeA { get; set; }
    public ECalcType CalcType = ECalcType.TIME_A;
}
