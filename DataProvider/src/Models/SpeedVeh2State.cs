/*
 * Stores six zero-default decimals, among them two totals, two P1 parts and W2, with CalcType
 * initialised to SPEED_VEH_2.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedVeh2State : ICalcModel 
{
    public decimal PxTotal { get; set; }
    public decimal PyTotal { get; set; }
    public decimal P1x { get; set; }
    public decimal P1y { get; set; }
    public decimal W2 { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_VEH_2;
}
