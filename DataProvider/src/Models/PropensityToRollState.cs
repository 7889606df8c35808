/*
 * Stores TrackWidth, CgHeight and PropensityToRoll as zero-default decimals, with CalcType
 * initialised to PROPENSITY_TO_ROLL.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class PropensityToRollState : ICalcModel
{
    public decimal TrackWidth { get; set; }
    public decimal CgHeight { get; set; }
    public decimal PropensityToRoll { get; set; }
    public ECalcType CalcType = ECalcType.PROPENSITY_TO_ROLL;
}
