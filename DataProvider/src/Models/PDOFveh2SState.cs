/*
 * Stores DeltaS2, PDOFDeg and Result as zero-default decimals, tagged PDOF_VEH_2S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class PDOFveh2SState : ICalcModel
{
    public decimal DeltaS2 { get; set; }
    public decimal PDOFDeg { get; set; }
    public decimal Result { get; set; }
    public ECalcType CalcType = ECalcType.PDOF_VEH_2S;
}
