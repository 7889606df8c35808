/*
 * A static, read-only table maps each calculator title to its formula metadata: a FormulaId, the
 * Symbol of the result, an Expression in which inputs appear as bracketed names such as [d] or
 * [W_1], and a Category. Lookup is an exact, case-sensitive dictionary match that returns null on
 * a miss, and ToVehicleFormula relies on it to turn a SavedVariable into a VehicleFormula. The
 * table is filled with index initializers, which go through the dictionary's setter, so a repeated
 * title would silently replace the earlier entry instead of throwing. Titles are unique keys, but
 * FormulaId values are not: "Kinetic Energy (Speed/Weight)" and "Speed with KE and Weight" both
 * carry "Kinetic EnergyS". Passing a null title straight to Lookup makes TryGetValue throw
 * ArgumentNullException, which is why ToVehicleFormula checks the name first.
 */
using DataProvider.Models;

namespace DataProvider;

/// <summary>
/// Maps calculator titles to the stable FormulaId, Symbol,
/// Expression, and Category of each formula.
/// </summary>
public static class FormulaIdMap
{
    /// <summary>
    /// Holds the four strings exactly as written in the table, and as a positional record it
    /// compares by value, so two entries with the same four fields are equal. For example,
    /// Lookup("Grade") yields FormulaId "Grade", Symbol "m", Expression "[rise]/[run]" and Category
    /// "Grade and Superelevation", while Lookup("grade") yields null because keys match
    /// case-sensitively.
    /// </summary>
    public record FormulaMetadata(
        string FormulaId,
        string Symbol,
        string Expression,
        string Category
    );

    // Keyed by calculator Title (case-sensitive)
    private static readonly IReadOnlyDictionary<string, FormulaMetadata> _map =
        new Dictionary<string, FormulaMetadata>
        {
            // ── Speed & Velocity ──────────────────────────────────────
            ["Speed Sliding To Stop"]
                = new("speedSTS", "S", "sqrt(30*[d]*[f])",
                      "Kinetic Energy Equivalent Speed Loss/Gain"),
            ["Velocity Sliding Stop"]
                = new("VelocitySTS", "V", "sqrt(64.4*[d]*[f])",
                      "Kinetic Energy Equivalent Speed Loss/Gain"),
            ["Speed Combined"]
                = new("Speed Combined", "S_c", "sqrt([S_o]^2 ± 30*[d]*[f])",
                      "Combined Speed"),
            ["Velocity Combined"]
                = new("Velocity Combined", "V_c", "sqrt([V_o]^2 ± 64.4*[d]*[f])",
                      "Combined Speed"),
            ["Velocity Convert"]
                = new("VelocityConvert", "V", "1.466*[S]",
                      "Conversions"),
            ["Speed Convert"]
                = new("SpeedConvert", "S", "[V]/1.466",
                      "Conversions"),

            // ── Grade & Superelevation ─────────────────────────────────
            ["Grade"]
                = new("Grade", "m", "[rise]/[run]",
                      "Grade and Superelevation"),
            ["Superelevation"]
                = new("Superelevation", "e", "[rise]/[run]",
                      "Grade and Superelevation"),
            ["Grade Angle in Degrees"]
                = new("Grade Angle in Degrees", "θ", "arctan([m])",
                      "Grade and Superelevation"),
            ["Grade Percent"]
                = new("Grade Percent", "m", "tan([θ])",
                      "Grade and Superelevation"),

            // ── Center of Mass ─────────────────────────────────────────
            ["CoM Longitudinal Front"]
                = new("CoM Longitudinal front", "X_front", "[W_rear]*[Wb]/[W]",
                      "Center of Mass Equations"),
            ["CoM Longitudinal Rear"]
                = new("CoM Longitudinal rear", "X_rear", "[W_front]*[Wb]/[W]",
                      "Center of Mass Equations"),
            ["CoM Lateral Left"]
                = new("CoM Lateral left", "X_left", "[W_right]*[TW]/[W]",
                      "Center of Mass Equations"),
            ["CoM Lateral Right"]
                = new("CoM Lateral right", "X_r", "[W_left]*[TW]/[W]",
                      "Center of Mass Equations"),

            // ── Acceleration / Deceleration ────────────────────────────
            ["Acceleration / Deceleration Rate"]
                = new("Acceleration/Deceleration Rate", "a", "[f]*[g]",
                      "Acceleration/Deceleration Rate"),

            // ── Drag & Friction ────────────────────────────────────────
            ["Coefficient of Friction Adjustments"]
                = new("Level surface, 100% braking coefficient of friction",
                      "f", "µ",
                      "Drag Factor Adjustments"),
            ["Drag Sled"]
                = new("coefficient_of_frictionPull", "f", "[F]/[W]",
                      "Acceleration/Deceleration Factors"),
            ["Skid Testing"]
                = new("coefficient_of_frictionSkid", "f", "([S])^2/(30*[d])",
                      "Acceleration/Deceleration Factors"),
            ["Accel/Decel Factor with Velocity"]
                = new("coefficient_of_frictionAccel", "f", "[V]/([g]*[t])",
                      "Acceleration/Deceleration Factors"),
            ["Accel/Decel Factor with Distance"]
                = new("coefficient_of_frictionDist", "f", "[d]/(16.1*([t])^2)",
                      "Acceleration/Deceleration Factors"),
            ["With Starting and Ending Velocity"]
                = new("coefficient_of_frictionHiLo", "f", "([V_1]-[V_2])/([g]*[t])",
                      "Acceleration/Deceleration Factors"),
            ["Accel/Decel Rate is Known"]
                = new("coefficient_of_frictionRate", "f", "[a]/[g]",
                      "Acceleration/Deceleration Factors"),

            // ── Energy & Work ──────────────────────────────────────────
            ["Kinetic Energy (Mass/Velocity)"]
                = new("Kinetic Energy", "Ke_0", "0.5*[m_1]*[V]^2",
                      "Kinetic Energy and Work"),
            ["Kinetic Energy (Speed/Weight)"]
                = new("Kinetic EnergyS", "Ke_2", "[W]*([S]^2)/30",
                      "Kinetic Energy and Work"),
            ["Work (Sliding Work Energy)"]
                = new("WorkCoF", "Wk_1", "[f]*[W]*[d]",
                      "Kinetic Energy and Work"),
            ["Work"]
                = new("WorkAngle", "Wk_0", "[F]*[d]*cos[θ_1]",
                      "Kinetic Energy and Work"),
            ["Velocity with KE and Weight"]
                = new("Kinetic EnergyW", "V", "sqrt(64.4*[Ke]/[W])",
                      "Kinetic Energy and Work"),
            ["Speed with KE and Weight"]
                = new("Kinetic EnergyS", "S", "sqrt(30*[Ke]/[W])",
                      "Kinetic Energy and Work"),

            // ── Constant Motion ────────────────────────────────────────
            ["Constant Velocity"]
                = new("Constant Velocity", "V", "[d]/[t]",
                      "Constant / Uniform Motion"),
            ["Constant Time"]
                = new("Constant Time", "t", "[d]/[V]",
                      "Constant / Uniform Motion"),
            ["Constant Distance"]
                = new("Constant Distance", "d", "[V]*[t]",
                      "Constant / Uniform Motion"),
            ["Distance"]
                = new("Distance from Speed & CoF", "d", "[S]^2/(30*[f])",
                      "Kinetic Energy Equivalent Speed Loss/Gain"),

            // ── Time-Distance ──────────────────────────────────────────
            ["Time from Acceleration / Deceleration Rate"]
                = new("Time from a", "t", "[V]/[a]",
                      "Time-Distance"),
            ["Time from Distance and Friction"]
                = new("Time from d,f", "t", "sqrt(2*[d]/[a])",
                      "Time-Distance"),
            ["Time from Velocity and Friction"]
                = new("Time from V,f", "t", "[V]/([f]*[g])",
                      "Time-Distance"),
            ["Time from Change in Velocity"]
                = new("Time from ΔV", "t", "([V_1]-[V_2])/[a]",
                      "Time-Distance"),

            // ── Critical Speed ─────────────────────────────────────────
            ["Speed Critical Speed"]
                = new("Speed Critical Speed", "S", "sqrt([f]*[g]*[R])",
                      "Critical Speed"),
            ["Velocity Critical Speed"]
                = new("Velocity Critical Speed", "V", "sqrt([f]*[g]*[R])",
                      "Critical Speed"),
            ["Speed with Superelevation"]
                = new("Speed with Superelevation", "S", "sqrt(([f]+[e])*[g]*[R])",
                      "Critical Speed"),
            ["Velocity with Superelevation"]
                = new("Velocity with Superelevation", "V", "sqrt(([f]+[e])*[g]*[R])",
                      "Critical Speed"),
            ["Radius of Circle"]
                = new("Radius of Circle", "R", "[c]^2/(8*[m])+[m]/2",
                      "Critical Speed"),

            // ── Airborne ───────────────────────────────────────────────
            ["Speed Airborne"]
                = new("Speed Airborne", "S", "sqrt([d_h]^2*[g]/(2*[d_v]))",
                      "Airborne"),
            ["Velocity Airborne"]
                = new("Velocity Airborne", "V", "sqrt([d_h]^2*[g]/(2*[d_v]))",
                      "Airborne"),
            ["Speed Fall"]
                = new("Speed Fall", "S", "[d_h]/sqrt(2*[d_v]/[g])",
                      "Airborne"),
            ["Velocity Fall"]
                = new("Velocity Fall", "V", "[d_h]/sqrt(2*[d_v]/[g])",
                      "Airborne"),
            ["Speed Airborne Level"]
                = new("Speed Airborne Level", "S", "[d_h]*sqrt([g]/(2*[h]))",
                      "Airborne"),
            ["Velocity Airborne Level"]
                = new("Velocity Airborne Level", "V", "[d_h]*sqrt([g]/(2*[h]))",
                      "Airborne"),
            ["Apogee"]
                = new("Apogee", "h", "[V_v]^2/(2*[g])",
                      "Airborne"),

            // ── Swerve & Roll ──────────────────────────────────────────
            ["Distance to Swerve"]
                = new("Distance to Swerve", "d", "[S]^2/(30*[f])",
                      "Swerve and Roll"),
            ["Propensity to Roll"]
                = new("Propensity to Roll", "PTR", "[T]/(2*[h_cg])",
                      "Swerve and Roll"),
            ["Velocity to Roll (from Propensity)"]
                = new("Velocity to Roll (PTR)", "V", "sqrt([PTR]*[g]*[R])",
                      "Swerve and Roll"),
            ["Velocity to Roll (from Track/CG)"]
                = new("Velocity to Roll (T/CG)", "V", "sqrt([T]*[g]*[R]/(2*[h]))",
                      "Swerve and Roll"),

            // ── Searle ─────────────────────────────────────────────────
            ["Speed from Angle"]
                = new("Speed from Angle", "S", "[V_h]/cos[θ]",
                      "Searle Equations"),
            ["Maximum Speed"]
                = new("Maximum Speed", "S_max", "[V]/sin[θ]",
                      "Searle Equations"),
            ["Minimum Speed"]
                = new("Minimum Speed", "S_min", "[V]*cos[θ]",
                      "Searle Equations"),
            ["Velocity from Angle"]
                = new("Velocity from Angle", "V", "[V_h]/cos[θ]",
                      "Searle Equations"),
            ["Maximum Velocity"]
                = new("Maximum Velocity", "V_max", "[V]/sin[θ]",
                      "Searle Equations"),
            ["Minimum Velocity"]
                = new("Minimum Velocity", "V_min", "[V]*cos[θ]",
                      "Searle Equations"),

            // ── Speed Components ────────────────────────────────────────
            ["Horizontal Speed"]
                = new("Horizontal Speed", "S_h", "[S]*cos[θ]",
                      "Speed Components"),
            ["Vertical Speed"]
                = new("Vertical Speed", "S_v", "[S]*sin[θ]",
                      "Speed Components"),

            // ── Motorcycle ─────────────────────────────────────────────
            ["Lateral Friction Equation (Speed)"]
                = new("Lateral Friction Equation (Speed)", "f_lat",
                      "[S]^2/([g]*[R])-[e]", "Motorcycle"),
            ["Lateral Friction Equation (Velocity)"]
                = new("Lateral Friction Equation (Velocity)", "f_lat",
                      "[V]^2/([g]*[R])-[e]", "Motorcycle"),
            ["Lean Angle"]
                = new("Lean Angle", "θ", "arctan([V]^2/([g]*[R]))",
                      "Motorcycle"),
            ["Radius to Negotiate (Speed)"]
                = new("Radius to Negotiate (Speed)", "R",
                      "[S]^2/([g]*([f]+[e]))", "Motorcycle"),
            ["Radius to Negotiate (Velocity)"]
                = new("Radius to Negotiate (Velocity)", "R",
                      "[V]^2/([g]*([f]+[e]))", "Motorcycle"),
            ["Speed from RPM"]
                = new("Speed from RPM", "S", "([RPM]*[C])/(63360/60)",
                      "Motorcycle"),

            // ── Pedestrian / Bicycle ────────────────────────────────────
            ["Projection Efficiency"]
                = new("Projection Efficiency", "PE", "[d]/[d_max]",
                      "Pedestrian/Bicycle Projection"),

            // ── Momentum ───────────────────────────────────────────────
            ["General Momentum (Speed)"]
                = new("General Momentum (Speed)", "p", "[W]*[S]/32.2",
                      "Momentum"),
            ["General Momentum (Velocity)"]
                = new("General Momentum (Velocity)", "p", "[m]*[V]",
                      "Momentum"),
            ["Inline Momentum - Veh 1 Speed"]
                = new("Inline Momentum - Veh 1 Speed", "S_1",
                      "([W_1]+[W_2])*[S_c]/[W_1]",
                      "Inline Momentum"),
            ["Inline Momentum - Veh 1 Velocity"]
                = new("Inline Momentum - Veh 1 Velocity", "V_1",
                      "([W_1]+[W_2])*[V_c]/[W_1]",
                      "Inline Momentum"),
            ["360° Momentum - Veh 1 Speed"]
                = new("360° Momentum - Veh 1 Speed", "S_1",
                      "[p_T]/([W_1]/32.2)*cos[α]", "360° Momentum"),
            ["360° Momentum - Veh 2 Speed"]
                = new("360° Momentum - Veh 2 Speed", "S_2",
                      "[p_T]/([W_2]/32.2)*cos[β]", "360° Momentum"),
            ["360° Momentum - Veh 1 Velocity"]
                = new("360° Momentum - Veh 1 Velocity", "V_1",
                      "[p_T]/[m_1]*cos[α]", "360° Momentum"),
            ["360° Momentum - Veh 2 Velocity"]
                = new("360° Momentum - Veh 2 Velocity", "V_2",
                      "[p_T]/[m_2]*cos[β]", "360° Momentum"),

            // ── CyneNia ────────────────────────────────────────────────
            ["CyneNia Vehicle 1"]
                = new("CyneNia Vehicle 1", "ΔV_1", "sqrt(64.4*[f]*[d])", "CyneNia"),
            ["Delta-S Vehicle 1"]
                = new("Delta-S Vehicle 1", "ΔS_1", "sqrt(30*[f]*[d])", "CyneNia"),
            ["Delta-S Vehicle 2 (from Speed)"]
                = new("Delta-S Vehicle 2 (Speed)", "ΔS_2", "([W_1]*[ΔS_1])/[W_2]", "CyneNia"),
            ["CyneNia Vehicle 2 (from Velocity)"]
                = new("CyneNia Vehicle 2 (Velocity)", "ΔV_2", "([W_1]*[ΔV_1])/[W_2]", "CyneNia"),
            ["CyneNia Vehicle 2 (from Speed)"]
                = new("CyneNia Vehicle 2 (Speed)", "ΔV_2", "([W_1]*[ΔS_1]*1.4667)/[W_2]", "CyneNia"),
            ["Delta-S Vehicle 2 (from Velocity)"]
                = new("Delta-S Vehicle 2 (Velocity)", "ΔS_2", "([W_1]*[ΔV_1])/[W_2]", "CyneNia"),

            // ── PDOF ───────────────────────────────────────────────────
            ["PDOF Vehicle 1 (Speed)"]
                = new("PDOF Vehicle 1 (Speed)", "PDOF_1", "arctan([p_y]/[p_x])", "PDOF"),
            ["PDOF Vehicle 1 (Velocity)"]
                = new("PDOF Vehicle 1 (Velocity)", "PDOF_1", "arctan([p_y]/[p_x])", "PDOF"),
            ["PDOF Vehicle 2 (Speed)"]
                = new("PDOF Vehicle 2 (Speed)", "PDOF_2", "arctan([p_y]/[p_x])", "PDOF"),
            ["PDOF Vehicle 2 (Velocity)"]
                = new("PDOF Vehicle 2 (Velocity)", "PDOF_2", "arctan([p_y]/[p_x])", "PDOF"),

            // ── Vector Sum ─────────────────────────────────────────────
            ["Vehicle 1 X-Momentum"]
                = new("Vehicle 1 X-Momentum", "p_1x", "[W_1]*[S_1]*cos[θ_1]/32.2", "Vector Sum Analysis"),
            ["Vehicle 1 Y-Momentum"]
                = new("Vehicle 1 Y-Momentum", "p_1y", "[W_1]*[S_1]*sin[θ_1]/32.2", "Vector Sum Analysis"),
            ["Vehicle 2 X-Momentum"]
                = new("Vehicle 2 X-Momentum", "p_2x", "[W_2]*[S_2]*cos[θ_2]/32.2", "Vector Sum Analysis"),
            ["Vehicle 2 Y-Momentum"]
                = new("Vehicle 2 Y-Momentum", "p_2y", "[W_2]*[S_2]*sin[θ_2]/32.2", "Vector Sum Analysis"),
            ["Momentum Resultant X"]
                = new("Momentum Resultant X", "p_Tx", "[p_1x]+[p_2x]", "Vector Sum Analysis"),
            ["Momentum Resultant Y"]
                = new("Momentum Resultant Y", "p_Ty", "[p_1y]+[p_2y]", "Vector Sum Analysis"),
            ["Total Momentum Magnitude"]
                = new("Total Momentum Magnitude", "p_T", "sqrt([p_Tx]^2+[p_Ty]^2)", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V1"]
                = new("Total Momentum Magnitude V1", "p_T1", "sqrt([p_Tx]^2+[p_Ty]^2)", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V2"]
                = new("Total Momentum Magnitude V2", "p_T2", "sqrt([p_Tx]^2+[p_Ty]^2)", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V2V"]
                = new("Total Momentum Magnitude V2V", "p_T", "sqrt([p_Tx]^2+[p_Ty]^2)", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V2S"]
                = new("Total Momentum Magnitude V2S", "p_T", "sqrt([p_Tx]^2+[p_Ty]^2)", "Vector Sum Analysis"),
            ["Impact Momentum V2X (Velocity)"]
                = new("Impact Momentum V2X (V)", "p_2x", "[W_2]*[V]*sin([θ])", "Vector Sum Analysis"),
            ["Impact Momentum V2X (Speed)"]
                = new("Impact Momentum V2X (S)", "p_2x", "[W_2]*[S]*sin([θ])", "Vector Sum Analysis"),
            ["Speed Vehicle 1"]
                = new("Speed Vehicle 1", "S_1", "[p_1x]/([W_1]*cos[θ_1]/32.2)", "Vector Sum Analysis"),
            ["Speed Vehicle 2"]
                = new("Speed Vehicle 2", "S_2", "[p_2x]/([W_2]*cos[θ_2]/32.2)", "Vector Sum Analysis"),
        };

    /// <summary>
    /// Look up formula metadata by calculator title.
    /// Returns null if the calculator title is not in the known set.
    /// </summary>
    public static FormulaMetadata? Lookup(string calculatorTitle)
        => _map.TryGetValue(calculatorTitle, out var meta) ? meta : null;

    /// <summary>
    /// Build a fully populated VehicleFormula from a SavedVariable,
    /// enriching it with FormulaId, Symbol, Expression, and Category
    /// wherever the map has an entry.
    /// </summary>
    public static VehicleFormula ToVehicleFormula(SavedVariable sv)
    {
        // A result saved without a calculator name gets no lookup at all. A name missing from the
        // map, or differing only in case, also yields null metadata, so FormulaId, Category,
        // Symbol and Expression stay null while the saved values still come through.
        var meta = sv.CalculatorName is { } name ? Lookup(name) : null;

        // Result uses the general "G" format with the current culture, so a value like 45.5 may
        // print as "45,5" under a culture that uses a comma decimal separator. Null input values
        // and steps are replaced by empty collections, so consumers of the record can enumerate
        // both without null checks.
        return new VehicleFormula
        {
            FormulaId     = meta?.FormulaId,
            FormulaName   = sv.CalculatorName,
            VariableName  = sv.VariableName,
            Category      = meta?.Category,
            Symbol        = meta?.Symbol,
            Expression    = meta?.Expression,
            Result        = sv.Value.ToString("G"),
            VariableValues = sv.InputValues ?? new Dictionary<string, string>(),
            Steps         = sv.Steps ?? new List<FormulaStep>()
        };
    }
}
