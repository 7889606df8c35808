/*
 * Stores VelocityOriginal, Distance, CoF and VelocityCombined as single zero-default decimals,
 * with no per-entry lists, and tags itself VELOCITY_COMBINED.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class VelocityCombinedState : ICalcModel
{
    public decimal VelocityOriginal { get; set; }
    public decimal Distance { get; set; }
    public decimal CoF { get; set; }
    public decimal VelocityCombined { get; set; }
    public ECalcType CalcType = ECalcType.VELOCITY_COMBINED;
}
