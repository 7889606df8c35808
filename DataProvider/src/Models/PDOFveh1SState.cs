/*
 * Stores DeltaS1, PDOFDeg and Result as zero-default decimals, tagged PDOF_VEH_1S.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class PDOFveh1SState : ICalcModel
{
    public decimal DeltaS1 { get; set; }
    public decimal PDOFDeg { get; set; }
    public decimal Result { get; set; }
    public ECalcType CalcType = ECalcType.PDOF_VEH_1S;
}
