/*
 * Stores Px, Py and Magnitude as zero-default decimals, with CalcType initialised to
 * TOTAL_MOMENTUM_MAGNITUDE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TotalMomentumMagnitudeState : ICalcModel
{
    public decimal Px { get; set; }
    public decimal Py { get; set; }
    public decimal Magnitude { get; set; }
    public ECalcType CalcType = ECalcType.TOTAL_MOMENTUM_MAGNITUDE;
}
