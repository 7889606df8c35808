/*
 * Stores six zero-default decimals, among them two totals, two P2 parts and W1, with CalcType
 * initialised to SPEED_VEH_1.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class SpeedVeh1State : ICalcModel
{
    public decimal PxTotal { get; set; }
    public decimal PyTotal { get; set; }
    public decimal P2x { get; set; }
    public decimal P2y { get; set; }
    public decimal W1 { get; set; }
    public decimal Speed { get; set; }
    public ECalcType CalcType = ECalcType.SPEED_VEH_1;
}
