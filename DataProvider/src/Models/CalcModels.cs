/*
 * Defines plain state holders, one per kind of calculation, each implementing ICalcModel and
 * carrying a CalcType field preset to its own ECalcType value. Their inputs and outputs are public
 * decimal properties that start at zero. No class here computes anything, so whatever uses them
 * must fill in every value itself. A few property names appear in more than one class: DeltaS1 and
 * CyneNia1 are each the sole value of one class's namesake property and an input to two others,
 * which is how values can be carried from one calculation to the next.
 */
using DataProvider.Contracts;

namespace DataProvider.Models;

public class AccelerationDecelerationRateState : ICalcModel
{
    /// <summary>
    /// CalcType is a public, writable field rather than a property, so a caller can overwrite the
    /// tag, and System.Text.Json skips it unless IncludeFields is enabled; the same pattern repeats
    /// in every class below.
    /// </summary>
    public ECalcType CalcType = ECalcType.ACCELERATION_DECELERATION_RATE;
    public decimal CoF { get; set; }
    public decimal Rate { get; set; }
}

public class ApogeeState : ICalcModel
{
    public ECalcType CalcType = ECalcType.APOGEE;
    public decimal Velocity { get; set; }
    public decimal AngleDegrees { get; set; }
    public decimal Apogee { get; set; }
}

public class CoFAccelState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_ACCEL;
    public decimal Velocity { get; set; }
    public decimal Time { get; set; }
    public decimal CoFAccel { get; set; }
}

public class CoFDistState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_DIST;
    public decimal Distance { get; set; }
    public decimal Time { get; set; }
    public decimal CoFDist { get; set; }
}

public class CoFHiLoState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_HI_LO;
    public decimal HigherVelocity { get; set; }
    public decimal LowerVelocity { get; set; }
    public decimal Time { get; set; }
    public decimal CoFHiLo { get; set; }
}

public class CoFMainState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_MAIN;
    /// <summary>
    /// The Mu and N values come in pairs: an unsuffixed pair, pairs numbered 1 and 2, and one pair
    /// for each of the suffixes LF, RF, LR and RR.
    /// </summary>
    public decimal F { get; set; }
    public decimal Mu { get; set; }
    public decimal N { get; set; }
    public decimal Grade { get; set; }
    public decimal Theta { get; set; }
    /// <summary>
    /// IsUphill starts as true, not the bool default of false, so an instance whose flag is never
    /// set reads as uphill.
    /// </summary>
    public bool IsUphill { get; set; } = true;
    public decimal Mu1 { get; set; }
    public decimal N1 { get; set; }
    public decimal Mu2 { get; set; }
    public decimal N2 { get; set; }
    public decimal MuLF { get; set; }
    public decimal NLF { get; set; }
    public decimal MuRF { get; set; }
    public decimal NRF { get; set; }
    public decimal MuLR { get; set; }
    public decimal NLR { get; set; }
    public decimal MuRR { get; set; }
    public decimal NRR { get; set; }
    public decimal Result { get; set; }
    /// <summary>
    /// SelectedFormula is a string defaulting to "1", so any check against it must compare text,
    /// not a number.
    /// </summary>
    public string SelectedFormula { get; set; } = "1";
}

public class CoFPullState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_PULL;
    public decimal Weight { get; set; }
    /// <summary>
    /// Forces starts with one 0m entry, so a new instance holds a list of count one, not an empty
    /// list; appending forces keeps that leading zero unless the list is replaced.
    /// </summary>
    public List<decimal> Forces { get; set; } = new() { 0m };
    public decimal CoFPull { get; set; }
}

public class CoFRateState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_RATE;
    public decimal AccelDecelRate { get; set; }
    public decimal CoFRate { get; set; }
}

public class CoFSkidState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COF_SKID;
    public decimal Speed { get; set; }
    public decimal Distance { get; set; }
    public decimal CoFSkid { get; set; }
}

public class CoMLateralLeftState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COM_LATERAL_LEFT;
    public decimal WeightRight { get; set; }
    public decimal TrackWidth { get; set; }
    public decimal Weight { get; set; }
    public decimal LateralLeft { get; set; }
}

public class CoMLateralRightState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COM_LATERAL_RIGHT;
    public decimal WeightLeft { get; set; }
    public decimal TrackWidth { get; set; }
    public decimal Weight { get; set; }
    public decimal LateralRight { get; set; }
}

public class CoMLongitudinalFrontState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COM_LONGITUDINAL_FRONT;
    public decimal WeightRear { get; set; }
    public decimal Wheelbase { get; set; }
    public decimal Weight { get; set; }
    public decimal LongitudinalFront { get; set; }
}

public class CoMLongitudinalRearState : ICalcModel
{
    public ECalcType CalcType = ECalcType.COM_LONGITUDINAL_REAR;
    public decimal WeightFront { get; set; }
    public decimal Wheelbase { get; set; }
    public decimal Weight { get; set; }
    public decimal LongitudinalRear { get; set; }
}

public class DeltaS1State : ICalcModel
{
    public ECalcType CalcType = ECalcType.DELTA_S1;
    public decimal CoF { get; set; }
    public decimal Distance { get; set; }
    public decimal DeltaS1 { get; set; }
}

/// <summary>
/// Unlike DeltaS2VState, this variant takes DeltaS1 as its third input, the same name DeltaS1State
/// uses for its own value.
/// </summary>
public class DeltaS2SState : ICalcModel
{
    public ECalcType CalcType = ECalcType.DELTA_S_2S;
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal DeltaS1 { get; set; }
    public decimal DeltaS2 { get; set; }
}

/// <summary>
/// Unlike DeltaS2SState, this variant takes CyneNia1 as its third input, the value CyneNia1State
/// produces.
/// </summary>
public class DeltaS2VState : ICalcModel
{
    public ECalcType CalcType = ECalcType.DELTA_S_2V;
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal CyneNia1 { get; set; }
    public decimal DeltaS2 { get; set; }
}

public class CyneNia1State : ICalcModel
{
    /// <summary>
    /// This class is tagged ECalcType.DELTA_V1, so code that dispatches on CalcType reaches it
    /// under that value.
    /// </summary>
    public ECalcType CalcType = ECalcType.DELTA_V1;
    public decimal CoF { get; set; }
    public decimal Distance { get; set; }
    public decimal CyneNia1 { get; set; }
}

/// <summary>
/// CyneNia2SState and CyneNia2VState mirror the DeltaS2 pair: the S variant takes DeltaS1, the V
/// variant takes CyneNia1.
/// </summary>
public class CyneNia2SState : ICalcModel
{
    public ECalcType CalcType = ECalcType.CYNENIA_2S;
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal DeltaS1 { get; set; }
    public decimal CyneNia2 { get; set; }
}

public class CyneNia2VState : ICalcModel
{
    public ECalcType CalcType = ECalcType.CYNENIA_2V;
    public decimal W1 { get; set; }
    public decimal W2 { get; set; }
    public decimal CyneNia1 { get; set; }
    public decimal CyneNia2 { get; set; }
}

public class DistanceATState : ICalcModel
{
    public ECalcType CalcType = ECalcType.DISTANCE_AT;
    public decimal CoF { get; set; }
    public decimal Time { get; set; }
    public decimal Distance { get; set; }
}
