/*
 * Holds a fixed table that maps calculator display titles to formula metadata: an id, the result
 * symbol, an expression with bracketed variable names, and a category. Lookup reads from that
 * table, and ToVehicleFormula uses it to turn a saved calculator result into a VehicleFormula.
 * ToVehicleFormula takes the name, variable name, value, inputs and steps from the SavedVariable
 * and fills the rest from the table. For "Speed Combined" with numbered inputs, it builds the
 * expression from the saved signs instead of using the table entry. Tab-state objects are turned
 * into pairs of type name and JSON text. The table is built once when the type initializes and is
 * never changed afterwards, so no call order is required.
 */
using DataProvider.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace DataProvider
{
    // Maps calculator display titles to their formula metadata (formula id, symbol, expression, category).
    public static class FormulaIdMap
    {
        /// <summary>
        /// Positional record, so instances are immutable and compare by value across all four
        /// strings. Expression uses square-bracketed placeholders such as "[rise]/[run]" for input
        /// variables, with bare function names like sqrt, cos, sin, tan and arctan around them.
        /// </summary>
        public record FormulaMetadata(string FormulaId, string Symbol, string Expression, string Category);

        /// <summary>
        /// Keys are exact display titles compared with the default ordinal, case-sensitive
        /// comparer. "Grade" matches, but "grade" or "Grade " does not. Index-initializer syntax
        /// assigns by key, so a repeated title would silently replace the earlier entry instead of
        /// throwing. FormulaId is not a unique key: "Kinetic Energy (Speed/Weight)" and "Speed with
        /// KE and Weight" both carry "Kinetic EnergyS". Ids can also differ from their titles in
        /// case or wording, as with "CoM Longitudinal Front" and "CoM Longitudinal front", so
        /// anything that needs one specific entry must go by title. The readonly field and the
        /// read-only interface stop reassignment and mutation through this reference.
        /// </summary>
        static readonly IReadOnlyDictionary<string, FormulaMetadata> _map = new Dictionary<string, FormulaMetadata>
        {
            ["Speed Sliding To Stop"]        = new("speedSTS", "S", "sqrt(30*[d]*[f])", "Kinetic Energy Equivalent Speed Loss/Gain"),
            ["Velocity Sliding Stop"]        = new("VelocitySTS", "V", "sqrt(64.4*[d]*[f])", "Kinetic Energy Equivalent Speed Loss/Gain"),
            ["Speed Combined"]               = new("Speed Combined", "S_c", "sqrt([S_o]^2 ± 30*[d]*[f])", "Combined Speed"),
            ["Velocity Combined"]            = new("Velocity Combined", "V_c", "sqrt([V_o]^2 ± 64.4*[d]*[f])", "Combined Speed"),
            ["MPH to FPS"]                   = new("VelocityConvert", "V", "1.466*[S]", "Conversions"),
            ["FPS to MPH"]                   = new("SpeedConvert", "S", "[V]/1.466", "Conversions"),
            ["Grade"]                        = new("Grade", "m", "[rise]/[run]", "Grade and Superelevation"),
            ["Superelevation"]               = new("Superelevation", "e", "[rise]/[run]", "Grade and Superelevation"),
            ["Grade Angle in Degrees"]       = new("Grade Angle in Degrees", "θ", "arctan([m])", "Grade and Superelevation"),
            ["Grade Percent"]                = new("Grade Percent", "m", "tan([θ])", "Grade and Superelevation"),
            ["CoM Longitudinal Front"]       = new("CoM Longitudinal front", "X_front", "[W_rear]*[Wb]/[W]", "Center of Mass Equations"),
            ["CoM Longitudinal Rear"]        = new("CoM Longitudinal rear", "X_rear", "[W_front]*[Wb]/[W]", "Center of Mass Equations"),
            ["CoM Lateral Left"]             = new("CoM Lateral left", "X_left", "[W_right]*[TW]/[W]", "Center of Mass Equations"),
            ["CoM Lateral Right"]            = new("CoM Lateral right", "X_r", "[W_left]*[TW]/[W]", "Center of Mass Equations"),
            ["Acceleration / Deceleration Rate"] = new("Acceleration/Deceleration Rate", "a", "[f]*[g]", "Acceleration/Deceleration Rate"),
            // CoF adjustments
            ["Coefficient of Friction Adjustments (Braking Coefficient Method)"]             = new("CoF (f × n)", "f", "[f]*[n]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Grade Adjusted +)"]                       = new("CoF (µ + m)", "f", "[µ]+[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Grade Adjusted -)"]                       = new("CoF (µ − m)", "f", "[µ]-[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Braking Efficiency Method)"]              = new("CoF (µ × n)", "f", "[µ]*[n]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Braking Efficiency, Grade Adjusted +)"]   = new("CoF (µ × n + m)", "f", "[µ]*[n]+[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Braking Efficiency, Grade Adjusted -)"]   = new("CoF (µ × n − m)", "f", "[µ]*[n]-[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Angle Method +)"]                         = new("CoF (µcosΘ + sinΘ)", "f", "[µ]*cos[Θ]+sin[Θ]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Angle Method -)"]                         = new("CoF (µcosΘ − sinΘ)", "f", "[µ]*cos[Θ]-sin[Θ]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Two-Surface Method)"]                     = new("CoF (µ1n1+µ2n2)", "f", "[µ1]*[n1]+[µ2]*[n2]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Two-Surface, Grade Adjusted +)"]          = new("CoF (µ1n1+µ2n2+m)", "f", "[µ1]*[n1]+[µ2]*[n2]+[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Two-Surface, Grade Adjusted -)"]          = new("CoF (µ1n1+µ2n2−m)", "f", "[µ1]*[n1]+[µ2]*[n2]-[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Four-Wheel Method)"]                      = new("CoF (4-wheel × sinΘ)", "f", "([µlf]*[nlf]+[µrf]*[nrf]+[µlr]*[nlr]+[µrr]*[nrr])*sin[Θ]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Four-Wheel, Grade Adjusted +)"]           = new("CoF (4-wheel × sinΘ + m)", "f", "([µlf]*[nlf]+[µrf]*[nrf]+[µlr]*[nlr]+[µrr]*[nrr])*sin[Θ]+[m]", "Drag Factor Adjustments"),
            ["Coefficient of Friction Adjustments (Four-Wheel, Grade Adjusted -)"]           = new("CoF (4-wheel × sinΘ − m)", "f", "([µlf]*[nlf]+[µrf]*[nrf]+[µlr]*[nlr]+[µrr]*[nrr])*sin[Θ]-[m]", "Drag Factor Adjustments"),
            // f derivation
            ["Drag Sled"]                    = new("coefficient_of_frictionPull", "f", "[F]/[W]", "Acceleration/Deceleration Factors"),
            ["Skid Testing"]                 = new("coefficient_of_frictionSkid", "f", "([S])^2/(30*[d])", "Acceleration/Deceleration Factors"),
            ["Accel/Decel Factor with Velocity"] = new("coefficient_of_frictionAccel", "f", "[V]/([g]*[t])", "Acceleration/Deceleration Factors"),
            ["Accel/Decel Factor with Distance"] = new("coefficient_of_frictionDist", "f", "[d]/(16.1*([t])^2)", "Acceleration/Deceleration Factors"),
            ["With Starting and Ending Velocity"] = new("coefficient_of_frictionHiLo", "f", "([V_1]-[V_2])/([g]*[t])", "Acceleration/Deceleration Factors"),
            ["Accel/Decel Rate is Known"]    = new("coefficient_of_frictionRate", "f", "[a]/[g]", "Acceleration/Deceleration Factors"),
            // Kinetic Energy
            ["Kinetic Energy (Mass/Velocity)"] = new("Kinetic Energy", "Ke_0", "0.5*[m_1]*[V]^2", "Kinetic Energy and Work"),
            ["Kinetic Energy (Speed/Weight)"]  = new("Kinetic EnergyS", "Ke_2", "[W]*([S]^2)/30", "Kinetic Energy and Work"),
            ["Work (Sliding Work Energy)"]     = new("WorkCoF", "Wk_1", "[f]*[W]*[d]", "Kinetic Energy and Work"),
            ["Work"]                           = new("WorkAngle", "Wk_0", "[F]*[d]", "Kinetic Energy and Work"),
            ["Velocity with KE and Weight"]    = new("Kinetic EnergyW", "V", "sqrt(64.4*[Ke]/[W])", "Kinetic Energy and Work"),
            ["Speed with KE and Weight"]       = new("Kinetic EnergyS", "S", "sqrt(30*[Ke]/[W])", "Kinetic Energy and Work"),
            // Constant motion
            ["Constant Velocity"]            = new("Constant Velocity", "V", "[d]/[t]", "Constant / Uniform Motion"),
            ["Constant Time"]                = new("Constant Time", "t", "[d]/[V]", "Constant / Uniform Motion"),
            ["Constant Distance"]            = new("Constant Distance", "d", "[V]*[t]", "Constant / Uniform Motion"),
            ["Distance to Stop"]             = new("Distance from Speed & CoF", "d", "[S]^2/(30*[f])", "Kinetic Energy Equivalent Speed Loss/Gain"),
            // Time
            ["Time from Acceleration / Deceleration Rate"] = new("Time from a", "t", "[V]/[a]", "Time-Distance"),
            ["Time from Distance and Friction"]            = new("Time from d,f", "t", "0.249*sqrt([d]/[f])", "Time-Distance"),
            ["Time from Velocity and Friction"]            = new("Time from V,f", "t", "[V]/([f]*[g])", "Time-Distance"),
            ["Time from Change in Velocity"]               = new("Time from ΔV", "t", "[cyneNia]/[a]", "Time-Distance"),
            // Critical speed
            ["Speed Critical Speed"]         = new("Speed Critical Speed", "S", "3.86*sqrt([R]*[f])", "Critical Speed"),
            ["Velocity Critical Speed"]      = new("Velocity Critical Speed", "V", "5.67*sqrt([R]*[f])", "Critical Speed"),
            ["Speed with Superelevation"]    = new("Speed with Superelevation", "S", "3.86*sqrt([R]*([f]+[e])/(1-[f]*[e]))", "Critical Speed"),
            ["Velocity with Superelevation"] = new("Velocity with Superelevation", "V", "5.67*sqrt([R]*([f]+[e])/(1-[f]*[e]))", "Critical Speed"),
            ["Radius of Circle"]             = new("Radius of Circle", "R", "[c]^2/(8*[m])+[m]/2", "Critical Speed"),
            ["Radius of Circle (Track Width Adjusted +)"] = new("Radius of Circle (Track Width Adjusted +)", "R_adj", "[c]^2/(8*[m])+[m]/2+[TW]/2", "Critical Speed"),
            ["Radius of Circle (Track Width Adjusted -)"] = new("Radius of Circle (Track Width Adjusted -)", "R_adj", "[c]^2/(8*[m])+[m]/2-[TW]/2", "Critical Speed"),
            ["Radius of Circle (Lane Width Adjusted +)"]  = new("Radius of Circle (Lane Width Adjusted +)", "R_adj", "[c]^2/(8*[m])+[m]/2+[LW]/2", "Critical Speed"),
            ["Radius of Circle (Lane Width Adjusted -)"]  = new("Radius of Circle (Lane Width Adjusted -)", "R_adj", "[c]^2/(8*[m])+[m]/2-[LW]/2", "Critical Speed"),
            // Airborne
            ["Speed Airborne"]               = new("Speed Airborne", "S", "2.73*[d]/(cos[theta]*sqrt([h]+[d]*tan[theta]))", "Airborne"),
            ["Velocity Airborne"]            = new("Velocity Airborne", "V", "4.01*[d]*sqrt(1+[gr]^2)/sqrt([h]+[d]*[gr])", "Airborne"),
            ["Speed Fall"]                   = new("Speed Fall", "S", "2.73*[d]/(cos[a]*sqrt([h]+[d]*tan[a]))", "Airborne"),
            ["Velocity Fall"]                = new("Velocity Fall", "V", "4.01*[d]/(cos[a]*sqrt([h]+[d]*tan[a]))", "Airborne"),
            ["Speed Airborne Level"]         = new("Speed Airborne Level", "S", "2.73*[d_h]/sqrt([h])", "Airborne"),
            ["Velocity Airborne Level"]      = new("Velocity Airborne Level", "V", "4.01*[d_h]/sqrt([h])", "Airborne"),
            ["Apogee"]                       = new("Apogee", "h", "([V_v]*sin[θ])^2/(2*[g])", "Airborne"),
            // Swerve / Roll
            ["Distance to Swerve"]           = new("Distance to Swerve", "d", "[S]^2/(30*[f])", "Swerve and Roll"),
            ["Propensity to Roll"]           = new("Propensity to Roll", "PTR", "[T]/(2*[h_cg])", "Swerve and Roll"),
            ["Velocity to Roll (from Propensity)"] = new("Velocity to Roll (PTR)", "V", "sqrt([PTR]*[g]*[R])", "Swerve and Roll"),
            ["Velocity to Roll (from Track/CG)"]   = new("Velocity to Roll (T/CG)", "V", "sqrt([T]*[g]*[R]/(2*[h]))", "Swerve and Roll"),
            // Searle
            ["Speed from Angle"]       = new("Speed from Angle", "S", "sqrt(30*[f]*[d])/(cos[theta3]+[f]*sin[theta3])", "Searle Equations"),
            ["Maximum Speed"]          = new("Maximum Speed", "S_max", "3.86*sqrt([r]*([f]+tan[a]))", "Searle Equations"),
            ["Minimum Speed"]          = new("Minimum Speed", "S_min", "3.86*sqrt([r]*([f]-tan[a]))", "Searle Equations"),
            ["Velocity from Angle"]    = new("Velocity from Angle", "V", "5.67*sqrt([r]*tan[a])", "Searle Equations"),
            ["Maximum Velocity"]       = new("Maximum Velocity", "V_max", "5.67*sqrt([r]*([f]+tan[a]))", "Searle Equations"),
            ["Minimum Velocity"]       = new("Minimum Velocity", "V_min", "5.67*sqrt([r]*([f]-tan[a]))", "Searle Equations"),
            // Speed components
            ["Horizontal Speed"]       = new("Horizontal Speed", "S_h", "[S]*cos[θ]", "Speed Components"),
            ["Vertical Speed"]         = new("Vertical Speed", "S_v", "[S]*sin[θ]", "Speed Components"),
            // Motorcycle
            ["Lateral Friction Equation (Speed)"]    = new("Lateral Friction Equation (Speed)", "f_lat", "[S]^2/(15*[R])", "Motorcycle"),
            ["Lateral Friction Equation (Velocity)"] = new("Lateral Friction Equation (Velocity)", "f_lat", "[V]^2/([g]*[R])", "Motorcycle"),
            ["Lean Angle"]                            = new("Lean Angle", "θ", "arctan([V]^2/([g]*[R]))", "Motorcycle"),
            ["Radius to Negotiate (Speed)"]           = new("Radius to Negotiate (Speed)", "R", "[S]^2/(15*[f])", "Motorcycle"),
            ["Radius to Negotiate (Velocity)"]        = new("Radius to Negotiate (Velocity)", "R", "[V]^2/([g]*[f])", "Motorcycle"),
            ["Speed from RPM"]                        = new("Speed from RPM", "S", "π*[RPM]*[td]/([gr]*[ar]*1056)", "Motorcycle"),
            // Pedestrian/bicycle projection
            ["Projection Efficiency"]        = new("Projection Efficiency", "PE", "64.4*[d]/[v]^2", "Pedestrian/Bicycle Projection"),
            // Momentum
            ["General Momentum (Speed)"]      = new("General Momentum (Speed)", "p", "[W]*[S]/21.97", "Momentum"),
            ["General Momentum (Velocity)"]   = new("General Momentum (Velocity)", "p", "[m]*[V]/32.2", "Momentum"),
            // Inline momentum
            ["Inline Momentum (Rear End)"]    = new("Inline Momentum (Rear End)", "V_1", "([W1]*[V3]+[W2]*[V4]-[W2]*[V2])/[W1]", "Inline Momentum"),
            ["Inline Momentum (Head On)"]     = new("Inline Momentum (Head On)", "V_1", "([W1]*[V3]-[W2]*[V4]+[W2]*[V2])/[W1]", "Inline Momentum"),
            // 360 momentum
            ["360° Momentum - Veh 1 Speed"]    = new("360° Momentum - Veh 1 Speed", "S_1", "sqrt(([w1]*[sf1]*sin[dep1]+[w2]*[sf2]*sin[dep2]-[w2]*[s2]*sin[app2])^2+([w1]*[sf1]*cos[dep1]+[w2]*[sf2]*cos[dep2]-[w2]*[s2]*cos[app2])^2)/[w1]", "360° Momentum"),
            ["360° Momentum - Veh 2 Speed"]    = new("360° Momentum - Veh 2 Speed", "S_2", "sqrt(([w1]*[sf1]*sin[dep1]+[w2]*[sf2]*sin[dep2]-[w1]*[s1]*sin[app1])^2+([w1]*[sf1]*cos[dep1]+[w2]*[sf2]*cos[dep2]-[w1]*[s1]*cos[app1])^2)/[w2]", "360° Momentum"),
            ["360° Momentum - Veh 1 Velocity"] = new("360° Momentum - Veh 1 Velocity", "V_1", "sqrt(([w1]*[vf1]*sin[dep1]+[w2]*[vf2]*sin[dep2]-[w2]*[v2]*sin[app2])^2+([w1]*[vf1]*cos[dep1]+[w2]*[vf2]*cos[dep2]-[w2]*[v2]*cos[app2])^2)/[w1]", "360° Momentum"),
            ["360° Momentum - Veh 2 Velocity"] = new("360° Momentum - Veh 2 Velocity", "V_2", "sqrt(([w1]*[vf1]*sin[dep1]+[w2]*[vf2]*sin[dep2]-[w1]*[v1]*sin[app1])^2+([w1]*[vf1]*cos[dep1]+[w2]*[vf2]*cos[dep2]-[w1]*[v1]*cos[app1])^2)/[w2]", "360° Momentum"),
            // CyneNia
            ["CyneNia Vehicle 1"]                   = new("CyneNia Vehicle 1", "ΔV_1", "sqrt(64.4*[f]*[d])", "CyneNia"),
            ["Delta-S Vehicle 1"]                   = new("Delta-S Vehicle 1", "ΔS_1", "sqrt(30*[f]*[d])", "CyneNia"),
            ["Delta-S Vehicle 2 (from Speed)"]      = new("Delta-S Vehicle 2 (Speed)", "ΔS_2", "([W_1]*[ΔS_1])/[W_2]", "CyneNia"),
            ["CyneNia Vehicle 2 (from Velocity)"]   = new("CyneNia Vehicle 2 (Velocity)", "ΔV_2", "([W_1]*[ΔV_1])/[W_2]", "CyneNia"),
            ["CyneNia Vehicle 2 (from Speed)"]      = new("CyneNia Vehicle 2 (Speed)", "ΔV_2", "([W_1]*[ΔS_1]*1.466)/[W_2]", "CyneNia"),
            ["Delta-S Vehicle 2 (from Velocity)"]   = new("Delta-S Vehicle 2 (Velocity)", "ΔS_2", "([W_1]*[ΔV_1])/([W_2]*(22/15))", "CyneNia"),
            // PDOF
            ["PDOF Vehicle 1 (Speed)"]       = new("PDOF Vehicle 1 (Speed)", "PDOF_1", "[ds1]/cos[pdof]", "PDOF"),
            ["PDOF Vehicle 1 (Velocity)"]    = new("PDOF Vehicle 1 (Velocity)", "PDOF_1", "[dv1]/cos[pdof]", "PDOF"),
            ["PDOF Vehicle 2 (Speed)"]       = new("PDOF Vehicle 2 (Speed)", "PDOF_2", "[ds2]/cos[pdof]", "PDOF"),
            ["PDOF Vehicle 2 (Velocity)"]    = new("PDOF Vehicle 2 (Velocity)", "PDOF_2", "[dv2]/cos[pdof]", "PDOF"),
            // Vector Sum Analysis
            ["Vehicle 1 X-Momentum"]          = new("Vehicle 1 X-Momentum", "p_1x", "[W_1]*[S_1]*sin[θ_1]", "Vector Sum Analysis"),
            ["Vehicle 1 Y-Momentum"]          = new("Vehicle 1 Y-Momentum", "p_1y", "[W_1]*[S_1]*cos[θ_1]", "Vector Sum Analysis"),
            ["Vehicle 2 X-Momentum"]          = new("Vehicle 2 X-Momentum", "p_2x", "[W_2]*[S_2]*sin[θ_2]", "Vector Sum Analysis"),
            ["Vehicle 2 Y-Momentum"]          = new("Vehicle 2 Y-Momentum", "p_2y", "[W_2]*[S_2]*cos[θ_2]", "Vector Sum Analysis"),
            ["Momentum Resultant X"]          = new("Momentum Resultant X", "p_Tx", "[p_1x]+[p_2x]", "Vector Sum Analysis"),
            ["Momentum Resultant Y"]          = new("Momentum Resultant Y", "p_Ty", "[p_1y]+[p_2y]", "Vector Sum Analysis"),
            ["Total Momentum Magnitude"]      = new("Total Momentum Magnitude", "p_T", "sqrt([p_Tx]^2+[p_Ty]^2)", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V1"]   = new("Total Momentum Magnitude V1", "p_T1", "[w1]*[s]", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V2"]   = new("Total Momentum Magnitude V2", "p_T2", "[w2]*[s]", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V2V"]  = new("Total Momentum Magnitude V2V", "p_T", "sqrt(([w1]*[vf1]*sin[dep1]+[w2]*[vf2]*sin[dep2])^2+([w1]*[vf1]*cos[dep1]+[w2]*[vf2]*cos[dep2])^2)", "Vector Sum Analysis"),
            ["Total Momentum Magnitude V2S"]  = new("Total Momentum Magnitude V2S", "p_T", "sqrt(([w1]*[sf1]*sin[dep1]+[w2]*[sf2]*sin[dep2])^2+([w1]*[sf1]*cos[dep1]+[w2]*[sf2]*cos[dep2])^2)", "Vector Sum Analysis"),
            ["Impact Momentum V2X (Velocity)"] = new("Impact Momentum V2X (V)", "p_2x", "[W_2]*[V]*sin([θ])", "Vector Sum Analysis"),
            ["Impact Momentum V2X (Speed)"]    = new("Impact Momentum V2X (S)", "p_2x", "[W_2]*[S]*sin([θ])", "Vector Sum Analysis"),
            ["Speed Vehicle 1"]              = new("Speed Vehicle 1", "S_1", "sqrt(([pxt]-[p2x])^2+([pyt]-[p2y])^2)/[w1]", "Vector Sum Analysis"),
            ["Speed Vehicle 2"]              = new("Speed Vehicle 2", "S_2", "sqrt(([pxt]-[p1x])^2+([pyt]-[p1y])^2)/[w2]", "Vector Sum Analysis"),
        };

        /// <summary>
        /// Returns the stored record for an exact title match, or null when the title is absent.
        /// Absence is a normal outcome, not an error. The argument must not be null, because
        /// Dictionary.TryGetValue throws ArgumentNullException on a null key.
        /// </summary>
        public static FormulaMetadata? Lookup(string calculatorTitle)
        {
            // TryGetValue does a single hash lookup and fills m only on success, so the ternary
            // yields either the found record or null without a second search.
            return _map.TryGetValue(calculatorTitle, out var m) ? m : null;
        }

        /// <summary>
        /// Builds a VehicleFormula from a SavedVariable. Formula metadata comes from the title
        /// table, or is rebuilt for a combined-speed entry that has numbered inputs. Everything
        /// else is copied from the saved variable, with empty collections standing in for missing
        /// ones.
        /// </summary>
        public static VehicleFormula ToVehicleFormula(SavedVariable sv)
        {
            // The null check matters because Lookup would throw on a null key. When the name is
            // null or not in the table, meta stays null. FormulaId, Category, Symbol and
            // Expression then end up null, while the name, variable name, result and inputs are
            // still filled in.
            var meta = sv.CalculatorName is not null ? Lookup(sv.CalculatorName) : null;

            // 'Speed Combined' with positional inputs gets an expression built from its own signs.
            if (sv.CalculatorName == "Speed Combined" && sv.InputValues is not null &&
                sv.InputValues.ContainsKey("d1"))
            {
                // This branch runs only when the name is exactly "Speed Combined" and the inputs
                // contain a "d1" key. Otherwise the static entry with its "±" expression is kept;
                // "Velocity Combined" is never rebuilt. The replacement has the same id, symbol
                // and category as the static entry, so only Expression differs. For example, Signs
                // "+,-" gives "sqrt([S_o]^2 + 30*[d1]*[f1] - 30*[d2]*[f2])".
                meta = BuildCombinedSpeedMetadata(sv.InputValues);
            }

            // Each metadata field uses ?. so that a missing entry produces nulls instead of
            // throwing. Result is formatted with the "G" general format string. VariableValues and
            // Steps receive fresh empty collections when the saved ones are null, so these two
            // members are never null on the returned object.
            return new VehicleFormula
            {
                FormulaId       = meta?.FormulaId,
                FormulaName     = sv.CalculatorName,
                VariableName    = sv.VariableName,
                Category        = meta?.Category,
                Symbol          = meta?.Symbol,
                Expression      = meta?.Expression,
                Result          = sv.Value.ToString("G"),
                VariableValues  = sv.InputValues ?? new Dictionary<string, string>(),
                Steps           = sv.Steps ?? new List<FormulaStep>(),
                TabState       = SerializeTabState(sv.TabState),
            };
        }

        /// <summary>
        /// Expects a non-null dictionary; its only caller checks this first. The number of added
        /// terms comes from the comma-separated Signs entry, not from how many d or f keys exist.
        /// Three signs therefore produce terms for d1 to d3 and f1 to f3, whether or not those keys
        /// are present.
        /// </summary>
        static FormulaMetadata BuildCombinedSpeedMetadata(Dictionary<string, string> values)
        {
            // A missing "Signs" key or a null value gives no signs at all. Split(',') does not
            // trim, and an empty string still splits into one empty token. Signs "" therefore
            // yields one term, "+ 30*[d1]*[f1]", and "a, -" yields two tokens, "a" and " -".
            var signs = values.TryGetValue("Signs", out var signsRaw) && signsRaw is not null
                ? signsRaw.Split(',')
                : Array.Empty<string>();

            // Starts with the initial-speed term that every variant shares. Each sign then adds
            // one distance-and-friction term before the closing parenthesis.
            var expression = new System.Text.StringBuilder("sqrt([S_o]^2");
            // k runs from 1 so that placeholder numbers match d1/f1-style input names, while
            // signs[k - 1] reads the zero-based array. With two signs, k takes 1 and 2 and reads
            // signs[0] and signs[1].
            for (int k = 1; k <= signs.Length; k++)
            {
                // Only a token exactly equal to "-" subtracts. Every other token becomes "+",
                // including "+", an empty string, " -" with a leading space, and any other text.
                var sign = signs[k - 1] == "-" ? "-" : "+";
                // Each term uses the same constant and the index-numbered placeholders. A "-" sign
                // at k = 2 appends " - 30*[d2]*[f2]", with spaces around the sign.
                expression.Append($" {sign} 30*[d{k}]*[f{k}]");
            }

            // Closes the sqrt opened in the initial text. With no signs, the whole result is
            // "sqrt([S_o]^2)".
            expression.Append(')');
            // Keeps the same id, symbol and category as the static "Speed Combined" entry, so
            // consumers see the same formula identity with a concrete expression in place of the
            // "±" one.
            return new FormulaMetadata("Speed Combined", "S_c", expression.ToString(), "Combined Speed");
        }

        // Serializes each tab-state value with its runtime type so it can be restored later.
        // Returns an empty dictionary (not null) when there is no tab state.
        static Dictionary<string, SerializedTabState> SerializeTabState(Dictionary<string, object>? tabState)
        {
            if (tabState is null) return new Dictionary<string, SerializedTabState>();

            // Every value must be non-null, because GetType is called on it for both the type name
            // and the serializer. TypeName prefers the assembly-qualified name and falls back to
            // the full name when that is null. Passing the runtime type to
            // JsonSerializer.Serialize writes the members of the actual object, not those of its
            // declared object type. Keys come straight from the source dictionary, so ToDictionary
            // never meets a duplicate. The new dictionary uses the default comparer, whatever
            // comparer the source had.
            return tabState.ToDictionary(kvp => kvp.Key, kvp => new SerializedTabState
            {
                TypeName = kvp.Value.GetType().AssemblyQualifiedName ?? kvp.Value.GetType().FullName!,
                Json     = JsonSerializer.Serialize(kvp.Value, kvp.Value.GetType()),
            });
        }
    }
}
