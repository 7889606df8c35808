/*
 * Stores Velocity, Distance and Efficiency as zero-default decimals, with CalcType initialised to
 * PROJECTION_EFFICIENCY.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class ProjectionEfficiencyState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal Distance { get; set; }
    public decimal Efficiency { get; set; }
    public ECalcType CalcType = ECalcType.PROJECTION_EFFICIENCY;
}
