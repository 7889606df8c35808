/*
 * Stores W1, Speed, an AngleDeg angle and P1y as zero-default decimals, with CalcType initialised
 * to VEH_1Y_MOMENTUM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class Veh1YMomentumState : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal Speed { get; set; }
    public decimal AngleDeg { get; set; }
    public decimal P1y { get; set; }
    public ECalcType CalcType = ECalcType.VEH_1Y_MOMENTUM;
}
