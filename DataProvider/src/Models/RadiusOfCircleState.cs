/*
 * Stores six decimals, a formula selector and two sign flags, with CalcType initialised to
 * RADIUS_OF_CIRCLE.
 */
namespace DataProvider.Models;

using DataProvider.Contracts;

public class RadiusOfCircleState : ICalcModel
{
    public decimal Chord { get; set; }
    public decimal MiddleOrdinate { get; set; }
    public decimal Radius { get; set; }
    /// <summary>
    /// SelectedFormula is a string, not a number, and starts as "1"; comparisons must use that text
    /// form.
    /// </summary>
    public string SelectedFormula { get; set; } = "1";
    public decimal TrackWidth { get; set; }
    public decimal LaneWidth { get; set; }
    public decimal RadiusAdjusted { get; set; }
    /// <summary>
    /// Both sign flags start true rather than false, so a new instance treats each width as
    /// positive.
    /// </summary>
    public bool TrackWidthIsPositive { get; set; } = true;
    public bool LaneWidthIsPositive { get; set; } = true;
    public ECalcType CalcType = ECalcType.RADIUS_OF_CIRCLE;
}
