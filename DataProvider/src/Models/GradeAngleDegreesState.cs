/*
 * Stores two decimals, both zero until set, with CalcType initialised to GRADE_ANGLE_DEGREES.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class GradeAngleDegreesState : ICalcModel
{
    public decimal GradeRatio { get; set; }
    public decimal AngleDegrees { get; set; }
    public ECalcType CalcType = ECalcType.GRADE_ANGLE_DEGREES;
}
