/*
 * Stores W2, Speed, an AngleDeg angle and P2y as zero-default decimals, with CalcType initialised
 * to VEH_2Y_MOMENTUM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class Veh2YMomentumState : ICalcModel
{
    public decimal W2 { get; set; }
    public decimal Speed { get; set; }
    public decimal AngleDeg { get; set; }
    public decimal P2y { get; set; }
    public ECalcType CalcType = ECalcType.VEH_2Y_MOMENTUM;
}
