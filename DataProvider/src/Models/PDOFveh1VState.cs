namespace DataProvider.Models;

using DataProvider.Contracts;

/// <summary>
/// Holds CyneNia1 and PDOFDeg inputs with Result for vehicle one, velocity-based.
/// </summary>
public class PDOFveh1VState : ICalcModel
{
    public decimal CyneNia1 { get; set; }
    public decimal PDOFDeg { get; set; }
    public decimal Result { get; set; }
    public ECalcType CalcType = ECalcType.PDOF_VEH_1V;
}
