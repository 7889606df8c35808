/*
 * Stores Weight, Speed and Momentum as zero-default decimals, with CalcType initialised to
 * GENERAL_MOMENTUM_S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class GeneralMomentumSState : ICalcModel
{
    public decimal Weight { get; set; }
    public decimal Speed { get; set; }
    public decimal Momentum { get; set; }
    public ECalcType CalcType = ECalcType.GENERAL_MOMENTUM_S;
}
