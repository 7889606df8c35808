/*
 * Stores seven zero-default decimals, three for each numbered side plus Magnitude, two of them
 * angles ending in Deg, with CalcType initialised to TOTAL_MOMENTUM_MAGNITUDE_V_2S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TotalMomentumMagnitudeV2SState : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal Sf1 { get; set; }
    public decimal Dep1Deg { get; set; }
    public decimal W2 { get; set; }
    public decimal Sf2 { get; set; }
    public decimal Dep2Deg { get; set; }
    public decimal Magnitude { get; set; }
    public ECalcType CalcType = ECalcType.TOTAL_MOMENTUM_MAGNITUDE_V_2S;
}
