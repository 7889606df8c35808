/*
 * Stores W2, Speed, an AngleDeg angle and P2x as zero-default decimals, with CalcType initialised
 * to VEH_2X_MOMENTUM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class Veh2XMomentumState : ICalcModel
{
    public decimal W2 { get; set; }
    public decimal Speed { get; set; }
    public decimal AngleDeg { get; set; }
    public decimal P2x { get; set; }
    public ECalcType CalcType = ECalcType.VEH_2X_MOMENTUM;
}
