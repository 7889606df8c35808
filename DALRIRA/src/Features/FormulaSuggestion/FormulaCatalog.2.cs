/*
 * Builds, once when the class is first used, a read-only list of formula definitions for stopping,
 * friction, energy, road geometry, airborne, rollover and two-vehicle momentum calculations. Each
 * definition names the input keys it needs and the one key it produces. It also carries two
 * delegates that read those keys from a decimal dictionary: Calculate passes them to one shared
 * calculator instance, and GetPemdasSteps passes the same values to the same calculator while it
 * builds numbered display steps. Keys are the only link between entries, so one entry's output
 * (GRADE_RATIO, DELTA_S1) can be another's input, and several entries produce the same key.
 */
using Calculators._360Momentum;
using Calculators.AccelerationDecelerationFactors;
using Calculators.AccelerationDecelerationRate;
using Calculators.Airborne;
using Calculators.AnglePercentgrade;
using Calculators.Searle;
using Calculators.CenterOfMass;
using Calculators.ChangeVelocityScalar;
using Calculators.CombinedSpeed;
using Calculators.ConstantUniformAverageKinematic;
using Calculators.PedestrianBicycleProjection;
using DataProvider.Models.FormulaSuggestion;
using Calculators.Conversions;
using Calculators.CriticalSpeed;
using Calculators.Distance;
using Calculators.GradeSuperelevation;
using Calculators.HorizontalVerticalSpeed;
using Calculators.InLineMomentum;
using Calculators.KineticEnergyWork;
using Calculators.Momentum;
using Calculators.Motorcycle;
using Calculators.PDOF;
using Calculators.Radius;
using Calculators.SwerveToAvoid;
using Calculators.Time;
using Calculators.VectorSumAnalysis;
using Formulas.KineticEnergyEquivalent;
namespace DALRIRA.Features.FormulaSuggestion
{
    public static class FormulaCatalog
    {
        /// <summary>
        /// One instance per calculator is created during type initialization and reused by every
        /// call of both delegates in the entry that names it. Field initializers run in declaration
        /// order, before All is built. BuildAll invokes no calculator itself, because its lambdas
        /// read these fields only when a caller invokes them.
        /// </summary>
        private static readonly SpeedSlidingStopCalc                   _speedSlide          = new();
        private static readonly VelocitySlidingStopCalc                _velSlide            = new();
        private static readonly SpeedConvertCalc                       _speedConv           = new();
        private static readonly VelocityConvertCalc                    _velConv             = new();
        private static readonly CoFAccelCalc                           _cofAccel            = new();
        private static readonly CoFDistCalc                            _cofDist             = new();
        private static readonly CoFHiLoCalc                            _cofHiLo             = new();
        private static readonly CoFPullCalc                            _cofPull             = new();
        private static readonly CoFRateCalc                            _cofRate             = new();
        private static readonly CoFSkidCalc                            _cofSkid             = new();
        private static readonly AccelerationDecelerationRateCalc       _accelRate           = new();
        private static readonly DistanceCalc                           _distFromSpeed       = new();
        private static readonly DistanceConstCalc                      _distConst           = new();
        private static readonly TimeConstCalc                          _timeConst           = new();
        private static readonly VelocityConstCalc                      _velConst            = new();
        private static readonly KineticEnergyCalc                      _ke                  = new();
        private static readonly KineticEnergySCalc                     _keS                 = new();
        private static readonly SpeedKeCalc                            _speedKe             = new();
        private static readonly VelocityKeCalc                         _velKe               = new();
        private static readonly WorkCalc                               _work                = new();
        private static readonly WorkCoFCalc                            _workCoF             = new();
        private static readonly GradeCalc                              _grade               = new();
        private static readonly SuperelevationCalc                     _superelev           = new();
        private static readonly GradeAngleDegreesCalc                  _gradeAngle          = new();
        private static readonly GradePercentCalc                       _gradePercent        = new();
        private static readonly CoMLongitudinalFrontCalc               _comLF               = new();
        private static readonly CoMLongitudinalRearCalc                _comLR               = new();
        private static readonly CoMLateralLeftCalc                     _comLL               = new();
        private static readonly CoMLateralRightCalc                    _comLRight           = new();
        private static readonly SpeedCsCalc                            _speedCs             = new();
        private static readonly SpeedSeCalc                            _speedSe             = new();
        private static readonly VelocityCsCalc                         _velCs               = new();
        private static readonly VelocitySeCalc                         _velSe               = new();
        private static readonly RadiusOfCircleCalc                     _radiusCircle        = new();
        private static readonly SpeedAngleCalc                         _speedAngle          = new();
        private static readonly SpeedMaximumCalc                       _speedMax            = new();
        private static readonly SpeedMinimumCalc                       _speedMin            = new();
        private static readonly VelocityAngleCalc                      _velAngle            = new();
        private static readonly VelocityMaximumCalc                    _velMax              = new();
        private static readonly VelocityMinimumCalc                    _velMin              = new();
        private static readonly ApogeeCalc                             _apogee              = new();
        private static readonly SpeedAirCalc                           _speedAir            = new();
        private static readonly SpeedAirLevelCalc                      _speedAirLvl         = new();
        private static readonly SpeedFallCalc                          _speedFall           = new();
        private static readonly VelocityAirCalc                        _velAir              = new();
        private static readonly VelocityAirLevelCalc                   _velAirLvl           = new();
        private static readonly VelocityFallCalc                       _velFall             = new();
        private static readonly SpeedHorizontalCalc                    _speedH              = new();
        private static readonly SpeedVerticalCalc                      _speedVt             = new();
        private static readonly DistanceSwerveCalc                     _distSwerve          = new();
        private static readonly PropensityToRollCalc                   _propRoll            = new();
        private static readonly VelocityRollCalc                       _velRoll             = new();
        private static readonly VelocityRollPropCalc                   _velRollProp         = new();
        private static readonly LateralFrictionEquationSCalc           _latFS               = new();
        private static readonly LateralFrictionEquationVCalc           _latFV               = new();
        private static readonly LeanAngleCalc                          _leanAngle           = new();
        private static readonly RadiusToNegotiateSCalc                 _radNegS             = new();
        private static readonly RadiusToNegotiateVCalc                 _radNegV             = new();
        private static readonly SpeedFromRPMCalc                       _speedRpm            = new();
        private static readonly ProjectionEfficiencyCalc               _projEff             = new();
        private static readonly GeneralMomentumSCalc                   _momS                = new();
        private static readonly GeneralMomentumVCalc                   _momV                = new();
        private static readonly SpeedCombinedCalc                      _speedComb           = new();
        private static readonly VelocityCombinedCalc                   _velComb             = new();
        private static readonly DeltaS1Calc                            _dS1                 = new();
        private static readonly DeltaS2SCalc                           _dS2S                = new();
        private static readonly DeltaS2VCalc                           _dS2V                = new();
        /// <summary>
        /// These three CyneNia fields back the Delta-V entries further down. Their field names
        /// (_dV1, _dV2S, _dV2V) follow the Delta-S fields above rather than their type names.
        /// </summary>
        private static readonly CyneNia1Calc                            _dV1                 = new();
        private static readonly CyneNia2SCalc                           _dV2S                = new();
        private static readonly CyneNia2VCalc                           _dV2V                = new();
        private static readonly PDOFveh1SCalc                          _pdof1S              = new();
        private static readonly PDOFveh1VCalc                          _pdof1V              = new();
        private static readonly PDOFveh2SCalc                          _pdof2S              = new();
        private static readonly PDOFveh2VCalc                          _pdof2V              = new();
        private static readonly InlineMomentumCalc                     _inline              = new();
        private static readonly ThreeSixtyMomentumS1Calc               _360S1               = new();
        private static readonly ThreeSixtyMomentumS2Calc               _360S2               = new();
        private static readonly ThreeSixtyMomentumV1Calc               _360V1               = new();
        private static readonly ThreeSixtyMomentumV2Calc               _360V2               = new();
        private static readonly Veh1XMomentumCalc                      _p1x                 = new();
        private static readonly Veh1YMomentumCalc                      _p1y                 = new();
        private static readonly Veh2XMomentumCalc                      _p2x                 = new();
        private static readonly Veh2YMomentumCalc                      _p2y                 = new();
        private static readonly MomentumResultantXCalc                 _totalPx             = new();
        private static readonly MomentumResultantYCalc                 _totalPy             = new();
        private static readonly TotalMomentumMagnitudeCalc             _totalMag            = new();
        private static readonly TotalMomentumMagnitudeV1Calc           _totalMag1           = new();
        private static readonly TotalMomentumMagnitudeV2Calc           _totalMag2           = new();
        private static readonly TotalMomentumMagnitudeV2SCalc          _totalMagV2S         = new();
        private static readonly TotalMomentumMagnitudeV2VCalc          _totalMagV2V         = new();
        private static readonly ImpactMomentumV2XSCalc                 _impPx2S             = new();
        private static readonly ImpactMomentumV2XVCalc                 _impPx2V             = new();
        private static readonly SpeedVeh1Calc                          _speedV1             = new();
        private static readonly SpeedVeh2Calc                          _speedV2             = new();
        private static readonly DistanceATCalc                         _distAT              = new();
        private static readonly DistanceTCalc                          _distT               = new();
        private static readonly DistanceVaCalc                         _distVa              = new();
        private static readonly DistanceVCalc                          _distV              = new();
        private static readonly DistanceVtCalc                         _distVt              = new();
        private static readonly TimeACalc                              _timeA               = new();
        private static readonly TimeDCalc                              _timeD               = new();
        private static readonly TimeGCalc                              _timeG               = new();
        private static readonly TimeSCalc                              _timeS               = new();
        private static readonly TimeVCalc                              _timeVc              = new();
        private static readonly TimeVaCalc                             _timeVa              = new();
        private static readonly VelocityDaCalc                         _velDa               = new();
        private static readonly VelocityDfCalc                         _velDf               = new();
        private static readonly VelocityTaCalc                         _velTa               = new();
        private static readonly VelocityTCalc                          _velTc               = new();
        /// <summary>
        /// Initialized once, the first time the class is touched. An exception from BuildAll or any
        /// field initializer would surface as a TypeInitializationException. Entry order matches
        /// the order of the list.Add calls below, so any consumer that picks the first of several
        /// entries sharing an output key depends on that order.
        /// </summary>
        public static readonly IReadOnlyList<FormulaDefinition> All = BuildAll();
        /// <summary>
        /// A plain indexer lookup with no default value. A missing key throws KeyNotFoundException
        /// and a null dictionary throws NullReferenceException, so callers must fill every
        /// RequiredVariableKeys entry first. Matching follows the comparer of the caller's
        /// dictionary: "cof" finds "COF" only in a case-insensitive dictionary.
        /// </summary>
        private static decimal V(IReadOnlyDictionary<string, decimal> d, string k) => d[k];
        /// <summary>
        /// Numbers the steps in the order given, starting at 1, using the index overload of Select.
        /// Three tuples labelled Formula, Substitute and Result become steps 1, 2 and 3. Reordering
        /// the tuples renumbers them, and an empty call returns an empty list.
        /// </summary>
        private static List<PemdasStep> Steps(params (string Step, string Explanation)[] items) =>
            items.Select((s, i) => new PemdasStep(i + 1, s.Step, s.Explanation)).ToList();
        /// <summary>
        /// Adds one FormulaDefinition per formula in a fixed order. The lambdas capture only the
        /// static calculator fields and the helpers above, so no input is read and no calculation
        /// runs until a caller invokes Calculate or GetPemdasSteps.
        /// </summary>
        private static IReadOnlyList<FormulaDefinition> BuildAll()
        {
            // A local list, so the read-only wrapper returned at the end is the only reference
            // that leaves this method.
            var list = new List<FormulaDefinition>();
            // The target-typed new() builds a FormulaDefinition from list.Add's parameter type.
            // Example: DISTANCE 100 and COF 0.7 give a Simplify value of 2100 (30 × 100 × 0.7),
            // and √2100 ≈ 45.83 by the displayed formula. The Result line shows the calculator's
            // own value, and the "mph" suffix is fixed text with no conversion behind it.
            list.Add(new()
            {
                Name = "Speed from Sliding Stop",
                RequiredVariableKeys = ["DISTANCE", "COF"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedSlide.Calculate(V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    // Both values are read again here rather than shared with Calculate, because
                    // the two delegates are independent and may be called separately or not at
                    // all. A caller that uses both runs the calculator twice.
                    var distance = V(d,"DISTANCE");
                    var cof = V(d,"COF");
                    // Computed only for display and rounded to 4 places with decimal.Round's
                    // default banker's rounding, so 0.12345 becomes 0.1234. The 30 here must stay
                    // equal to the 30 in the Formula and Substitute text, or the displayed lines
                    // stop agreeing with each other.
                    var subProduct = decimal.Round(30m * distance * cof, 4);
                    var result = _speedSlide.Calculate(distance, cof);
                    // Interpolated decimals use the current culture and keep their scale. An input
                    // of 0.70 therefore shows as 0.70, and cultures with a comma decimal separator
                    // show a comma.
                    return Steps(
                        ("Formula", "S = √(30 × d × f)"),
                        ("Substitute", $"S = √(30 × {distance} × {cof})"),
                        ("Simplify", $"S = √({subProduct})"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Same inputs as the speed entry above, but it writes VELOCITY and uses 64.4 in place
            // of 30. Example: DISTANCE 100 and COF 0.7 give 4508 under the root, about 67.14 ft/s
            // by the displayed formula.
            list.Add(new()
            {
                Name = "Velocity from Sliding Stop",
                RequiredVariableKeys = ["DISTANCE", "COF"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velSlide.Calculate(V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var distance = V(d,"DISTANCE");
                    var cof = V(d,"COF");
                    var subProduct = decimal.Round(64.4m * distance * cof, 4);
                    var result = _velSlide.Calculate(distance, cof);
                    return Steps(
                        ("Formula", "V = √(64.4 × d × f)"),
                        ("Substitute", $"V = √(64.4 × {distance} × {cof})"),
                        ("Simplify", $"V = √({subProduct})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Solves the sliding-stop relation for distance. Example: SPEED 45 and COF 0.7 give
            // numerator 2025 and denominator 21, about 96.43 ft. This builder divides by nothing,
            // so a COF of 0 only shows a zero denominator in the Simplify text.
            list.Add(new()
            {
                Name = "Distance from Speed & CoF",
                RequiredVariableKeys = ["SPEED", "COF"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distFromSpeed.Calculate(V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var speed = V(d,"SPEED");
                    var cof = V(d,"COF");
                    // Numerator and denominator are rounded separately, so each half of the
                    // Simplify line shows at most 4 decimals. For SPEED 45.12345 the numerator
                    // shows 2036.1257 rather than the full product.
                    var numerator = decimal.Round(speed * speed, 4);
                    var denominator = decimal.Round(30m * cof, 4);
                    var result = _distFromSpeed.Calculate(speed, cof);
                    return Steps(
                        ("Formula", "d = S² / (30 × f)"),
                        ("Substitute", $"d = {speed}² / (30 × {cof})"),
                        ("Simplify", $"d = {numerator} / {denominator}"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // Velocity counterpart of the previous entry, also writing DISTANCE, so several
            // entries (including the swerve and kinematic ones below) can produce that key from
            // different inputs. Example: VELOCITY 66 and COF 0.7 give 4356 / 45.08 ≈ 96.63 ft.
            list.Add(new()
            {
                Name = "Distance from Velocity & CoF",
                RequiredVariableKeys = ["VELOCITY", "COF"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distV.Calculate(V(d,"VELOCITY"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var cof = V(d,"COF");
                    var numerator = decimal.Round(velocity * velocity, 4);
                    var denominator = decimal.Round(64.4m * cof, 4);
                    var result = _distV.Calculate(velocity, cof);
                    return Steps(
                        ("Formula", "d = V² / (64.4 × f)"),
                        ("Substitute", $"d = {velocity}² / (64.4 × {cof})"),
                        ("Simplify", $"d = {numerator} / {denominator}"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // Single-input conversion with no Simplify step, so three steps are returned instead
            // of four. Example: VELOCITY 88 gives 88 / 1.466 ≈ 60.03 mph by the displayed formula.
            list.Add(new()
            {
                Name = "Convert Velocity to Speed (ft/s → mph)",
                RequiredVariableKeys = ["VELOCITY"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedConv.Calculate(V(d,"VELOCITY")),
                GetPemdasSteps = d =>
                {
                    var v = V(d,"VELOCITY");
                    var result = _speedConv.Calculate(v);
                    return Steps(
                        ("Formula", "S = V / 1.466"),
                        ("Substitute", $"S = {v} / 1.466"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Reverse conversion: 60 mph shows as 60 × 1.466 = 87.96 ft/s. The 1.466 factor exists
            // here only in the step text, and the conversion itself is done by the calculator.
            list.Add(new()
            {
                Name = "Convert Speed to Velocity (mph → ft/s)",
                RequiredVariableKeys = ["SPEED"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velConv.Calculate(V(d,"SPEED")),
                GetPemdasSteps = d =>
                {
                    var s = V(d,"SPEED");
                    var result = _velConv.Calculate(s);
                    return Steps(
                        ("Formula", "V = S × 1.466"),
                        ("Substitute", $"V = {s} × 1.466"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Gravity is an input key rather than a constant, so the entry uses whatever GRAVITY
            // the caller supplies. Example: VELOCITY 44, GRAVITY 32.2 and TIME 2 give a
            // denominator of 64.4 and f ≈ 0.683.
            list.Add(new()
            {
                Name = "CoF from Velocity, Gravity & Time (Accel Test)",
                RequiredVariableKeys = ["VELOCITY", "GRAVITY", "TIME"],
                OutputVariableKey = "COF",
                Calculate = d => _cofAccel.Calculate(V(d,"VELOCITY"), V(d,"GRAVITY"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var gravity = V(d,"GRAVITY");
                    var time = V(d,"TIME");
                    // Only the denominator is pre-computed. The velocity appears unchanged on both
                    // the Substitute and Simplify lines.
                    var denominator = decimal.Round(gravity * time, 4);
                    var result = _cofAccel.Calculate(velocity, gravity, time);
                    return Steps(
                        ("Formula", "f = V / (g × t)"),
                        ("Substitute", $"f = {velocity} / ({gravity} × {time})"),
                        ("Simplify", $"f = {velocity} / {denominator}"),
                        ("Result", $"f = {result}")
                    );
                }
            });
            // Example: DISTANCE 40 and TIME 2 give 16.1 × 4 = 64.4 and f ≈ 0.621. This is the
            // inverse of Distance from CoF & Time near the end of the list.
            list.Add(new()
            {
                Name = "CoF from Distance & Time",
                RequiredVariableKeys = ["DISTANCE", "TIME"],
                OutputVariableKey = "COF",
                Calculate = d => _cofDist.Calculate(V(d,"DISTANCE"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var distance = V(d,"DISTANCE");
                    var time = V(d,"TIME");
                    // TIME is squared inside the product before rounding. With 1.23456 s the
                    // product 24.538628… shows as 24.5386.
                    var denominator = decimal.Round(16.1m * time * time, 4);
                    var result = _cofDist.Calculate(distance, time);
                    return Steps(
                        ("Formula", "f = d / (16.1 × t²)"),
                        ("Substitute", $"f = {distance} / (16.1 × {time}²)"),
                        ("Simplify", $"f = {distance} / {denominator}"),
                        ("Result", $"f = {result}")
                    );
                }
            });
            // Uses VELOCITY_1 and VELOCITY_2 rather than VELOCITY, so it never consumes
            // single-velocity results. Example: 60 and 20 with GRAVITY 32.2 and TIME 2 give 40 /
            // 64.4 ≈ 0.621. If VELOCITY_2 exceeds VELOCITY_1, the displayed numerator turns
            // negative.
            list.Add(new()
            {
                Name = "CoF from Hi-Lo Velocity Test",
                RequiredVariableKeys = ["VELOCITY_1", "VELOCITY_2", "GRAVITY", "TIME"],
                OutputVariableKey = "COF",
                Calculate = d => _cofHiLo.Calculate(V(d,"VELOCITY_1"), V(d,"VELOCITY_2"), V(d,"GRAVITY"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var v1 = V(d,"VELOCITY_1");
                    var v2 = V(d,"VELOCITY_2");
                    var gravity = V(d,"GRAVITY");
                    var time = V(d,"TIME");
                    var numerator = decimal.Round(v1 - v2, 4);
                    var denominator = decimal.Round(gravity * time, 4);
                    var result = _cofHiLo.Calculate(v1, v2, gravity, time);
                    return Steps(
                        ("Formula", "f = (V1 − V2) / (g × t)"),
                        ("Substitute", $"f = ({v1} − {v2}) / ({gravity} × {time})"),
                        ("Simplify", $"f = {numerator} / {denominator}"),
                        ("Result", $"f = {result}")
                    );
                }
            });
            // No intermediate step; the ratio is shown as entered. Example: FORCE 2800 and WEIGHT
            // 4000 give f = 0.7 by the displayed formula.
            list.Add(new()
            {
                Name = "CoF from Pull Test (Force / Weight)",
                RequiredVariableKeys = ["FORCE", "WEIGHT"],
                OutputVariableKey = "COF",
                Calculate = d => _cofPull.Calculate(V(d,"FORCE"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var force = V(d,"FORCE");
                    var weight = V(d,"WEIGHT");
                    var result = _cofPull.Calculate(force, weight);
                    return Steps(
                        ("Formula", "f = Force / Weight"),
                        ("Substitute", $"f = {force} / {weight}"),
                        ("Result", $"f = {result}")
                    );
                }
            });
            // ACCEL_RATE and GRAVITY must be in the same units for the ratio to be unitless, and
            // nothing here converts them. Example: 22.54 / 32.2 = 0.7.
            list.Add(new()
            {
                Name = "CoF from Accel/Decel Rate",
                RequiredVariableKeys = ["ACCEL_RATE", "GRAVITY"],
                OutputVariableKey = "COF",
                Calculate = d => _cofRate.Calculate(V(d,"ACCEL_RATE"), V(d,"GRAVITY")),
                GetPemdasSteps = d =>
                {
                    var rate = V(d,"ACCEL_RATE");
                    var gravity = V(d,"GRAVITY");
                    var result = _cofRate.Calculate(rate, gravity);
                    return Steps(
                        ("Formula", "f = a / g"),
                        ("Substitute", $"f = {rate} / {gravity}"),
                        ("Result", $"f = {result}")
                    );
                }
            });
            // Same algebra as Distance from Speed & CoF, solved for f. Example: SPEED 45 and
            // DISTANCE 96.43 give 2025 / 2892.9 ≈ 0.7.
            list.Add(new()
            {
                Name = "CoF from Skid Test (Speed & Distance)",
                RequiredVariableKeys = ["SPEED", "DISTANCE"],
                OutputVariableKey = "COF",
                Calculate = d => _cofSkid.Calculate(V(d,"SPEED"), V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var speed = V(d,"SPEED");
                    var distance = V(d,"DISTANCE");
                    var numerator = decimal.Round(speed * speed, 4);
                    var denominator = decimal.Round(30m * distance, 4);
                    var result = _cofSkid.Calculate(speed, distance);
                    return Steps(
                        ("Formula", "f = S² / (30 × d)"),
                        ("Substitute", $"f = {speed}² / (30 × {distance})"),
                        ("Simplify", $"f = {numerator} / {denominator}"),
                        ("Result", $"f = {result}")
                    );
                }
            });
            // Inverse of the CoF-from-rate entry. It is the only entry that writes ACCEL_RATE,
            // which several time, distance and velocity entries at the end read. Example: COF 0.7
            // and GRAVITY 32.2 give 22.54 ft/s².
            list.Add(new()
            {
                Name = "Accel/Decel Rate from CoF & Gravity",
                RequiredVariableKeys = ["COF", "GRAVITY"],
                OutputVariableKey = "ACCEL_RATE",
                Calculate = d => _accelRate.Calculate(V(d,"COF"), V(d,"GRAVITY")),
                GetPemdasSteps = d =>
                {
                    var cof = V(d,"COF");
                    var gravity = V(d,"GRAVITY");
                    var result = _accelRate.Calculate(cof, gravity);
                    return Steps(
                        ("Formula", "a = f × g"),
                        ("Substitute", $"a = {cof} × {gravity}"),
                        ("Result", $"a = {result} ft/s²")
                    );
                }
            });
            // First of three uniform-motion entries, each solving d, t or V from the other two
            // with no intermediate step. Example: VELOCITY 88 and TIME 1.5 give 132 ft.
            list.Add(new()
            {
                Name = "Distance from Velocity & Time (Uniform Motion)",
                RequiredVariableKeys = ["VELOCITY", "TIME"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distConst.Calculate(V(d,"VELOCITY"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var time = V(d,"TIME");
                    var result = _distConst.Calculate(velocity, time);
                    return Steps(
                        ("Formula", "d = V × t"),
                        ("Substitute", $"d = {velocity} × {time}"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // Example: DISTANCE 132 and VELOCITY 88 give 1.5 sec. The division is left to the
            // calculator, so a zero VELOCITY causes no arithmetic in this builder's own code.
            list.Add(new()
            {
                Name = "Time from Distance & Velocity (Uniform Motion)",
                RequiredVariableKeys = ["DISTANCE", "VELOCITY"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeConst.Calculate(V(d,"DISTANCE"), V(d,"VELOCITY")),
                GetPemdasSteps = d =>
                {
                    var distance = V(d,"DISTANCE");
                    var velocity = V(d,"VELOCITY");
                    var result = _timeConst.Calculate(distance, velocity);
                    return Steps(
                        ("Formula", "t = d / V"),
                        ("Substitute", $"t = {distance} / {velocity}"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Example: DISTANCE 132 and TIME 1.5 give 88 ft/s. Like the other two uniform-motion
            // entries, it returns three steps.
            list.Add(new()
            {
                Name = "Velocity from Distance & Time (Uniform Motion)",
                RequiredVariableKeys = ["DISTANCE", "TIME"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velConst.Calculate(V(d,"DISTANCE"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var distance = V(d,"DISTANCE");
                    var time = V(d,"TIME");
                    var result = _velConst.Calculate(distance, time);
                    return Steps(
                        ("Formula", "V = d / t"),
                        ("Substitute", $"V = {distance} / {time}"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Expects MASS, not WEIGHT, which keeps it separate from the weight-based entry that
            // follows. Example: MASS 100 and VELOCITY 60 give V² = 3600 and 0.5 × 100 × 3600 =
            // 180000 ft-lbs.
            list.Add(new()
            {
                Name = "Kinetic Energy from Mass & Velocity",
                RequiredVariableKeys = ["MASS", "VELOCITY"],
                OutputVariableKey = "KINETIC_ENERGY",
                Calculate = d => _ke.Calculate(V(d,"MASS"), V(d,"VELOCITY")),
                GetPemdasSteps = d =>
                {
                    var mass = V(d,"MASS");
                    var velocity = V(d,"VELOCITY");
                    // Only V² is pre-computed. The halving and the multiplication by mass are left
                    // to the calculator and have no numeric line of their own.
                    var vSquared = decimal.Round(velocity * velocity, 4);
                    var result = _ke.Calculate(mass, velocity);
                    return Steps(
                        ("Formula", "KE = 0.5 × m × V²"),
                        ("Substitute", $"KE = 0.5 × {mass} × {velocity}²"),
                        ("Simplify", $"KE = 0.5 × {mass} × {vSquared}"),
                        ("Result", $"KE = {result} ft-lbs")
                    );
                }
            });
            // Example: WEIGHT 3000 and SPEED 30 give S² = 900 and 3000 × 900 / 30 = 90000 ft-lbs
            // by the displayed formula.
            list.Add(new()
            {
                Name = "Kinetic Energy from Weight & Speed",
                RequiredVariableKeys = ["WEIGHT", "SPEED"],
                OutputVariableKey = "KINETIC_ENERGY",
                Calculate = d => _keS.Calculate(V(d,"WEIGHT"), V(d,"SPEED")),
                GetPemdasSteps = d =>
                {
                    var weight = V(d,"WEIGHT");
                    var speed = V(d,"SPEED");
                    var sSquared = decimal.Round(speed * speed, 4);
                    var result = _keS.Calculate(weight, speed);
                    return Steps(
                        ("Formula", "KE = W × S² / 30"),
                        ("Substitute", $"KE = {weight} × {speed}² / 30"),
                        ("Simplify", $"KE = {weight} × {sSquared} / 30"),
                        ("Result", $"KE = {result} ft-lbs")
                    );
                }
            });
            // Inverse of the previous entry. Example: KINETIC_ENERGY 90000 and WEIGHT 3000 give a
            // radicand of 900 and S = 30 mph.
            list.Add(new()
            {
                Name = "Speed from Kinetic Energy & Weight",
                RequiredVariableKeys = ["KINETIC_ENERGY", "WEIGHT"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedKe.Calculate(V(d,"KINETIC_ENERGY"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var ke = V(d,"KINETIC_ENERGY");
                    var weight = V(d,"WEIGHT");
                    // Unlike most Simplify values, this one divides by an input. A WEIGHT of 0
                    // throws DivideByZeroException here, before the calculator is reached. The
                    // expression evaluates left to right as (30 × KE) / W before rounding to 4
                    // places.
                    var radicand = decimal.Round(30m * ke / weight, 4);
                    var result = _speedKe.Calculate(ke, weight);
                    return Steps(
                        ("Formula", "S = √(30 × KE / W)"),
                        ("Substitute", $"S = √(30 × {ke} / {weight})"),
                        ("Simplify", $"S = √({radicand})"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Same shape as the speed version, with 64.4 in place of 30. Example: KINETIC_ENERGY
            // 90000 and WEIGHT 3000 give 1932 under the root, about 43.95 ft/s.
            list.Add(new()
            {
                Name = "Velocity from Kinetic Energy & Weight",
                RequiredVariableKeys = ["KINETIC_ENERGY", "WEIGHT"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velKe.Calculate(V(d,"KINETIC_ENERGY"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var ke = V(d,"KINETIC_ENERGY");
                    var weight = V(d,"WEIGHT");
                    // Also divides locally, so a zero WEIGHT throws here just as in the speed
                    // version.
                    var radicand = decimal.Round(64.4m * ke / weight, 4);
                    var result = _velKe.Calculate(ke, weight);
                    return Steps(
                        ("Formula", "V = √(64.4 × KE / W)"),
                        ("Substitute", $"V = √(64.4 × {ke} / {weight})"),
                        ("Simplify", $"V = √({radicand})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: FORCE 2100 and DISTANCE 50 give 105000 ft-lbs. No intermediate step is
            // shown.
            list.Add(new()
            {
                Name = "Work from Force & Distance",
                RequiredVariableKeys = ["FORCE", "DISTANCE"],
                OutputVariableKey = "WORK",
                Calculate = d => _work.Calculate(V(d,"FORCE"), V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var force = V(d,"FORCE");
                    var distance = V(d,"DISTANCE");
                    var result = _work.Calculate(force, distance);
                    return Steps(
                        ("Formula", "W = F × d"),
                        ("Substitute", $"W = {force} × {distance}"),
                        ("Result", $"W = {result} ft-lbs")
                    );
                }
            });
            // The formula text uses W for both work and weight; only position in the product tells
            // them apart. Example: COF 0.7, WEIGHT 3000 and DISTANCE 50 give 105000 ft-lbs, the
            // same work the force entry shows when Force = f × W.
            list.Add(new()
            {
                Name = "Work from CoF, Weight & Distance",
                RequiredVariableKeys = ["COF", "WEIGHT", "DISTANCE"],
                OutputVariableKey = "WORK",
                Calculate = d => _workCoF.Calculate(V(d,"COF"), V(d,"WEIGHT"), V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var cof = V(d,"COF");
                    var weight = V(d,"WEIGHT");
                    var distance = V(d,"DISTANCE");
                    var result = _workCoF.Calculate(cof, weight, distance);
                    return Steps(
                        ("Formula", "W = f × W × d"),
                        ("Substitute", $"W = {cof} × {weight} × {distance}"),
                        ("Result", $"W = {result} ft-lbs")
                    );
                }
            });
            // Writes GRADE_RATIO, which the grade-angle and airborne-with-grade entries read.
            // Example: RISE 3 and RUN 50 give 0.06.
            list.Add(new()
            {
                Name = "Grade Ratio from Rise & Run",
                RequiredVariableKeys = ["RISE", "RUN"],
                OutputVariableKey = "GRADE_RATIO",
                Calculate = d => _grade.Calculate(V(d,"RISE"), V(d,"RUN")),
                GetPemdasSteps = d =>
                {
                    var rise = V(d,"RISE");
                    var run = V(d,"RUN");
                    var result = _grade.Calculate(rise, run);
                    return Steps(
                        ("Formula", "Grade = Rise / Run"),
                        ("Substitute", $"Grade = {rise} / {run}"),
                        ("Result", $"Grade = {result}")
                    );
                }
            });
            // Same inputs and same displayed ratio as the grade entry, but written to
            // SUPERELEVATION, which the critical-speed-with-superelevation entries read. A caller
            // with RISE and RUN can therefore produce both keys. Example: RISE 2 and RUN 40 give e
            // = 0.05.
            list.Add(new()
            {
                Name = "Superelevation from Rise & Run",
                RequiredVariableKeys = ["RISE", "RUN"],
                OutputVariableKey = "SUPERELEVATION",
                Calculate = d => _superelev.Calculate(V(d,"RISE"), V(d,"RUN")),
                GetPemdasSteps = d =>
                {
                    var rise = V(d,"RISE");
                    var run = V(d,"RUN");
                    var result = _superelev.Calculate(rise, run);
                    return Steps(
                        ("Formula", "e = Rise / Run"),
                        ("Substitute", $"e = {rise} / {run}"),
                        ("Result", $"e = {result}")
                    );
                }
            });
            // The atan and the radians-to-degrees factor appear only in the text; this builder
            // does no trigonometry. Example: GRADE_RATIO 0.06 gives about 3.43°.
            list.Add(new()
            {
                Name = "Grade Angle from Grade Ratio",
                RequiredVariableKeys = ["GRADE_RATIO"],
                OutputVariableKey = "GRADE_ANGLE",
                Calculate = d => _gradeAngle.Calculate(V(d,"GRADE_RATIO")),
                GetPemdasSteps = d =>
                {
                    var grade = V(d,"GRADE_RATIO");
                    var result = _gradeAngle.Calculate(grade);
                    return Steps(
                        ("Formula", "θ = atan(Grade) × (180 / π)"),
                        ("Substitute", $"θ = atan({grade}) × (180 / π)"),
                        ("Result", $"θ = {result}°")
                    );
                }
            });
            // Writes GRADE_RATIO, the same key as the Rise & Run entry, so either path can feed
            // later entries. Example: ANGLE_DEGREES 5 gives tan 5° ≈ 0.0875.
            list.Add(new()
            {
                Name = "Grade Ratio from Angle Degrees",
                RequiredVariableKeys = ["ANGLE_DEGREES"],
                OutputVariableKey = "GRADE_RATIO",
                Calculate = d => _gradePercent.Calculate(V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var angle = V(d,"ANGLE_DEGREES");
                    var result = _gradePercent.Calculate(angle);
                    return Steps(
                        ("Formula", "Grade = tan(θ)"),
                        ("Substitute", $"Grade = tan({angle}°)"),
                        ("Result", $"Grade = {result}")
                    );
                }
            });
            // Example: WEIGHT_REAR 1600, WHEELBASE 9 and WEIGHT 4000 give 1600 × 9 / 4000 = 3.6
            // ft. The ft suffix is fixed text, so WHEELBASE must already be in feet for the label
            // to fit.
            list.Add(new()
            {
                Name = "CoM — Longitudinal Front",
                RequiredVariableKeys = ["WEIGHT_REAR", "WHEELBASE", "WEIGHT"],
                OutputVariableKey = "COM_LONG_FRONT",
                Calculate = d => _comLF.Calculate(V(d,"WEIGHT_REAR"), V(d,"WHEELBASE"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var rear = V(d,"WEIGHT_REAR");
                    var wb   = V(d,"WHEELBASE");
                    var w    = V(d,"WEIGHT");
                    var result = _comLF.Calculate(rear, wb, w);
                    return Steps(
                        ("Formula", "CoM_F = W_rear × WB / W"),
                        ("Substitute", $"CoM_F = {rear} × {wb} / {w}"),
                        ("Result", $"CoM_F = {result} ft")
                    );
                }
            });
            // Mirror of the front entry, using the front axle weight. With WEIGHT_FRONT 2400 and
            // the same other values it shows 5.4 ft, and the two distances add up to the 9 ft
            // wheelbase when the axle weights sum to WEIGHT.
            list.Add(new()
            {
                Name = "CoM — Longitudinal Rear",
                RequiredVariableKeys = ["WEIGHT_FRONT", "WHEELBASE", "WEIGHT"],
                OutputVariableKey = "COM_LONG_REAR",
                Calculate = d => _comLR.Calculate(V(d,"WEIGHT_FRONT"), V(d,"WHEELBASE"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var front = V(d,"WEIGHT_FRONT");
                    var wb    = V(d,"WHEELBASE");
                    var w     = V(d,"WEIGHT");
                    var result = _comLR.Calculate(front, wb, w);
                    return Steps(
                        ("Formula", "CoM_R = W_front × WB / W"),
                        ("Substitute", $"CoM_R = {front} × {wb} / {w}"),
                        ("Result", $"CoM_R = {result} ft")
                    );
                }
            });
            // Locates the point from the left using the right-side weight. Example: WEIGHT_RIGHT
            // 1900, TRACK_WIDTH 5 and WEIGHT 4000 give 2.375 ft.
            list.Add(new()
            {
                Name = "CoM — Lateral Left",
                RequiredVariableKeys = ["WEIGHT_RIGHT", "TRACK_WIDTH", "WEIGHT"],
                OutputVariableKey = "COM_LAT_LEFT",
                Calculate = d => _comLL.Calculate(V(d,"WEIGHT_RIGHT"), V(d,"TRACK_WIDTH"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var right = V(d,"WEIGHT_RIGHT");
                    var tw    = V(d,"TRACK_WIDTH");
                    var w     = V(d,"WEIGHT");
                    var result = _comLL.Calculate(right, tw, w);
                    return Steps(
                        ("Formula", "CoM_L = W_right × TW / W"),
                        ("Substitute", $"CoM_L = {right} × {tw} / {w}"),
                        ("Result", $"CoM_L = {result} ft")
                    );
                }
            });
            // Its formula label reads CoM_R, the same label the longitudinal rear entry uses, but
            // the output key COM_LAT_RIGHT is distinct. With WEIGHT_LEFT 2100 the example gives
            // 2.625 ft, and the two lateral results add up to the 5 ft track width.
            list.Add(new()
            {
                Name = "CoM — Lateral Right",
                RequiredVariableKeys = ["WEIGHT_LEFT", "TRACK_WIDTH", "WEIGHT"],
                OutputVariableKey = "COM_LAT_RIGHT",
                Calculate = d => _comLRight.Calculate(V(d,"WEIGHT_LEFT"), V(d,"TRACK_WIDTH"), V(d,"WEIGHT")),
                GetPemdasSteps = d =>
                {
                    var left = V(d,"WEIGHT_LEFT");
                    var tw   = V(d,"TRACK_WIDTH");
                    var w    = V(d,"WEIGHT");
                    var result = _comLRight.Calculate(left, tw, w);
                    return Steps(
                        ("Formula", "CoM_R = W_left × TW / W"),
                        ("Substitute", $"CoM_R = {left} × {tw} / {w}"),
                        ("Result", $"CoM_R = {result} ft")
                    );
                }
            });
            // Example: RADIUS 300 and COF 0.7 give r × f = 210, and 3.86 × √210 ≈ 55.94 mph by the
            // displayed formula.
            list.Add(new()
            {
                Name = "Critical Speed from Radius & CoF",
                RequiredVariableKeys = ["RADIUS", "COF"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedCs.Calculate(V(d,"RADIUS"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var r = V(d,"RADIUS");
                    var cof = V(d,"COF");
                    var product = decimal.Round(r * cof, 4);
                    var result = _speedCs.Calculate(r, cof);
                    return Steps(
                        ("Formula", "S = 3.86 × √(r × f)"),
                        ("Substitute", $"S = 3.86 × √({r} × {cof})"),
                        ("Simplify", $"S = 3.86 × √({product})"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // No Simplify step; the nested fraction appears only in substituted form. Example:
            // RADIUS 300, COF 0.7 and SUPERELEVATION 0.05 give 300 × 0.75 / 0.965 ≈ 233.16 under
            // the root, about 58.94 mph. When f × e reaches 1, the displayed denominator is zero
            // or negative.
            list.Add(new()
            {
                Name = "Critical Speed with Superelevation",
                RequiredVariableKeys = ["RADIUS", "COF", "SUPERELEVATION"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedSe.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"SUPERELEVATION")),
                GetPemdasSteps = d =>
                {
                    var r  = V(d,"RADIUS");
                    var cof = V(d,"COF");
                    var e  = V(d,"SUPERELEVATION");
                    var result = _speedSe.Calculate(r, cof, e);
                    return Steps(
                        ("Formula", "S = 3.86 × √(r × (f + e) / (1 − f×e))"),
                        ("Substitute", $"S = 3.86 × √({r} × ({cof} + {e}) / (1 − {cof}×{e}))"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Velocity form of the critical-speed entry, with 5.67 in place of 3.86. Example:
            // RADIUS 300 and COF 0.7 give 5.67 × √210 ≈ 82.17 ft/s.
            list.Add(new()
            {
                Name = "Critical Velocity from Radius & CoF",
                RequiredVariableKeys = ["RADIUS", "COF"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velCs.Calculate(V(d,"RADIUS"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var r   = V(d,"RADIUS");
                    var cof = V(d,"COF");
                    var product = decimal.Round(r * cof, 4);
                    var result = _velCs.Calculate(r, cof);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × f)"),
                        ("Substitute", $"V = 5.67 × √({r} × {cof})"),
                        ("Simplify", $"V = 5.67 × √({product})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Velocity form of the superelevation entry. The same example inputs give about 86.58
            // ft/s by the displayed formula.
            list.Add(new()
            {
                Name = "Critical Velocity with Superelevation",
                RequiredVariableKeys = ["RADIUS", "COF", "SUPERELEVATION"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velSe.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"SUPERELEVATION")),
                GetPemdasSteps = d =>
                {
                    var r  = V(d,"RADIUS");
                    var cof = V(d,"COF");
                    var e  = V(d,"SUPERELEVATION");
                    var result = _velSe.Calculate(r, cof, e);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × (f + e) / (1 − f×e))"),
                        ("Substitute", $"V = 5.67 × √({r} × ({cof} + {e}) / (1 − {cof}×{e}))"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: CHORD 100 and MIDDLE_ORDINATE 5 give 10000 / 40 + 2.5 = 252.5 ft. The two
            // smaller terms are rounded inline in the Simplify string rather than in named
            // variables.
            list.Add(new()
            {
                Name = "Radius of Circle from Chord & Middle Ordinate",
                RequiredVariableKeys = ["CHORD", "MIDDLE_ORDINATE"],
                OutputVariableKey = "RADIUS",
                Calculate = d => _radiusCircle.Calculate(V(d,"CHORD"), V(d,"MIDDLE_ORDINATE")),
                GetPemdasSteps = d =>
                {
                    var c = V(d,"CHORD");
                    var m = V(d,"MIDDLE_ORDINATE");
                    var cSquared = decimal.Round(c * c, 4);
                    var result = _radiusCircle.Calculate(c, m);
                    // m / 2m divides by a literal, so no input can make this local arithmetic
                    // throw. A MIDDLE_ORDINATE of 0 only shows a zero divisor in the text.
                    return Steps(
                        ("Formula", "r = C² / (8 × M) + M / 2"),
                        ("Substitute", $"r = {c}² / (8 × {m}) + {m} / 2"),
                        ("Simplify", $"r = {cSquared} / {decimal.Round(8m * m, 4)} + {decimal.Round(m / 2m, 4)}"),
                        ("Result", $"r = {result} ft")
                    );
                }
            });
            // The formula text labels the angle θ₃, while the substitution shows ANGLE_DEGREES;
            // both refer to the same single input. Example: DISTANCE 100, COF 0.7 and 0° give
            // √2100 / (1 + 0) ≈ 45.83 mph, matching the sliding-stop entry for those values.
            list.Add(new()
            {
                Name = "Speed Angle (Searle)",
                RequiredVariableKeys = ["DISTANCE", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedAngle.Calculate(V(d,"DISTANCE"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var dist = V(d,"DISTANCE");
                    var cof  = V(d,"COF");
                    var theta = V(d,"ANGLE_DEGREES");
                    var result = _speedAngle.Calculate(dist, cof, theta);
                    return Steps(
                        ("Formula", "s = √(30 × f × d) / (cos θ₃ + f × sin θ₃)"),
                        ("Substitute", $"s = √(30 × {cof} × {dist}) / (cos {theta}° + {cof} × sin {theta}°)"),
                        ("Result", $"s = {result} mph")
                    );
                }
            });
            // Example: RADIUS 300, COF 0.7 and 5° give 300 × (0.7 + 0.0875) = 236.25 under the
            // root, about 59.33 mph by the displayed formula.
            list.Add(new()
            {
                Name = "Maximum Speed from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedMax.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var r    = V(d,"RADIUS");
                    var cof  = V(d,"COF");
                    var theta = V(d,"ANGLE_DEGREES");
                    var result = _speedMax.Calculate(r, cof, theta);
                    return Steps(
                        ("Formula", "S_max = 3.86 × √(r × (f + tan(θ)))"),
                        ("Substitute", $"S_max = 3.86 × √({r} × ({cof} + tan({theta}°)))"),
                        ("Result", $"S_max = {result} mph")
                    );
                }
            });
            // The same inputs give 300 × 0.6125 = 183.75 and about 52.32 mph. When tan(θ) exceeds
            // COF, the displayed radicand turns negative.
            list.Add(new()
            {
                Name = "Minimum Speed from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedMin.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var r    = V(d,"RADIUS");
                    var cof  = V(d,"COF");
                    var theta = V(d,"ANGLE_DEGREES");
                    var result = _speedMin.Calculate(r, cof, theta);
                    return Steps(
                        ("Formula", "S_min = 3.86 × √(r × (f − tan(θ)))"),
                        ("Substitute", $"S_min = 3.86 × √({r} × ({cof} − tan({theta}°)))"),
                        ("Result", $"S_min = {result} mph")
                    );
                }
            });
            // Needs no COF; only the angle term sits under the root. Example: RADIUS 300 and 5°
            // give about 26.25 under the root and about 29.05 ft/s.
            list.Add(new()
            {
                Name = "Velocity from Radius & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velAngle.Calculate(V(d,"RADIUS"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var r     = V(d,"RADIUS");
                    var theta = V(d,"ANGLE_DEGREES");
                    var result = _velAngle.Calculate(r, theta);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × tan(θ))"),
                        ("Substitute", $"V = 5.67 × √({r} × tan({theta}°))"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: RADIUS 300, COF 0.7 and 5° give 5.67 × √236.25 ≈ 87.15 ft/s, the velocity
            // twin of the maximum-speed entry.
            list.Add(new()
            {
                Name = "Maximum Velocity from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velMax.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var r    = V(d,"RADIUS");
                    var cof  = V(d,"COF");
                    var theta = V(d,"ANGLE_DEGREES");
                    var result = _velMax.Calculate(r, cof, theta);
                    return Steps(
                        ("Formula", "V_max = 5.67 × √(r × (f + tan(θ)))"),
                        ("Substitute", $"V_max = 5.67 × √({r} × ({cof} + tan({theta}°)))"),
                        ("Result", $"V_max = {result} ft/s")
                    );
                }
            });
            // The same inputs give 5.67 × √183.75 ≈ 76.86 ft/s. As in the speed version, a tangent
            // above COF makes the displayed radicand negative.
            list.Add(new()
            {
                Name = "Minimum Velocity from Radius, CoF & Angle (Searle)",
                RequiredVariableKeys = ["RADIUS", "COF", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velMin.Calculate(V(d,"RADIUS"), V(d,"COF"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var r    = V(d,"RADIUS");
                    var cof  = V(d,"COF");
                    var theta = V(d,"ANGLE_DEGREES");
                    var result = _velMin.Calculate(r, cof, theta);
                    return Steps(
                        ("Formula", "V_min = 5.67 × √(r × (f − tan(θ)))"),
                        ("Substitute", $"V_min = 5.67 × √({r} × ({cof} − tan({theta}°)))"),
                        ("Result", $"V_min = {result} ft/s")
                    );
                }
            });
            // The Formula step writes 2 × 32.2 and the Substitute step writes 64.4, the same
            // value. Example: VELOCITY 50 at 30° gives 25² / 64.4 ≈ 9.71 ft.
            list.Add(new()
            {
                Name = "Apogee Height from Velocity & Launch Angle",
                RequiredVariableKeys = ["VELOCITY", "ANGLE_DEGREES"],
                OutputVariableKey = "APOGEE",
                Calculate = d => _apogee.Calculate(V(d,"VELOCITY"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var angle    = V(d,"ANGLE_DEGREES");
                    var result = _apogee.Calculate(velocity, angle);
                    return Steps(
                        ("Formula", "h = (V × sin(θ))² / (2 × 32.2)"),
                        ("Substitute", $"h = ({velocity} × sin({angle}°))² / 64.4"),
                        ("Result", $"h = {result} ft")
                    );
                }
            });
            // In the text, m is GRADE_RATIO and h is DROP. Example: DISTANCE 60, DROP 4 and
            // GRADE_RATIO 0.05 give about 2.73 × 60 × 1.00125 / 2.6458 ≈ 61.99 mph. A grade times
            // distance below −h makes the displayed root negative.
            list.Add(new()
            {
                Name = "Airborne Speed (with Grade)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "GRADE_RATIO"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedAir.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"GRADE_RATIO")),
                GetPemdasSteps = d =>
                {
                    var dist  = V(d,"DISTANCE");
                    var drop  = V(d,"DROP");
                    var grade = V(d,"GRADE_RATIO");
                    var result = _speedAir.Calculate(dist, drop, grade);
                    return Steps(
                        ("Formula", "S = 2.73 × d × √(1 + m²) / √(h + d×m)"),
                        ("Substitute", $"S = 2.73 × {dist} × √(1 + {grade}²) / √({drop} + {dist}×{grade})"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Matches the previous entry at grade 0: DISTANCE 60 and DROP 4 give 2.73 × 60 / 2 =
            // 81.9 mph. A DROP of 0 only appears in the text, since nothing divides by it in this
            // builder.
            list.Add(new()
            {
                Name = "Airborne Speed (Level Road)",
                RequiredVariableKeys = ["DISTANCE", "DROP"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedAirLvl.Calculate(V(d,"DISTANCE"), V(d,"DROP")),
                GetPemdasSteps = d =>
                {
                    var dist = V(d,"DISTANCE");
                    var drop = V(d,"DROP");
                    var result = _speedAirLvl.Calculate(dist, drop);
                    return Steps(
                        ("Formula", "S = 2.73 × d / √h"),
                        ("Substitute", $"S = 2.73 × {dist} / √{drop}"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Uses a departure angle instead of a grade ratio. At 0°, with DISTANCE 60 and DROP 4,
            // it reduces to the level-road case, 81.9 mph.
            list.Add(new()
            {
                Name = "Airborne Speed (Angled Departure)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "ANGLE_DEGREES"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedFall.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var dist  = V(d,"DISTANCE");
                    var drop  = V(d,"DROP");
                    var angle = V(d,"ANGLE_DEGREES");
                    var result = _speedFall.Calculate(dist, drop, angle);
                    return Steps(
                        ("Formula", "S = 2.73 × d / (cos(θ) × √(h + d×tan(θ)))"),
                        ("Substitute", $"S = 2.73 × {dist} / (cos({angle}°) × √({drop} + {dist}×tan({angle}°)))"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // 4.01 replaces 2.73. The same example inputs give about 4.01 × 60 × 1.00125 / 2.6458
            // ≈ 91.05 ft/s.
            list.Add(new()
            {
                Name = "Airborne Velocity (with Grade)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "GRADE_RATIO"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velAir.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"GRADE_RATIO")),
                GetPemdasSteps = d =>
                {
                    var dist  = V(d,"DISTANCE");
                    var drop  = V(d,"DROP");
                    var grade = V(d,"GRADE_RATIO");
                    var result = _velAir.Calculate(dist, drop, grade);
                    return Steps(
                        ("Formula", "V = 4.01 × d × √(1 + m²) / √(h + d×m)"),
                        ("Substitute", $"V = 4.01 × {dist} × √(1 + {grade}²) / √({drop} + {dist}×{grade})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: DISTANCE 60 and DROP 4 give 4.01 × 60 / 2 = 120.3 ft/s.
            list.Add(new()
            {
                Name = "Airborne Velocity (Level Road)",
                RequiredVariableKeys = ["DISTANCE", "DROP"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velAirLvl.Calculate(V(d,"DISTANCE"), V(d,"DROP")),
                GetPemdasSteps = d =>
                {
                    var dist = V(d,"DISTANCE");
                    var drop = V(d,"DROP");
                    var result = _velAirLvl.Calculate(dist, drop);
                    return Steps(
                        ("Formula", "V = 4.01 × d / √h"),
                        ("Substitute", $"V = 4.01 × {dist} / √{drop}"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // At 0° it matches the level-road velocity, 120.3 ft/s for the same DISTANCE and DROP.
            list.Add(new()
            {
                Name = "Airborne Velocity (Angled Departure)",
                RequiredVariableKeys = ["DISTANCE", "DROP", "ANGLE_DEGREES"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velFall.Calculate(V(d,"DISTANCE"), V(d,"DROP"), V(d,"ANGLE_DEGREES")),
                GetPemdasSteps = d =>
                {
                    var dist  = V(d,"DISTANCE");
                    var drop  = V(d,"DROP");
                    var angle = V(d,"ANGLE_DEGREES");
                    var result = _velFall.Calculate(dist, drop, angle);
                    return Steps(
                        ("Formula", "V = 4.01 × d / (cos(θ) × √(h + d×tan(θ)))"),
                        ("Substitute", $"V = 4.01 × {dist} / (cos({angle}°) × √({drop} + {dist}×tan({angle}°)))"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Reads SPEED_HYPOTENUSE rather than SPEED and writes its own key, so it neither
            // consumes nor replaces general SPEED results. Example: 30° and 50 mph give about
            // 43.30 mph.
            list.Add(new()
            {
                Name = "Horizontal Speed Component",
                RequiredVariableKeys = ["ANGLE_DEGREES", "SPEED_HYPOTENUSE"],
                OutputVariableKey = "SPEED_HORIZONTAL",
                Calculate = d => _speedH.Calculate(V(d,"ANGLE_DEGREES"), V(d,"SPEED_HYPOTENUSE")),
                GetPemdasSteps = d =>
                {
                    var angle = V(d,"ANGLE_DEGREES");
                    var speed = V(d,"SPEED_HYPOTENUSE");
                    var result = _speedH.Calculate(angle, speed);
                    return Steps(
                        ("Formula", "S_h = cos(θ) × S_hyp"),
                        ("Substitute", $"S_h = cos({angle}°) × {speed}"),
                        ("Result", $"S_h = {result} mph")
                    );
                }
            });
            // The same inputs give sin 30° × 50 = 25 mph. Together with the horizontal entry, the
            // displayed components satisfy S_h² + S_v² = S_hyp².
            list.Add(new()
            {
                Name = "Vertical Speed Component",
                RequiredVariableKeys = ["ANGLE_DEGREES", "SPEED_HYPOTENUSE"],
                OutputVariableKey = "SPEED_VERTICAL",
                Calculate = d => _speedVt.Calculate(V(d,"ANGLE_DEGREES"), V(d,"SPEED_HYPOTENUSE")),
                GetPemdasSteps = d =>
                {
                    var angle = V(d,"ANGLE_DEGREES");
                    var speed = V(d,"SPEED_HYPOTENUSE");
                    var result = _speedVt.Calculate(angle, speed);
                    return Steps(
                        ("Formula", "S_v = sin(θ) × S_hyp"),
                        ("Substitute", $"S_v = sin({angle}°) × {speed}"),
                        ("Result", $"S_v = {result} mph")
                    );
                }
            });
            // Shows the same formula and Simplify numbers as Distance from Speed & CoF but uses a
            // separate calculator instance, so each Result line shows its own calculator's value.
            // Example: SPEED 45 and COF 0.7 show 2025 / 21.
            list.Add(new()
            {
                Name = "Distance to Swerve from Speed & CoF",
                RequiredVariableKeys = ["SPEED", "COF"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distSwerve.Calculate(V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var speed = V(d,"SPEED");
                    var cof   = V(d,"COF");
                    var numerator = decimal.Round(speed * speed, 4);
                    var denominator = decimal.Round(30m * cof, 4);
                    var result = _distSwerve.Calculate(speed, cof);
                    return Steps(
                        ("Formula", "d = S² / (30 × f)"),
                        ("Substitute", $"d = {speed}² / (30 × {cof})"),
                        ("Simplify", $"d = {numerator} / {denominator}"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // Writes PROPENSITY_TO_ROLL for the next entry. Example: TRACK_WIDTH 5 and CG_HEIGHT 2
            // give 5 / 4 = 1.25.
            list.Add(new()
            {
                Name = "Propensity to Roll from Track Width & CG Height",
                RequiredVariableKeys = ["TRACK_WIDTH", "CG_HEIGHT"],
                OutputVariableKey = "PROPENSITY_TO_ROLL",
                Calculate = d => _propRoll.Calculate(V(d,"TRACK_WIDTH"), V(d,"CG_HEIGHT")),
                GetPemdasSteps = d =>
                {
                    var tw = V(d,"TRACK_WIDTH");
                    var cg = V(d,"CG_HEIGHT");
                    var result = _propRoll.Calculate(tw, cg);
                    return Steps(
                        ("Formula", "PTR = TW / (2 × CG)"),
                        ("Substitute", $"PTR = {tw} / (2 × {cg})"),
                        ("Result", $"PTR = {result}")
                    );
                }
            });
            // Example: RADIUS 200 and PROPENSITY_TO_ROLL 1.25 give r × PTR = 250, and 5.67 × √250
            // ≈ 89.65 ft/s.
            list.Add(new()
            {
                Name = "Rollover Velocity from Radius & Propensity to Roll",
                RequiredVariableKeys = ["RADIUS", "PROPENSITY_TO_ROLL"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velRoll.Calculate(V(d,"RADIUS"), V(d,"PROPENSITY_TO_ROLL")),
                GetPemdasSteps = d =>
                {
                    var r   = V(d,"RADIUS");
                    var ptr = V(d,"PROPENSITY_TO_ROLL");
                    var product = decimal.Round(r * ptr, 4);
                    var result = _velRoll.Calculate(r, ptr);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × PTR)"),
                        ("Substitute", $"V = 5.67 × √({r} × {ptr})"),
                        ("Simplify", $"V = 5.67 × √({product})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Combines the two previous entries, so a caller with TRACK_WIDTH and CG_HEIGHT does
            // not need PROPENSITY_TO_ROLL first. With RADIUS 200, TRACK_WIDTH 5 and CG_HEIGHT 2,
            // the displayed formula gives the same 89.65 ft/s as chaining them.
            list.Add(new()
            {
                Name = "Rollover Velocity from Radius, Track Width & CG Height",
                RequiredVariableKeys = ["RADIUS", "TRACK_WIDTH", "CG_HEIGHT"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velRollProp.Calculate(V(d,"RADIUS"), V(d,"TRACK_WIDTH"), V(d,"CG_HEIGHT")),
                GetPemdasSteps = d =>
                {
                    var r  = V(d,"RADIUS");
                    var tw = V(d,"TRACK_WIDTH");
                    var cg = V(d,"CG_HEIGHT");
                    var result = _velRollProp.Calculate(r, tw, cg);
                    return Steps(
                        ("Formula", "V = 5.67 × √(r × TW / (2 × CG))"),
                        ("Substitute", $"V = 5.67 × √({r} × {tw} / (2 × {cg}))"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: SPEED 40 and RADIUS 200 give 1600 / 3000 ≈ 0.533.
            list.Add(new()
            {
                Name = "Lateral Friction from Speed & Radius",
                RequiredVariableKeys = ["SPEED", "RADIUS"],
                OutputVariableKey = "LATERAL_FRICTION",
                Calculate = d => _latFS.Calculate(V(d,"SPEED"), V(d,"RADIUS")),
                GetPemdasSteps = d =>
                {
                    var speed = V(d,"SPEED");
                    var r     = V(d,"RADIUS");
                    var numerator = decimal.Round(speed * speed, 4);
                    var denominator = decimal.Round(15m * r, 4);
                    var result = _latFS.Calculate(speed, r);
                    return Steps(
                        ("Formula", "f_lat = S² / (15 × r)"),
                        ("Substitute", $"f_lat = {speed}² / (15 × {r})"),
                        ("Simplify", $"f_lat = {numerator} / {denominator}"),
                        ("Result", $"f_lat = {result}")
                    );
                }
            });
            // Example: VELOCITY 58.64 and RADIUS 200 give 3438.6496 / 6440 ≈ 0.534.
            list.Add(new()
            {
                Name = "Lateral Friction from Velocity & Radius",
                RequiredVariableKeys = ["VELOCITY", "RADIUS"],
                OutputVariableKey = "LATERAL_FRICTION",
                Calculate = d => _latFV.Calculate(V(d,"VELOCITY"), V(d,"RADIUS")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var r        = V(d,"RADIUS");
                    var numerator = decimal.Round(velocity * velocity, 4);
                    var denominator = decimal.Round(32.2m * r, 4);
                    var result = _latFV.Calculate(velocity, r);
                    return Steps(
                        ("Formula", "f_lat = V² / (32.2 × r)"),
                        ("Substitute", $"f_lat = {velocity}² / (32.2 × {r})"),
                        ("Simplify", $"f_lat = {numerator} / {denominator}"),
                        ("Result", $"f_lat = {result}")
                    );
                }
            });
            // Applies the same ratio as the velocity lateral-friction entry, then atan and
            // conversion to degrees in the displayed formula. Example: VELOCITY 58.64 and RADIUS
            // 200 give atan(0.534) ≈ 28.1°.
            list.Add(new()
            {
                Name = "Lean Angle from Velocity & Radius",
                RequiredVariableKeys = ["VELOCITY", "RADIUS"],
                OutputVariableKey = "LEAN_ANGLE",
                Calculate = d => _leanAngle.Calculate(V(d,"VELOCITY"), V(d,"RADIUS")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var r        = V(d,"RADIUS");
                    var result = _leanAngle.Calculate(velocity, r);
                    return Steps(
                        ("Formula", "θ = atan(V² / (32.2 × r)) × (180/π)"),
                        ("Substitute", $"θ = atan({velocity}² / (32.2 × {r})) × (180/π)"),
                        ("Result", $"θ = {result}°")
                    );
                }
            });
            // Example: SPEED 40 and COF 0.7 give 1600 / 10.5 ≈ 152.38 ft.
            list.Add(new()
            {
                Name = "Minimum Radius to Negotiate from Speed",
                RequiredVariableKeys = ["SPEED", "COF"],
                OutputVariableKey = "RADIUS",
                Calculate = d => _radNegS.Calculate(V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var speed = V(d,"SPEED");
                    var cof   = V(d,"COF");
                    var numerator = decimal.Round(speed * speed, 4);
                    var denominator = decimal.Round(15m * cof, 4);
                    var result = _radNegS.Calculate(speed, cof);
                    return Steps(
                        ("Formula", "r = S² / (15 × f)"),
                        ("Substitute", $"r = {speed}² / (15 × {cof})"),
                        ("Simplify", $"r = {numerator} / {denominator}"),
                        ("Result", $"r = {result} ft")
                    );
                }
            });
            // Example: VELOCITY 58.64 and COF 0.7 give 3438.6496 / 22.54 ≈ 152.56 ft.
            list.Add(new()
            {
                Name = "Minimum Radius to Negotiate from Velocity",
                RequiredVariableKeys = ["VELOCITY", "COF"],
                OutputVariableKey = "RADIUS",
                Calculate = d => _radNegV.Calculate(V(d,"VELOCITY"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var cof      = V(d,"COF");
                    var numerator = decimal.Round(velocity * velocity, 4);
                    var denominator = decimal.Round(32.2m * cof, 4);
                    var result = _radNegV.Calculate(velocity, cof);
                    return Steps(
                        ("Formula", "r = V² / (32.2 × f)"),
                        ("Substitute", $"r = {velocity}² / (32.2 × {cof})"),
                        ("Simplify", $"r = {numerator} / {denominator}"),
                        ("Result", $"r = {result} ft")
                    );
                }
            });
            // π and 1056 appear only in the text. Example: RPM 2000, TIRE_DIAMETER 26, GEAR_RATIO
            // 1 and AXLE_RATIO 3.5 give π × 2000 × 26 / 3696 ≈ 44.20 mph by the displayed formula.
            list.Add(new()
            {
                Name = "Speed from RPM, Tire Diameter, Gear & Axle Ratio",
                RequiredVariableKeys = ["RPM", "TIRE_DIAMETER", "GEAR_RATIO", "AXLE_RATIO"],
                OutputVariableKey = "SPEED",
                Calculate = d => _speedRpm.Calculate(V(d,"RPM"), V(d,"TIRE_DIAMETER"), V(d,"GEAR_RATIO"), V(d,"AXLE_RATIO")),
                GetPemdasSteps = d =>
                {
                    var rpm  = V(d,"RPM");
                    var td   = V(d,"TIRE_DIAMETER");
                    var gr   = V(d,"GEAR_RATIO");
                    var axle = V(d,"AXLE_RATIO");
                    var result = _speedRpm.Calculate(rpm, td, gr, axle);
                    return Steps(
                        ("Formula", "S = π × RPM × TireDia / (GR × AR × 1056)"),
                        ("Substitute", $"S = π × {rpm} × {td} / ({gr} × {axle} × 1056)"),
                        ("Result", $"S = {result} mph")
                    );
                }
            });
            // Example: VELOCITY 40 and DISTANCE 20 give V² = 1600 and 64.4 × 20 / 1600 = 0.805. V²
            // is only multiplied here, so a zero VELOCITY does not throw in this builder.
            list.Add(new()
            {
                Name = "Projection Efficiency from Velocity & Distance",
                RequiredVariableKeys = ["VELOCITY", "DISTANCE"],
                OutputVariableKey = "PROJECTION_EFFICIENCY",
                Calculate = d => _projEff.Calculate(V(d,"VELOCITY"), V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var distance = V(d,"DISTANCE");
                    var vSquared = decimal.Round(velocity * velocity, 4);
                    var result = _projEff.Calculate(velocity, distance);
                    return Steps(
                        ("Formula", "PE = 64.4 × d / V²"),
                        ("Substitute", $"PE = 64.4 × {distance} / {velocity}²"),
                        ("Simplify", $"PE = 64.4 × {distance} / {vSquared}"),
                        ("Result", $"PE = {result}")
                    );
                }
            });
            // Example: WEIGHT 3000 and SPEED 30 give 90000 / 21.97 ≈ 4096.5. No unit suffix is
            // added to this result.
            list.Add(new()
            {
                Name = "Momentum from Weight & Speed",
                RequiredVariableKeys = ["WEIGHT", "SPEED"],
                OutputVariableKey = "MOMENTUM",
                Calculate = d => _momS.Calculate(V(d,"WEIGHT"), V(d,"SPEED")),
                GetPemdasSteps = d =>
                {
                    var weight = V(d,"WEIGHT");
                    var speed  = V(d,"SPEED");
                    var result = _momS.Calculate(weight, speed);
                    return Steps(
                        ("Formula", "p = W × S / 21.97"),
                        ("Substitute", $"p = {weight} × {speed} / 21.97"),
                        ("Result", $"p = {result}")
                    );
                }
            });
            // Example: WEIGHT 3000 and VELOCITY 44 give 132000 / 32.2 ≈ 4099.4. Like the speed
            // form, it writes MOMENTUM.
            list.Add(new()
            {
                Name = "Momentum from Weight & Velocity",
                RequiredVariableKeys = ["WEIGHT", "VELOCITY"],
                OutputVariableKey = "MOMENTUM",
                Calculate = d => _momV.Calculate(V(d,"WEIGHT"), V(d,"VELOCITY")),
                GetPemdasSteps = d =>
                {
                    var weight   = V(d,"WEIGHT");
                    var velocity = V(d,"VELOCITY");
                    var result = _momV.Calculate(weight, velocity);
                    return Steps(
                        ("Formula", "p = W × V / 32.2"),
                        ("Substitute", $"p = {weight} × {velocity} / 32.2"),
                        ("Result", $"p = {result}")
                    );
                }
            });
            // Adds a skid term to an initial speed inside one root. Example: SPEED_INITIAL 20,
            // DISTANCE 100 and COF 0.7 give 400 + 2100 = 2500 and S_c = 50 mph.
            list.Add(new()
            {
                Name = "Combined Speed from Initial Speed, Distance & CoF",
                RequiredVariableKeys = ["SPEED_INITIAL", "DISTANCE", "COF"],
                OutputVariableKey = "SPEED_COMBINED",
                Calculate = d => _speedComb.Calculate(V(d,"SPEED_INITIAL"), V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var s0   = V(d,"SPEED_INITIAL");
                    var dist = V(d,"DISTANCE");
                    var cof  = V(d,"COF");
                    // The whole radicand is computed and rounded once, so the Simplify line does
                    // not show the two terms separately. A negative term can make it negative;
                    // this line still computes, because no root is taken here.
                    var inner = decimal.Round(s0 * s0 + 30m * dist * cof, 4);
                    var result = _speedComb.Calculate(s0, dist, cof);
                    return Steps(
                        ("Formula", "S_c = √(S₀² + 30 × d × f)"),
                        ("Substitute", $"S_c = √({s0}² + 30 × {dist} × {cof})"),
                        ("Simplify", $"S_c = √({inner})"),
                        ("Result", $"S_c = {result} mph")
                    );
                }
            });
            // Velocity form: VELOCITY_INITIAL 30, DISTANCE 100 and COF 0.7 give 900 + 4508 = 5408,
            // about 73.54 ft/s.
            list.Add(new()
            {
                Name = "Combined Velocity from Initial Velocity, Distance & CoF",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "DISTANCE", "COF"],
                OutputVariableKey = "VELOCITY_COMBINED",
                Calculate = d => _velComb.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var v0   = V(d,"VELOCITY_INITIAL");
                    var dist = V(d,"DISTANCE");
                    var cof  = V(d,"COF");
                    var inner = decimal.Round(v0 * v0 + 64.4m * dist * cof, 4);
                    var result = _velComb.Calculate(v0, dist, cof);
                    return Steps(
                        ("Formula", "V_c = √(V₀² + 64.4 × d × f)"),
                        ("Substitute", $"V_c = √({v0}² + 64.4 × {dist} × {cof})"),
                        ("Simplify", $"V_c = √({inner})"),
                        ("Result", $"V_c = {result} ft/s")
                    );
                }
            });
            // Writes DELTA_S1, which the ΔS₂ and ΔV₂ entries and the first PDOF entry read.
            // Example: COF 0.7 and DISTANCE 20 give 420 under the root, about 20.49 mph.
            list.Add(new()
            {
                Name = "Delta-S₁ from CoF & Distance",
                RequiredVariableKeys = ["COF", "DISTANCE"],
                OutputVariableKey = "DELTA_S1",
                Calculate = d => _dS1.Calculate(V(d,"COF"), V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var cof  = V(d,"COF");
                    var dist = V(d,"DISTANCE");
                    var product = decimal.Round(30m * cof * dist, 4);
                    var result = _dS1.Calculate(cof, dist);
                    return Steps(
                        ("Formula", "ΔS₁ = √(30 × f × d)"),
                        ("Substitute", $"ΔS₁ = √(30 × {cof} × {dist})"),
                        ("Simplify", $"ΔS₁ = √({product})"),
                        ("Result", $"ΔS₁ = {result} mph")
                    );
                }
            });
            // Velocity counterpart, backed by the CyneNia1Calc instance and writing DELTA_V1.
            // Example: COF 0.7 and DISTANCE 20 give 901.6, about 30.03 ft/s.
            list.Add(new()
            {
                Name = "Delta-V₁ from CoF & Distance",
                RequiredVariableKeys = ["COF", "DISTANCE"],
                OutputVariableKey = "DELTA_V1",
                Calculate = d => _dV1.Calculate(V(d,"COF"), V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var cof  = V(d,"COF");
                    var dist = V(d,"DISTANCE");
                    var product = decimal.Round(64.4m * cof * dist, 4);
                    var result = _dV1.Calculate(cof, dist);
                    return Steps(
                        ("Formula", "ΔV₁ = √(64.4 × f × d)"),
                        ("Substitute", $"ΔV₁ = √(64.4 × {cof} × {dist})"),
                        ("Simplify", $"ΔV₁ = √({product})"),
                        ("Result", $"ΔV₁ = {result} ft/s")
                    );
                }
            });
            // Example: WEIGHT_1 3000, WEIGHT_2 4000 and DELTA_S1 20 give 3000 × 20 / 4000 = 15
            // mph. The substitution shows ΔS₁ before W₂, although the calculator receives (w1, w2,
            // ds1).
            list.Add(new()
            {
                Name = "Delta-S₂ from Weights & Delta-S₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_S1"],
                OutputVariableKey = "DELTA_S2",
                Calculate = d => _dS2S.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_S1")),
                GetPemdasSteps = d =>
                {
                    var w1  = V(d,"WEIGHT_1");
                    var w2  = V(d,"WEIGHT_2");
                    var ds1 = V(d,"DELTA_S1");
                    var result = _dS2S.Calculate(w1, w2, ds1);
                    return Steps(
                        ("Formula", "ΔS₂ = W₁ × ΔS₁ / W₂"),
                        ("Substitute", $"ΔS₂ = {w1} × {ds1} / {w2}"),
                        ("Result", $"ΔS₂ = {result} mph")
                    );
                }
            });
            // Takes a ΔV₁ in ft/s and shows a ΔS₂ in mph through the 1.4667 factor in the text.
            // Example: 3000 × 30 / (4000 × 1.4667) ≈ 15.34 mph.
            list.Add(new()
            {
                Name = "Delta-S₂ from Weights & Delta-V₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_V1"],
                OutputVariableKey = "DELTA_S2",
                Calculate = d => _dS2V.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_V1")),
                GetPemdasSteps = d =>
                {
                    var w1  = V(d,"WEIGHT_1");
                    var w2  = V(d,"WEIGHT_2");
                    var dv1 = V(d,"DELTA_V1");
                    var result = _dS2V.Calculate(w1, w2, dv1);
                    return Steps(
                        ("Formula", "ΔS₂ = W₁ × ΔV₁ / (W₂ × 1.4667)"),
                        ("Substitute", $"ΔS₂ = {w1} × {dv1} / ({w2} × 1.4667)"),
                        ("Result", $"ΔS₂ = {result} mph")
                    );
                }
            });
            // The reverse mix: a ΔS₁ of 20 mph gives 3000 × 20 × 1.4667 / 4000 ≈ 22.0 ft/s by the
            // displayed formula.
            list.Add(new()
            {
                Name = "Delta-V₂ from Weights & Delta-S₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_S1"],
                OutputVariableKey = "DELTA_V2",
                Calculate = d => _dV2S.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_S1")),
                GetPemdasSteps = d =>
                {
                    var w1  = V(d,"WEIGHT_1");
                    var w2  = V(d,"WEIGHT_2");
                    var ds1 = V(d,"DELTA_S1");
                    var result = _dV2S.Calculate(w1, w2, ds1);
                    return Steps(
                        ("Formula", "ΔV₂ = W₁ × ΔS₁ × 1.4667 / W₂"),
                        ("Substitute", $"ΔV₂ = {w1} × {ds1} × 1.4667 / {w2}"),
                        ("Result", $"ΔV₂ = {result} ft/s")
                    );
                }
            });
            // Pure weight ratio with no unit factor: 3000 × 30 / 4000 = 22.5 ft/s.
            list.Add(new()
            {
                Name = "Delta-V₂ from Weights & Delta-V₁",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "DELTA_V1"],
                OutputVariableKey = "DELTA_V2",
                Calculate = d => _dV2V.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"DELTA_V1")),
                GetPemdasSteps = d =>
                {
                    var w1  = V(d,"WEIGHT_1");
                    var w2  = V(d,"WEIGHT_2");
                    var dv1 = V(d,"DELTA_V1");
                    var result = _dV2V.Calculate(w1, w2, dv1);
                    return Steps(
                        ("Formula", "ΔV₂ = W₁ × ΔV₁ / W₂"),
                        ("Substitute", $"ΔV₂ = {w1} × {dv1} / {w2}"),
                        ("Result", $"ΔV₂ = {result} ft/s")
                    );
                }
            });
            // Reads DELTA_S1 from the entry above and shows it divided by the cosine of PDOF_1 in
            // degrees. At 0° the displayed result equals the input.
            list.Add(new()
            {
                Name = "PDOF-Corrected Delta-S₁ (Speed-Based)",
                RequiredVariableKeys = ["DELTA_S1", "PDOF_1"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof1S.Calculate(V(d,"DELTA_S1"), V(d,"PDOF_1")),
                GetPemdasSteps = d =>
                {
                    // All four PDOF entries write to the same CYNENIA key. The cosine is computed
                    // in double, from degrees to radians, and rounded to 6 places only for the
                    // Evaluate cos line. At 90° it shows 0.000000 even though the double value is
                    // not exactly zero. Worked example: ΔS₁ = 20 at 30° gives cos = 0.866025 and R
                    // ≈ 23.09 mph.
                    var ds1  = V(d,"DELTA_S1");
                    var pdof = V(d,"PDOF_1");
                    // decimal has no trigonometric functions, hence the round trip through double
                    // and the cast back.
                    var cos  = decimal.Round((decimal)Math.Cos((double)pdof * Math.PI / 180.0), 6);
                    var result = _pdof1S.Calculate(ds1, pdof);
                    return Steps(
                        ("Formula", "R = ΔS₁ / cos(PDOF₁)"),
                        ("Substitute", $"R = {ds1} / cos({pdof}°)"),
                        ("Evaluate cos", $"cos({pdof}°) = {cos}"),
                        ("Result", $"R = {result} mph")
                    );
                }
            });
            // Velocity version of the entry above. Example: DELTA_V1 30 at 60° shows cos = 0.5 and
            // R = 60 ft/s by the displayed formula.
            list.Add(new()
            {
                Name = "PDOF-Corrected Delta-V₁ (Velocity-Based)",
                RequiredVariableKeys = ["DELTA_V1", "PDOF_1"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof1V.Calculate(V(d,"DELTA_V1"), V(d,"PDOF_1")),
                GetPemdasSteps = d =>
                {
                    var dv1  = V(d,"DELTA_V1");
                    var pdof = V(d,"PDOF_1");
                    // As the angle approaches ±90°, the displayed cosine approaches zero and the
                    // quotient in the formula grows without bound.
                    var cos  = decimal.Round((decimal)Math.Cos((double)pdof * Math.PI / 180.0), 6);
                    var result = _pdof1V.Calculate(dv1, pdof);
                    return Steps(
                        ("Formula", "R = ΔV₁ / cos(PDOF₁)"),
                        ("Substitute", $"R = {dv1} / cos({pdof}°)"),
                        ("Evaluate cos", $"cos({pdof}°) = {cos}"),
                        ("Result", $"R = {result} ft/s")
                    );
                }
            });
            // Vehicle-2 form: reads DELTA_S2, which the ΔS₂ entries produce, and PDOF_2. Example:
            // DELTA_S2 15 at 45° shows cos 0.707107 and about 21.21 mph.
            list.Add(new()
            {
                Name = "PDOF-Corrected Delta-S₂ (Speed-Based)",
                RequiredVariableKeys = ["DELTA_S2", "PDOF_2"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof2S.Calculate(V(d,"DELTA_S2"), V(d,"PDOF_2")),
                GetPemdasSteps = d =>
                {
                    var ds2  = V(d,"DELTA_S2");
                    var pdof = V(d,"PDOF_2");
                    var cos  = decimal.Round((decimal)Math.Cos((double)pdof * Math.PI / 180.0), 6);
                    var result = _pdof2S.Calculate(ds2, pdof);
                    return Steps(
                        ("Formula", "R = ΔS₂ / cos(PDOF₂)"),
                        ("Substitute", $"R = {ds2} / cos({pdof}°)"),
                        ("Evaluate cos", $"cos({pdof}°) = {cos}"),
                        ("Result", $"R = {result} mph")
                    );
                }
            });
            // Example: DELTA_V2 22.5 at 45° gives about 31.82 ft/s. The Time from CyneNia &
            // Acceleration entry near the end reads this output key.
            list.Add(new()
            {
                Name = "PDOF-Corrected Delta-V₂ (Velocity-Based)",
                RequiredVariableKeys = ["DELTA_V2", "PDOF_2"],
                OutputVariableKey = "CYNENIA",
                Calculate = d => _pdof2V.Calculate(V(d,"DELTA_V2"), V(d,"PDOF_2")),
                GetPemdasSteps = d =>
                {
                    var dv2  = V(d,"DELTA_V2");
                    var pdof = V(d,"PDOF_2");
                    var cos  = decimal.Round((decimal)Math.Cos((double)pdof * Math.PI / 180.0), 6);
                    var result = _pdof2V.Calculate(dv2, pdof);
                    return Steps(
                        ("Formula", "R = ΔV₂ / cos(PDOF₂)"),
                        ("Substitute", $"R = {dv2} / cos({pdof}°)"),
                        ("Evaluate cos", $"cos({pdof}°) = {cos}"),
                        ("Result", $"R = {result} ft/s")
                    );
                }
            });
            // Solves one-line momentum conservation for vehicle 1's pre-impact speed. Both this
            // builder and Calculate pass false as the last argument; keep them matching, or the
            // Result line stops reflecting what Calculate returns.
            list.Add(new()
            {
                Name = "Pre-Impact Speed V1 — Inline Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "SPEED_2", "POST_COLLISION_SPEED_1", "POST_COLLISION_SPEED_2"],
                OutputVariableKey = "SPEED_1",
                Calculate = d => _inline.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"POST_COLLISION_SPEED_1"), V(d,"POST_COLLISION_SPEED_2"), false),
                GetPemdasSteps = d =>
                {
                    var w1  = V(d,"WEIGHT_1");
                    var w2  = V(d,"WEIGHT_2");
                    var s2  = V(d,"SPEED_2");
                    var fs1 = V(d,"POST_COLLISION_SPEED_1");
                    var fs2 = V(d,"POST_COLLISION_SPEED_2");
                    // Each product is rounded to 4 places before the sum, so for fractional inputs
                    // the Numerator line can differ in the last place from an unrounded sum.
                    // Example: weights 3000 and 4000, SPEED_2 20, and post-collision speeds 25 and
                    // 30 give 75000, 120000 and 80000.
                    var t1  = decimal.Round(w1 * fs1, 4);
                    var t2  = decimal.Round(w2 * fs2, 4);
                    var t3  = decimal.Round(w2 * s2, 4);
                    // With those numbers the numerator is 115000, and the Result line shows 115000
                    // / 3000 beside the calculator's value, about 38.33. The division is not done
                    // here, so a WEIGHT_1 of 0 shows a zero divisor but does not throw.
                    var num = decimal.Round(t1 + t2 - t3, 4);
                    var result = _inline.Calculate(w1, w2, s2, fs1, fs2, false);
                    return Steps(
                        ("Formula", "(W1)(V1) + (W2)(V2) = (W1)(V3) + (W2)(V4)"),
                        ("Rearrange", "V1 = [W1×V3 + W2×V4 − W2×V2] / W1"),
                        ("W1×V3", $"{w1} × {fs1} = {t1}"),
                        ("W2×V4", $"{w2} × {fs2} = {t2}"),
                        ("W2×V2", $"{w2} × {s2} = {t3}"),
                        ("Numerator", $"{t1} + {t2} − {t3} = {num}"),
                        ("Result", $"V1 = {num} / {w1} = {result} mph")
                    );
                }
            });
            // Needs eight inputs; only SPEED_2 and APPROACH_ANGLE_2 describe vehicle 2's approach.
            // The steps substitute the angles into symbolic lines but compute no intermediate
            // numbers, so only the Result carries a computed value.
            list.Add(new()
            {
                Name = "Approach Speed V1 — 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_SPEED_1", "DEPARTURE_ANGLE_1", "POST_COLLISION_SPEED_2", "DEPARTURE_ANGLE_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "SPEED_1",
                Calculate = d => _360S1.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"POST_COLLISION_SPEED_1"), V(d,"DEPARTURE_ANGLE_1"), V(d,"POST_COLLISION_SPEED_2"), V(d,"DEPARTURE_ANGLE_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var w1    = V(d,"WEIGHT_1");
                    var w2    = V(d,"WEIGHT_2");
                    var fs1   = V(d,"POST_COLLISION_SPEED_1");
                    var dep1  = V(d,"DEPARTURE_ANGLE_1");
                    var fs2   = V(d,"POST_COLLISION_SPEED_2");
                    var dep2  = V(d,"DEPARTURE_ANGLE_2");
                    var s2    = V(d,"SPEED_2");
                    var appr2 = V(d,"APPROACH_ANGLE_2");
                    var result = _360S1.Calculate(w1, w2, fs1, dep1, fs2, dep2, s2, appr2);
                    return Steps(
                        ("Formula", "S₁ = √((Px_total − Px_V2)² + (Py_total − Py_V2)²) / w₁"),
                        ("Total Momentum", $"Px = w₁×sf₁×sin({dep1}°) + w₂×sf₂×sin({dep2}°)"),
                        ("V2 Approach Px", $"Px₂ = {w2} × {s2} × sin({appr2}°)"),
                        ("Solve V1 Px/Py", "Px₁ = Px − Px₂  |  Py₁ = Py − Py₂"),
                        ("Result", $"S₁ = {result} mph")
                    );
                }
            });
            // Mirror of the previous entry, solving for SPEED_2 from vehicle 1's known approach.
            // The Total Momentum line is identical text; only the approach term and the solve line
            // swap vehicle indices.
            list.Add(new()
            {
                Name = "Approach Speed V2 — 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_SPEED_1", "DEPARTURE_ANGLE_1", "POST_COLLISION_SPEED_2", "DEPARTURE_ANGLE_2", "SPEED_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "SPEED_2",
                Calculate = d => _360S2.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"POST_COLLISION_SPEED_1"), V(d,"DEPARTURE_ANGLE_1"), V(d,"POST_COLLISION_SPEED_2"), V(d,"DEPARTURE_ANGLE_2"), V(d,"SPEED_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d =>
                {
                    var w1    = V(d,"WEIGHT_1");
                    var w2    = V(d,"WEIGHT_2");
                    var fs1   = V(d,"POST_COLLISION_SPEED_1");
                    var dep1  = V(d,"DEPARTURE_ANGLE_1");
                    var fs2   = V(d,"POST_COLLISION_SPEED_2");
                    var dep2  = V(d,"DEPARTURE_ANGLE_2");
                    var s1    = V(d,"SPEED_1");
                    var appr1 = V(d,"APPROACH_ANGLE_1");
                    var result = _360S2.Calculate(w1, w2, fs1, dep1, fs2, dep2, s1, appr1);
                    return Steps(
                        ("Formula", "S₂ = √((Px_total − Px_V1)² + (Py_total − Py_V1)²) / w₂"),
                        ("Total Momentum", $"Px = w₁×sf₁×sin({dep1}°) + w₂×sf₂×sin({dep2}°)"),
                        ("V1 Approach Px", $"Px₁ = {w1} × {s1} × sin({appr1}°)"),
                        ("Solve V2 Px/Py", "Px₂ = Px − Px₁  |  Py₂ = Py − Py₁"),
                        ("Result", $"S₂ = {result} mph")
                    );
                }
            });
            // Uses the POST_COLLISION_VELOCITY keys and VELOCITY_2, so apart from weights and
            // angles it shares no input with the speed version. Its step text stays symbolic
            // except for the Result.
            list.Add(new()
            {
                Name = "Approach Velocity V1 — 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_VELOCITY_1", "DEPARTURE_ANGLE_1", "POST_COLLISION_VELOCITY_2", "DEPARTURE_ANGLE_2", "VELOCITY_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "VELOCITY_1",
                Calculate = d => _360V1.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"), V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"), V(d,"VELOCITY_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var w1    = V(d,"WEIGHT_1");
                    var w2    = V(d,"WEIGHT_2");
                    // The six non-weight inputs are read inline in the call rather than into
                    // locals, and none of them is interpolated into any step.
                    var result = _360V1.Calculate(w1, w2, V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"), V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"), V(d,"VELOCITY_2"), V(d,"APPROACH_ANGLE_2"));
                    return Steps(
                        ("Formula", "V₁ = √((Px_total − Px_V2)² + (Py_total − Py_V2)²) / w₁"),
                        ("Momentum Vectors", "Compute departure momentum x/y for each vehicle"),
                        ("V2 Approach", "Px₂ = w₂ × V₂ × sin(approach₂°)"),
                        ("Result", $"V₁ = {result} ft/s")
                    );
                }
            });
            // Mirror for VELOCITY_2. As in the V1 entry, only the Result line carries a computed
            // value.
            list.Add(new()
            {
                Name = "Approach Velocity V2 — 360° Momentum",
                RequiredVariableKeys = ["WEIGHT_1", "WEIGHT_2", "POST_COLLISION_VELOCITY_1", "DEPARTURE_ANGLE_1", "POST_COLLISION_VELOCITY_2", "DEPARTURE_ANGLE_2", "VELOCITY_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "VELOCITY_2",
                Calculate = d => _360V2.Calculate(V(d,"WEIGHT_1"), V(d,"WEIGHT_2"), V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"), V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"), V(d,"VELOCITY_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d =>
                {
                    var w1    = V(d,"WEIGHT_1");
                    var w2    = V(d,"WEIGHT_2");
                    var result = _360V2.Calculate(w1, w2, V(d,"POST_COLLISION_VELOCITY_1"), V(d,"DEPARTURE_ANGLE_1"), V(d,"POST_COLLISION_VELOCITY_2"), V(d,"DEPARTURE_ANGLE_2"), V(d,"VELOCITY_1"), V(d,"APPROACH_ANGLE_1"));
                    return Steps(
                        ("Formula", "V₂ = √((Px_total − Px_V1)² + (Py_total − Py_V1)²) / w₂"),
                        ("Momentum Vectors", "Compute departure momentum x/y for each vehicle"),
                        ("V1 Approach", "Px₁ = w₁ × V₁ × sin(approach₁°)"),
                        ("Result", $"V₂ = {result} ft/s")
                    );
                }
            });
            // The x component uses sin and the y component uses cos of the approach angle, so in
            // the displayed formulas angles are measured from the y axis. Example: WEIGHT_1 3000,
            // SPEED_1 30 and 90° give Px₁ = 90000.
            list.Add(new()
            {
                Name = "X-Momentum Vehicle 1",
                RequiredVariableKeys = ["WEIGHT_1", "SPEED_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "MOMENTUM_X_1",
                Calculate = d => _p1x.Calculate(V(d,"WEIGHT_1"), V(d,"SPEED_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d =>
                {
                    var w     = V(d,"WEIGHT_1");
                    var s     = V(d,"SPEED_1");
                    var angle = V(d,"APPROACH_ANGLE_1");
                    var result = _p1x.Calculate(w, s, angle);
                    return Steps(
                        ("Formula", "Px₁ = w₁ × S₁ × sin(θ₁)"),
                        ("Substitute", $"Px₁ = {w} × {s} × sin({angle}°)"),
                        ("Result", $"Px₁ = {result}")
                    );
                }
            });
            // Same inputs as the x entry. At 0° it gives the full w₁ × S₁ (90000 for the example),
            // and at 90° nearly zero.
            list.Add(new()
            {
                Name = "Y-Momentum Vehicle 1",
                RequiredVariableKeys = ["WEIGHT_1", "SPEED_1", "APPROACH_ANGLE_1"],
                OutputVariableKey = "MOMENTUM_Y_1",
                Calculate = d => _p1y.Calculate(V(d,"WEIGHT_1"), V(d,"SPEED_1"), V(d,"APPROACH_ANGLE_1")),
                GetPemdasSteps = d =>
                {
                    var w     = V(d,"WEIGHT_1");
                    var s     = V(d,"SPEED_1");
                    var angle = V(d,"APPROACH_ANGLE_1");
                    var result = _p1y.Calculate(w, s, angle);
                    return Steps(
                        ("Formula", "Py₁ = w₁ × S₁ × cos(θ₁)"),
                        ("Substitute", $"Py₁ = {w} × {s} × cos({angle}°)"),
                        ("Result", $"Py₁ = {result}")
                    );
                }
            });
            // Vehicle-2 x component. MOMENTUM_X_2 is read by the vector-sum V1 entry, while the
            // Total X entry reads IMPACT_MOMENTUM_X2 instead.
            list.Add(new()
            {
                Name = "X-Momentum Vehicle 2",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "MOMENTUM_X_2",
                Calculate = d => _p2x.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var w     = V(d,"WEIGHT_2");
                    var s     = V(d,"SPEED_2");
                    var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _p2x.Calculate(w, s, angle);
                    return Steps(
                        ("Formula", "Px₂ = w₂ × S₂ × sin(θ₂)"),
                        ("Substitute", $"Px₂ = {w} × {s} × sin({angle}°)"),
                        ("Result", $"Px₂ = {result}")
                    );
                }
            });
            // MOMENTUM_Y_2 feeds both the Total Y entry and the vector-sum V1 entry. Example:
            // WEIGHT_2 4000, SPEED_2 20 and 0° give 80000.
            list.Add(new()
            {
                Name = "Y-Momentum Vehicle 2",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "MOMENTUM_Y_2",
                Calculate = d => _p2y.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var w     = V(d,"WEIGHT_2");
                    var s     = V(d,"SPEED_2");
                    var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _p2y.Calculate(w, s, angle);
                    return Steps(
                        ("Formula", "Py₂ = w₂ × S₂ × cos(θ₂)"),
                        ("Substitute", $"Py₂ = {w} × {s} × cos({angle}°)"),
                        ("Result", $"Py₂ = {result}")
                    );
                }
            });
            // Adds vehicle 1's MOMENTUM_X_1 to the IMPACT_MOMENTUM_X2 written by either Impact
            // X-Momentum entry below. Example: 90000 + 40000 = 130000.
            list.Add(new()
            {
                Name = "Total X-Momentum (Resultant)",
                RequiredVariableKeys = ["MOMENTUM_X_1", "IMPACT_MOMENTUM_X2"],
                OutputVariableKey = "TOTAL_MOMENTUM_X",
                Calculate = d => _totalPx.Calculate(V(d,"MOMENTUM_X_1"), V(d,"IMPACT_MOMENTUM_X2")),
                GetPemdasSteps = d =>
                {
                    var px1 = V(d,"MOMENTUM_X_1");
                    var px2 = V(d,"IMPACT_MOMENTUM_X2");
                    var result = _totalPx.Calculate(px1, px2);
                    return Steps(
                        ("Formula", "Px_total = Px₁ + Px₂"),
                        ("Substitute", $"Px_total = {px1} + {px2}"),
                        ("Result", $"Px_total = {result}")
                    );
                }
            });
            // Adds the two y components from the Y-Momentum entries. Example: 0 + 80000 = 80000.
            list.Add(new()
            {
                Name = "Total Y-Momentum (Resultant)",
                RequiredVariableKeys = ["MOMENTUM_Y_1", "MOMENTUM_Y_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_Y",
                Calculate = d => _totalPy.Calculate(V(d,"MOMENTUM_Y_1"), V(d,"MOMENTUM_Y_2")),
                GetPemdasSteps = d =>
                {
                    var py1 = V(d,"MOMENTUM_Y_1");
                    var py2 = V(d,"MOMENTUM_Y_2");
                    var result = _totalPy.Calculate(py1, py2);
                    return Steps(
                        ("Formula", "Py_total = Py₁ + Py₂"),
                        ("Substitute", $"Py_total = {py1} + {py2}"),
                        ("Result", $"Py_total = {result}")
                    );
                }
            });
            // Example: totals 130000 and 80000 give 1.69e10 + 6.4e9 = 2.33e10 under the root,
            // about 152643.4. Components beyond about 2.8e14 would overflow decimal in the local
            // squares and throw OverflowException.
            list.Add(new()
            {
                Name = "Total Momentum Magnitude from Px & Py",
                RequiredVariableKeys = ["TOTAL_MOMENTUM_X", "TOTAL_MOMENTUM_Y"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG",
                Calculate = d => _totalMag.Calculate(V(d,"TOTAL_MOMENTUM_X"), V(d,"TOTAL_MOMENTUM_Y")),
                GetPemdasSteps = d =>
                {
                    var px   = V(d,"TOTAL_MOMENTUM_X");
                    var py   = V(d,"TOTAL_MOMENTUM_Y");
                    var inner = decimal.Round(px * px + py * py, 4);
                    var result = _totalMag.Calculate(px, py);
                    return Steps(
                        ("Formula", "|P| = √(Px² + Py²)"),
                        ("Substitute", $"|P| = √({px}² + {py}²)"),
                        ("Simplify", $"|P| = √({inner})"),
                        ("Result", $"|P| = {result}")
                    );
                }
            });
            // A scalar product only, with no angle. WEIGHT_1 3000 and SPEED_1 30 show 90000.
            list.Add(new()
            {
                Name = "Total Momentum Magnitude — Vehicle 1",
                RequiredVariableKeys = ["WEIGHT_1", "SPEED_1"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_1",
                Calculate = d => _totalMag1.Calculate(V(d,"WEIGHT_1"), V(d,"SPEED_1")),
                GetPemdasSteps = d =>
                {
                    var w = V(d,"WEIGHT_1");
                    var s = V(d,"SPEED_1");
                    var result = _totalMag1.Calculate(w, s);
                    return Steps(
                        ("Formula", "|P₁| = w₁ × S₁"),
                        ("Substitute", $"|P₁| = {w} × {s}"),
                        ("Result", $"|P₁| = {result}")
                    );
                }
            });
            // Vehicle-2 counterpart. WEIGHT_2 4000 and SPEED_2 20 show 80000.
            list.Add(new()
            {
                Name = "Total Momentum Magnitude — Vehicle 2",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_2",
                Calculate = d => _totalMag2.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2")),
                GetPemdasSteps = d =>
                {
                    var w = V(d,"WEIGHT_2");
                    var s = V(d,"SPEED_2");
                    var result = _totalMag2.Calculate(w, s);
                    return Steps(
                        ("Formula", "|P₂| = w₂ × S₂"),
                        ("Substitute", $"|P₂| = {w} × {s}"),
                        ("Result", $"|P₂| = {result}")
                    );
                }
            });
            // Reads the six post-collision inputs in the same order in both delegates. Its steps
            // give the component formulas as text, with no numbers except the Result. No other
            // entry here reads TOTAL_MOMENTUM_MAG_V2S.
            list.Add(new()
            {
                Name = "Total Momentum Magnitude V2 (Post-Collision Speed)",
                RequiredVariableKeys = ["WEIGHT_1","POST_COLLISION_SPEED_1","DEPARTURE_ANGLE_1","WEIGHT_2","POST_COLLISION_SPEED_2","DEPARTURE_ANGLE_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_V2S",
                Calculate = d => _totalMagV2S.Calculate(V(d,"WEIGHT_1"),V(d,"POST_COLLISION_SPEED_1"),V(d,"DEPARTURE_ANGLE_1"),V(d,"WEIGHT_2"),V(d,"POST_COLLISION_SPEED_2"),V(d,"DEPARTURE_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var result = _totalMagV2S.Calculate(V(d,"WEIGHT_1"),V(d,"POST_COLLISION_SPEED_1"),V(d,"DEPARTURE_ANGLE_1"),V(d,"WEIGHT_2"),V(d,"POST_COLLISION_SPEED_2"),V(d,"DEPARTURE_ANGLE_2"));
                    return Steps(
                        ("Formula", "|P| = √(Px² + Py²)"),
                        ("Px components", "Px = w₁×sf₁×sin(dep₁°) + w₂×sf₂×sin(dep₂°)"),
                        ("Py components", "Py = w₁×sf₁×cos(dep₁°) + w₂×sf₂×cos(dep₂°)"),
                        ("Result", $"|P| = {result}")
                    );
                }
            });
            // Velocity form using the POST_COLLISION_VELOCITY keys. Apart from vf in place of sf,
            // its step text matches the speed form.
            list.Add(new()
            {
                Name = "Total Momentum Magnitude V2 (Post-Collision Velocity)",
                RequiredVariableKeys = ["WEIGHT_1","POST_COLLISION_VELOCITY_1","DEPARTURE_ANGLE_1","WEIGHT_2","POST_COLLISION_VELOCITY_2","DEPARTURE_ANGLE_2"],
                OutputVariableKey = "TOTAL_MOMENTUM_MAG_V2V",
                Calculate = d => _totalMagV2V.Calculate(V(d,"WEIGHT_1"),V(d,"POST_COLLISION_VELOCITY_1"),V(d,"DEPARTURE_ANGLE_1"),V(d,"WEIGHT_2"),V(d,"POST_COLLISION_VELOCITY_2"),V(d,"DEPARTURE_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var result = _totalMagV2V.Calculate(V(d,"WEIGHT_1"),V(d,"POST_COLLISION_VELOCITY_1"),V(d,"DEPARTURE_ANGLE_1"),V(d,"WEIGHT_2"),V(d,"POST_COLLISION_VELOCITY_2"),V(d,"DEPARTURE_ANGLE_2"));
                    return Steps(
                        ("Formula", "|P| = √(Px² + Py²)"),
                        ("Px components", "Px = w₁×vf₁×sin(dep₁°) + w₂×vf₂×sin(dep₂°)"),
                        ("Py components", "Py = w₁×vf₁×cos(dep₁°) + w₂×vf₂×cos(dep₂°)"),
                        ("Result", $"|P| = {result}")
                    );
                }
            });
            // Shows the same formula as X-Momentum Vehicle 2 but writes IMPACT_MOMENTUM_X2, the
            // key the Total X entry reads. Example: WEIGHT_2 4000, SPEED_2 20 and 30° give 40000.
            list.Add(new()
            {
                Name = "Impact X-Momentum V2 (Speed-Based)",
                RequiredVariableKeys = ["WEIGHT_2", "SPEED_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "IMPACT_MOMENTUM_X2",
                Calculate = d => _impPx2S.Calculate(V(d,"WEIGHT_2"), V(d,"SPEED_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var w     = V(d,"WEIGHT_2");
                    var s     = V(d,"SPEED_2");
                    var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _impPx2S.Calculate(w, s, angle);
                    return Steps(
                        ("Formula", "Px₂_impact = w₂ × S₂ × sin(θ₂)"),
                        ("Substitute", $"Px₂_impact = {w} × {s} × sin({angle}°)"),
                        ("Result", $"Px₂_impact = {result}")
                    );
                }
            });
            // Velocity-based route to the same IMPACT_MOMENTUM_X2 key. A caller holding VELOCITY_2
            // instead of SPEED_2 reaches the Total X entry through this one.
            list.Add(new()
            {
                Name = "Impact X-Momentum V2 (Velocity-Based)",
                RequiredVariableKeys = ["WEIGHT_2", "VELOCITY_2", "APPROACH_ANGLE_2"],
                OutputVariableKey = "IMPACT_MOMENTUM_X2",
                Calculate = d => _impPx2V.Calculate(V(d,"WEIGHT_2"), V(d,"VELOCITY_2"), V(d,"APPROACH_ANGLE_2")),
                GetPemdasSteps = d =>
                {
                    var w     = V(d,"WEIGHT_2");
                    var v2    = V(d,"VELOCITY_2");
                    var angle = V(d,"APPROACH_ANGLE_2");
                    var result = _impPx2V.Calculate(w, v2, angle);
                    return Steps(
                        ("Formula", "Px₂_impact = w₂ × V₂ × sin(θ₂)"),
                        ("Substitute", $"Px₂_impact = {w} × {v2} × sin({angle}°)"),
                        ("Result", $"Px₂_impact = {result}")
                    );
                }
            });
            // Subtracts vehicle 2's approach components from the totals, leaving vehicle 1's, then
            // divides their length by WEIGHT_1. Example: totals 100000 and 50000, vehicle-2 parts
            // 40000 and 10000, and WEIGHT_1 3000 give differences 60000 and 40000, 5.2e9 under the
            // root, and about 24.04 mph.
            list.Add(new()
            {
                Name = "Pre-Impact Speed V1 — Vector Sum",
                RequiredVariableKeys = ["TOTAL_MOMENTUM_X", "TOTAL_MOMENTUM_Y", "MOMENTUM_X_2", "MOMENTUM_Y_2", "WEIGHT_1"],
                OutputVariableKey = "SPEED_1",
                Calculate = d => _speedV1.Calculate(V(d,"TOTAL_MOMENTUM_X"), V(d,"TOTAL_MOMENTUM_Y"), V(d,"MOMENTUM_X_2"), V(d,"MOMENTUM_Y_2"), V(d,"WEIGHT_1")),
                GetPemdasSteps = d =>
                {
                    var px   = V(d,"TOTAL_MOMENTUM_X");
                    var py   = V(d,"TOTAL_MOMENTUM_Y");
                    var px2  = V(d,"MOMENTUM_X_2");
                    var py2  = V(d,"MOMENTUM_Y_2");
                    var w1   = V(d,"WEIGHT_1");
                    // The differences are rounded before squaring, so the Inner value is built
                    // from the same numbers the Differences line shows. No root or division is
                    // done locally, so a zero weight does not throw here.
                    var dpx  = decimal.Round(px - px2, 4);
                    var dpy  = decimal.Round(py - py2, 4);
                    var insq = decimal.Round(dpx * dpx + dpy * dpy, 4);
                    var result = _speedV1.Calculate(px, py, px2, py2, w1);
                    return Steps(
                        ("Formula", "S₁ = √((Px − P₂x)² + (Py − P₂y)²) / w₁"),
                        ("Substitute", $"S₁ = √(({px} − {px2})² + ({py} − {py2})²) / {w1}"),
                        ("Differences", $"Px₁ = {dpx},  Py₁ = {dpy}"),
                        ("Inner", $"S₁ = √({insq}) / {w1}"),
                        ("Result", $"S₁ = {result} mph")
                    );
                }
            });
            // Mirror solving for SPEED_2 from vehicle 1's components and WEIGHT_2. Its Differences
            // line labels the remainders Px₂ and Py₂.
            list.Add(new()
            {
                Name = "Pre-Impact Speed V2 — Vector Sum",
                RequiredVariableKeys = ["TOTAL_MOMENTUM_X", "TOTAL_MOMENTUM_Y", "MOMENTUM_X_1", "MOMENTUM_Y_1", "WEIGHT_2"],
                OutputVariableKey = "SPEED_2",
                Calculate = d => _speedV2.Calculate(V(d,"TOTAL_MOMENTUM_X"), V(d,"TOTAL_MOMENTUM_Y"), V(d,"MOMENTUM_X_1"), V(d,"MOMENTUM_Y_1"), V(d,"WEIGHT_2")),
                GetPemdasSteps = d =>
                {
                    var px   = V(d,"TOTAL_MOMENTUM_X");
                    var py   = V(d,"TOTAL_MOMENTUM_Y");
                    var px1  = V(d,"MOMENTUM_X_1");
                    var py1  = V(d,"MOMENTUM_Y_1");
                    var w2   = V(d,"WEIGHT_2");
                    var dpx  = decimal.Round(px - px1, 4);
                    var dpy  = decimal.Round(py - py1, 4);
                    var insq = decimal.Round(dpx * dpx + dpy * dpy, 4);
                    var result = _speedV2.Calculate(px, py, px1, py1, w2);
                    return Steps(
                        ("Formula", "S₂ = √((Px − P₁x)² + (Py − P₁y)²) / w₂"),
                        ("Substitute", $"S₂ = √(({px} − {px1})² + ({py} − {py1})²) / {w2}"),
                        ("Differences", $"Px₂ = {dpx},  Py₂ = {dpy}"),
                        ("Inner", $"S₂ = √({insq}) / {w2}"),
                        ("Result", $"S₂ = {result} mph")
                    );
                }
            });
            // Example: COF 0.7 and TIME 2 give t² = 4 and 16.1 × 0.7 × 4 = 45.08 ft, the inverse
            // of CoF from Distance & Time.
            list.Add(new()
            {
                Name = "Distance from CoF & Time (Kinematic)",
                RequiredVariableKeys = ["COF", "TIME"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distAT.Calculate(V(d,"COF"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var cof  = V(d,"COF");
                    var time = V(d,"TIME");
                    var t2   = decimal.Round(time * time, 4);
                    var result = _distAT.Calculate(cof, time);
                    return Steps(
                        ("Formula", "d = 16.1 × f × t²"),
                        ("Substitute", $"d = 16.1 × {cof} × {time}²"),
                        ("Simplify", $"d = 16.1 × {cof} × {t2}"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // Example: ACCEL_RATE 22.54 and TIME 2 give 0.5 × 22.54 × 4 = 45.08 ft, the same as
            // the CoF form when ACCEL_RATE = COF × 32.2.
            list.Add(new()
            {
                Name = "Distance from Acceleration Rate & Time",
                RequiredVariableKeys = ["ACCEL_RATE", "TIME"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distT.Calculate(V(d,"ACCEL_RATE"), V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var rate = V(d,"ACCEL_RATE");
                    var time = V(d,"TIME");
                    var t2   = decimal.Round(time * time, 4);
                    var result = _distT.Calculate(rate, time);
                    return Steps(
                        ("Formula", "d = 0.5 × a × t²"),
                        ("Substitute", $"d = 0.5 × {rate} × {time}²"),
                        ("Simplify", $"d = 0.5 × {rate} × {t2}"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // No Simplify step. Example: VELOCITY_INITIAL 30, TIME 2 and ACCEL_RATE −10 give 60 −
            // 20 = 40 ft. A negative rate appears in the text as "0.5×-10".
            list.Add(new()
            {
                Name = "Distance from Initial Velocity, Time & Acceleration",
                RequiredVariableKeys = ["VELOCITY_INITIAL","TIME","ACCEL_RATE"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distVa.Calculate(V(d,"VELOCITY_INITIAL"),V(d,"TIME"),V(d,"ACCEL_RATE")),
                GetPemdasSteps = d =>
                {
                    var v0 = V(d,"VELOCITY_INITIAL");
                    var t  = V(d,"TIME");
                    var a  = V(d,"ACCEL_RATE");
                    var result = _distVa.Calculate(v0, t, a);
                    return Steps(
                        ("Formula", "d = V₀×t + 0.5×a×t²"),
                        ("Substitute", $"d = {v0}×{t} + 0.5×{a}×{t}²"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // CoF variant using 16.1 × f. VELOCITY_INITIAL 30, TIME 2 and COF 0.7 give 60 + 45.08
            // = 105.08 ft by the displayed formula.
            list.Add(new()
            {
                Name = "Distance from Initial Velocity, Time & CoF",
                RequiredVariableKeys = ["VELOCITY_INITIAL","TIME","COF"],
                OutputVariableKey = "DISTANCE",
                Calculate = d => _distVt.Calculate(V(d,"VELOCITY_INITIAL"),V(d,"TIME"),V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var v0 = V(d,"VELOCITY_INITIAL");
                    var t  = V(d,"TIME");
                    var f  = V(d,"COF");
                    var result = _distVt.Calculate(v0, t, f);
                    return Steps(
                        ("Formula", "d = V₀×t + 16.1×f×t²"),
                        ("Substitute", $"d = {v0}×{t} + 16.1×{f}×{t}²"),
                        ("Result", $"d = {result} ft")
                    );
                }
            });
            // Example: VELOCITY 44 and ACCEL_RATE 22 give 2 sec. The division happens only in the
            // calculator.
            list.Add(new()
            {
                Name = "Time from Velocity & Acceleration Rate",
                RequiredVariableKeys = ["VELOCITY", "ACCEL_RATE"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeA.Calculate(V(d,"VELOCITY"), V(d,"ACCEL_RATE")),
                GetPemdasSteps = d =>
                {
                    var velocity  = V(d,"VELOCITY");
                    var accelRate = V(d,"ACCEL_RATE");
                    var result    = _timeA.Calculate(velocity, accelRate);
                    return Steps(
                        ("Formula", "t = V / a"),
                        ("Substitute", $"t = {velocity} / {accelRate}"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Example: DISTANCE 45.08 and COF 0.7 give d / f = 64.4, and 0.249 × √64.4 ≈ 1.998
            // sec.
            list.Add(new()
            {
                Name = "Time from Distance & CoF",
                RequiredVariableKeys = ["DISTANCE", "COF"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeD.Calculate(V(d,"DISTANCE"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var distance = V(d,"DISTANCE");
                    var cof      = V(d,"COF");
                    // Like the two kinetic-energy builders, this one divides by an input locally.
                    // A COF of 0 throws DivideByZeroException here, so steps cannot be built for
                    // that input.
                    var quotient = decimal.Round(distance / cof, 4);
                    var result   = _timeD.Calculate(distance, cof);
                    return Steps(
                        ("Formula", "t = 0.249 × √(d / f)"),
                        ("Substitute", $"t = 0.249 × √({distance} / {cof})"),
                        ("Simplify", $"t = 0.249 × √({quotient})"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Example: VELOCITY 44, COF 0.7 and GRAVITY 32.2 give f × g = 22.54 and about 1.952
            // sec.
            list.Add(new()
            {
                Name = "Time from Velocity, CoF & Gravity",
                RequiredVariableKeys = ["VELOCITY", "COF", "GRAVITY"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeG.Calculate(V(d,"VELOCITY"), V(d,"COF"), V(d,"GRAVITY")),
                GetPemdasSteps = d =>
                {
                    var velocity = V(d,"VELOCITY");
                    var cof      = V(d,"COF");
                    var gravity  = V(d,"GRAVITY");
                    var denom    = decimal.Round(cof * gravity, 4);
                    var result   = _timeG.Calculate(velocity, cof, gravity);
                    return Steps(
                        ("Formula", "t = V / (f × g)"),
                        ("Substitute", $"t = {velocity} / ({cof} × {gravity})"),
                        ("Simplify", $"t = {velocity} / {denom}"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Uses SPEED_INITIAL and SPEED as the two speeds. Example: 50 and 20 with COF 0.7 give
            // 0.0455 × 30 / 0.7 = 1.95 sec. A final speed above the initial one shows a negative
            // difference.
            list.Add(new()
            {
                Name = "Time from Two Speeds & CoF",
                RequiredVariableKeys = ["SPEED_INITIAL", "SPEED", "COF"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeS.Calculate(V(d,"SPEED_INITIAL"), V(d,"SPEED"), V(d,"COF")),
                GetPemdasSteps = d =>
                {
                    var s1  = V(d,"SPEED_INITIAL");
                    var s2  = V(d,"SPEED");
                    var cof = V(d,"COF");
                    var num = decimal.Round(s1 - s2, 4);
                    var result = _timeS.Calculate(s1, s2, cof);
                    return Steps(
                        ("Formula", "t = 0.0455 × (S₁ − S₂) / f"),
                        ("Substitute", $"t = 0.0455 × ({s1} − {s2}) / {cof}"),
                        ("Simplify", $"t = 0.0455 × {num} / {cof}"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Example: VELOCITY_INITIAL 60, VELOCITY 16 and ACCEL_RATE 22 give 44 / 22 = 2 sec.
            list.Add(new()
            {
                Name = "Time from Two Velocities & Acceleration",
                RequiredVariableKeys = ["VELOCITY_INITIAL", "VELOCITY", "ACCEL_RATE"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeVc.Calculate(V(d,"VELOCITY_INITIAL"), V(d,"VELOCITY"), V(d,"ACCEL_RATE")),
                GetPemdasSteps = d =>
                {
                    var v1   = V(d,"VELOCITY_INITIAL");
                    var v2   = V(d,"VELOCITY");
                    var a    = V(d,"ACCEL_RATE");
                    var dv   = decimal.Round(v1 - v2, 4);
                    var result = _timeVc.Calculate(v1, v2, a);
                    return Steps(
                        ("Formula", "t = (V₁ − V₂) / a"),
                        ("Substitute", $"t = ({v1} − {v2}) / {a}"),
                        ("Simplify", $"t = {dv} / {a}"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Reads CYNENIA, the key the four PDOF entries write. Example: CYNENIA 44 and
            // ACCEL_RATE 22 give 2 sec.
            list.Add(new()
            {
                Name = "Time from CyneNia & Acceleration",
                RequiredVariableKeys = ["CYNENIA","ACCEL_RATE"],
                OutputVariableKey = "TIME",
                Calculate = d => _timeVa.Calculate(V(d,"CYNENIA"),V(d,"ACCEL_RATE")),
                GetPemdasSteps = d =>
                {
                    var dv       = V(d,"CYNENIA");
                    var accelRate = V(d,"ACCEL_RATE");
                    var result    = _timeVa.Calculate(dv, accelRate);
                    return Steps(
                        ("Formula", "t = ΔV / a"),
                        ("Substitute", $"t = {dv} / {accelRate}"),
                        ("Result", $"t = {result} sec")
                    );
                }
            });
            // Example: VELOCITY_INITIAL 30, ACCEL_RATE 10 and DISTANCE 20 give 900 + 400 = 1300
            // under the root, about 36.06 ft/s.
            list.Add(new()
            {
                Name = "Velocity from Initial Velocity, Acceleration & Distance",
                RequiredVariableKeys = ["VELOCITY_INITIAL","ACCEL_RATE","DISTANCE"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velDa.Calculate(V(d,"VELOCITY_INITIAL"),V(d,"ACCEL_RATE"),V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var v0    = V(d,"VELOCITY_INITIAL");
                    var a     = V(d,"ACCEL_RATE");
                    var dist  = V(d,"DISTANCE");
                    // Used for display only. A negative rate larger than V₀² / (2d) makes this
                    // radicand negative; it is shown but not rooted here.
                    var inner = decimal.Round(v0 * v0 + 2m * a * dist, 4);
                    var result = _velDa.Calculate(v0, a, dist);
                    return Steps(
                        ("Formula", "V = √(V₀² + 2 × a × d)"),
                        ("Substitute", $"V = √({v0}² + 2 × {a} × {dist})"),
                        ("Simplify", $"V = √({inner})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // CoF form of the previous entry. VELOCITY_INITIAL 30, COF 0.7 and DISTANCE 20 give
            // 900 + 901.6 = 1801.6, about 42.45 ft/s.
            list.Add(new()
            {
                Name = "Velocity from Initial Velocity, CoF & Distance",
                RequiredVariableKeys = ["VELOCITY_INITIAL","COF","DISTANCE"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velDf.Calculate(V(d,"VELOCITY_INITIAL"),V(d,"COF"),V(d,"DISTANCE")),
                GetPemdasSteps = d =>
                {
                    var v0    = V(d,"VELOCITY_INITIAL");
                    var cof   = V(d,"COF");
                    var dist  = V(d,"DISTANCE");
                    var inner = decimal.Round(v0 * v0 + 64.4m * cof * dist, 4);
                    var result = _velDf.Calculate(v0, cof, dist);
                    return Steps(
                        ("Formula", "V = √(V₀² + 64.4 × f × d)"),
                        ("Substitute", $"V = √({v0}² + 64.4 × {cof} × {dist})"),
                        ("Simplify", $"V = √({inner})"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: VELOCITY_INITIAL 10, COF 0.7 and TIME 2 give 32.2 × 0.7 × 2 = 45.08 and V =
            // 55.08 ft/s.
            list.Add(new()
            {
                Name = "Velocity from Initial Velocity, CoF & Time",
                RequiredVariableKeys = ["VELOCITY_INITIAL","COF","TIME"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velTa.Calculate(V(d,"VELOCITY_INITIAL"),V(d,"COF"),V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var v0   = V(d,"VELOCITY_INITIAL");
                    var cof  = V(d,"COF");
                    var time = V(d,"TIME");
                    var prod = decimal.Round(32.2m * cof * time, 4);
                    var result = _velTa.Calculate(v0, cof, time);
                    return Steps(
                        ("Formula", "V = V₀ + 32.2 × f × t"),
                        ("Substitute", $"V = {v0} + 32.2 × {cof} × {time}"),
                        ("Simplify", $"V = {v0} + {prod}"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // Example: VELOCITY_INITIAL 10, ACCEL_RATE 22.54 and TIME 2 give 45.08 and 55.08 ft/s,
            // matching the CoF form when ACCEL_RATE = COF × 32.2.
            list.Add(new()
            {
                Name = "Velocity from Initial Velocity, Acceleration & Time",
                RequiredVariableKeys = ["VELOCITY_INITIAL","ACCEL_RATE","TIME"],
                OutputVariableKey = "VELOCITY",
                Calculate = d => _velTc.Calculate(V(d,"VELOCITY_INITIAL"),V(d,"ACCEL_RATE"),V(d,"TIME")),
                GetPemdasSteps = d =>
                {
                    var v0   = V(d,"VELOCITY_INITIAL");
                    var a    = V(d,"ACCEL_RATE");
                    var time = V(d,"TIME");
                    var prod = decimal.Round(a * time, 4);
                    var result = _velTc.Calculate(v0, a, time);
                    return Steps(
                        ("Formula", "V = V₀ + a × t"),
                        ("Substitute", $"V = {v0} + {a} × {time}"),
                        ("Simplify", $"V = {v0} + {prod}"),
                        ("Result", $"V = {result} ft/s")
                    );
                }
            });
            // AsReadOnly wraps the local list without copying it. Since no other reference to the
            // list escapes, the catalog cannot change after this returns, while the delegates in
            // each definition can still be called any number of times.
            return list.AsReadOnly();
        }
    }
}
