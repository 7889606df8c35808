using DataProvider;
using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion;

/// <summary>
/// Re-keys saved calculator output and input values using the canonical variable keys,
/// so the detected values can seed the calculation panel.
/// </summary>
public static class SavedVariableKeyMapper
{
    // Maps a displayed calculator token to the canonical variable key the worksheet's
    // input panel uses. Tokens not listed here remain unmapped.
    private static readonly Dictionary<string, string> _tokenMap = new()
    {
        // speed / velocity variants
        ["d"]              = "DISTANCE",
        ["f"]              = "COF",
        ["S"]              = "SPEED",
        ["V"]              = "VELOCITY",
        ["S_o"]            = "SPEED_INITIAL",
        ["V_o"]            = "VELOCITY_INITIAL",
        ["S_1"]            = "SPEED_1",
        ["S_2"]            = "SPEED_2",
        ["V_1"]            = "VELOCITY_1",
        ["V_2"]            = "VELOCITY_2",
        ["t"]              = "TIME",
        ["g"]              = "GRAVITY",
        ["a"]              = "ACCEL_RATE",
        ["R"]              = "RADIUS",
        ["r"]              = "RADIUS",
        ["c"]              = "CHORD",
        // grade / slope
        ["m"]              = "GRADE_RATIO",
        // weight variants
        ["W"]              = "WEIGHT",
        ["W_1"]            = "WEIGHT_1",
        ["W_2"]            = "WEIGHT_2",
        ["W_rear"]         = "WEIGHT_REAR",
        ["W_front"]        = "WEIGHT_FRONT",
        ["W_right"]        = "WEIGHT_RIGHT",
        ["W_left"]         = "WEIGHT_LEFT",
        // dimensions / geometry
        ["Wb"]             = "WHEELBASE",
        ["TW"]             = "TRACK_WIDTH",
        ["rise"]           = "RISE",
        ["run"]            = "RUN",
        // angle
        ["θ"]              = "ANGLE_DEGREES",
        ["Θ"]              = "ANGLE_DEGREES",
        // coefficient of friction
        ["µ"]              = "COF",
        ["F"]              = "FORCE",
        ["h"]              = "DROP",
        ["h_cg"]           = "CG_HEIGHT",
        ["d_h"]            = "DISTANCE",
        ["gr"]             = "GRADE_RATIO",
        // ESP / roll stability outputs
        ["T"]              = "TRACK_WIDTH",
        ["PTR"]            = "PROPENSITY_TO_ROLL",
        ["theta3"]         = "ANGLE_DEGREES",
        // aliases
        ["v"]              = "VELOCITY",
        ["ar"]             = "AXLE_RATIO",
        ["m_1"]            = "MASS",
        ["Ke"]             = "KINETIC_ENERGY",
        ["cyneNia"]        = "CYNENIA",
        ["e"]              = "SUPERELEVATION",
        // speed aliases used by collision calcs
        ["s"]              = "SPEED",
        // post-collision outputs
        ["pxt"]            = "TOTAL_MOMENTUM_X",
        ["pyt"]            = "TOTAL_MOMENTUM_Y",
        ["p1x"]            = "MOMENTUM_X_1",
        ["p1y"]            = "MOMENTUM_Y_1",
        ["p2x"]            = "MOMENTUM_X_2",
        ["p2y"]            = "MOMENTUM_Y_2",
        ["θ_1"]            = "APPROACH_ANGLE_1",
        ["θ_2"]            = "APPROACH_ANGLE_2",
        ["ds1"]            = "DELTA_S1",
        ["ds2"]            = "DELTA_S2",
        ["dv1"]            = "DELTA_V1",
        ["dv2"]            = "DELTA_V2",
        ["ΔS_1"]           = "DELTA_S1",
        ["ΔV_1"]           = "DELTA_V1",
        ["ΔS_2"]           = "DELTA_S2",
        ["ΔV_2"]           = "DELTA_V2",
        ["w1"]             = "WEIGHT_1",
        ["w2"]             = "WEIGHT_2",
        ["sf1"]            = "POST_COLLISION_SPEED_1",
        ["sf2"]            = "POST_COLLISION_SPEED_2",
        ["vf1"]            = "POST_COLLISION_VELOCITY_1",
        ["vf2"]            = "POST_COLLISION_VELOCITY_2",
        ["s1"]             = "SPEED_1",
        ["s2"]             = "SPEED_2",
        ["dep1"]           = "DEPARTURE_ANGLE_1",
        ["dep2"]           = "DEPARTURE_ANGLE_2",
        ["app1"]           = "APPROACH_ANGLE_1",
        ["app2"]           = "APPROACH_ANGLE_2",
        ["pdof"]           = "PDOF_1",
    };

    /// <summary>
    /// This set is built once from AllVariables. A token that already equals a canonical key passes
    /// through unchanged.
    /// </summary>
    private static readonly HashSet<string> _knownVariableKeys =
        VariableKeys.AllVariables.Select(v => v.Key).ToHashSet();

    /// <summary>
    /// Returns the canonical variable key for the calculator's Output symbol,
    /// or <c>null</c> if the calculator is unknown or its output key isn't in our canonical set.
    /// </summary>
    public static string? MapOutputKey(string? calculatorName)
    {
        if (calculatorName is null)
        {
            return null;
        }

        // An unknown calculator gives null. A known one resolves its output symbol the same way as
        // input tokens.
        var meta = FormulaIdMap.Lookup(calculatorName);
        if (meta is null)
        {
            return null;
        }

        return ResolveKey(calculatorName, meta.Symbol);
    }

    /// <summary>
    /// Translates the calculator's displayed token (e.g. "µ") into a canonical variable key (e.g. "COF"),
    /// dropping entries that can't be mapped or whose key isn't in our canonical set.
    /// The input panel keys these rows by the FormulaVariable's Key, so emitting
    /// the calculator token directly produces rows the formula engine silently drops.
    /// </summary>
    public static Dictionary<string, decimal> MapInputValues(
        string? calculatorName,
        Dictionary<string, string>? inputValues)
    {
        var mapped = new Dictionary<string, decimal>();
        if (inputValues is null)
        {
            return mapped;
        }

        foreach (var (token, raw) in inputValues)
        {
            // Parsing uses the current culture. Values that fail to parse are skipped without
            // notice.
            if (!decimal.TryParse(raw, out var value))
            {
                continue;
            }

            var key = ResolveKey(calculatorName, token);
            if (key is not null)
            {
                // Several tokens can resolve to one key, for example "R" and "r", or "θ" and
                // "theta3". Whichever is enumerated last overwrites the earlier value.
                mapped[key] = value;
            }
        }

        return mapped;
    }

    /// <summary>
    /// Resolves a displayed token to our canonical variable key, scoping through the calculator first
    /// so the same token ("s" → SPEED in some calcs, SPEED_1 in collision calcs) resolves correctly.
    /// </summary>
    public static string? ResolveKey(string? calculatorName, string token)
    {
        // This check runs before all others. In calculators whose title starts with "Radius of
        // Circle", "m" is the middle ordinate, not the grade ratio from the token map.
        if (token == "m" && calculatorName?.StartsWith("Radius of Circle") == true)
        {
            return "MIDDLE_ORDINATE";
        }

        // Order matters: canonical pass-through first, then the calculator's own bindings, then
        // the global token map. A token that is itself a canonical key is never rebound.
        if (_knownVariableKeys.Contains(token))
        {
            return token;
        }

        // Bindings are found by exact calculator title. A null name skips straight to the global
        // map.
        if (calculatorName is not null
            && CalculatorVariableBindings.ByCalculatorTitle.TryGetValue(calculatorName, out var bindings)
            && bindings.TryGetValue(token, out var binding))
        {
            return binding.VariableKey;
        }

        // The global fallback compares ordinally and is case-sensitive. "S" and "s" are separate
        // entries, and an unlisted case variant resolves to nothing.
        if (_tokenMap.TryGetValue(token, out var mapped))
        {
            return mapped;
        }

        // A null result makes MapInputValues drop the entry.
        return null;
    }
}
