/*
 * Stores nine zero-default decimals for sides 1 and 2, three of them angles ending in Deg, with a
 * public CalcType field initialised to MOMENTUM_360_S1.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class ThreeSixtyMomentumS1State : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal Sf1 { get; set; }
    public decimal Dep1Deg { get; set; }
    public decimal Sf2 { get; set; }
    public decimal Dep2Deg { get; set; }
    public decimal S2 { get; set; }
    public decimal App2Deg { get; set; }
    public decimal S1 { get; set; }
    public ECalcType CalcType = ECalcType.MOMENTUM_360_S1;
}
