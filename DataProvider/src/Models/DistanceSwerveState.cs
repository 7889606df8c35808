/*
 * Stores three decimals that start at zero, with a CalcType field initialised to DISTANCE_SWERVE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class DistanceSwerveState : ICalcModel
{
    public decimal Speed { get; set; }
    public decimal CoF { get; set; }
    public decimal Distance { get; set; }
    public ECalcType CalcType = ECalcType.DISTANCE_SWERVE;
}
