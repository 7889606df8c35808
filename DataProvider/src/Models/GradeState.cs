/*
 * Stores Rise, Run and Grade as zero-default decimals; CalcType starts as GRADE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;
public class GradeState : ICalcModel
{
    public decimal Rise { get; set; }
    public decimal Run { get; set; }
    public decimal Grade { get; set; }
    public ECalcType CalcType = ECalcType.GRADE;
}
