/*
 * Stores four decimals, among them an angle in AngleDeg, all zero until set; CalcType starts as
 * IMPACT_MOMENTUM_V_2XS.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class ImpactMomentumV2XSState : ICalcModel
{
    public decimal W2 { get; set; }
    public decimal Speed { get; set; }
    public decimal AngleDeg { get; set;}
    public decimal Momentum { get; set; }
    public ECalcType CalcType = ECalcType.IMPACT_MOMENTUM_V_2XS;
}
