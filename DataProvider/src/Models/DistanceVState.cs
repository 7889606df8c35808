/*
 * Stores three zero-default decimals, and its public CalcType field is initialised to DISTANCE_V.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class DistanceVState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal CoF { get; set; }
    public decimal Distance { get; set; }
    public ECalcType CalcType = ECalcType.DISTANCE_V;
}
