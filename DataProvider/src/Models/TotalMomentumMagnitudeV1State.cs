/*
 * Stores W1, Speed and Magnitude as zero-default decimals, with CalcType initialised to
 * TOTAL_MOMENTUM_MAGNITUDE_V1.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TotalMomentumMagnitudeV1State : ICalcModel
{
    public decimal W1 { get; set; }
    public decimal Speed { get; set; }
    public decimal Magnitude { get; set; }
    public ECalcType CalcType = ECalcType.TOTAL_MOMENTUM_MAGNITUDE_V1;
}
