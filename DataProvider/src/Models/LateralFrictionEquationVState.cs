/*
 * Stores Velocity, Radius and LateralFriction as zero-default decimals, with CalcType initialised
 * to LATERAL_FRICTION_V.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class LateralFrictionEquationVState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal Radius { get; set; }
    public decimal LateralFriction { get; set; }
    public ECalcType CalcType = ECalcType.LATERAL_FRICTION_V;
}
