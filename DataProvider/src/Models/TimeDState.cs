/*
 * Stores Distance, CoF and TimeD as zero-default decimals, tagged TIME_D.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class TimeDState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal CoF { get; set; }
    public decimal TimeD { get; set; }
    public ECalcType CalcType = ECalcType.TIME_D;
}
