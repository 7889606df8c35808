/*
 * Stores Speed1, Speed2, CoF and TimeS as zero-default decimals, with CalcType initialised to
 * TIME_S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TimeSState : ICalcModel
{
    public decimal Speed1 { get; set; }
    public decimal Speed2 { get; set; }
    public decimal CoF { get; set; }
    public decimal TimeS { get; set; }
    public ECalcType CalcType = ECalcType.TIME_S;
}
