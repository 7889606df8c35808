namespace DataProvider.Models;

using DataProvider.Contracts;
using DataProvider.Common;

/// <summary>
/// Holds Chord and MiddleOrdinate inputs; Radius holds the circle radius result.
/// </summary>
public class RadiusOfCircleState : ICalcModel
{
    public decimal Chord { get; set; }
    public decimal MiddleOrdinate { get; set; }
    public decimal Radius { get; set; }
    public ECalcType CalcType = ECalcType.RADIUS_OF_CIRCLE;
}
