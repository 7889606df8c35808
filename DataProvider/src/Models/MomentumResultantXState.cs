/*
 * Stores P1x, P2x and Px as zero-default decimals; CalcType starts as MOMENTUM_RESULTANT_X.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class MomentumResultantXState : ICalcModel
{
    public decimal P1x { get; set; }
    public decimal P2x { get; set; }
    public decimal Px { get; set; }
    public ECalcType CalcType = ECalcType.MOMENTUM_RESULTANT_X;
}
