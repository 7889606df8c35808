/*
 * Stores Speed, Radius and LateralFriction as zero-default decimals, with CalcType initialised to
 * LATERAL_FRICTION_S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class LateralFrictionEquationSState : ICalcModel
{
    public decimal Speed { get; set; }
    public decimal Radius { get; set; }
    public decimal LateralFriction { get; set; }
    public ECalcType CalcType = ECalcType.LATERAL_FRICTION_S;
}
