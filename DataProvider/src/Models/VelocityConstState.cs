/*
 * Stores Distance, Time and VelocityConst as zero-default decimals, with CalcType initialised to
 * VELOCITY_CONSTANT.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class VelocityConstState : ICalcModel
{
    public decimal Distance { get; set; }
    public decimal Time { get; set; }
    public decimal VelocityConst { get; set; }
    public ECalcType CalcType = ECalcType.VELOCITY_CONSTANT;
}
