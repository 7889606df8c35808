/*
 * Stores Speed, CoF and Radius as zero-default decimals; CalcType starts as RADIUS_TO_NEGOTIATE_S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class RadiusToNegotiateSState : ICalcModel
{
    public decimal Speed { get; set; }
    public decimal CoF { get; set; }
    public decimal Radius { get; set; }
    public ECalcType CalcType = ECalcType.RADIUS_TO_NEGOTIATE_S;
}
