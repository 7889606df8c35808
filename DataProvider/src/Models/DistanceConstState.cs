/*
 * Stores three settable decimals, each zero until assigned, and tags itself DISTANCE_CONSTANT
 * through its CalcType field.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class DistanceConstState : ICalcModel
{
    public decimal Velocity { get; set; }
    public decimal Time { get; set; }
    public decimal Distance { get; set; }
    public ECalcType CalcType = ECalcType.DISTANCE_CONSTANT;
}
