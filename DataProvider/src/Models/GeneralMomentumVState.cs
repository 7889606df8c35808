/*
 * Stores Weight, Velocity and Momentum as zero-default decimals, with CalcType initialised to
 * GENERAL_MOMENTUM_V.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class GeneralMomentumVState : ICalcModel
{
    public decimal Weight { get; set; }
    public decimal Velocity { get; set; }
    public decimal Momentum { get; set; }
    public ECalcType CalcType = ECalcType.GENERAL_MOMENTUM_V;
}
