/*
 * Stores two velocities, ADRate and TimeV as zero-default decimals, with CalcType initialised to
 * TIME_V.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TimeVState : ICalcModel
{
    public decimal InitialVelocity { get; set; }
    public decimal FinalVelocity { get; set; }
    public decimal ADRate { get; set; }
    public decimal TimeV { get; set; }
    public ECalcType CalcType = ECalcType.TIME_V;
}
