/*
 * Narrows the formula catalog to formulas the known values can feed, ranks them by how many
 * formulas each would leave available, and runs a chosen one into a CalculatedFormula. A formula
 * is available only if all its inputs are present, its output is absent, and a trial run neither
 * throws nor returns decimal.MaxValue or MinValue.
 */
using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion;

public class FormulaSuggestionService : IFormulaSuggestionService
{
    public IReadOnlyList<FormulaVariable> GetAllVariables() => VariableKeys.AllVariables;

    /// <summary>
    /// Each candidate's Calculate delegate is actually run during filtering. A formula whose output
    /// is already known is excluded even when all its inputs are present.
    /// </summary>
    public IReadOnlyList<FormulaDefinition> GetAvailableFormulas(IReadOnlyDictionary<string, decimal> knownValues) =>
        FormulaCatalog.All
            .Where(f =>
                f.RequiredVariableKeys.All(k => knownValues.ContainsKey(k))
                && !knownValues.ContainsKey(f.OutputVariableKey)
                && WillSucceed(f, knownValues))
            .ToList()
            .AsReadOnly();

    /// <summary>
    /// Any exception marks the formula unavailable. decimal.MaxValue and MinValue are treated as
    /// failure sentinels rather than real results.
    /// </summary>
    private static bool WillSucceed(FormulaDefinition f, IReadOnlyDictionary<string, decimal> knownValues)
    {
        try { return IsValidDecimal(f.Calculate(knownValues)); }
        catch { return false; }
    }

    // Returns available formulas paired with how many still-unknown formulas become available after pinning each one.
    // This count serves as a heuristic for "highest chain value" — more downstream options suggests higher impact.
    public IReadOnlyList<(FormulaDefinition Definition, int ChainCount)> GetAvailableFormulasWithChainCounts(
        IReadOnlyDictionary<string, decimal> knownValues)
    {
        var available = GetAvailableFormulas(knownValues);
        var result = new List<(FormulaDefinition, int)>(available.Count);

        foreach (var candidate in available)
        {
            decimal result2;
            // A candidate that throws here stays in the list with a count of 0 instead of being
            // dropped.
            try { result2 = candidate.Calculate(knownValues); }
            catch { result.Add((candidate, 0)); continue; }

            // Works on a copy, so the caller's values are untouched. For example, with A and B
            // known and the candidate producing C, a formula needing A and C now counts, while the
            // candidate itself no longer does.
            var hypothetical = new Dictionary<string, decimal>(knownValues)
            {
                [candidate.OutputVariableKey] = result2
            };

            // Counts every formula available in the hypothetical set, including ones that were
            // already available before pinning.
            int downstream = FormulaCatalog.All.Count(f =>
                f.RequiredVariableKeys.All(k => hypothetical.ContainsKey(k))
                && !hypothetical.ContainsKey(f.OutputVariableKey)
                && WillSucceed(f, hypothetical));

            result.Add((candidate, downstream));
        }

        return result.AsReadOnly();
    }

    /// <summary>
    /// A failing calculation yields result 0 with one Error step and never throws. A failing step
    /// breakdown keeps the computed result and falls back to a single Result step.
    /// </summary>
    public CalculatedFormula Calculate(FormulaDefinition definition, IReadOnlyDictionary<string, decimal> knownValues)
    {
        decimal result;
        List<PemdasStep> steps;

        try
        {
            result = definition.Calculate(knownValues);
            // Sentinel values are sent through the same Error path as thrown exceptions.
            if (!IsValidDecimal(result))
                throw new InvalidOperationException("Result is not a finite number.");
        }
        catch (Exception ex)
        {
            result = 0;
            steps =
            [
                new PemdasStep(1, "Error", DescribeError(ex))
            ];
            return BuildResult(definition, knownValues, result, steps);
        }

        try { steps = definition.GetPemdasSteps(knownValues); }
        catch
        {
            steps =
            [
                new PemdasStep(1, "Result", $"{result}")
            ];
        }

        return BuildResult(definition, knownValues, result, steps);
    }

    private static bool IsValidDecimal(decimal value) =>
        value != decimal.MaxValue && value != decimal.MinValue;

    /// <summary>
    /// Exception types not listed pass their own Message through.
    /// </summary>
    private static string DescribeError(Exception ex) => ex switch
    {
        DivideByZeroException             => "Cannot divide by zero — check that denominator inputs are non-zero.",
        OverflowException                 => "Result overflowed — input values may be out of range for this formula.",
        _                                 => $"Calculation error: {ex.Message}"
    };

    /// <summary>
    /// When the output key has no variable metadata, the raw key becomes the display name and the
    /// unit is empty. InputsUsed keeps only the formula's required keys.
    /// </summary>
    private static CalculatedFormula BuildResult(FormulaDefinition definition, IReadOnlyDictionary<string, decimal> knownValues, decimal result, List<PemdasStep> steps)
    {
        var outputVariable = VariableKeys.AllVariables
            .FirstOrDefault(v => v.Key == definition.OutputVariableKey);

        return new CalculatedFormula
        {
            FormulaName       = definition.Name,
            OutputVariableKey = definition.OutputVariableKey,
            OutputDisplayName = outputVariable?.DisplayName ?? definition.OutputVariableKey,
            OutputUnit        = outputVariable?.Unit ?? "",
            InputsUsed        = knownValues
                .Where(kv => definition.RequiredVariableKeys.Contains(kv.Key))
                .ToDictionary(kv => kv.Key, kv => kv.Value)
                .AsReadOnly(),
            Result            = result,
            PemdasSteps       = steps,
            CalculatorTitle   = definition.CalculatorTitle,
        };
    }
}
