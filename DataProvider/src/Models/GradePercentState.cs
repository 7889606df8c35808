/*
 * Stores two decimals, both zero until set, with CalcType initialised to GRADE_PERCENT.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class GradePercentState : ICalcModel
{
    public decimal AngleDegrees { get; set; }
    public decimal GradePercent { get; set; }
    public ECalcType CalcType = ECalcType.GRADE_PERCENT;
}
