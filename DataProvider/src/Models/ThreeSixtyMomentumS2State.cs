/*
 * Stores nine zero-default decimals for sides 1 and 2, with App1Deg, Dep1Deg and Dep2Deg as
 * angles, and a public CalcType field initialised to MOMENTUM_360.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class ThreeSixtyMomentumS2State : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal Sf1 { get; set; }
    public decimal Dep1Deg { get; set; }
    public decimal Sf2 { get; set; }
    public decimal Dep2Deg { get; set; }
    public decimal S1 { get; set; }
    public decimal App1Deg { get; set; }
    public decimal S2 { get; set; }
    public ECalcType CalcType = ECalcType.MOMENTUM_360;
}
