/*
 * Stores P1y, P2y and Py as zero-default decimals; CalcType starts as MOMENTUM_RESULTANT_Y.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class MomentumResultantYState : ICalcModel
{
    public decimal P1y { get; set; }
    public decimal P2y { get; set; }
    public decimal Py { get; set; }
    public ECalcType CalcType = ECalcType.MOMENTUM_RESULTANT_Y;
}
