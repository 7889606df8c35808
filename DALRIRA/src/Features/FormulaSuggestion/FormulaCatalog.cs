/*
 * Builds a fixed, ordered catalog of vehicle-motion and collision formulas, each a
 * FormulaDefinition that names its required input keys, its output key and two delegates over a
 * key-to-decimal dictionary. Calculate passes the looked-up inputs to one shared calculator
 * instance held in a static field. GetPemdasSteps reads the same inputs, recomputes some
 * intermediate values locally in decimal, calls that calculator again and formats numbered
 * Formula, Substitute, Simplify and Result lines through Steps. The list is built once into All.
 * Many entries share an output key, so one quantity can be reached from several input sets, and
 * some outputs are inputs of other entries.
 */
using Calculators;
using DataProvider.Models.FormulaSuggestion;
using Formulas.KineticEnergyEquivalent;
using Calculators.Airborne;
using Calculators.CenterOfMass;
using Calculators.CombinedSpeed;
using Calculators.KineticEnergyWork;
using Calculators.Momentum;
using Calculators.PedestrianBicycleProjection;
using Calculators.Radius;
using Calculators.Searle;
using Calculators.SwerveToAvoid;
using Calculators.Time;
using Calculators.VectorSumAnalysis;
using Calculators.CriticalSpeed;
using Calculators.Motorcycle;
using Calculators.PDOF;
using Calculators.ChangeVelocityScalar;
using Calculators.InLineMomentum;
using Calculators._360Momentum;
using DataProvider.Models;
using Calculators.AccelerationDecelerationFactors;
using Calculators.AccelerationDecelerationRate;
using Calculators.AnglePercentgrade;
using Calculators.ConstantUniformAverageKinematic;
using Calculators.Conversions;
using Calculators.Distance;
using Calculators.GradeSuperelevation;
using Calculators.HorizontalVerticalSpeed;

namespace DALRIRA.Features.FormulaSuggestion
{
    public static class FormulaCatalog
    {
        /// <summary>
        /// Reads one input through the dictionary indexer, so a missing key throws
        /// KeyNotFoundException instead of yielding zero. Every delegate in the catalog fetches its
        /// inputs this way, so a caller must supply each key a delegate reads before invoking
        /// Calculate or GetPemdasSteps. Lookup uses whatever comparer the caller's dictionary was
        /// built with, and the key strings here are passed verbatim.
        /// </summary>
        private static decimal V(IReadOnlyDictionary<string, decimal> d, string k) => d[k];
        
        /// <summary>
        /// Turns a rise-over-run ratio into an angle in degrees. Math.Atan in double gives radians,
        /// multiplying by 180/π converts them, and the value goes back to decimal through
        /// MathUtil.Truncate4. Example: 0.05 gives atan ≈ 0.0499584 rad, about 2.8624°. A negative
        /// ratio gives a negative angle, and any finite ratio lands within −90° to 90°. Because the
        /// work is done in double, precision is bounded by that type before the cast back to
        /// decimal.
        /// </summary>
        private static decimal GradeToTheta(decimal gradeRatio) =>
            MathUtil.Truncate4((decimal)(Math.Atan((double)gradeRatio) * 180.0 / Math.PI));

        /// <summary>
        /// Numbers the (description, expression) pairs 1, 2, 3… in argument order through Select's
        /// index, so the order written in each GetPemdasSteps block is the order the steps appear.
        /// With no pairs it returns an empty list. The Desc and Expr tuple names only label the
        /// elements.
        /// </summary>
        private static List<PemdasStep> Steps(params (string Desc, string Expr)[] items) =>
            items.Select((s, i) => new PemdasStep(i + 1, s.Desc, s.Expr)).ToList();

        /// <summary>
        /// One calculator instance per formula, created once during type initialization. Each
        /// instance is reused by every Calculate and GetPemdasSteps call that names it for the life
        /// of the process, so any state kept inside a calculator is shared by all callers of the
        /// catalog.
        /// </summary>
        private static readonly SpeedSlidingStopCalc _speedSlide = new SpeedSlidingStopCalc();
        private static readonly VelocitySlidingStopCalc _velSlide = new VelocitySlidingStopCalc();
        private static readonly SpeedConvertCalc _speedConv = new SpeedConvertCalc();
        private static readonly VelocityConvertCalc _velConv = new VelocityConvertCalc();
        private static readonly CoFAccelCalc _cofAccel = new CoFAccelCalc();
        private static readonly CoFDistCalc _cofDist = new CoFDistCalc();
        private static readonly CoFHiLoCalc _cofHiLo = new CoFHiLoCalc();
        private static readonly CoFPullCalc _cofPull = new CoFPullCalc();
        private static readonly CoFRateCalc _cofRate = new CoFRateCalc();
        private static readonly CoFSkidCalc _cofSkid = new CoFSkidCalc();
        private static readonly AccelerationDecelerationRateCalc _accelRate = new AccelerationDecelerationRateCalc();
        private static readonly DistanceCalc _distFromSpeed = new DistanceCalc();
        private static readonly DistanceConstCalc _distConst = new DistanceConstCalc();
        private static readonly TimeConstCalc _timeConst = new TimeConstCalc();
        private static readonly VelocityConstCalc _velConst = new VelocityConstCalc();
        /// <summary>
        /// _ke takes mass and velocity, while _keS takes weight and speed. Both back entries whose
        /// output key is KINETIC_ENERGY.
        /// </summary>
        private static readonly KineticEnergyCalc _ke = new KineticEnergyCalc();
        private static readonly KineticEnergySCalc _keS = new KineticEnergySCalc();
        private static readonly SpeedKeCalc _speedKe = new SpeedKeCalc();
        private static readonly VelocityKeCalc _velKe = new VelocityKeCalc();
        private static readonly WorkCalc _work = new WorkCalc();
        private static readonly WorkCoFCalc _workCoF = new WorkCoFCalc();
        private static readonly GradeCalc _grade = new GradeCalc();
        private static readonly SuperelevationCalc _superelev = new SuperelevationCalc();
        private static readonly GradeAngleDegreesCalc _gradeAngle = new GradeAngleDegreesCalc();
        private static readonly GradePercentCalc _gradePercent = new GradePercentCalc();
        private static readonly CoMLongitudinalFrontCalc _comLF = new CoMLongitudinalFrontCalc();
        private static readonly CoMLongitudinalRearCalc _comLR = new CoMLongitudinalRearCalc();
        private static readonly CoMLateralLeftCalc _comLL = new CoMLateralLeftCalc();
        private static readonly CoMLateralRightCalc _comLRight = new CoMLateralRightCalc();
        private static readonly SpeedCsCalc _speedCs = new SpeedCsCalc();
        private static readonly SpeedSeCalc _speedSe = new SpeedSeCalc();
        private static readonly VelocityCsCalc _velCs = new VelocityCsCalc();
        private static readonly VelocitySeCalc _velSe = new VelocitySeCalc();
        private static readonly RadiusOfCircleCalc _radiusCircle = new RadiusOfCircleCalc();
        private static readonly SpeedAngleCalc _speedAngle = new SpeedAngleCalc();
        private static readonly SpeedMaximumCalc _speedMax = new SpeedMaximumCalc();
        private static readonly SpeedMinimumCalc _speedMin = new SpeedMinimumCalc();
        private static readonly VelocityAngleCalc _velAngle = new VelocityAngleCalc();
        private static readonly VelocityMaximumCalc _velMax = new VelocityMaximumCalc();
        private static readonly VelocityMinimumCalc _velMin = new VelocityMinimumCalc();
        private static readonly ApogeeCalc _apogee = new ApogeeCalc();
        private static readonly SpeedAirCalc _speedAir = new SpeedAirCalc();
        private static readonly SpeedAirLevelCalc _speedAirLvl = new SpeedAirLevelCalc();
        private static readonly SpeedFallCalc _speedFall = new SpeedFallCalc();
        private static readonly VelocityAirCalc _velAir = new VelocityAirCalc();
        private static readonly VelocityAirLevelCalc _velAirLvl = new VelocityAirLevelCalc();
        private static readonly VelocityFallCalc _velFall = new VelocityFallCalc();
        private static readonly SpeedHorizontalCalc _speedH = new SpeedHorizontalCalc();
        private static readonly SpeedVerticalCalc _speedVt = new SpeedVerticalCalc();
        private static readonly DistanceSwerveCalc _distSwerve = new DistanceSwerveCalc();
        private static readonly PropensityToRollCalc _propRoll = new PropensityToRollCalc();
        private static readonly VelocityRollCalc _velRoll = new VelocityRollCalc();
        private static readonly VelocityRollPropCalc _velRollProp = new VelocityRollPropCalc();
        private static readonly LateralFrictionEquationSCalc _latFS = new LateralFrictionEquationSCalc();
        private static readonly LateralFrictionEquationVCalc _latFV = new LateralFrictionEquationVCalc();
        private static readonly LeanAngleCalc _leanAngle = new LeanAngleCalc();
        private static readonly RadiusToNegotiateSCalc _radNegS = new RadiusToNegotiateSCalc();
        private static readonly RadiusToNegotiateVCalc _radNegV = new RadiusToNegotiateVCalc();
        private static readonly SpeedFromRPMCalc _speedRpm = new SpeedFromRPMCalc();
        private static readonly ProjectionEfficiencyCalc _projEff = new ProjectionEfficiencyCalc();
        private static readonly GeneralMomentumSCalc _momS = new GeneralMomentumSCalc();
        private static readonly GeneralMomentumVCalc _momV = new GeneralMomentumVCalc();
        private static readonly SpeedCombinedCalc _speedComb = new SpeedCombinedCalc();
        private static readonly VelocityCombinedCalc _velComb = new VelocityCombinedCalc();
        /// <summary>
        /// The six Delta fields form a chain. The vehicle-1 calculators take CoF and distance and
        /// produce DELTA_S1 or DELTA_V1. The vehicle-2 calculators take both weights plus one of
        /// those vehicle-1 outputs, so one vehicle's result feeds the other's entry.
        /// </summary>
        private static readonly DeltaS1Calc _dS1 = new DeltaS1Calc();
        private static readonly DeltaS2SCalc _dS2S = new DeltaS2SCalc();
        private static readonly DeltaS2VCalc _dS2V = new DeltaS2VCalc();
        private static readonly CyneNia1Calc _dV1 = new CyneNia1Calc();
        private static readonly CyneNia2SCalc _dV2S = new CyneNia2SCalc();
        private static readonly CyneNia2VCalc _dV2V = new CyneNia2VCalc();
        /// <summary>
        /// The four PDOF calculators each take one delta value and one angle. Every entry using
        /// them writes its result under the same CYNENIA key.
        /// </summary>
        private static readonly PDOFveh1SCalc _pdof1S = new PDOFveh1SCalc();
        private static readonly PDOFveh1VCalc _pdof1V = new PDOFveh1VCalc();
        private static readonly PDOFveh2SCalc _pdof2S = new PDOFveh2SCalc();
        private static readonly PDOFveh2VCalc _pdof2V = new PDOFveh2VCalc();
        private static readonly InlineMomentumCalc _inline = new InlineMomentumCalc();
        private static readonly ThreeSixtyMomentumS1Calc _360S1 = new ThreeSixtyMomentumS1Calc();
        private static readonly ThreeSixtyMomentumS2Calc _360S2 = new ThreeSixtyMomentumS2Calc();
        private static readonly ThreeSixtyMomentumV1Calc _360V1 = new ThreeSixtyMomentumV1Calc();
        private static readonly ThreeSixtyMomentumV2Calc _360V2 = new ThreeSixtyMomentumV2Calc();
        private static readonly Veh1XMomentumCalc _p1x = new Veh1XMomentumCalc();
        private static readonly Veh1YMomentumCalc _p1y = new Veh1YMomentumCalc();
        private static readonly Veh2XMomentumCalc _p2x = new Veh2XMomentumCalc();
        private static readonly Veh2YMomentumCalc _p2y = new Veh2YMomentumCalc();
        private static readonly MomentumResultantXCalc _totalPx = new MomentumResultantXCalc();
        private static readonly MomentumResultantYCalc _totalPy = new MomentumResultantYCalc();
        private static readonly TotalMomentumMagnitudeCalc _totalMag = new TotalMomentumMagnitudeCalc();
        private static readonly TotalMomentumMagnitudeV1Calc _totalMag1 = new TotalMomentumMagnitudeV1Calc();
        private static readonly TotalMomentumMagnitudeV2Calc _totalMag2 = new TotalMomentumMagnitudeV2Calc();
        private static readonly TotalMomentumMagnitudeV2SCalc _totalMagV2S = new TotalMomentumMagnitudeV2SCalc();
        private static readonly TotalMomentumMagnitudeV2VCalc _totalMagV2V = new TotalMomentumMagnitudeV2VCalc();
        private static readonly ImpactMomentumV2XSCalc _impPx2S = new ImpactMomentumV2XSCalc();
        private static readonly ImpactMomentumV2XVCalc _impPx2V = new ImpactMomentumV2XVCalc();
        /// <summary>
        /// The two vector-sum speed calculators consume the resultant totals plus the other
        /// vehicle's components and one weight.
        /// </summary>
        private static readonly SpeedVeh1Calc _speedV1 = new SpeedVeh1Calc();
        private static readonly SpeedVeh2Calc _speedV2 = new SpeedVeh2Calc();
        private static readonly DistanceATCalc _distAT = new DistanceATCalc();
        private static readonly DistanceTCalc _distT = new DistanceTCalc();
        private static readonly DistanceVaCalc _distVa = new DistanceVaCalc();
        private static readonly DistanceVCalc _distV = new DistanceVCalc();
        private static readonly DistanceVtCalc _distVt = new DistanceVtCalc();
        private static readonly TimeACalc _timeA = new TimeACalc();
        private static readonly TimeDCalc _timeD = new TimeDCalc();
        private static readonly TimeGCalc _timeG = new TimeGCalc();
        private static readonly TimeSCalc _timeS = new TimeSCalc();
        private static readonly TimeVCalc _timeVc = new TimeVCalc();
        private static readonly TimeVaCalc _timeVa = new TimeVaCalc();
        private static readonly VelocityDaCalc _velDa = new VelocityDaCalc();
        private static readonly VelocityDfCalc _velDf = new VelocityDfCalc();
        private static readonly VelocityTaCalc _velTa = new VelocityTaCalc();
        private static readonly VelocityTCalc _velTc = new VelocityTCalc();

        /// <summary>
        /// Builds the catalog with a collection expression. Entries are stored in the order
        /// written, and that is the order readers of All see. Building the list only captures
        /// lambdas: no calculator runs here. Each calculator runs later, when a delegate is invoked
        /// with an input dictionary.
        /// </summary>
        private static IReadOnlyList<FormulaDefinition> BuildAll() =>
        [

            new FormulaDefinition {
                // Name is the display label. RequiredVariableKeys lists the keys the delegates
                // below fetch through V, and OutputVariableKey names the quantity produced, which
                // several entries can share.
                Name = "Speed from Sliding Stop",
                RequiredVariableKeys = ["DISTANCE", "COF"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed Sliding To Stop",
                Calculate = d => _speedSlide.Calculate(V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Pattern shared by the entries below: read inputs, compute in decimal any
                    // intermediate shown in the Simplify line, then call the same calculator as
                    // Calculate for the Result line. The square root is never taken in this block.
                    // Example: d = 100, f = 0.70 gives prod = 30 × 100 × 0.70 = 2100.00, because
                    // decimal multiplication keeps its operands' decimal places and the text shows
                    // them.
                    var dist = V(d,"DISTANCE"); var cof = V(d,"COF");
                    var prod = 30m * dist * cof;
                    // The result comes from a second call to the calculator, not from Calculate's
                    // return value. The two paths agree only while both pass the same arguments in
                    // the same order.
                    var result = _speedSlide.Calculate(dist, cof);
                    return Steps(
                        ("Formula", "S = √(30 × d × f)"),
                        ("Substitute", $"S = √(30 × {dist} × {cof})"),
                        ("Simplify", $"S = √({prod})"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Sliding Stop",
                RequiredVariableKeys = ["DISTANCE", "COF"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity Sliding Stop",
                Calculate = d => _velSlide.Calculate(V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Same shape as the speed entry with 64.4 in place of 30, reported in ft/s.
                    // Example: d = 100, f = 0.7 gives prod = 64.4 × 100 × 0.7 = 4508.00, shown as
                    // V = √(4508.00).
                    var dist = V(d,"DISTANCE"); var cof = V(d,"COF");
                    var prod = 64.4m * dist * cof;
                    var result = _velSlide.Calculate(dist, cof);
                    return Steps(
                        ("Formula", "V = √(64.4 × d × f)"),
                        ("Substitute", $"V = √(64.4 × {dist} × {cof})"),
                        ("Simplify", $"V = √({prod})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Distance from Speed & CoF",
                RequiredVariableKeys = ["SPEED", "COF"],
                OutputVariableKey = "DISTANCE",
                CalculatorTitle = "Distance to Stop",
                Calculate = d => _distFromSpeed.Calculate(V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Example: S = 45, f = 0.75 gives sq = 2025 and denom = 30 × 0.75 = 22.50,
                    // shown as d = 2025 / 22.50. With f = 0, denom becomes 0 here without error
                    // because this block only multiplies, so how a zero CoF is handled rests with
                    // _distFromSpeed.
                    var spd = V(d,"SPEED"); var cof = V(d,"COF");
                    var sq = spd * spd;
                    var denom = 30m * cof;
                    var result = _distFromSpeed.Calculate(spd, cof);
                    return Steps(
                        ("Formula", "d = S² / (30 × f)"),
                        ("Substitute", $"d = {spd}² / (30 × {cof})"),
                        ("Simplify", $"d = {sq} / {denom}"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Distance from Velocity & CoF",
                RequiredVariableKeys = ["VELOCITY", "COF"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distV.Calculate(V(d,"VELOCITY"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Velocity counterpart of the previous entry. Example: V = 66, f = 0.75 gives
                    // sq = 4356 and denom = 64.4 × 0.75 = 48.300, shown as d = 4356 / 48.300. This
                    // entry sets no CalculatorTitle.
                    var vel = V(d,"VELOCITY"); var cof = V(d,"COF");
                    var sq = vel * vel;
                    var denom = 64.4m * cof;
                    var result = _distV.Calculate(vel, cof);
                    return Steps(
                        ("Formula", "d = V² / (64.4 × f)"),
                        ("Substitute", $"d = {vel}² / (64.4 × {cof})"),
                        ("Simplify", $"d = {sq} / {denom}"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Convert Velocity to Speed (ft/s - mph)",
                RequiredVariableKeys = ["VELOCITY"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "FPS to MPH",
                Calculate = d => _speedConv.Calculate(V(d,"VELOCITY")),
                GetPemdasSteps = d => {
                    // Only three steps, since there is no intermediate value. The divisor 1.466
                    // appears only as text; the number reported is whatever _speedConv returns for
                    // vel.
                    var vel = V(d,"VELOCITY"); var result = _speedConv.Calculate(vel);
                    return Steps(
                        ("Formula", "S = V / 1.466"),
                        ("Substitute", $"S = {vel} / 1.466"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Convert Speed to Velocity (mph - ft/s)",
                RequiredVariableKeys = ["SPEED"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "MPH to FPS",
                Calculate = d => _velConv.Calculate(V(d,"SPEED")),
                GetPemdasSteps = d => {
                    // Inverse of the previous entry, taking SPEED and producing VELOCITY. A
                    // dictionary holding either key can therefore reach the other through the
                    // catalog.
                    var s = V(d,"SPEED"); var result = _velConv.Calculate(s);
                    return Steps(
                        ("Formula", "V = S × 1.466"),
                        ("Substitute", $"V = {s} × 1.466"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "CoF from Velocity, Gravity & Time (Accel Test)",
                RequiredVariableKeys = ["VELOCITY", "GRAVITY", "TIME"],
                OutputVariableKey = "COF",
                Calculate = d => _cofAccel.Calculate(V(d,"VELOCITY"), V(d,"GRAVITY"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // Example: V = 40, g = 32.2, t = 2 gives denom = 64.4, shown as f = 40 / 64.4.
                    // GRAVITY comes from the dictionary, so the caller supplies the constant here
                    // rather than relying on a value written into the text.
                    var vel = V(d,"VELOCITY"); var g = V(d,"GRAVITY"); var t = V(d,"TIME");
                    var denom = g * t;
                    var result = _cofAccel.Calculate(vel, g, t);
                    return Steps(
                        ("Formula", "f = V / (g × t)"),
                        ("Substitute", $"f = {vel} / ({g} × {t})"),
                        ("Simplify", $"f = {vel} / {denom}"),
                        ("Result", $"f = {result}"));
                }},

            new FormulaDefinition {
                Name = "CoF from Distance & Time",
                RequiredVariableKeys = ["DISTANCE", "TIME"],
                OutputVariableKey = "COF",
                CalculatorTitle = "Accel/Decel Factor with Distance",
                Calculate = d => _cofDist.Calculate(V(d,"DISTANCE"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // t is squared before the 16.1 factor. t = 2 gives t2 = 4 and denom = 16.1 × 4
                    // = 64.4, so d = 50 shows f = 50 / 64.4. A negative time squares to the same
                    // positive value, so its sign is lost in the Simplify line.
                    var dist = V(d,"DISTANCE"); var t = V(d,"TIME");
                    var t2 = t * t;
                    var denom = 16.1m * t2;
                    var result = _cofDist.Calculate(dist, t);
                    return Steps(
                        ("Formula", "f = d / (16.1 × t²)"),
                        ("Substitute", $"f = {dist} / (16.1 × {t}²)"),
                        ("Simplify", $"f = {dist} / {denom}"),
                        ("Result", $"f = {result}"));
                }},

            new FormulaDefinition {
                Name = "CoF from Hi-Lo Velocity Test",
                RequiredVariableKeys = ["VELOCITY_1", "VELOCITY_2", "GRAVITY", "TIME"],
                OutputVariableKey = "COF",
                Calculate = d => _cofHiLo.Calculate(V(d,"VELOCITY_1"), V(d,"VELOCITY_2"), V(d,"GRAVITY"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // The numerator is V1 − V2. V1 = 60, V2 = 30 gives 30, and with g = 32.2 and t
                    // = 1 denom is 32.2, shown as f = 30 / 32.2. If V2 exceeds V1, the numerator
                    // goes negative and is displayed as such, since nothing here checks the order
                    // of the two velocities.
                    var v1 = V(d,"VELOCITY_1"); var v2 = V(d,"VELOCITY_2");
                    var g = V(d,"GRAVITY"); var t = V(d,"TIME");
                    var numerator = v1 - v2;
                    var denom = g * t;
                    var result = _cofHiLo.Calculate(v1, v2, g, t);
                    return Steps(
                        ("Formula", "f = (V1 − V2) / (g × t)"),
                        ("Substitute", $"f = ({v1} − {v2}) / ({g} × {t})"),
                        ("Simplify", $"f = {numerator} / {denom}"),
                        ("Result", $"f = {result}"));
                }},

            new FormulaDefinition {
                Name = "CoF from Pull Test (Force / Weight)",
                RequiredVariableKeys = ["FORCE", "WEIGHT"],
                OutputVariableKey = "COF",
                Calculate = d => _cofPull.Calculate(V(d,"FORCE"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Ratio of a measured pull force to the object's weight. No intermediate value
                    // is computed, so only three steps are produced, and a zero weight is passed
                    // on to _cofPull unchanged.
                    var force = V(d,"FORCE"); var weight = V(d,"WEIGHT");
                    var result = _cofPull.Calculate(force, weight);
                    return Steps(
                        ("Formula", "f = Force / Weight"),
                        ("Substitute", $"f = {force} / {weight}"),
                        ("Result", $"f = {result}"));
                }},

            new FormulaDefinition {
                Name = "CoF from Accel/Decel Rate",
                RequiredVariableKeys = ["ACCEL_RATE", "GRAVITY"],
                OutputVariableKey = "COF",
                Calculate = d => _cofRate.Calculate(V(d,"ACCEL_RATE"), V(d,"GRAVITY")),
                GetPemdasSteps = d => {
                    // Same ratio shape as the pull test, using acceleration over gravity. a =
                    // 16.1, g = 32.2 is displayed as f = 16.1 / 32.2, and the number comes from
                    // _cofRate.
                    var a = V(d,"ACCEL_RATE"); var g = V(d,"GRAVITY");
                    var result = _cofRate.Calculate(a, g);
                    return Steps(
                        ("Formula", "f = a / g"),
                        ("Substitute", $"f = {a} / {g}"),
                        ("Result", $"f = {result}"));
                }},

            new FormulaDefinition {
                Name = "CoF from Skid Test (Speed & Distance)",
                RequiredVariableKeys = ["SPEED", "DISTANCE"],
                OutputVariableKey = "COF",
                Calculate = d => _cofSkid.Calculate(V(d,"SPEED"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // Example: S = 30, d = 40 gives sq = 900 and denom = 30 × 40 = 1200, shown as
                    // f = 900 / 1200. Both SPEED and DISTANCE are inputs here, while the
                    // sliding-stop entries take DISTANCE and COF, so the two can be chained in
                    // either direction.
                    var spd = V(d,"SPEED"); var dist = V(d,"DISTANCE");
                    var sq = spd * spd;
                    var denom = 30m * dist;
                    var result = _cofSkid.Calculate(spd, dist);
                    return Steps(
                        ("Formula", "f = S² / (30 × d)"),
                        ("Substitute", $"f = {spd}² / (30 × {dist})"),
                        ("Simplify", $"f = {sq} / {denom}"),
                        ("Result", $"f = {result}"));
                }},

            new FormulaDefinition {
                Name = "Accel/Decel Rate from CoF & Gravity",
                RequiredVariableKeys = ["COF", "GRAVITY"],
                OutputVariableKey = "ACCEL_RATE",
                Calculate = d => _accelRate.Calculate(V(d,"COF"), V(d,"GRAVITY")),
                GetPemdasSteps = d => {
                    // Multiplies friction by gravity, the reverse of the CoF-from-rate entry. f =
                    // 0.5, g = 32.2 is displayed as a = 0.5 × 32.2, with the ft/s² label added as
                    // text.
                    var f = V(d,"COF"); var g = V(d,"GRAVITY");
                    var result = _accelRate.Calculate(f, g);
                    return Steps(
                        ("Formula", "a = f × g"),
                        ("Substitute", $"a = {f} × {g}"),
                        ("Result", $"a = {result} ft/s²"));
                }},

            new FormulaDefinition {
                Name = "Distance from Velocity & Time (Uniform Motion)",
                RequiredVariableKeys = ["VELOCITY", "TIME"],
                OutputVariableKey = "DISTANCE",
                CalculatorTitle = "Constant Distance",
                Calculate = d => _distConst.Calculate(V(d,"VELOCITY"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // This and the next two entries rearrange d = V × t. Each one requires the two
                    // keys the others produce, and each result comes from its own calculator.
                    var v = V(d,"VELOCITY"); var t = V(d,"TIME");
                    var result = _distConst.Calculate(v, t);
                    return Steps(
                        ("Formula", "d = V × t"),
                        ("Substitute", $"d = {v} × {t}"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Time from Distance & Velocity (Uniform Motion)",
                RequiredVariableKeys = ["DISTANCE", "VELOCITY"],
                OutputVariableKey = "TIME",
                CalculatorTitle = "Constant Time",
                Calculate = d => _timeConst.Calculate(V(d,"DISTANCE"), V(d,"VELOCITY")),
                GetPemdasSteps = d => {
                    // Division by a zero VELOCITY can happen only inside _timeConst, since this
                    // block just interpolates the inputs into text.
                    var dist = V(d,"DISTANCE"); var v = V(d,"VELOCITY");
                    var result = _timeConst.Calculate(dist, v);
                    return Steps(
                        ("Formula", "t = d / V"),
                        ("Substitute", $"t = {dist} / {v}"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Distance & Time (Uniform Motion)",
                RequiredVariableKeys = ["DISTANCE", "TIME"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Constant Velocity",
                Calculate = d => _velConst.Calculate(V(d,"DISTANCE"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // Completes the uniform-motion trio. d = 150, t = 3 is displayed as V = 150 /
                    // 3, and a zero time is passed on to _velConst unchanged.
                    var dist = V(d,"DISTANCE"); var t = V(d,"TIME");
                    var result = _velConst.Calculate(dist, t);
                    return Steps(
                        ("Formula", "V = d / t"),
                        ("Substitute", $"V = {dist} / {t}"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Kinetic Energy from Mass & Velocity",
                RequiredVariableKeys = ["MASS", "VELOCITY"],
                OutputVariableKey = "KINETIC_ENERGY",
                CalculatorTitle = "Kinetic Energy (Mass/Velocity)",
                Calculate = d => _ke.Calculate(V(d,"MASS"), V(d,"VELOCITY")),
                GetPemdasSteps = d => {
                    // vel2 is the squared velocity shown before the 0.5 and mass factors are
                    // applied. m = 100, V = 60 gives vel2 = 3600 and the line KE = 0.5 × 100 ×
                    // 3600.
                    var m = V(d,"MASS"); var vel = V(d,"VELOCITY");
                    var vel2 = vel * vel;
                    var result = _ke.Calculate(m, vel);
                    return Steps(
                        ("Formula", "KE = 0.5 × m × V²"),
                        ("Substitute", $"KE = 0.5 × {m} × {vel}²"),
                        ("Simplify", $"KE = 0.5 × {m} × {vel2}"),
                        ("Result", $"KE = {result} ft-lbs"));
                }},

            new FormulaDefinition {
                Name = "Kinetic Energy from Weight & Speed",
                RequiredVariableKeys = ["WEIGHT", "SPEED"],
                OutputVariableKey = "KINETIC_ENERGY",
                CalculatorTitle = "Kinetic Energy (Speed/Weight)",
                Calculate = d => _keS.Calculate(V(d,"WEIGHT"), V(d,"SPEED")),
                GetPemdasSteps = d => {
                    // Weight-and-speed form of kinetic energy. W = 3000, S = 30 gives spd2 = 900,
                    // shown as KE = 3000 × 900 / 30. Both this entry and the mass form write
                    // KINETIC_ENERGY.
                    var w = V(d,"WEIGHT"); var spd = V(d,"SPEED");
                    var spd2 = spd * spd;
                    var result = _keS.Calculate(w, spd);
                    return Steps(
                        ("Formula", "KE = W × S² / 30"),
                        ("Substitute", $"KE = {w} × {spd}² / 30"),
                        ("Simplify", $"KE = {w} × {spd2} / 30"),
                        ("Result", $"KE = {result} ft-lbs"));
                }},

            new FormulaDefinition {
                Name = "Speed from Kinetic Energy & Weight",
                RequiredVariableKeys = ["KINETIC_ENERGY", "WEIGHT"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed with KE and Weight",
                Calculate = d => _speedKe.Calculate(V(d,"KINETIC_ENERGY"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Unlike most blocks, this one divides locally. inner = 30 × KE / W is
                    // evaluated left to right, so W = 0 throws DivideByZeroException here before
                    // _speedKe is reached. Example: KE = 90000, W = 3000 gives inner = 2700000 /
                    // 3000, which is 900 in value.
                    var ke = V(d,"KINETIC_ENERGY"); var w = V(d,"WEIGHT");
                    var inner = 30m * ke / w;
                    var result = _speedKe.Calculate(ke, w);
                    return Steps(
                        ("Formula", "S = √(30 × KE / W)"),
                        ("Substitute", $"S = √(30 × {ke} / {w})"),
                        ("Simplify", $"S = √({inner})"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Kinetic Energy & Weight",
                RequiredVariableKeys = ["KINETIC_ENERGY", "WEIGHT"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity with KE and Weight",
                Calculate = d => _velKe.Calculate(V(d,"KINETIC_ENERGY"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Same local division as the speed version. KE = 90000, W = 3000 gives inner =
                    // 64.4 × 90000 / 3000, which is 1932 in value. A zero weight throws here
                    // before _velKe runs.
                    var ke = V(d,"KINETIC_ENERGY"); var w = V(d,"WEIGHT");
                    var inner = 64.4m * ke / w;
                    var result = _velKe.Calculate(ke, w);
                    return Steps(
                        ("Formula", "V = √(64.4 × KE / W)"),
                        ("Substitute", $"V = √(64.4 × {ke} / {w})"),
                        ("Simplify", $"V = √({inner})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Work from Force & Distance",
                RequiredVariableKeys = ["FORCE", "DISTANCE"],
                OutputVariableKey = "WORK",
                CalculatorTitle = "Work",
                Calculate = d => _work.Calculate(V(d,"FORCE"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // Force times distance, in three steps. This entry and the next both write
                    // WORK, from different input sets.
                    var force = V(d,"FORCE"); var dist = V(d,"DISTANCE");
                    var result = _work.Calculate(force, dist);
                    return Steps(
                        ("Formula", "W = F × d"),
                        ("Substitute", $"W = {force} × {dist}"),
                        ("Result", $"W = {result} ft-lbs"));
                }},

            new FormulaDefinition {
                Name = "Work from CoF, Weight & Distance",
                RequiredVariableKeys = ["COF", "WEIGHT", "DISTANCE"],
                OutputVariableKey = "WORK",
                CalculatorTitle = "Work (Sliding Work Energy)",
                Calculate = d => _workCoF.Calculate(V(d,"COF"), V(d,"WEIGHT"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // The formula text uses W for both work and weight. Here the local w holds
                    // WEIGHT, and result holds the work returned by _workCoF for the inputs in the
                    // order CoF, weight, distance.
                    var cof = V(d,"COF"); var w = V(d,"WEIGHT"); var dist = V(d,"DISTANCE");
                    var result = _workCoF.Calculate(cof, w, dist);
                    return Steps(
                        ("Formula", "W = f × W × d"),
                        ("Substitute", $"W = {cof} × {w} × {dist}"),
                        ("Result", $"W = {result} ft-lbs"));
                }},

            new FormulaDefinition {
                Name = "Grade Ratio from Rise & Run",
                RequiredVariableKeys = ["RISE", "RUN"],
                OutputVariableKey = "GRADE_RATIO",
                CalculatorTitle = "Grade",
                Calculate = d => _grade.Calculate(V(d,"RISE"), V(d,"RUN")),
                GetPemdasSteps = d => {
                    // Grade and superelevation take the same RISE and RUN keys and show the same
                    // division. They differ only in output key and calculator. A RUN of 0 is not
                    // checked here and is passed on to the calculator.
                    var rise = V(d,"RISE"); var run = V(d,"RUN");
                    var result = _grade.Calculate(rise, run);
                    return Steps(
                        ("Formula", "Grade = Rise / Run"),
                        ("Substitute", $"Grade = {rise} / {run}"),
                        ("Result", $"Grade = {result}"));
                }},

            new FormulaDefinition {
                Name = "Superelevation from Rise & Run",
                RequiredVariableKeys = ["RISE", "RUN"],
                OutputVariableKey = "SUPERELEVATION",
                CalculatorTitle = "Superelevation",
                Calculate = d => _superelev.Calculate(V(d,"RISE"), V(d,"RUN")),
                GetPemdasSteps = d => {
                    // Same rise-over-run text as Grade but labelled e and written to
                    // SUPERELEVATION, the key the critical-speed entries with superelevation
                    // require.
                    var rise = V(d,"RISE"); var run = V(d,"RUN");
                    var result = _superelev.Calculate(rise, run);
                    return Steps(
                        ("Formula", "e = Rise / Run"),
                        ("Substitute", $"e = {rise} / {run}"),
                        ("Result", $"e = {result}"));
                }},

            new FormulaDefinition {
                Name = "Grade Angle from Grade Ratio",
                RequiredVariableKeys = ["GRADE_RATIO"],
                OutputVariableKey = "GRADE_ANGLE",
                Calculate = d => _gradeAngle.Calculate(V(d,"GRADE_RATIO")),
                GetPemdasSteps = d => {
                    // Converts GRADE_RATIO to degrees through _gradeAngle. This path is separate
                    // from the local GradeToTheta that the airborne speed entry applies to the
                    // same key.
                    var ratio = V(d,"GRADE_RATIO"); var result = _gradeAngle.Calculate(ratio);
                    return Steps(
                        ("Formula", "θ = atan(Grade) × (180 / π)"),
                        ("Substitute", $"θ = atan({ratio}) × (180 / π)"),
                        ("Result", $"θ = {result}°"));
                }},

            new FormulaDefinition {
                Name = "Grade Ratio from Angle Degrees",
                RequiredVariableKeys = ["ANGLE_DEGREES"],
                OutputVariableKey = "GRADE_RATIO",
                CalculatorTitle = "Grade Percent",
                Calculate = d => _gradePercent.Calculate(V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // Writes GRADE_RATIO, the key the grade-angle entry reads, so an angle can
                    // yield a ratio and a ratio can yield an angle. The degree sign in Substitute
                    // is display text only.
                    var ang = V(d,"ANGLE_DEGREES"); var result = _gradePercent.Calculate(ang);
                    return Steps(
                        ("Formula", "Grade = tan(θ)"),
                        ("Substitute", $"Grade = tan({ang}°)"),
                        ("Result", $"Grade = {result}"));
                }},

            new FormulaDefinition {
                Name = "CoM - Longitudinal Front",
                RequiredVariableKeys = ["WEIGHT_REAR", "WHEELBASE", "WEIGHT"],
                OutputVariableKey = "COM_LONG_FRONT",
                CalculatorTitle = "CoM Longitudinal Front",
                Calculate = d => _comLF.Calculate(V(d,"WEIGHT_REAR"), V(d,"WHEELBASE"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Each of the four center-of-mass entries scales one axle's or one side's
                    // weight by the wheelbase or track width over the total weight. Front uses
                    // WEIGHT_REAR and rear uses WEIGHT_FRONT, and the lateral pair swaps right and
                    // left the same way. Example: W_rear = 1500, WB = 9, W = 3500 is displayed as
                    // CoM_F = 1500 × 9 / 3500.
                    var wr = V(d,"WEIGHT_REAR"); var wb = V(d,"WHEELBASE"); var w = V(d,"WEIGHT");
                    var result = _comLF.Calculate(wr, wb, w);
                    return Steps(
                        ("Formula", "CoM_F = W_rear × WB / W"),
                        ("Substitute", $"CoM_F = {wr} × {wb} / {w}"),
                        ("Result", $"CoM_F = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "CoM - Longitudinal Rear",
                RequiredVariableKeys = ["WEIGHT_FRONT", "WHEELBASE", "WEIGHT"],
                OutputVariableKey = "COM_LONG_REAR",
                CalculatorTitle = "CoM Longitudinal Rear",
                Calculate = d => _comLR.Calculate(V(d,"WEIGHT_FRONT"), V(d,"WHEELBASE"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Rear distance uses the front axle weight, giving the complementary distance
                    // to the front entry over the same wheelbase.
                    var wf = V(d,"WEIGHT_FRONT"); var wb = V(d,"WHEELBASE"); var w = V(d,"WEIGHT");
                    var result = _comLR.Calculate(wf, wb, w);
                    return Steps(
                        ("Formula", "CoM_R = W_front × WB / W"),
                        ("Substitute", $"CoM_R = {wf} × {wb} / {w}"),
                        ("Result", $"CoM_R = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "CoM - Lateral Left",
                RequiredVariableKeys = ["WEIGHT_RIGHT", "TRACK_WIDTH", "WEIGHT"],
                OutputVariableKey = "COM_LAT_LEFT",
                CalculatorTitle = "CoM Lateral Left",
                Calculate = d => _comLL.Calculate(V(d,"WEIGHT_RIGHT"), V(d,"TRACK_WIDTH"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Left-side distance is taken from the right-side weight and the track width.
                    var wr = V(d,"WEIGHT_RIGHT"); var tw = V(d,"TRACK_WIDTH"); var w = V(d,"WEIGHT");
                    var result = _comLL.Calculate(wr, tw, w);
                    return Steps(
                        ("Formula", "CoM_L = W_right × TW / W"),
                        ("Substitute", $"CoM_L = {wr} × {tw} / {w}"),
                        ("Result", $"CoM_L = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "CoM - Lateral Right",
                RequiredVariableKeys = ["WEIGHT_LEFT", "TRACK_WIDTH", "WEIGHT"],
                OutputVariableKey = "COM_LAT_RIGHT",
                CalculatorTitle = "CoM Lateral Right",
                Calculate = d => _comLRight.Calculate(V(d,"WEIGHT_LEFT"), V(d,"TRACK_WIDTH"), V(d,"WEIGHT")),
                GetPemdasSteps = d => {
                    // Right-side distance is taken from the left-side weight. Its text label CoM_R
                    // is also used by the longitudinal rear entry, though the output keys differ.
                    var wl = V(d,"WEIGHT_LEFT"); var tw = V(d,"TRACK_WIDTH"); var w = V(d,"WEIGHT");
                    var result = _comLRight.Calculate(wl, tw, w);
                    return Steps(
                        ("Formula", "CoM_R = W_left × TW / W"),
                        ("Substitute", $"CoM_R = {wl} × {tw} / {w}"),
                        ("Result", $"CoM_R = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Critical Speed from Radius & CoF",
                RequiredVariableKeys = ["RADIUS", "COF"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed Critical Speed",
                Calculate = d => _speedCs.Calculate(V(d,"RADIUS"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // prod = r × f is shown inside the root before the 3.86 factor. r = 300, f =
                    // 0.75 gives prod = 225.00, displayed as S = 3.86 × √(225.00).
                    var r = V(d,"RADIUS"); var f = V(d,"COF");
                    var prod = r * f;
                    var result = _speedCs.Calculate(r, f);
                    return Steps(
                        ("Formula", "S = 3.86 × √(r × f)"),
                        ("Substitute", $"S = 3.86 × √({r} × {f})"),
                        ("Simplify", $"S = 3.86 × √({prod})"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Critical Speed with Superelevation",
                RequiredVariableKeys = ["RADIUS", "COF", "SUPERELEVATION"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed with Superelevation",
                Calculate = d => _speedSe.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"SUPERELEVATION")),
                GetPemdasSteps = d => {
                    // No Simplify step: the superelevation form is shown only as the substituted
                    // expression, with f×e written out, and the number comes from _speedSe.
                    var r = V(d,"RADIUS"); var f = V(d,"COF"); var e = V(d,"SUPERELEVATION");
                    var result = _speedSe.Calculate(r, f, e);
                    return Steps(
                        ("Formula", "S = 3.86 × √(r × (f + e) / (1 − f×e))"),
                        ("Substitute", $"S = 3.86 × √({r} × ({f} + {e}) / (1 − {f}×{e}))"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Critical Velocity from Radius & CoF",
                RequiredVariableKeys = ["RADIUS", "COF"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity Critical Speed",
                Calculate = d => _velCs.Calculate(V(d,"RADIUS"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Velocity form of the critical speed entry, using 5.67. r = 300, f = 0.75
                    // gives prod = 225.00, displayed as V = 5.67 × √(225.00).
                    var r = V(d,"RADIUS"); var f = V(d,"COF");
                    var prod = r * f;
                    var result = _velCs.Calculate(r, f);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × f)"),
                        ("Substitute", $"V = 5.67 × √({r} × {f})"),
                        ("Simplify", $"V = 5.67 × √({prod})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Critical Velocity with Superelevation",
                RequiredVariableKeys = ["RADIUS", "COF", "SUPERELEVATION"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity with Superelevation",
                Calculate = d => _velSe.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"SUPERELEVATION")),
                GetPemdasSteps = d => {
                    // Velocity counterpart of the superelevation speed entry, also without a
                    // Simplify step.
                    var r = V(d,"RADIUS"); var f = V(d,"COF"); var e = V(d,"SUPERELEVATION");
                    var result = _velSe.Calculate(r, f, e);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × (f + e) / (1 − f×e))"),
                        ("Substitute", $"V = 5.67 × √({r} × ({f} + {e}) / (1 − {f}×{e}))"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Radius of Circle from Chord & Middle Ordinate",
                RequiredVariableKeys = ["CHORD", "MIDDLE_ORDINATE"],
                OutputVariableKey = "RADIUS",
                Calculate = d => _radiusCircle.Calculate(V(d,"CHORD"), V(d,"MIDDLE_ORDINATE")),
                GetPemdasSteps = d => {
                    // Example: C = 100, M = 5 gives csq = 10000, denom = 40 and m / 2m = 2.5, so
                    // Simplify shows r = 10000 / 40 + 2.5. The halving is evaluated inside the
                    // interpolation, while the C² / (8 × M) part is left as an undivided fraction
                    // for display.
                    var c = V(d,"CHORD"); var m = V(d,"MIDDLE_ORDINATE");
                    var csq = c * c;
                    var denom = 8m * m;
                    var result = _radiusCircle.Calculate(c, m);
                    return Steps(
                        ("Formula", "r = C² / (8 × M) + M / 2"),
                        ("Substitute", $"r = {c}² / (8 × {m}) + {m} / 2"),
                        ("Simplify", $"r = {csq} / {denom} + {m / 2m}"),
                        ("Result", $"r = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Speed Angle (Searle)",
                RequiredVariableKeys = ["DISTANCE", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed from Angle",
                Calculate = d => _speedAngle.Calculate(V(d,"DISTANCE"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // The angle is written into the text in degrees as given, and all trigonometry
                    // is done inside _speedAngle. θ₃ in the formula text corresponds to the
                    // ANGLE_DEGREES input.
                    var dist = V(d,"DISTANCE"); var f = V(d,"COF"); var a = V(d,"ANGLE_DEGREES");
                    var result = _speedAngle.Calculate(dist, f, a);
                    return Steps(
                        ("Formula", "s = √(30 × f × d) / (cos θ₃ + f × sin θ₃)"),
                        ("Substitute", $"s = √(30 × {f} × {dist}) / (cos {a}° + {f} × sin {a}°)"),
                        ("Result", $"s = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Maximum Speed from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Maximum Speed",
                Calculate = d => _speedMax.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // Maximum and minimum forms differ only by + or − tan(θ) inside the root. With
                    // CoF and angle fixed, these two entries bracket a speed.
                    var r = V(d,"RADIUS"); var f = V(d,"COF"); var a = V(d,"ANGLE_DEGREES");
                    var result = _speedMax.Calculate(r, f, a);
                    return Steps(
                        ("Formula", "S_max = 3.86 × √(r × (f + tan(θ)))"),
                        ("Substitute", $"S_max = 3.86 × √({r} × ({f} + tan({a}°)))"),
                        ("Result", $"S_max = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Minimum Speed from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Minimum Speed",
                Calculate = d => _speedMin.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // Minimum counterpart. If tan(θ) exceeds f, the expression inside the root is
                    // negative; the outcome of that case depends on _speedMin, since nothing is
                    // evaluated here.
                    var r = V(d,"RADIUS"); var f = V(d,"COF"); var a = V(d,"ANGLE_DEGREES");
                    var result = _speedMin.Calculate(r, f, a);
                    return Steps(
                        ("Formula", "S_min = 3.86 × √(r × (f − tan(θ)))"),
                        ("Substitute", $"S_min = 3.86 × √({r} × ({f} − tan({a}°)))"),
                        ("Result", $"S_min = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Radius & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity from Angle",
                Calculate = d => _velAngle.Calculate(V(d,"RADIUS"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // Takes only radius and angle, with no CoF. The displayed formula is 5.67 ×
                    // √(r × tan θ).
                    var r = V(d,"RADIUS"); var a = V(d,"ANGLE_DEGREES");
                    var result = _velAngle.Calculate(r, a);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × tan(θ))"),
                        ("Substitute", $"V = 5.67 × √({r} × tan({a}°))"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Maximum Velocity from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Maximum Velocity",
                Calculate = d => _velMax.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // Velocity maximum, same + tan(θ) shape as the speed entry, using 5.67 and
                    // ft/s.
                    var r = V(d,"RADIUS"); var f = V(d,"COF"); var a = V(d,"ANGLE_DEGREES");
                    var result = _velMax.Calculate(r, f, a);
                    return Steps(
                        ("Formula", "V_max = 5.67 × √(r × (f + tan(θ)))"),
                        ("Substitute", $"V_max = 5.67 × √({r} × ({f} + tan({a}°)))"),
                        ("Result", $"V_max = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Minimum Velocity from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Minimum Velocity",
                Calculate = d => _velMin.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // Velocity minimum, same − tan(θ) shape as the speed entry.
                    var r = V(d,"RADIUS"); var f = V(d,"COF"); var a = V(d,"ANGLE_DEGREES");
                    var result = _velMin.Calculate(r, f, a);
                    return Steps(
                        ("Formula", "V_min = 5.67 × √(r × (f − tan(θ)))"),
                        ("Substitute", $"V_min = 5.67 × √({r} × ({f} − tan({a}°)))"),
                        ("Result", $"V_min = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Apogee Height from Velocity & Launch Angle",
                RequiredVariableKeys = ["VELOCITY", "ANGLE_DEGREES"],
                OutputVariableKey = "APOGEE",
                CalculatorTitle = "Apogee",
                Calculate = d => _apogee.Calculate(V(d,"VELOCITY"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d => {
                    // The displayed denominator collapses 2 × 32.2 into 64.4 between the Formula
                    // and Substitute lines. vel = 50 at 30° is shown as h = (50 × sin(30°))² /
                    // 64.4.
                    var vel = V(d,"VELOCITY"); var a = V(d,"ANGLE_DEGREES");
                    var result = _apogee.Calculate(vel, a);
                    return Steps(
                        ("Formula", "h = (V × sin(θ))² / (2 × 32.2)"),
                        ("Substitute", $"h = ({vel} × sin({a}°))² / 64.4"),
                        ("Result", $"h = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Airborne Speed (with Grade)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "GRADE_RATIO"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed Airborne",
                Calculate = d => _speedAir.Calculate(V(d,"DISTANCE"), V(d,"DROP"), GradeToTheta(V(d,"GRADE_RATIO")), 1m),
                GetPemdasSteps = d => {
                    // theta is computed once with GradeToTheta and used both in the Substitute
                    // text and in the calculator call. This mirrors Calculate, which derives it
                    // the same way and also passes 1m as the last argument. Example: grade 0.05
                    // gives theta of about 2.8624, so the text shows cos 2.8624° and tan 2.8624°.
                    var dist = V(d,"DISTANCE"); var drop = V(d,"DROP"); var grade = V(d,"GRADE_RATIO");
                    var theta = GradeToTheta(grade);
                    var result = _speedAir.Calculate(dist, drop, theta, 1m);
                    return Steps(
                        ("Formula", "S = 2.73 × d / ( cos θ × √( h + d × tan θ ) ), θ = arctan(m)"),
                        ("Substitute", $"S = 2.73 × {dist} / ( cos {theta}° × √( {drop} + {dist} × tan {theta}° ) )"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Airborne Speed (Level Road)",
                RequiredVariableKeys = ["DISTANCE", "DROP"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed Airborne Level",
                Calculate = d => _speedAirLvl.Calculate(V(d,"DISTANCE"), V(d,"DROP")),
                GetPemdasSteps = d => {
                    // Level-road form with no angle. d = 40, h = 4 is displayed as S = 2.73 × 40 /
                    // √4.
                    var dist = V(d,"DISTANCE"); var drop = V(d,"DROP");
                    var result = _speedAirLvl.Calculate(dist, drop);
                    return Steps(
                        ("Formula", "S = 2.73 × d / √h"),
                        ("Substitute", $"S = 2.73 × {dist} / √{drop}"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Airborne Speed (Angled Departure)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed Fall",
                Calculate = d => _speedFall.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"ANGLE_DEGREES"), 1m),
                GetPemdasSteps = d => {
                    // Takes ANGLE_DEGREES directly instead of a grade ratio, with the same
                    // trailing 1m as Calculate. Its formula text has the same shape as the grade
                    // entry.
                    var dist = V(d,"DISTANCE"); var drop = V(d,"DROP"); var a = V(d,"ANGLE_DEGREES");
                    var result = _speedFall.Calculate(dist, drop, a, 1m);
                    return Steps(
                        ("Formula", "S = 2.73 × d / (cos(θ) × √(h + d×tan(θ)))"),
                        ("Substitute", $"S = 2.73 × {dist} / (cos({a}°) × √({drop} + {dist}×tan({a}°)))"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Airborne Velocity (with Grade)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "GRADE_RATIO"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity Airborne",
                Calculate = d => _velAir.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"GRADE_RATIO")),
                GetPemdasSteps = d => {
                    // Unlike the speed version, the grade ratio m is passed to _velAir unchanged
                    // and shown inside √(1 + m²) and d×m, so no GradeToTheta conversion happens on
                    // this path.
                    var dist = V(d,"DISTANCE"); var drop = V(d,"DROP"); var grade = V(d,"GRADE_RATIO");
                    var result = _velAir.Calculate(dist, drop, grade);
                    return Steps(
                        ("Formula", "V = 4.01 × d × √(1 + m²) / √(h + d×m)"),
                        ("Substitute", $"V = 4.01 × {dist} × √(1 + {grade}²) / √({drop} + {dist}×{grade})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Airborne Velocity (Level Road)",
                RequiredVariableKeys = ["DISTANCE", "DROP"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity Airborne Level",
                Calculate = d => _velAirLvl.Calculate(V(d,"DISTANCE"), V(d,"DROP")),
                GetPemdasSteps = d => {
                    // Velocity level-road form using 4.01 in place of 2.73, reported in ft/s.
                    var dist = V(d,"DISTANCE"); var drop = V(d,"DROP");
                    var result = _velAirLvl.Calculate(dist, drop);
                    return Steps(
                        ("Formula", "V = 4.01 × d / √h"),
                        ("Substitute", $"V = 4.01 × {dist} / √{drop}"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Airborne Velocity (Angled Departure)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity Fall",
                Calculate = d => _velFall.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"ANGLE_DEGREES"), 1m),
                GetPemdasSteps = d => {
                    // Velocity angled-departure form, passing the angle and 1m exactly as
                    // Calculate does.
                    var dist = V(d,"DISTANCE"); var drop = V(d,"DROP"); var a = V(d,"ANGLE_DEGREES");
                    var result = _velFall.Calculate(dist, drop, a, 1m);
                    return Steps(
                        ("Formula", "V = 4.01 × d / (cos(θ) × √(h + d×tan(θ)))"),
                        ("Substitute", $"V = 4.01 × {dist} / (cos({a}°) × √({drop} + {dist}×tan({a}°)))"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Horizontal Speed Component",
                RequiredVariableKeys = ["ANGLE_DEGREES", "SPEED_HYPOTENUSE"],
                OutputVariableKey = "SPEED_HORIZONTAL",
                CalculatorTitle = "Horizontal Speed",
                Calculate = d => _speedH.Calculate(V(d,"ANGLE_DEGREES"), V(d,"SPEED_HYPOTENUSE")),
                GetPemdasSteps = d => {
                    // The two component entries split one hypotenuse speed by the cosine and sine
                    // of the same angle. With 30° and 40 mph, the texts read cos(30°) × 40 and
                    // sin(30°) × 40.
                    var a = V(d,"ANGLE_DEGREES"); var hyp = V(d,"SPEED_HYPOTENUSE");
                    var result = _speedH.Calculate(a, hyp);
                    return Steps(
                        ("Formula", "S_h = cos(θ) × S_hyp"),
                        ("Substitute", $"S_h = cos({a}°) × {hyp}"),
                        ("Result", $"S_h = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Vertical Speed Component",
                RequiredVariableKeys = ["ANGLE_DEGREES", "SPEED_HYPOTENUSE"],
                OutputVariableKey = "SPEED_VERTICAL",
                CalculatorTitle = "Vertical Speed",
                Calculate = d => _speedVt.Calculate(V(d,"ANGLE_DEGREES"), V(d,"SPEED_HYPOTENUSE")),
                GetPemdasSteps = d => {
                    // Vertical component, written to SPEED_VERTICAL, with the same inputs as the
                    // horizontal entry.
                    var a = V(d,"ANGLE_DEGREES"); var hyp = V(d,"SPEED_HYPOTENUSE");
                    var result = _speedVt.Calculate(a, hyp);
                    return Steps(
                        ("Formula", "S_v = sin(θ) × S_hyp"),
                        ("Substitute", $"S_v = sin({a}°) × {hyp}"),
                        ("Result", $"S_v = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Distance to Swerve from Speed & CoF",
                RequiredVariableKeys = ["SPEED", "COF"],
                OutputVariableKey = "DISTANCE",
                CalculatorTitle = "Distance to Swerve",
                Calculate = d => _distSwerve.Calculate(V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Same inputs, output key and formula text as Distance from Speed & CoF, but
                    // backed by _distSwerve. A consumer choosing by inputs sees both. sq and denom
                    // are computed identically: S = 45, f = 0.75 gives 2025 / 22.50.
                    var spd = V(d,"SPEED"); var cof = V(d,"COF");
                    var sq = spd * spd;
                    var denom = 30m * cof;
                    var result = _distSwerve.Calculate(spd, cof);
                    return Steps(
                        ("Formula", "d = S² / (30 × f)"),
                        ("Substitute", $"d = {spd}² / (30 × {cof})"),
                        ("Simplify", $"d = {sq} / {denom}"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Propensity to Roll from Track Width & CG Height",
                RequiredVariableKeys = ["TRACK_WIDTH", "CG_HEIGHT"],
                OutputVariableKey = "PROPENSITY_TO_ROLL",
                CalculatorTitle = "Propensity to Roll",
                Calculate = d => _propRoll.Calculate(V(d,"TRACK_WIDTH"), V(d,"CG_HEIGHT")),
                GetPemdasSteps = d => {
                    // PTR is a unitless ratio. TW = 5, CG = 2 is displayed as PTR = 5 / (2 × 2),
                    // and its output key feeds the next entry.
                    var tw = V(d,"TRACK_WIDTH"); var cg = V(d,"CG_HEIGHT");
                    var result = _propRoll.Calculate(tw, cg);
                    return Steps(
                        ("Formula", "PTR = TW / (2 × CG)"),
                        ("Substitute", $"PTR = {tw} / (2 × {cg})"),
                        ("Result", $"PTR = {result}"));
                }},

            new FormulaDefinition {
                Name = "Rollover Velocity from Radius & Propensity to Roll",
                RequiredVariableKeys = ["RADIUS", "PROPENSITY_TO_ROLL"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity to Roll (from Propensity)",
                Calculate = d => _velRoll.Calculate(V(d,"RADIUS"), V(d,"PROPENSITY_TO_ROLL")),
                GetPemdasSteps = d => {
                    // r = 500, PTR = 1.25 gives prod = 625.00, displayed as V = 5.67 × √(625.00).
                    var r = V(d,"RADIUS"); var ptr = V(d,"PROPENSITY_TO_ROLL");
                    var prod = r * ptr;
                    var result = _velRoll.Calculate(r, ptr);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × PTR)"),
                        ("Substitute", $"V = 5.67 × √({r} × {ptr})"),
                        ("Simplify", $"V = 5.67 × √({prod})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Rollover Velocity from Radius, Track Width & CG Height",
                RequiredVariableKeys = ["RADIUS", "TRACK_WIDTH", "CG_HEIGHT"],
                OutputVariableKey = "VELOCITY",
                CalculatorTitle = "Velocity to Roll (from Track/CG)",
                Calculate = d => _velRollProp.Calculate(V(d,"RADIUS"), V(d,"TRACK_WIDTH"), V(d,"CG_HEIGHT")),
                GetPemdasSteps = d => {
                    // Combines the previous two entries by writing TW / (2 × CG) inside the root,
                    // so callers holding TRACK_WIDTH and CG_HEIGHT need not compute PTR first.
                    var r = V(d,"RADIUS"); var tw = V(d,"TRACK_WIDTH"); var cg = V(d,"CG_HEIGHT");
                    var result = _velRollProp.Calculate(r, tw, cg);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × TW / (2 × CG))"),
                        ("Substitute", $"V = 5.67 × √({r} × {tw} / (2 × {cg}))"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Lateral Friction from Speed & Radius",
                RequiredVariableKeys = ["SPEED", "RADIUS"],
                OutputVariableKey = "LATERAL_FRICTION",
                CalculatorTitle = "Lateral Friction Equation (Speed)",
                Calculate = d => _latFS.Calculate(V(d,"SPEED"), V(d,"RADIUS")),
                GetPemdasSteps = d => {
                    // Uses 15 × r with speed. S = 30, r = 200 gives sq = 900 and denom = 3000,
                    // shown as f_lat = 900 / 3000.
                    var spd = V(d,"SPEED"); var r = V(d,"RADIUS");
                    var sq = spd * spd;
                    var denom = 15m * r;
                    var result = _latFS.Calculate(spd, r);
                    return Steps(
                        ("Formula", "f_lat = S² / (15 × r)"),
                        ("Substitute", $"f_lat = {spd}² / (15 × {r})"),
                        ("Simplify", $"f_lat = {sq} / {denom}"),
                        ("Result", $"f_lat = {result}"));
                }},

            new FormulaDefinition {
                Name = "Lateral Friction from Velocity & Radius",
                RequiredVariableKeys = ["VELOCITY", "RADIUS"],
                OutputVariableKey = "LATERAL_FRICTION",
                CalculatorTitle = "Lateral Friction Equation (Velocity)",
                Calculate = d => _latFV.Calculate(V(d,"VELOCITY"), V(d,"RADIUS")),
                GetPemdasSteps = d => {
                    // Uses 32.2 × r with velocity. V = 44, r = 200 gives vel2 = 1936 and denom =
                    // 6440.0.
                    var vel = V(d,"VELOCITY"); var r = V(d,"RADIUS");
                    var vel2 = vel * vel;
                    var denom = 32.2m * r;
                    var result = _latFV.Calculate(vel, r);
                    return Steps(
                        ("Formula", "f_lat = V² / (32.2 × r)"),
                        ("Substitute", $"f_lat = {vel}² / (32.2 × {r})"),
                        ("Simplify", $"f_lat = {vel2} / {denom}"),
                        ("Result", $"f_lat = {result}"));
                }},

            new FormulaDefinition {
                Name = "Lean Angle from Velocity & Radius",
                RequiredVariableKeys = ["VELOCITY", "RADIUS"],
                OutputVariableKey = "LEAN_ANGLE",
                CalculatorTitle = "Lean Angle",
                Calculate = d => _leanAngle.Calculate(V(d,"VELOCITY"), V(d,"RADIUS")),
                GetPemdasSteps = d => {
                    // Uses the same V² / (32.2 × r) ratio as the velocity lateral-friction entry,
                    // wrapped in atan and converted to degrees. The ratio is not shown as a
                    // separate step, and the number comes from _leanAngle.
                    var vel = V(d,"VELOCITY"); var r = V(d,"RADIUS");
                    var result = _leanAngle.Calculate(vel, r);
                    return Steps(
                        ("Formula", "θ = atan(V² / (32.2 × r)) × (180/π)"),
                        ("Substitute", $"θ = atan({vel}² / (32.2 × {r})) × (180/π)"),
                        ("Result", $"θ = {result}°"));
                }},

            new FormulaDefinition {
                Name = "Minimum Radius to Negotiate from Speed",
                RequiredVariableKeys = ["SPEED", "COF"],
                OutputVariableKey = "RADIUS",
                CalculatorTitle = "Radius to Negotiate (Speed)",
                Calculate = d => _radNegS.Calculate(V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Rearranges the lateral relation to solve for radius. S = 30, f = 0.6 gives
                    // sq = 900 and denom = 15 × 0.6 = 9.0.
                    var spd = V(d,"SPEED"); var cof = V(d,"COF");
                    var sq = spd * spd;
                    var denom = 15m * cof;
                    var result = _radNegS.Calculate(spd, cof);
                    return Steps(
                        ("Formula", "r = S² / (15 × f)"),
                        ("Substitute", $"r = {spd}² / (15 × {cof})"),
                        ("Simplify", $"r = {sq} / {denom}"),
                        ("Result", $"r = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Minimum Radius to Negotiate from Velocity",
                RequiredVariableKeys = ["VELOCITY", "COF"],
                OutputVariableKey = "RADIUS",
                CalculatorTitle = "Radius to Negotiate (Velocity)",
                Calculate = d => _radNegV.Calculate(V(d,"VELOCITY"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // V = 44, f = 0.8 gives vel2 = 1936 and denom = 32.2 × 0.8 = 25.76, shown as r
                    // = 1936 / 25.76.
                    var vel = V(d,"VELOCITY"); var cof = V(d,"COF");
                    var vel2 = vel * vel;
                    var denom = 32.2m * cof;
                    var result = _radNegV.Calculate(vel, cof);
                    return Steps(
                        ("Formula", "r = V² / (32.2 × f)"),
                        ("Substitute", $"r = {vel}² / (32.2 × {cof})"),
                        ("Simplify", $"r = {vel2} / {denom}"),
                        ("Result", $"r = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Speed from RPM, Tire Diameter, Gear & Axle Ratio",
                RequiredVariableKeys = ["RPM", "TIRE_DIAMETER", "GEAR_RATIO", "AXLE_RATIO"],
                OutputVariableKey = "SPEED",
                CalculatorTitle = "Speed from RPM",
                Calculate = d => _speedRpm.Calculate(V(d,"RPM"), V(d,"TIRE_DIAMETER"), V(d,"GEAR_RATIO"), V(d,"AXLE_RATIO")),
                GetPemdasSteps = d => {
                    // Four inputs and no intermediate. π and 1056 appear only as text, and the
                    // arithmetic is left to _speedRpm.
                    var rpm = V(d,"RPM"); var tire = V(d,"TIRE_DIAMETER");
                    var gear = V(d,"GEAR_RATIO"); var axle = V(d,"AXLE_RATIO");
                    var result = _speedRpm.Calculate(rpm, tire, gear, axle);
                    return Steps(
                        ("Formula", "S = π × RPM × TireDia / (GR × AR × 1056)"),
                        ("Substitute", $"S = π × {rpm} × {tire} / ({gear} × {axle} × 1056)"),
                        ("Result", $"S = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Projection Efficiency from Velocity & Distance",
                RequiredVariableKeys = ["VELOCITY", "DISTANCE"],
                OutputVariableKey = "PROJECTION_EFFICIENCY",
                CalculatorTitle = "Projection Efficiency",
                Calculate = d => _projEff.Calculate(V(d,"VELOCITY"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // V = 50, d = 100 gives vel2 = 2500, shown as PE = 64.4 × 100 / 2500. A zero
                    // velocity is not checked here.
                    var vel = V(d,"VELOCITY"); var dist = V(d,"DISTANCE");
                    var vel2 = vel * vel;
                    var result = _projEff.Calculate(vel, dist);
                    return Steps(
                        ("Formula", "PE = 64.4 × d / V²"),
                        ("Substitute", $"PE = 64.4 × {dist} / {vel}²"),
                        ("Simplify", $"PE = 64.4 × {dist} / {vel2}"),
                        ("Result", $"PE = {result}"));
                }},

            new FormulaDefinition {
                Name = "Momentum from Weight & Speed",
                RequiredVariableKeys = ["WEIGHT", "SPEED"],
                OutputVariableKey = "MOMENTUM",
                CalculatorTitle = "General Momentum (Speed)",
                Calculate = d => _momS.Calculate(V(d,"WEIGHT"), V(d,"SPEED")),
                GetPemdasSteps = d => {
                    // Weight times speed over the divisor 21.97 written in the text. This entry
                    // and the next both write MOMENTUM.
                    var w = V(d,"WEIGHT"); var spd = V(d,"SPEED");
                    var result = _momS.Calculate(w, spd);
                    return Steps(
                        ("Formula", "p = W × S / 21.97"),
                        ("Substitute", $"p = {w} × {spd} / 21.97"),
                        ("Result", $"p = {result}"));
                }},

            new FormulaDefinition {
                Name = "Momentum from Weight & Velocity",
                RequiredVariableKeys = ["WEIGHT", "VELOCITY"],
                OutputVariableKey = "MOMENTUM",
                CalculatorTitle = "General Momentum (Velocity)",
                Calculate = d => _momV.Calculate(V(d,"WEIGHT"), V(d,"VELOCITY")),
                GetPemdasSteps = d => {
                    // Velocity version, showing 32.2 as the divisor in place of the speed entry's
                    // 21.97.
                    var w = V(d,"WEIGHT"); var vel = V(d,"VELOCITY");
                    var result = _momV.Calculate(w, vel);
                    return Steps(
                        ("Formula", "p = W × V / 32.2"),
                        ("Substitute", $"p = {w} × {vel} / 32.2"),
                        ("Result", $"p = {result}"));
                }},

            new FormulaDefinition {
                Name = "Combined Speed from Initial Speed, Distance & CoF",
                RequiredVariableKeys = ["SPEED_INITIAL", "DISTANCE", "COF"],
                OutputVariableKey = "SPEED_COMBINED",
                Calculate = d => _speedComb.Calculate(V(d,"SPEED_INITIAL"), V(d,"DISTANCE"), V(d,"COF"), true),
                GetPemdasSteps = d => {
                    // inner combines the squared initial speed and the sliding term. S₀ = 20, d =
                    // 50, f = 0.7 gives 400 + 1050.0 = 1450.0. The literal true passed to
                    // _speedComb matches the one in Calculate, so both produce the same number.
                    var si = V(d,"SPEED_INITIAL"); var dist = V(d,"DISTANCE"); var cof = V(d,"COF");
                    var inner = si * si + 30m * dist * cof;
                    var result = _speedComb.Calculate(si, dist, cof, true);
                    return Steps(
                        ("Formula", "S_c = √(S₀² + 30 × d × f)"),
                        ("Substitute", $"S_c = √({si}² + 30 × {dist} × {cof})"),
                        ("Simplify", $"S_c = √({inner})"),
                        ("Result", $"S_c = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Combined Velocity from Initial Velocity, Distance & CoF",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "DISTANCE", "COF"],
                OutputVariableKey = "VELOCITY_COMBINED",
                Calculate = d => _velComb.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // V₀ = 30, d = 50, f = 0.7 gives 900 + 2254.00 = 3154.00. No flag argument is
                    // passed here, unlike the speed version.
                    var vi = V(d,"VELOCITY_INITIAL"); var dist = V(d,"DISTANCE"); var cof = V(d,"COF");
                    var inner = vi * vi + 64.4m * dist * cof;
                    var result = _velComb.Calculate(vi, dist, cof);
                    return Steps(
                        ("Formula", "V_c = √(V₀² + 64.4 × d × f)"),
                        ("Substitute", $"V_c = √({vi}² + 64.4 × {dist} × {cof})"),
                        ("Simplify", $"V_c = √({inner})"),
                        ("Result", $"V_c = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Delta-S₁ from CoF & Distance",
                RequiredVariableKeys = ["COF", "DISTANCE"],
                OutputVariableKey = "DELTA_S1",
                CalculatorTitle = "Delta-S Vehicle 1",
                Calculate = d => _dS1.Calculate(V(d,"COF"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // Sliding-stop shape with CoF first in the argument order. f = 0.5, d = 60
                    // gives prod = 30 × 0.5 × 60 = 900.0.
                    var cof = V(d,"COF"); var dist = V(d,"DISTANCE");
                    var prod = 30m * cof * dist;
                    var result = _dS1.Calculate(cof, dist);
                    return Steps(
                        ("Formula", "ΔS₁ = √(30 × f × d)"),
                        ("Substitute", $"ΔS₁ = √(30 × {cof} × {dist})"),
                        ("Simplify", $"ΔS₁ = √({prod})"),
                        ("Result", $"ΔS₁ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Delta-V₁ from CoF & Distance",
                RequiredVariableKeys = ["COF", "DISTANCE"],
                OutputVariableKey = "DELTA_V1",
                CalculatorTitle = "CyneNia Vehicle 1",
                Calculate = d => _dV1.Calculate(V(d,"COF"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // f = 0.5, d = 60 gives prod = 64.4 × 0.5 × 60 = 1932.00, shown as ΔV₁ =
                    // √(1932.00).
                    var cof = V(d,"COF"); var dist = V(d,"DISTANCE");
                    var prod = 64.4m * cof * dist;
                    var result = _dV1.Calculate(cof, dist);
                    return Steps(
                        ("Formula", "ΔV₁ = √(64.4 × f × d)"),
                        ("Substitute", $"ΔV₁ = √(64.4 × {cof} × {dist})"),
                        ("Simplify", $"ΔV₁ = √({prod})"),
                        ("Result", $"ΔV₁ = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Delta-S₂ from Weights & Delta-S₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_S1"],
                OutputVariableKey = "DELTA_S2",
                CalculatorTitle = "Delta-S Vehicle 2 (from Speed)",
                Calculate = d => _dS2S.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_S1")),
                GetPemdasSteps = d => {
                    // The vehicle-2 entries scale vehicle 1's change by W₁ over W₂. w1 = 3000, w2
                    // = 4000, ΔS₁ = 20 shows ΔS₂ = 3000 × 20 / 4000. The calculator receives (w1,
                    // w2, ds1), while the text orders them w1, ds1, w2.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2"); var ds1 = V(d,"DELTA_S1");
                    var result = _dS2S.Calculate(w1, w2, ds1);
                    return Steps(
                        ("Formula", "ΔS₂ = W₁ × ΔS₁ / W₂"),
                        ("Substitute", $"ΔS₂ = {w1} × {ds1} / {w2}"),
                        ("Result", $"ΔS₂ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Delta-S₂ from Weights & Delta-V₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_V1"],
                OutputVariableKey = "DELTA_S2",
                CalculatorTitle = "Delta-S Vehicle 2 (from Velocity)",
                Calculate = d => _dS2V.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_V1")),
                GetPemdasSteps = d => {
                    // Takes ΔV₁ in ft/s and reports ΔS₂ in mph, so the text divides by 1.466 as
                    // well as W₂.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2"); var dv1 = V(d,"DELTA_V1");
                    var result = _dS2V.Calculate(w1, w2, dv1);
                    return Steps(
                        ("Formula", "ΔS₂ = W₁ × ΔV₁ / (W₂ × 1.466)"),
                        ("Substitute", $"ΔS₂ = {w1} × {dv1} / ({w2} × 1.466)"),
                        ("Result", $"ΔS₂ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Delta-V₂ from Weights & Delta-S₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_S1"],
                OutputVariableKey = "DELTA_V2",
                CalculatorTitle = "CyneNia Vehicle 2 (from Speed)",
                Calculate = d => _dV2S.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_S1")),
                GetPemdasSteps = d => {
                    // The reverse unit mix: ΔS₁ in mph multiplied by 1.466 to give ΔV₂ in ft/s.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2"); var ds1 = V(d,"DELTA_S1");
                    var result = _dV2S.Calculate(w1, w2, ds1);
                    return Steps(
                        ("Formula", "ΔV₂ = W₁ × ΔS₁ × 1.466 / W₂"),
                        ("Substitute", $"ΔV₂ = {w1} × {ds1} × 1.466 / {w2}"),
                        ("Result", $"ΔV₂ = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Delta-V₂ from Weights & Delta-V₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_V1"],
                OutputVariableKey = "DELTA_V2",
                CalculatorTitle = "CyneNia Vehicle 2 (from Velocity)",
                Calculate = d => _dV2V.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_V1")),
                GetPemdasSteps = d => {
                    // Same weight ratio with velocity on both sides, so no 1.466 factor appears.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2"); var dv1 = V(d,"DELTA_V1");
                    var result = _dV2V.Calculate(w1, w2, dv1);
                    return Steps(
                        ("Formula", "ΔV₂ = W₁ × ΔV₁ / W₂"),
                        ("Substitute", $"ΔV₂ = {w1} × {dv1} / {w2}"),
                        ("Result", $"ΔV₂ = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "PDOF-Corrected Delta-S₁ (Speed-Based)",
                RequiredVariableKeys = ["DELTA_S1", "PDOF_1"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof1S.Calculate(V(d,"DELTA_S1"), V(d,"PDOF_1")),
                GetPemdasSteps = d => {
                    // cos is evaluated locally in double for the Evaluate cos line only; _pdof1S
                    // does its own work for the result. A double-to-decimal cast keeps 15
                    // significant digits, so cos(60°), which double gives as 0.5000000000000001,
                    // shows as 0.5. At 90°, double gives about 6.1e-17 rather than 0, so the line
                    // shows a tiny nonzero value.
                    var ds1 = V(d,"DELTA_S1"); var pdof1 = V(d,"PDOF_1");
                    var cos = (decimal)Math.Cos((double)pdof1 * Math.PI / 180.0);
                    var result = _pdof1S.Calculate(ds1, pdof1);
                    return Steps(
                        ("Formula", "R = ΔS₁ / cos(PDOF₁)"),
                        ("Substitute", $"R = {ds1} / cos({pdof1}°)"),
                        ("Evaluate cos", $"cos({pdof1}°) = {cos}"),
                        ("Result", $"R = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "PDOF-Corrected Delta-V₁ (Velocity-Based)",
                RequiredVariableKeys = ["DELTA_V1", "PDOF_1"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof1V.Calculate(V(d,"DELTA_V1"), V(d,"PDOF_1")),
                GetPemdasSteps = d => {
                    // Same local cosine as the ΔS₁ entry. All four PDOF entries write CYNENIA, so
                    // an entry that reads CYNENIA accepts whichever one produced it.
                    var dv1 = V(d,"DELTA_V1"); var pdof1 = V(d,"PDOF_1");
                    var cos = (decimal)Math.Cos((double)pdof1 * Math.PI / 180.0);
                    var result = _pdof1V.Calculate(dv1, pdof1);
                    return Steps(
                        ("Formula", "R = ΔV₁ / cos(PDOF₁)"),
                        ("Substitute", $"R = {dv1} / cos({pdof1}°)"),
                        ("Evaluate cos", $"cos({pdof1}°) = {cos}"),
                        ("Result", $"R = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "PDOF-Corrected Delta-S₂ (Speed-Based)",
                RequiredVariableKeys = ["DELTA_S2", "PDOF_2"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof2S.Calculate(V(d,"DELTA_S2"), V(d,"PDOF_2")),
                GetPemdasSteps = d => {
                    // Vehicle-2 speed variant, reading DELTA_S2 and PDOF_2 with the same local
                    // cosine step.
                    var ds2 = V(d,"DELTA_S2"); var pdof2 = V(d,"PDOF_2");
                    var cos = (decimal)Math.Cos((double)pdof2 * Math.PI / 180.0);
                    var result = _pdof2S.Calculate(ds2, pdof2);
                    return Steps(
                        ("Formula", "R = ΔS₂ / cos(PDOF₂)"),
                        ("Substitute", $"R = {ds2} / cos({pdof2}°)"),
                        ("Evaluate cos", $"cos({pdof2}°) = {cos}"),
                        ("Result", $"R = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "PDOF-Corrected Delta-V₂ (Velocity-Based)",
                RequiredVariableKeys = ["DELTA_V2", "PDOF_2"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof2V.Calculate(V(d,"DELTA_V2"), V(d,"PDOF_2")),
                GetPemdasSteps = d => {
                    // Vehicle-2 velocity variant, reading DELTA_V2 and PDOF_2.
                    var dv2 = V(d,"DELTA_V2"); var pdof2 = V(d,"PDOF_2");
                    var cos = (decimal)Math.Cos((double)pdof2 * Math.PI / 180.0);
                    var result = _pdof2V.Calculate(dv2, pdof2);
                    return Steps(
                        ("Formula", "R = ΔV₂ / cos(PDOF₂)"),
                        ("Substitute", $"R = {dv2} / cos({pdof2}°)"),
                        ("Evaluate cos", $"cos({pdof2}°) = {cos}"),
                        ("Result", $"R = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Pre-Impact Speed V1 - Inline Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "SPEED_2", "POST_COLLISION_SPEED_1", "POST_COLLISION_SPEED_2"],
                OutputVariableKey = "SPEED_1",
                Calculate = d => _inline.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"POST_COLLISION_SPEED_1"), V(d,"POST_COLLISION_SPEED_2"), false),
                GetPemdasSteps = d => {
                    // Solves in-line momentum for vehicle 1's approach speed, showing each
                    // product, then the numerator, then the division by W1. Example: W1 = 3000, W2
                    // = 2000, V3 = 20, V4 = 30, V2 = 10 gives 60000, 60000 and 20000, a numerator
                    // of 100000, shown as V1 = 100000 / 3000. The false passed to the calculator
                    // matches Calculate.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2");
                    var s2 = V(d,"SPEED_2");
                    var sf1 = V(d,"POST_COLLISION_SPEED_1"); var sf2 = V(d,"POST_COLLISION_SPEED_2");
                    // part3 is subtracted because vehicle 2's approach momentum moves to the other
                    // side of the balance, as the Rearrange line shows.
                    var part1 = w1 * sf1; var part2 = w2 * sf2; var part3 = w2 * s2;
                    var num = part1 + part2 - part3;
                    var result = _inline.Calculate(w1, w2, s2, sf1, sf2, false);
                    // Seven steps, the longest list in the catalog, numbered 1 to 7 by Steps.
                    return Steps(
                        ("Formula", "(W1)(V1) + (W2)(V2) = (W1)(V3) + (W2)(V4)"),
                        ("Rearrange", "V1 = [W1×V3 + W2×V4 − W2×V2] / W1"),
                        ("W1×V3", $"{w1} × {sf1} = {part1}"),
                        ("W2×V4", $"{w2} × {sf2} = {part2}"),
                        ("W2×V2", $"{w2} × {s2} = {part3}"),
                        ("Numerator", $"{part1} + {part2} − {part3} = {num}"),
                        ("Result", $"V1 = {num} / {w1} = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Approach Speed V1 - 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_SPEED_1", "DEPARTURE_ANGLE_1",
                    "POST_COLLISION_SPEED_2", "DEPARTURE_ANGLE_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "SPEED_1",
                CalculatorTitle = "360° Momentum - Veh 1 Speed",
                Calculate = d => _360S1.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"),
                    V(d,"POST_COLLISION_SPEED_1"), V(d,"DEPARTURE_ANGLE_1"),
                    V(d,"POST_COLLISION_SPEED_2"), V(d,"DEPARTURE_ANGLE_2"),
                    V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Only the angles and vehicle 2's approach values are interpolated into the
                    // text. The weights and post-collision speeds in the Total Momentum line stay
                    // symbolic, and all vector arithmetic happens inside _360S1.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2");
                    var sf1 = V(d,"POST_COLLISION_SPEED_1"); var dep1 = V(d,"DEPARTURE_ANGLE_1");
                    var sf2 = V(d,"POST_COLLISION_SPEED_2"); var dep2 = V(d,"DEPARTURE_ANGLE_2");
                    var s2 = V(d,"SPEED_2"); var app2 = V(d,"APPROACH_ANGLE_2");
                    var result = _360S1.Calculate(w1, w2, sf1, dep1, sf2, dep2, s2, app2);
                    return Steps(
                        ("Formula", "S₁ = √((Px_total − Px_V2)² + (Py_total − Py_V2)²) / w₁"),
                        ("Total Momentum", $"Px = w₁×sf₁×sin({dep1}°) + w₂×sf₂×sin({dep2}°)"),
                        ("V2 Approach Px", $"Px₂ = {w2} × {s2} × sin({app2}°)"),
                        ("Solve V1 Px/Py", $"Px₁ = Px − Px₂  |  Py₁ = Py − Py₂"),
                        ("Result", $"S₁ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Approach Speed V2 - 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_SPEED_1", "DEPARTURE_ANGLE_1",
                    "POST_COLLISION_SPEED_2", "DEPARTURE_ANGLE_2", "SPEED_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "SPEED_2",
                CalculatorTitle = "360° Momentum - Veh 2 Speed",
                Calculate = d => _360S2.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"),
                    V(d,"POST_COLLISION_SPEED_1"), V(d,"DEPARTURE_ANGLE_1"),
                    V(d,"POST_COLLISION_SPEED_2"), V(d,"DEPARTURE_ANGLE_2"),
                    V(d,"SPEED_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d => {
                    // Mirror of the vehicle-1 entry: SPEED_1 and APPROACH_ANGLE_1 replace vehicle
                    // 2's approach inputs, and the output is SPEED_2.
                    var w1 = V(d,"WEIGHT_1"); var w2 = V(d,"WEIGHT_2");
                    var sf1 = V(d,"POST_COLLISION_SPEED_1"); var dep1 = V(d,"DEPARTURE_ANGLE_1");
                    var sf2 = V(d,"POST_COLLISION_SPEED_2"); var dep2 = V(d,"DEPARTURE_ANGLE_2");
                    var s1 = V(d,"SPEED_1"); var app1 = V(d,"APPROACH_ANGLE_1");
                    var result = _360S2.Calculate(w1, w2, sf1, dep1, sf2, dep2, s1, app1);
                    return Steps(
                        ("Formula", "S₂ = √((Px_total − Px_V1)² + (Py_total − Py_V1)²) / w₂"),
                        ("Total Momentum", $"Px = w₁×sf₁×sin({dep1}°) + w₂×sf₂×sin({dep2}°)"),
                        ("V1 Approach Px", $"Px₁ = {w1} × {s1} × sin({app1}°)"),
                        ("Solve V2 Px/Py", $"Px₂ = Px − Px₁  |  Py₂ = Py − Py₁"),
                        ("Result", $"S₂ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Approach Velocity V1 - 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_VELOCITY_1", "DEPARTURE_ANGLE_1",
                    "POST_COLLISION_VELOCITY_2", "DEPARTURE_ANGLE_2", "VELOCITY_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "VELOCITY_1",
                CalculatorTitle = "360° Momentum - Veh 1 Velocity",
                Calculate = d => _360V1.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"),
                    V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"),
                    V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"),
                    V(d,"VELOCITY_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Inputs go straight into the call instead of into locals, since these steps
                    // show only symbolic text plus the result. The argument order matches
                    // Calculate exactly.
                    var result = _360V1.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"),
                        V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"),
                        V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"),
                        V(d,"VELOCITY_2"), V(d,"APPROACH_ANGLE_2"));
                    // Only the Result line carries a number; the other three describe the method.
                    return Steps(
                        ("Formula", "V₁ = √((Px_total − Px_V2)² + (Py_total − Py_V2)²) / w₁"),
                        ("Momentum Vectors", "Compute departure momentum x/y for each vehicle"),
                        ("V2 Approach", $"Px₂ = w₂ × V₂ × sin(approach₂°)"),
                        ("Result", $"V₁ = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Approach Velocity V2 - 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_VELOCITY_1", "DEPARTURE_ANGLE_1",
                    "POST_COLLISION_VELOCITY_2", "DEPARTURE_ANGLE_2", "VELOCITY_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "VELOCITY_2",
                CalculatorTitle = "360° Momentum - Veh 2 Velocity",
                Calculate = d => _360V2.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"),
                    V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"),
                    V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"),
                    V(d,"VELOCITY_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d => {
                    // Vehicle-2 velocity version, same argument order as its Calculate.
                    var result = _360V2.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"),
                        V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"),
                        V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"),
                        V(d,"VELOCITY_1"), V(d,"APPROACH_ANGLE_1"));
                    // As in the vehicle-1 velocity entry, only the Result line is numeric.
                    return Steps(
                        ("Formula", "V₂ = √((Px_total − Px_V1)² + (Py_total − Py_V1)²) / w₂"),
                        ("Momentum Vectors", "Compute departure momentum x/y for each vehicle"),
                        ("V1 Approach", $"Px₁ = w₁ × V₁ × sin(approach₁°)"),
                        ("Result", $"V₂ = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "X-Momentum Vehicle 1",
                RequiredVariableKeys = ["WEIGHT_1", "SPEED_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "MOMENTUM_X_1",
                CalculatorTitle = "Vehicle 1 X-Momentum",
                Calculate = d => _p1x.Calculate(V(d,"WEIGHT_1"), V(d,"SPEED_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d => {
                    // Convention used by the four component entries: x uses sin and y uses cos of
                    // the approach angle, so 0° puts all momentum on y. Example: w = 3000, S = 40
                    // at 90° is displayed as Px₁ = 3000 × 40 × sin(90°).
                    var w = V(d,"WEIGHT_1"); var spd = V(d,"SPEED_1"); var angle = V(d,"APPROACH_ANGLE_1");
                    var result = _p1x.Calculate(w, spd, angle);
                    return Steps(
                        ("Formula", "Px₁ = w₁ × S₁ × sin(θ₁)"),
                        ("Substitute", $"Px₁ = {w} × {spd} × sin({angle}°)"),
                        ("Result", $"Px₁ = {result}"));
                }},

            new FormulaDefinition {
                Name = "Y-Momentum Vehicle 1",
                RequiredVariableKeys = ["WEIGHT_1", "SPEED_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "MOMENTUM_Y_1",
                CalculatorTitle = "Vehicle 1 Y-Momentum",
                Calculate = d => _p1y.Calculate(V(d,"WEIGHT_1"), V(d,"SPEED_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d => {
                    // y component with cos, written to MOMENTUM_Y_1.
                    var w = V(d,"WEIGHT_1"); var spd = V(d,"SPEED_1"); var angle = V(d,"APPROACH_ANGLE_1");
                    var result = _p1y.Calculate(w, spd, angle);
                    return Steps(
                        ("Formula", "Py₁ = w₁ × S₁ × cos(θ₁)"),
                        ("Substitute", $"Py₁ = {w} × {spd} × cos({angle}°)"),
                        ("Result", $"Py₁ = {result}"));
                }},

            new FormulaDefinition {
                Name = "X-Momentum Vehicle 2",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "MOMENTUM_X_2",
                CalculatorTitle = "Vehicle 2 X-Momentum",
                Calculate = d => _p2x.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Vehicle 2's x component, written to MOMENTUM_X_2, the key the vehicle-1
                    // vector-sum speed entry reads.
                    var w = V(d,"WEIGHT_2"); var spd = V(d,"SPEED_2"); var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _p2x.Calculate(w, spd, angle);
                    return Steps(
                        ("Formula", "Px₂ = w₂ × S₂ × sin(θ₂)"),
                        ("Substitute", $"Px₂ = {w} × {spd} × sin({angle}°)"),
                        ("Result", $"Px₂ = {result}"));
                }},

            new FormulaDefinition {
                Name = "Y-Momentum Vehicle 2",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "MOMENTUM_Y_2",
                CalculatorTitle = "Vehicle 2 Y-Momentum",
                Calculate = d => _p2y.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Vehicle 2's y component, written to MOMENTUM_Y_2, read by both the y total
                    // and the vehicle-1 vector-sum speed entry.
                    var w = V(d,"WEIGHT_2"); var spd = V(d,"SPEED_2"); var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _p2y.Calculate(w, spd, angle);
                    return Steps(
                        ("Formula", "Py₂ = w₂ × S₂ × cos(θ₂)"),
                        ("Substitute", $"Py₂ = {w} × {spd} × cos({angle}°)"),
                        ("Result", $"Py₂ = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total X-Momentum (Resultant)",
                RequiredVariableKeys = ["MOMENTUM_X_1", "IMPACT_MOMENTUM_X2"],
                OutputVariableKey = "TOTAL_MOMENTUM_X",
                Calculate = d => _totalPx.Calculate(V(d,"MOMENTUM_X_1"), V(d,"IMPACT_MOMENTUM_X2")),
                GetPemdasSteps = d => {
                    // The x total adds MOMENTUM_X_1 to IMPACT_MOMENTUM_X2, the key produced by the
                    // two impact x-momentum entries. The y total below adds MOMENTUM_Y_1 and
                    // MOMENTUM_Y_2, so callers must supply or derive the keys each one names.
                    var px1 = V(d,"MOMENTUM_X_1"); var px2 = V(d,"IMPACT_MOMENTUM_X2");
                    var result = _totalPx.Calculate(px1, px2);
                    return Steps(
                        ("Formula", "Px_total = Px₁ + Px₂"),
                        ("Substitute", $"Px_total = {px1} + {px2}"),
                        ("Result", $"Px_total = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total Y-Momentum (Resultant)",
                RequiredVariableKeys = ["MOMENTUM_Y_1", "MOMENTUM_Y_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_Y",
                CalculatorTitle = "Momentum Resultant Y",
                Calculate = d => _totalPy.Calculate(V(d,"MOMENTUM_Y_1"), V(d,"MOMENTUM_Y_2")),
                GetPemdasSteps = d => {
                    // Plain sum of the two y components, written to TOTAL_MOMENTUM_Y.
                    var py1 = V(d,"MOMENTUM_Y_1"); var py2 = V(d,"MOMENTUM_Y_2");
                    var result = _totalPy.Calculate(py1, py2);
                    return Steps(
                        ("Formula", "Py_total = Py₁ + Py₂"),
                        ("Substitute", $"Py_total = {py1} + {py2}"),
                        ("Result", $"Py_total = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total Momentum Magnitude from Px & Py",
                RequiredVariableKeys = ["TOTAL_MOMENTUM_X", "TOTAL_MOMENTUM_Y"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG",
                CalculatorTitle = "Total Momentum Magnitude",
                Calculate = d => _totalMag.Calculate(V(d,"TOTAL_MOMENTUM_X"), V(d,"TOTAL_MOMENTUM_Y")),
                GetPemdasSteps = d => {
                    // sum is the squared magnitude before the root. Px = 3, Py = 4 gives 9 + 16 =
                    // 25, displayed as |P| = √(25).
                    var px = V(d,"TOTAL_MOMENTUM_X"); var py = V(d,"TOTAL_MOMENTUM_Y");
                    var sum = px * px + py * py;
                    var result = _totalMag.Calculate(px, py);
                    return Steps(
                        ("Formula", "|P| = √(Px² + Py²)"),
                        ("Substitute", $"|P| = √({px}² + {py}²)"),
                        ("Simplify", $"|P| = √({sum})"),
                        ("Result", $"|P| = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total Momentum Magnitude - Vehicle 1",
                RequiredVariableKeys = ["WEIGHT_1", "SPEED_1"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_1",
                Calculate = d => _totalMag1.Calculate(V(d,"WEIGHT_1"), V(d,"SPEED_1")),
                GetPemdasSteps = d => {
                    // Per-vehicle magnitude is weight times speed, with no angle involved.
                    var w = V(d,"WEIGHT_1"); var spd = V(d,"SPEED_1");
                    var result = _totalMag1.Calculate(w, spd);
                    return Steps(
                        ("Formula", "|P₁| = w₁ × S₁"),
                        ("Substitute", $"|P₁| = {w} × {spd}"),
                        ("Result", $"|P₁| = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total Momentum Magnitude - Vehicle 2",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_2",
                Calculate = d => _totalMag2.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2")),
                GetPemdasSteps = d => {
                    // Same product for vehicle 2.
                    var w = V(d,"WEIGHT_2"); var spd = V(d,"SPEED_2");
                    var result = _totalMag2.Calculate(w, spd);
                    return Steps(
                        ("Formula", "|P₂| = w₂ × S₂"),
                        ("Substitute", $"|P₂| = {w} × {spd}"),
                        ("Result", $"|P₂| = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total Momentum Magnitude V2 (Post-Collision Speed)",
                RequiredVariableKeys = ["WEIGHT_1", "POST_COLLISION_SPEED_1", "DEPARTURE_ANGLE_1",
                    "WEIGHT_2", "POST_COLLISION_SPEED_2", "DEPARTURE_ANGLE_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_V2S",
                CalculatorTitle = "Total Momentum Magnitude V2S",
                Calculate = d => _totalMagV2S.Calculate(V(d,"WEIGHT_1"), V(d,"POST_COLLISION_SPEED_1"), V(d,"DEPARTURE_ANGLE_1"),
                    V(d,"WEIGHT_2"), V(d,"POST_COLLISION_SPEED_2"), V(d,"DEPARTURE_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Post-collision magnitude. Only the result is numeric; the Px and Py lines
                    // are written symbolically, using sin for x and cos for y as in the component
                    // entries.
                    var w1 = V(d,"WEIGHT_1"); var sf1 = V(d,"POST_COLLISION_SPEED_1"); var dep1 = V(d,"DEPARTURE_ANGLE_1");
                    var w2 = V(d,"WEIGHT_2"); var sf2 = V(d,"POST_COLLISION_SPEED_2"); var dep2 = V(d,"DEPARTURE_ANGLE_2");
                    var result = _totalMagV2S.Calculate(w1, sf1, dep1, w2, sf2, dep2);
                    return Steps(
                        ("Formula", "|P| = √(Px² + Py²)"),
                        ("Px components", $"Px = w₁×sf₁×sin(dep₁°) + w₂×sf₂×sin(dep₂°)"),
                        ("Py components", $"Py = w₁×sf₁×cos(dep₁°) + w₂×sf₂×cos(dep₂°)"),
                        ("Result", $"|P| = {result}"));
                }},

            new FormulaDefinition {
                Name = "Total Momentum Magnitude V2 (Post-Collision Velocity)",
                RequiredVariableKeys = ["WEIGHT_1", "POST_COLLISION_VELOCITY_1", "DEPARTURE_ANGLE_1",
                    "WEIGHT_2", "POST_COLLISION_VELOCITY_2", "DEPARTURE_ANGLE_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_V2V",
                CalculatorTitle = "Total Momentum Magnitude V2V",
                Calculate = d => _totalMagV2V.Calculate(V(d,"WEIGHT_1"), V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"),
                    V(d,"WEIGHT_2"), V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Inputs read directly into the call, in the order Calculate uses.
                    var result = _totalMagV2V.Calculate(V(d,"WEIGHT_1"), V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"),
                        V(d,"WEIGHT_2"), V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"));
                    // The text uses vf for post-collision velocity where the speed entry uses sf.
                    return Steps(
                        ("Formula", "|P| = √(Px² + Py²)"),
                        ("Px components", $"Px = w₁×vf₁×sin(dep₁°) + w₂×vf₂×sin(dep₂°)"),
                        ("Py components", $"Py = w₁×vf₁×cos(dep₁°) + w₂×vf₂×cos(dep₂°)"),
                        ("Result", $"|P| = {result}"));
                }},

            new FormulaDefinition {
                Name = "Impact X-Momentum V2 (Speed-Based)",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "IMPACT_MOMENTUM_X2",
                Calculate = d => _impPx2S.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Same formula text as X-Momentum Vehicle 2, but writes IMPACT_MOMENTUM_X2,
                    // the key the total x entry reads.
                    var w = V(d,"WEIGHT_2"); var spd = V(d,"SPEED_2"); var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _impPx2S.Calculate(w, spd, angle);
                    return Steps(
                        ("Formula", "Px₂_impact = w₂ × S₂ × sin(θ₂)"),
                        ("Substitute", $"Px₂_impact = {w} × {spd} × sin({angle}°)"),
                        ("Result", $"Px₂_impact = {result}"));
                }},

            new FormulaDefinition {
                Name = "Impact X-Momentum V2 (Velocity-Based)",
                RequiredVariableKeys = ["WEIGHT_2", "VELOCITY_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "IMPACT_MOMENTUM_X2",
                Calculate = d => _impPx2V.Calculate(V(d,"WEIGHT_2"), V(d,"VELOCITY_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d => {
                    // Velocity-input version writing the same IMPACT_MOMENTUM_X2 key, so either
                    // speed or velocity can feed the x total.
                    var w = V(d,"WEIGHT_2"); var vel = V(d,"VELOCITY_2"); var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _impPx2V.Calculate(w, vel, angle);
                    return Steps(
                        ("Formula", "Px₂_impact = w₂ × V₂ × sin(θ₂)"),
                        ("Substitute", $"Px₂_impact = {w} × {vel} × sin({angle}°)"),
                        ("Result", $"Px₂_impact = {result}"));
                }},

            new FormulaDefinition {
                Name = "Pre-Impact Speed V1 - Vector Sum",
                RequiredVariableKeys = ["TOTAL_MOMENTUM_X", "TOTAL_MOMENTUM_Y", "MOMENTUM_X_2", "MOMENTUM_Y_2", "WEIGHT_1"],
                OutputVariableKey = "SPEED_1",
                CalculatorTitle = "Speed Vehicle 1",
                Calculate = d => _speedV1.Calculate(V(d,"TOTAL_MOMENTUM_X"), V(d,"TOTAL_MOMENTUM_Y"), V(d,"MOMENTUM_X_2"), V(d,"MOMENTUM_Y_2"), V(d,"WEIGHT_1")),
                GetPemdasSteps = d => {
                    // Subtracts vehicle 2's components from the totals to get vehicle 1's momentum
                    // vector, then shows its squared length over w₁. Example: totals 100000 and
                    // 50000 with P₂ = 40000 and −30000 give dx = 60000, dy = 80000 and sq =
                    // 10000000000, shown as √(10000000000) / 3000 when w₁ = 3000.
                    var px = V(d,"TOTAL_MOMENTUM_X"); var py = V(d,"TOTAL_MOMENTUM_Y");
                    var px2 = V(d,"MOMENTUM_X_2"); var py2 = V(d,"MOMENTUM_Y_2");
                    var w1 = V(d,"WEIGHT_1");
                    // The differences are taken here for display only; the calculator receives the
                    // raw totals and components and does its own subtraction.
                    var dx = px - px2; var dy = py - py2;
                    var sq = dx * dx + dy * dy;
                    var result = _speedV1.Calculate(px, py, px2, py2, w1);
                    return Steps(
                        ("Formula", "S₁ = √((Px − P₂x)² + (Py − P₂y)²) / w₁"),
                        ("Substitute", $"S₁ = √(({px} − {px2})² + ({py} − {py2})²) / {w1}"),
                        ("Differences", $"Px₁ = {dx},  Py₁ = {dy}"),
                        ("Inner", $"S₁ = √({sq}) / {w1}"),
                        ("Result", $"S₁ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Pre-Impact Speed V2 - Vector Sum",
                RequiredVariableKeys = ["TOTAL_MOMENTUM_X", "TOTAL_MOMENTUM_Y", "MOMENTUM_X_1", "MOMENTUM_Y_1", "WEIGHT_2"],
                OutputVariableKey = "SPEED_2",
                CalculatorTitle = "Speed Vehicle 2",
                Calculate = d => _speedV2.Calculate(V(d,"TOTAL_MOMENTUM_X"), V(d,"TOTAL_MOMENTUM_Y"), V(d,"MOMENTUM_X_1"), V(d,"MOMENTUM_Y_1"), V(d,"WEIGHT_2")),
                GetPemdasSteps = d => {
                    // Mirror for vehicle 2, subtracting vehicle 1's components and dividing by
                    // WEIGHT_2.
                    var px = V(d,"TOTAL_MOMENTUM_X"); var py = V(d,"TOTAL_MOMENTUM_Y");
                    var px1 = V(d,"MOMENTUM_X_1"); var py1 = V(d,"MOMENTUM_Y_1");
                    var w2 = V(d,"WEIGHT_2");
                    var dx = px - px1; var dy = py - py1;
                    var sq = dx * dx + dy * dy;
                    var result = _speedV2.Calculate(px, py, px1, py1, w2);
                    return Steps(
                        ("Formula", "S₂ = √((Px − P₁x)² + (Py − P₁y)²) / w₂"),
                        ("Substitute", $"S₂ = √(({px} − {px1})² + ({py} − {py1})²) / {w2}"),
                        ("Differences", $"Px₂ = {dx},  Py₂ = {dy}"),
                        ("Inner", $"S₂ = √({sq}) / {w2}"),
                        ("Result", $"S₂ = {result} mph"));
                }},

            new FormulaDefinition {
                Name = "Distance from CoF & Time (Kinematic)",
                RequiredVariableKeys = ["COF", "TIME"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distAT.Calculate(V(d,"COF"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // t = 2 gives t2 = 4, so f = 0.7 shows d = 16.1 × 0.7 × 4.
                    var cof = V(d,"COF"); var t = V(d,"TIME");
                    var t2 = t * t;
                    var result = _distAT.Calculate(cof, t);
                    return Steps(
                        ("Formula", "d = 16.1 × f × t²"),
                        ("Substitute", $"d = 16.1 × {cof} × {t}²"),
                        ("Simplify", $"d = 16.1 × {cof} × {t2}"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Distance from Acceleration Rate & Time",
                RequiredVariableKeys = ["ACCEL_RATE", "TIME"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distT.Calculate(V(d,"ACCEL_RATE"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // a = 20, t = 3 gives t2 = 9 and the line d = 0.5 × 20 × 9.
                    var a = V(d,"ACCEL_RATE"); var t = V(d,"TIME");
                    var t2 = t * t;
                    var result = _distT.Calculate(a, t);
                    return Steps(
                        ("Formula", "d = 0.5 × a × t²"),
                        ("Substitute", $"d = 0.5 × {a} × {t}²"),
                        ("Simplify", $"d = 0.5 × {a} × {t2}"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Distance from Initial Velocity, Time & Acceleration",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "TIME", "ACCEL_RATE"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distVa.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"TIME"), V(d,"ACCEL_RATE")),
                GetPemdasSteps = d => {
                    // No Simplify step: both terms are only substituted, and the result comes from
                    // _distVa.
                    var vi = V(d,"VELOCITY_INITIAL"); var t = V(d,"TIME"); var a = V(d,"ACCEL_RATE");
                    var result = _distVa.Calculate(vi, t, a);
                    return Steps(
                        ("Formula", "d = V₀×t + 0.5×a×t²"),
                        ("Substitute", $"d = {vi}×{t} + 0.5×{a}×{t}²"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Distance from Initial Velocity, Time & CoF",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "TIME", "COF"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distVt.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"TIME"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Friction form of the previous entry, with 16.1×f in place of 0.5×a in the
                    // text.
                    var vi = V(d,"VELOCITY_INITIAL"); var t = V(d,"TIME"); var cof = V(d,"COF");
                    var result = _distVt.Calculate(vi, t, cof);
                    return Steps(
                        ("Formula", "d = V₀×t + 16.1×f×t²"),
                        ("Substitute", $"d = {vi}×{t} + 16.1×{cof}×{t}²"),
                        ("Result", $"d = {result} ft"));
                }},

            new FormulaDefinition {
                Name = "Time from Velocity & Acceleration Rate",
                RequiredVariableKeys = ["VELOCITY", "ACCEL_RATE"],
                OutputVariableKey = "TIME",
                CalculatorTitle = "Time from Acceleration / Deceleration Rate",
                Calculate = d => _timeA.Calculate(V(d,"VELOCITY"), V(d,"ACCEL_RATE")),
                GetPemdasSteps = d => {
                    // No local division, so a zero ACCEL_RATE reaches _timeA unchanged.
                    var vel = V(d,"VELOCITY"); var acc = V(d,"ACCEL_RATE");
                    var result = _timeA.Calculate(vel, acc);
                    return Steps(
                        ("Formula", "t = V / a"),
                        ("Substitute", $"t = {vel} / {acc}"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Time from Distance & CoF",
                RequiredVariableKeys = ["DISTANCE", "COF"],
                OutputVariableKey = "TIME",
                CalculatorTitle = "Time from Distance and Friction",
                Calculate = d => _timeD.Calculate(V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // Divides locally: inner = d / f is computed before the calculator, so f = 0
                    // throws DivideByZeroException here, even though Calculate alone would pass
                    // the 0 to _timeD. Example: d = 100, f = 0.5 gives inner = 200.
                    var dist = V(d,"DISTANCE"); var cof = V(d,"COF");
                    var inner = dist / cof;
                    var result = _timeD.Calculate(dist, cof);
                    return Steps(
                        ("Formula", "t = 0.249 × √(d / f)"),
                        ("Substitute", $"t = 0.249 × √({dist} / {cof})"),
                        ("Simplify", $"t = 0.249 × √({inner})"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Time from Velocity, CoF & Gravity",
                RequiredVariableKeys = ["VELOCITY", "COF", "GRAVITY"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeG.Calculate(V(d,"VELOCITY"), V(d,"COF"), V(d,"GRAVITY")),
                GetPemdasSteps = d => {
                    // denom = f × g. f = 0.7, g = 32.2 gives 22.54, displayed as t = V / 22.54.
                    var vel = V(d,"VELOCITY"); var cof = V(d,"COF"); var g = V(d,"GRAVITY");
                    var denom = cof * g;
                    var result = _timeG.Calculate(vel, cof, g);
                    return Steps(
                        ("Formula", "t = V / (f × g)"),
                        ("Substitute", $"t = {vel} / ({cof} × {g})"),
                        ("Simplify", $"t = {vel} / {denom}"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Time from Two Speeds & CoF",
                RequiredVariableKeys = ["SPEED_INITIAL", "SPEED", "COF"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeS.Calculate(V(d,"SPEED_INITIAL"), V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d => {
                    // diff is SPEED_INITIAL minus SPEED, labelled S₁ − S₂ in the text. 50 and 20
                    // give 30, shown as t = 0.0455 × 30 / f. A final speed above the initial one
                    // makes diff negative.
                    var s0 = V(d,"SPEED_INITIAL"); var s1 = V(d,"SPEED"); var cof = V(d,"COF");
                    var diff = s0 - s1;
                    var result = _timeS.Calculate(s0, s1, cof);
                    return Steps(
                        ("Formula", "t = 0.0455 × (S₁ − S₂) / f"),
                        ("Substitute", $"t = 0.0455 × ({s0} − {s1}) / {cof}"),
                        ("Simplify", $"t = 0.0455 × {diff} / {cof}"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Time from Two Velocities & Acceleration",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "VELOCITY", "ACCEL_RATE"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeVc.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"VELOCITY"), V(d,"ACCEL_RATE")),
                GetPemdasSteps = d => {
                    // diff is VELOCITY_INITIAL minus VELOCITY. 88 and 44 give 44, shown as t = 44
                    // / a.
                    var v0 = V(d,"VELOCITY_INITIAL"); var v1 = V(d,"VELOCITY"); var acc = V(d,"ACCEL_RATE");
                    var diff = v0 - v1;
                    var result = _timeVc.Calculate(v0, v1, acc);
                    return Steps(
                        ("Formula", "t = (V₁ − V₂) / a"),
                        ("Substitute", $"t = ({v0} − {v1}) / {acc}"),
                        ("Simplify", $"t = {diff} / {acc}"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Time from CyneNia & Acceleration",
                RequiredVariableKeys = ["CYNENIA", "ACCEL_RATE"],
                OutputVariableKey = "TIME",
                CalculatorTitle = "Time from Change in Velocity",
                Calculate = d => _timeVa.Calculate(V(d,"CYNENIA"), V(d,"ACCEL_RATE")),
                GetPemdasSteps = d => {
                    // Reads CYNENIA, the key written by the four PDOF entries, as its ΔV input.
                    var dv = V(d,"CYNENIA"); var acc = V(d,"ACCEL_RATE");
                    var result = _timeVa.Calculate(dv, acc);
                    return Steps(
                        ("Formula", "t = ΔV / a"),
                        ("Substitute", $"t = {dv} / {acc}"),
                        ("Result", $"t = {result} sec"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Initial Velocity, Acceleration & Distance",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "ACCEL_RATE", "DISTANCE"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velDa.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"ACCEL_RATE"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // inner = V₀² + 2ad. V₀ = 20, a = 10, d = 30 gives 400 + 600 = 1000. A
                    // negative a can make inner negative, and since the root is not taken here,
                    // the Simplify line still shows it.
                    var v0 = V(d,"VELOCITY_INITIAL"); var a = V(d,"ACCEL_RATE"); var dist = V(d,"DISTANCE");
                    var inner = v0 * v0 + 2m * a * dist;
                    var result = _velDa.Calculate(v0, a, dist);
                    return Steps(
                        ("Formula", "V = √(V₀² + 2 × a × d)"),
                        ("Substitute", $"V = √({v0}² + 2 × {a} × {dist})"),
                        ("Simplify", $"V = √({inner})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Initial Velocity, CoF & Distance",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "COF", "DISTANCE"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velDf.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"COF"), V(d,"DISTANCE")),
                GetPemdasSteps = d => {
                    // V₀ = 20, f = 0.5, d = 30 gives 400 + 64.4 × 0.5 × 30 = 400 + 966.00 =
                    // 1366.00.
                    var v0 = V(d,"VELOCITY_INITIAL"); var cof = V(d,"COF"); var dist = V(d,"DISTANCE");
                    var inner = v0 * v0 + 64.4m * cof * dist;
                    var result = _velDf.Calculate(v0, cof, dist);
                    return Steps(
                        ("Formula", "V = √(V₀² + 64.4 × f × d)"),
                        ("Substitute", $"V = √({v0}² + 64.4 × {cof} × {dist})"),
                        ("Simplify", $"V = √({inner})"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Initial Velocity, CoF & Time",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "COF", "TIME"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velTa.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"COF"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // term = 32.2 × f × t. f = 0.5, t = 2 gives 32.20, shown as V = V₀ + 32.20.
                    var v0 = V(d,"VELOCITY_INITIAL"); var cof = V(d,"COF"); var t = V(d,"TIME");
                    var term = 32.2m * cof * t;
                    var result = _velTa.Calculate(v0, cof, t);
                    return Steps(
                        ("Formula", "V = V₀ + 32.2 × f × t"),
                        ("Substitute", $"V = {v0} + 32.2 × {cof} × {t}"),
                        ("Simplify", $"V = {v0} + {term}"),
                        ("Result", $"V = {result} ft/s"));
                }},

            new FormulaDefinition {
                Name = "Velocity from Initial Velocity, Acceleration & Time",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "ACCEL_RATE", "TIME"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velTc.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"ACCEL_RATE"), V(d,"TIME")),
                GetPemdasSteps = d => {
                    // term = a × t. a = 10, t = 3 gives 30, added to V₀ in the text.
                    var v0 = V(d,"VELOCITY_INITIAL"); var a = V(d,"ACCEL_RATE"); var t = V(d,"TIME");
                    var term = a * t;
                    var result = _velTc.Calculate(v0, a, t);
                    return Steps(
                        ("Formula", "V = V₀ + a × t"),
                        ("Substitute", $"V = {v0} + {a} × {t}"),
                        ("Simplify", $"V = {v0} + {term}"),
                        ("Result", $"V = {result} ft/s"));
                }},
        ];

        /// <summary>
        /// Public entry point, built once when the class is first used and shared by every reader.
        /// It comes after all calculator fields in textual order, and the delegates read those
        /// fields only when invoked.
        /// </summary>
        public static readonly IReadOnlyList<FormulaDefinition> All = BuildAll();
    }
}
