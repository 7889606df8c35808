/*
 * Stores W1, Speed, an AngleDeg angle and P1x as zero-default decimals, with CalcType initialised
 * to VEH_1X_MOMENTUM.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class Veh1XMomentumState : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal Speed { get; set; }
    public decimal AngleDeg { get; set; }
    public decimal P1x { get; set; }
    public ECalcType CalcType = ECalcType.VEH_1X_MOMENTUM;
}
