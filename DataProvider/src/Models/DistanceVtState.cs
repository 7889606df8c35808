/*
 * Stores four decimals, each zero until set, and a public CalcType field initialised to
 * DISTANCE_VT.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class DistanceVtState : ICalcModel
{
    public decimal InitialVelocity { get; set; }
    public decimal Time { get; set; }
    public decimal CoF { get; set; }
    public decimal Distance { get; set; }
    public ECalcType CalcType = ECalcType.DISTANCE_VT;
}
