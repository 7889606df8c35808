namespace DataProvider.Models;

using DataProvider.Contracts;

/// <summary>
/// Holds CyneNia2 and PDOFDeg inputs with Result for vehicle two, velocity-based.
/// </summary>
public class PDOFveh2VState : ICalcModel
{
    public decimal CyneNia2 { get; set; }
    public decimal PDOFDeg { get; set; }
    public decimal Result { get; set; }
    public ECalcType CalcType = ECalcType.PDOF_VEH_2V;
}
