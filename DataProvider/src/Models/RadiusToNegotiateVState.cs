/*
 * Stores Velocity, CoF and Radius as zero-default decimals, with CalcType initialised to
 * RADIUS_TO_NEGOTIATE_V.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class RadiusToNegotiateVState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal CoF { get; set; }
    public decimal Radius { get; set; }
    public ECalcType CalcType = ECalcType.RADIUS_TO_NEGOTIATE_V;
}
