/*
 * Stores Rise, Run and Superelevation as zero-default decimals; CalcType starts as SUPERELEVATION.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SuperelevationState : ICalcModel
{
    public decimal Rise { get; set; }
    public decimal Run { get; set; }
    public decimal Superelevation { get; set; }
    public ECalcType CalcType = ECalcType.SUPERELEVATION;
}
