/*
 * Stores ADRate, Time and Distance as zero-default decimals; CalcType is initialised to
 * DISTANCE_T.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class DistanceTState : ICalcModel
{
    public decimal ADRate { get; set; }
    public decimal Time { get; set; }
    public decimal Distance { get; set; }
    public ECalcType CalcType = ECalcType.DISTANCE_T;
}
