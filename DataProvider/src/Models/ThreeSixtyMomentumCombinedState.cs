/*
 * Stores eleven zero-default decimals for two numbered sides, three of them angles ending in Deg,
 * and has a public CalcType field initialised to MOMENTUM_360_COMBINED.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class ThreeSixtyMomentumCombinedState : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal Sf1 { get; set; }
    public decimal Dep1Deg { get; set; }
    public decimal W2 { get; set; }
    public decimal Sf2 { get; set; }
    public decimal Dep2Deg { get; set; }
    public decimal App2Deg { get; set; }
    /// <summary>
    /// S1, S2, V1 and V2 follow the seven per-side inputs and sit in one class, so a single
    /// instance carries both speed and velocity pairs.
    /// </summary>
    public decimal S1 { get; set; }
    public decimal S2 { get; set; }
    public decimal V1 { get; set; }
    public decimal V2 { get; set; }
    public ECalcType CalcType = ECalcType.MOMENTUM_360_COMBINED;
}
