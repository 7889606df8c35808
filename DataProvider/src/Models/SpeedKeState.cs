/*
 * Stores KineticEnergy, Weight and SpeedKe as zero-default decimals; CalcType starts as SPEED_KE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedKeState : ICalcModel
{
    public decimal KineticEnergy { get; set; }
    public decimal Weight { get; set; }
    public decimal SpeedKe { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_KE;
}
