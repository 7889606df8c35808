/*
 * Stores nine zero-default decimals for sides 1 and 2, three of them angles ending in Deg, with a
 * public CalcType field initialised to MOMENTUM_360_V2.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class ThreeSixtyMomentumV2State : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal Vf1 { get; set; }
    public decimal Dep1Deg { get; set; }
    public decimal Vf2 { get; set; }
    public decimal Dep2Deg { get; set; }
    public decimal V1 { get; set; }
    public decimal App1Deg { get; set; }
    public decimal V2 { get; set; }
    public ECalcType CalcType = ECalcType.MOMENTUM_360_V2;
}
