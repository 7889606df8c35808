/*
 * Maps calculator titles to each calculator's math symbols, pairing every symbol with a variable
 * key and a second name, and turns a set of key-indexed decimal inputs into string values named by
 * one calculator's symbols. The lookup table is built once, during static initialization, and
 * holds no mutable state, so calls need no setup and can come in any order.
 * ToBracketTokenInputValues reads a single title's bindings, reverses them into a
 * variable-key-to-symbol map and renames each input through it. Inputs whose keys that calculator
 * does not bind keep their key as the name, and values are formatted the same way whether or not
 * the title is known.
 */
namespace DALRIRA.Features.FormulaSuggestion;

/// <summary>
/// Map from calculator titles to the math symbols of their inputs and the variable keys
/// the <see cref="FormulaSuggestionEngine"/> indexes. Lets a <see cref="FormulaSuggestion"/> click
/// round-trip into the source calculator's input fields without a manual token to UI-field map.
/// </summary>
public static class CalculatorVariableBindings
{
    /// <summary>
    /// The entries use indexer initializers, so a title written twice, or a symbol repeated within
    /// one title, silently keeps the last entry instead of throwing. Titles and symbols compare
    /// ordinally and case-sensitively. One variable key can appear under different symbols in
    /// different calculators. For example, SPEED is "S" in "Speed Sliding To Stop" but "S_max" in
    /// "Maximum Speed", so a SPEED input of 45 is emitted as "S_max": "45" for that title.
    /// ToBracketTokenInputValues reads only the symbol and VariableKey of each entry. The second
    /// constructor argument may differ for the same key, as with "Velocity" and "VelocityKe", and
    /// does not change the emitted token.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, IReadOnlyDictionary<string, VariableBinding>> ByCalculatorTitle =
        new Dictionary<string, IReadOnlyDictionary<string, VariableBinding>>
        {
            ["Speed Sliding To Stop"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["f"] = new("COF", "CoF"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity Sliding Stop"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["f"] = new("COF", "CoF"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Velocity with KE and Weight"] = new Dictionary<string, VariableBinding>
            {
                ["Ke"] = new("KINETIC_ENERGY", "KineticEnergy"),
                ["W"] = new("WEIGHT", "Weight"),
                ["V"] = new("VELOCITY", "VelocityKe"),
            },
            ["Speed with KE and Weight"] = new Dictionary<string, VariableBinding>
            {
                ["Ke"] = new("KINETIC_ENERGY", "KineticEnergy"),
                ["W"] = new("WEIGHT", "Weight"),
                ["S"] = new("SPEED", "SpeedKe"),
            },
            ["MPH to FPS"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED", "Speed"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["FPS to MPH"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Grade"] = new Dictionary<string, VariableBinding>
            {
                ["rise"] = new("RISE", "Rise"),
                ["run"] = new("RUN", "Run"),
                ["m"] = new("GRADE_RATIO", "Grade"),
            },
            ["Superelevation"] = new Dictionary<string, VariableBinding>
            {
                ["rise"] = new("RISE", "Rise"),
                ["run"] = new("RUN", "Run"),
                ["e"] = new("SUPERELEVATION", "Superelevation"),
            },
            ["CoM Longitudinal Front"] = new Dictionary<string, VariableBinding>
            {
                ["W_rear"] = new("WEIGHT_REAR", "WeightRear"),
                ["Wb"] = new("WHEELBASE", "Wheelbase"),
                ["W"] = new("WEIGHT", "Weight"),
                ["X_front"] = new("COM_LONG_FRONT", "LongitudinalFront"),
            },
            ["CoM Longitudinal Rear"] = new Dictionary<string, VariableBinding>
            {
                ["W_front"] = new("WEIGHT_FRONT", "WeightFront"),
                ["Wb"] = new("WHEELBASE", "Wheelbase"),
                ["W"] = new("WEIGHT", "Weight"),
                ["X_rear"] = new("COM_LONG_REAR", "LongitudinalRear"),
            },
            ["CoM Lateral Left"] = new Dictionary<string, VariableBinding>
            {
                ["W_right"] = new("WEIGHT_RIGHT", "WeightRight"),
                ["TW"] = new("TRACK_WIDTH", "TrackWidth"),
                ["W"] = new("WEIGHT", "Weight"),
                ["X_left"] = new("COM_LAT_LEFT", "LateralLeft"),
            },
            ["CoM Lateral Right"] = new Dictionary<string, VariableBinding>
            {
                ["W_left"] = new("WEIGHT_LEFT", "WeightLeft"),
                ["TW"] = new("TRACK_WIDTH", "TrackWidth"),
                ["W"] = new("WEIGHT", "Weight"),
                ["X_r"] = new("COM_LAT_RIGHT", "LateralRight"),
            },
            ["Acceleration / Deceleration Rate"] = new Dictionary<string, VariableBinding>
            {
                ["f"] = new("COF", "CoF"),
                ["a"] = new("ACCEL_RATE", "Rate"),
            },
            ["Accel/Decel Factor with Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["t"] = new("TIME", "Time"),
                ["f"] = new("COF", "CoFAccel"),
            },
            ["Accel/Decel Factor with Distance"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["t"] = new("TIME", "Time"),
                ["f"] = new("COF", "CoFDist"),
            },
            ["Kinetic Energy (Mass/Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["m_1"] = new("MASS", "Mass"),
                ["V"] = new("VELOCITY", "Velocity"),
                ["Ke_0"] = new("KINETIC_ENERGY", "KineticEnergy"),
            },
            ["Kinetic Energy (Speed/Weight)"] = new Dictionary<string, VariableBinding>
            {
                ["W"] = new("WEIGHT", "Weight"),
                ["S"] = new("SPEED", "Speed"),
                ["Ke_2"] = new("KINETIC_ENERGY", "KineticEnergyS"),
            },
            ["Work (Sliding Work Energy)"] = new Dictionary<string, VariableBinding>
            {
                ["f"] = new("COF", "CoF"),
                ["W"] = new("WEIGHT", "Weight"),
                ["d"] = new("DISTANCE", "Distance"),
                ["Wk_1"] = new("WORK", "WorkCoF"),
            },
            ["Work"] = new Dictionary<string, VariableBinding>
            {
                ["F"] = new("FORCE", "Force"),
                ["d"] = new("DISTANCE", "Distance"),
                ["Wk_0"] = new("WORK", "Work"),
            },
            ["Constant Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["t"] = new("TIME", "Time"),
                ["V"] = new("VELOCITY", "VelocityConst"),
            },
            ["Constant Time"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["V"] = new("VELOCITY", "Velocity"),
                ["t"] = new("TIME", "TimeConst"),
            },
            ["Constant Distance"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["t"] = new("TIME", "Time"),
                ["d"] = new("DISTANCE", "Distance"),
            },
            ["Distance to Stop"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED", "Speed"),
                ["f"] = new("COF", "CoF"),
                ["d"] = new("DISTANCE", "Distance"),
            },
            ["Time from Distance and Friction"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["f"] = new("COF", "CoF"),
                ["t"] = new("TIME", "TimeD"),
            },
            ["Speed Critical Speed"] = new Dictionary<string, VariableBinding>
            {
                ["R"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity Critical Speed"] = new Dictionary<string, VariableBinding>
            {
                ["R"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Speed with Superelevation"] = new Dictionary<string, VariableBinding>
            {
                ["R"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["e"] = new("SUPERELEVATION", "Superelevation"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity with Superelevation"] = new Dictionary<string, VariableBinding>
            {
                ["R"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["e"] = new("SUPERELEVATION", "Superelevation"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Speed Airborne"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["theta"] = new("ANGLE_DEGREES", "ThetaDegrees"),
                ["h"] = new("DROP", "Drop"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity Airborne"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["gr"] = new("GRADE_RATIO", "GradeRatio"),
                ["h"] = new("DROP", "Drop"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Speed Fall"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["h"] = new("DROP", "Drop"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity Fall"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["h"] = new("DROP", "Drop"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Speed Airborne Level"] = new Dictionary<string, VariableBinding>
            {
                ["d_h"] = new("DISTANCE", "Distance"),
                ["h"] = new("DROP", "Drop"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity Airborne Level"] = new Dictionary<string, VariableBinding>
            {
                ["d_h"] = new("DISTANCE", "Distance"),
                ["h"] = new("DROP", "Drop"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Grade Angle in Degrees"] = new Dictionary<string, VariableBinding>
            {
                ["m"] = new("GRADE_RATIO", "GradeRatio"),
                ["θ"] = new("ANGLE_DEGREES", "AngleDegrees"),
            },
            ["Grade Percent"] = new Dictionary<string, VariableBinding>
            {
                ["θ"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["m"] = new("GRADE_RATIO", "GradePercent"),
            },
            ["Distance to Swerve"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED", "Speed"),
                ["f"] = new("COF", "CoF"),
                ["d"] = new("DISTANCE", "Distance"),
            },
            ["Propensity to Roll"] = new Dictionary<string, VariableBinding>
            {
                ["T"] = new("TRACK_WIDTH", "TrackWidth"),
                ["h_cg"] = new("CG_HEIGHT", "CgHeight"),
                ["PTR"] = new("PROPENSITY_TO_ROLL", "PropensityToRoll"),
            },
            ["Velocity to Roll (from Propensity)"] = new Dictionary<string, VariableBinding>
            {
                ["PTR"] = new("PROPENSITY_TO_ROLL", "PropensityToRoll"),
                ["R"] = new("RADIUS", "Radius"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Maximum Speed"] = new Dictionary<string, VariableBinding>
            {
                ["r"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["S_max"] = new("SPEED", "Speed"),
            },
            ["Minimum Speed"] = new Dictionary<string, VariableBinding>
            {
                ["r"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["S_min"] = new("SPEED", "Speed"),
            },
            ["Maximum Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["r"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["V_max"] = new("VELOCITY", "Velocity"),
            },
            ["Minimum Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["r"] = new("RADIUS", "Radius"),
                ["f"] = new("COF", "CoF"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["V_min"] = new("VELOCITY", "Velocity"),
            },
            ["Projection Efficiency"] = new Dictionary<string, VariableBinding>
            {
                ["d"] = new("DISTANCE", "Distance"),
                ["v"] = new("VELOCITY", "Velocity"),
                ["PE"] = new("PROJECTION_EFFICIENCY", "Efficiency"),
            },
            ["Lateral Friction Equation (Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED", "Speed"),
                ["R"] = new("RADIUS", "Radius"),
                ["f_lat"] = new("LATERAL_FRICTION", "LateralFriction"),
            },
            ["Lateral Friction Equation (Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["R"] = new("RADIUS", "Radius"),
                ["f_lat"] = new("LATERAL_FRICTION", "LateralFriction"),
            },
            ["Lean Angle"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["R"] = new("RADIUS", "Radius"),
                ["θ"] = new("LEAN_ANGLE", "LeanAngle"),
            },
            ["Radius to Negotiate (Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED", "Speed"),
                ["f"] = new("COF", "CoF"),
                ["R"] = new("RADIUS", "Radius"),
            },
            ["Radius to Negotiate (Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["f"] = new("COF", "CoF"),
                ["R"] = new("RADIUS", "Radius"),
            },
            ["General Momentum (Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["W"] = new("WEIGHT", "Weight"),
                ["S"] = new("SPEED", "Speed"),
                ["p"] = new("MOMENTUM", "Momentum"),
            },
            ["CyneNia Vehicle 1"] = new Dictionary<string, VariableBinding>
            {
                ["f"] = new("COF", "CoF"),
                ["d"] = new("DISTANCE", "Distance"),
                ["ΔV_1"] = new("DELTA_V1", "CyneNia1"),
            },
            ["Delta-S Vehicle 1"] = new Dictionary<string, VariableBinding>
            {
                ["f"] = new("COF", "CoF"),
                ["d"] = new("DISTANCE", "Distance"),
                ["ΔS_1"] = new("DELTA_S1", "DeltaS1"),
            },
            ["With Starting and Ending Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["V_1"] = new("VELOCITY_1", "HigherVelocity"),
                ["V_2"] = new("VELOCITY_2", "LowerVelocity"),
                ["t"] = new("TIME", "Time"),
                ["f"] = new("COF", "CoFHiLo"),
            },
            ["Accel/Decel Rate is Known"] = new Dictionary<string, VariableBinding>
            {
                ["a"] = new("ACCEL_RATE", "AccelDecelRate"),
                ["f"] = new("COF", "CoFRate"),
            },
            ["Time from Acceleration / Deceleration Rate"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["a"] = new("ACCEL_RATE", "ADRate"),
                ["t"] = new("TIME", "TimeA"),
            },
            ["Time from Velocity and Friction"] = new Dictionary<string, VariableBinding>
            {
                ["V"] = new("VELOCITY", "Velocity"),
                ["f"] = new("COF", "CoF"),
                ["t"] = new("TIME", "TimeG"),
            },
            ["Time from Change in Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["cyneNia"] = new("CYNENIA", "CyneNia"),
                ["a"] = new("ACCEL_RATE", "ADRate"),
                ["t"] = new("TIME", "TimeV"),
            },
            ["Apogee"] = new Dictionary<string, VariableBinding>
            {
                ["V_v"] = new("VELOCITY", "Velocity"),
                ["θ"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["h"] = new("APOGEE", "Apogee"),
            },
            ["Velocity to Roll (from Track/CG)"] = new Dictionary<string, VariableBinding>
            {
                ["T"] = new("TRACK_WIDTH", "TrackWidth"),
                ["R"] = new("RADIUS", "Radius"),
                ["h"] = new("CG_HEIGHT", "CgHeight"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Speed from Angle"] = new Dictionary<string, VariableBinding>
            {
                ["f"] = new("COF", "Friction"),
                ["d"] = new("DISTANCE", "Distance"),
                ["theta3"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["Velocity from Angle"] = new Dictionary<string, VariableBinding>
            {
                ["r"] = new("RADIUS", "Radius"),
                ["a"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["V"] = new("VELOCITY", "Velocity"),
            },
            ["Horizontal Speed"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED_HYPOTENUSE", "SpeedHyp"),
                ["θ"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["S_h"] = new("SPEED_HORIZONTAL", "SpeedHorizontal"),
            },
            ["Vertical Speed"] = new Dictionary<string, VariableBinding>
            {
                ["S"] = new("SPEED_HYPOTENUSE", "SpeedHyp"),
                ["θ"] = new("ANGLE_DEGREES", "AngleDegrees"),
                ["S_v"] = new("SPEED_VERTICAL", "SpeedVertical"),
            },
            ["Speed from RPM"] = new Dictionary<string, VariableBinding>
            {
                ["RPM"] = new("RPM", "RPM"),
                ["td"] = new("TIRE_DIAMETER", "TireDiameterInches"),
                ["gr"] = new("GEAR_RATIO", "GearRatio"),
                ["ar"] = new("AXLE_RATIO", "AxleRatio"),
                ["S"] = new("SPEED", "Speed"),
            },
            ["General Momentum (Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["m"] = new("WEIGHT", "Weight"),
                ["V"] = new("VELOCITY", "Velocity"),
                ["p"] = new("MOMENTUM", "Momentum"),
            },
            ["360° Momentum - Veh 1 Speed"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["sf1"] = new("POST_COLLISION_SPEED_1", "Sf1"),
                ["dep1"] = new("DEPARTURE_ANGLE_1", "Dep1Deg"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["sf2"] = new("POST_COLLISION_SPEED_2", "Sf2"),
                ["dep2"] = new("DEPARTURE_ANGLE_2", "Dep2Deg"),
                ["s2"] = new("SPEED_2", "S2"),
                ["app2"] = new("APPROACH_ANGLE_2", "App2Deg"),
                ["S_1"] = new("SPEED_1", "S1"),
            },
            ["360° Momentum - Veh 2 Speed"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["sf1"] = new("POST_COLLISION_SPEED_1", "Sf1"),
                ["dep1"] = new("DEPARTURE_ANGLE_1", "Dep1Deg"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["sf2"] = new("POST_COLLISION_SPEED_2", "Sf2"),
                ["dep2"] = new("DEPARTURE_ANGLE_2", "Dep2Deg"),
                ["s1"] = new("SPEED_1", "S1"),
                ["app1"] = new("APPROACH_ANGLE_1", "App1Deg"),
                ["S_2"] = new("SPEED_2", "S2"),
            },
            ["360° Momentum - Veh 1 Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["vf1"] = new("POST_COLLISION_VELOCITY_1", "Vf1"),
                ["dep1"] = new("DEPARTURE_ANGLE_1", "Dep1Deg"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["vf2"] = new("POST_COLLISION_VELOCITY_2", "Vf2"),
                ["dep2"] = new("DEPARTURE_ANGLE_2", "Dep2Deg"),
                ["v2"] = new("VELOCITY_2", "V2"),
                ["app2"] = new("APPROACH_ANGLE_2", "App2Deg"),
                ["V_1"] = new("VELOCITY_1", "V1"),
            },
            ["360° Momentum - Veh 2 Velocity"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["vf1"] = new("POST_COLLISION_VELOCITY_1", "Vf1"),
                ["dep1"] = new("DEPARTURE_ANGLE_1", "Dep1Deg"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["vf2"] = new("POST_COLLISION_VELOCITY_2", "Vf2"),
                ["dep2"] = new("DEPARTURE_ANGLE_2", "Dep2Deg"),
                ["v1"] = new("VELOCITY_1", "V1"),
                ["app1"] = new("APPROACH_ANGLE_1", "App1Deg"),
                ["V_2"] = new("VELOCITY_2", "V2"),
            },
            ["Delta-S Vehicle 2 (from Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["W_1"] = new("WEIGHT_1", "W1"),
                ["ΔS_1"] = new("DELTA_S1", "DeltaS1"),
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["ΔS_2"] = new("DELTA_S2", "DeltaS2"),
            },
            ["CyneNia Vehicle 2 (from Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["W_1"] = new("WEIGHT_1", "W1"),
                ["ΔV_1"] = new("DELTA_V1", "CyneNia1"),
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["ΔV_2"] = new("DELTA_V2", "CyneNia2"),
            },
            ["CyneNia Vehicle 2 (from Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["W_1"] = new("WEIGHT_1", "W1"),
                ["ΔS_1"] = new("DELTA_S1", "DeltaS1"),
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["ΔV_2"] = new("DELTA_V2", "CyneNia2"),
            },
            ["Delta-S Vehicle 2 (from Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["W_1"] = new("WEIGHT_1", "W1"),
                ["ΔV_1"] = new("DELTA_V1", "CyneNia1"),
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["ΔS_2"] = new("DELTA_S2", "DeltaS2"),
            },
            ["PDOF Vehicle 1 (Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["ds1"] = new("DELTA_S1", "DeltaS1"),
                ["pdof"] = new("PDOF_1", "PDOFDeg"),
            },
            ["PDOF Vehicle 1 (Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["dv1"] = new("DELTA_V1", "CyneNia1"),
                ["pdof"] = new("PDOF_1", "PDOFDeg"),
            },
            ["PDOF Vehicle 2 (Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["ds2"] = new("DELTA_S2", "DeltaS2"),
                ["pdof"] = new("PDOF_2", "PDOFDeg"),
            },
            ["PDOF Vehicle 2 (Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["dv2"] = new("DELTA_V2", "CyneNia2"),
                ["pdof"] = new("PDOF_2", "PDOFDeg"),
            },
            ["Vehicle 1 X-Momentum"] = new Dictionary<string, VariableBinding>
            {
                ["W_1"] = new("WEIGHT_1", "W1"),
                ["S_1"] = new("SPEED_1", "Speed"),
                ["θ_1"] = new("APPROACH_ANGLE_1", "AngleDeg"),
                ["p_1x"] = new("MOMENTUM_X_1", "P1x"),
            },
            ["Vehicle 1 Y-Momentum"] = new Dictionary<string, VariableBinding>
            {
                ["W_1"] = new("WEIGHT_1", "W1"),
                ["S_1"] = new("SPEED_1", "Speed"),
                ["θ_1"] = new("APPROACH_ANGLE_1", "AngleDeg"),
                ["p_1y"] = new("MOMENTUM_Y_1", "P1y"),
            },
            ["Vehicle 2 X-Momentum"] = new Dictionary<string, VariableBinding>
            {
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["S_2"] = new("SPEED_2", "Speed"),
                ["θ_2"] = new("APPROACH_ANGLE_2", "AngleDeg"),
                ["p_2x"] = new("MOMENTUM_X_2", "P2x"),
            },
            ["Vehicle 2 Y-Momentum"] = new Dictionary<string, VariableBinding>
            {
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["S_2"] = new("SPEED_2", "Speed"),
                ["θ_2"] = new("APPROACH_ANGLE_2", "AngleDeg"),
                ["p_2y"] = new("MOMENTUM_Y_2", "P2y"),
            },
            ["Momentum Resultant X"] = new Dictionary<string, VariableBinding>
            {
                ["p_1x"] = new("MOMENTUM_X_1", "P1x"),
                ["p_2x"] = new("MOMENTUM_X_2", "P2x"),
                ["p_Tx"] = new("TOTAL_MOMENTUM_X", "Px"),
            },
            ["Momentum Resultant Y"] = new Dictionary<string, VariableBinding>
            {
                ["p_1y"] = new("MOMENTUM_Y_1", "P1y"),
                ["p_2y"] = new("MOMENTUM_Y_2", "P2y"),
                ["p_Ty"] = new("TOTAL_MOMENTUM_Y", "Py"),
            },
            ["Total Momentum Magnitude"] = new Dictionary<string, VariableBinding>
            {
                ["p_Tx"] = new("TOTAL_MOMENTUM_X", "Px"),
                ["p_Ty"] = new("TOTAL_MOMENTUM_Y", "Py"),
                ["p_T"] = new("TOTAL_MOMENTUM_MAG", "Magnitude"),
            },
            ["Speed Vehicle 2"] = new Dictionary<string, VariableBinding>
            {
                ["pxt"] = new("TOTAL_MOMENTUM_X", "PxTotal"),
                ["p1x"] = new("MOMENTUM_X_1", "P1x"),
                ["pyt"] = new("TOTAL_MOMENTUM_Y", "PyTotal"),
                ["p1y"] = new("MOMENTUM_Y_1", "P1y"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["S_2"] = new("SPEED_2", "Speed"),
            },
            ["Speed Vehicle 1"] = new Dictionary<string, VariableBinding>
            {
                ["pxt"] = new("TOTAL_MOMENTUM_X", "PxTotal"),
                ["p2x"] = new("MOMENTUM_X_2", "P2x"),
                ["pyt"] = new("TOTAL_MOMENTUM_Y", "PyTotal"),
                ["p2y"] = new("MOMENTUM_Y_2", "P2y"),
                ["w1"] = new("WEIGHT_1", "W1"),
                ["S_1"] = new("SPEED_1", "Speed"),
            },
            ["Total Momentum Magnitude V2V"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["vf1"] = new("POST_COLLISION_VELOCITY_1", "Vf1"),
                ["dep1"] = new("DEPARTURE_ANGLE_1", "Dep1Deg"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["vf2"] = new("POST_COLLISION_VELOCITY_2", "Vf2"),
                ["dep2"] = new("DEPARTURE_ANGLE_2", "Dep2Deg"),
                ["p_T"] = new("TOTAL_MOMENTUM_MAG_V2V", "Magnitude"),
            },
            ["Total Momentum Magnitude V2S"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["sf1"] = new("POST_COLLISION_SPEED_1", "Sf1"),
                ["dep1"] = new("DEPARTURE_ANGLE_1", "Dep1Deg"),
                ["w2"] = new("WEIGHT_2", "W2"),
                ["sf2"] = new("POST_COLLISION_SPEED_2", "Sf2"),
                ["dep2"] = new("DEPARTURE_ANGLE_2", "Dep2Deg"),
                ["p_T"] = new("TOTAL_MOMENTUM_MAG_V2S", "Magnitude"),
            },
            ["Impact Momentum V2X (Velocity)"] = new Dictionary<string, VariableBinding>
            {
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["V"] = new("VELOCITY", "Velocity"),
                ["θ"] = new("ANGLE_DEGREES", "AngleDeg"),
                ["p_2x"] = new("IMPACT_MOMENTUM_X2", "Momentum"),
            },
            ["Impact Momentum V2X (Speed)"] = new Dictionary<string, VariableBinding>
            {
                ["W_2"] = new("WEIGHT_2", "W2"),
                ["S"] = new("SPEED", "Speed"),
                ["θ"] = new("ANGLE_DEGREES", "AngleDeg"),
                ["p_2x"] = new("IMPACT_MOMENTUM_X2", "Momentum"),
            },
            ["Total Momentum Magnitude V1"] = new Dictionary<string, VariableBinding>
            {
                ["w1"] = new("WEIGHT_1", "W1"),
                ["s"] = new("SPEED", "Speed"),
                ["p_T1"] = new("TOTAL_MOMENTUM_MAG_1", "Magnitude"),
            },
            ["Total Momentum Magnitude V2"] = new Dictionary<string, VariableBinding>
            {
                ["w2"] = new("WEIGHT_2", "W2"),
                ["s"] = new("SPEED", "Speed"),
                ["p_T2"] = new("TOTAL_MOMENTUM_MAG_2", "Magnitude"),
            },
        };

    /// <summary>
    /// Builds the Bracket-token input values to feed a <see cref="DataProvider.Calculators.CalcBase"/>
    /// when computing a result for a Formula Suggestion row. Each <c>VariableKey</c> is copied into
    /// the Bracket token the calculator's Output math string actually references, so the solver
    /// substitutes the corresponding input value even on multi-binding calculators. Falls back to
    /// the variable key as the Bracket name when the calculator isn't in <see cref="ByCalculatorTitle"/>.
    /// </summary>
    public static Dictionary<string, string> ToBracketTokenInputValues(
        string calculatorTitle,
        IReadOnlyDictionary<string, decimal> inputsUsed)
    {
        // The title lookup is exact and case-sensitive. A null calculatorTitle makes TryGetValue
        // throw ArgumentNullException, while an unknown title does not fail and falls through to
        // the pass-through branch.
        if (!ByCalculatorTitle.TryGetValue(calculatorTitle, out var bindings))
        {
            // Unknown title: values keep their variable keys as token names, so DISTANCE 100
            // becomes "DISTANCE": "100". The calculator only receives a value here if its formula
            // uses that same name. Formatting matches the mapped branch, "G" under the current
            // culture, so both paths produce strings in the same form.
            return inputsUsed.ToDictionary(kv => kv.Key, kv => kv.Value.ToString("G"));
        }

        // Reverse lookup from variable key to token, built from this one calculator's bindings
        // only. ToDictionary throws ArgumentException if two symbols in the same calculator share
        // a VariableKey. Adding, say, a second WEIGHT-keyed symbol to one title would therefore
        // make every call for that title fail, not just the one input. Sharing a variable key
        // across different calculators is fine, since only one title's bindings are read here. The
        // lookup uses the default ordinal comparer, so variable keys in inputsUsed must match the
        // casing used in the map.
        var tokenByVariableKey = bindings.ToDictionary(
            kv => kv.Value.VariableKey,
            kv => kv.Key);

        // Each used value is renamed to its token when this calculator binds its variable key.
        // Otherwise the key passes through unchanged, so a value this calculator has no symbol for
        // still reaches the output under its own name. A key that differs only in case, such as
        // "speed" against SPEED, also passes through unrenamed. Example for "Speed Sliding To
        // Stop": inputs {DISTANCE: 100, COF: 0.7, TIME: 2} give {"d": "100", "f": "0.7", "TIME":
        // "2"}. The resulting keys must stay distinct. If a passed-through key were spelled the
        // same as a token another input mapped to, ToDictionary would throw ArgumentException.
        // Values are formatted with "G" under the current culture, so the decimal separator
        // follows that culture: 0.7 becomes "0.7" in an English culture and "0,7" in one that uses
        // a comma. Whatever parses these strings has to read them with the same culture. An empty
        // inputsUsed yields an empty dictionary, and a null one makes ToDictionary throw
        // ArgumentNullException.
        return inputsUsed.ToDictionary(
            kv => tokenByVariableKey.TryGetValue(kv.Key, out var token) ? token : kv.Key,
            kv => kv.Value.ToString("G"));
    }
}
