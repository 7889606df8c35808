using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion
{
    /// <summary>
    /// Evaluates the formula catalog against a set of known variable values and
    /// returns completed <see cref="CalculatedFormula"/> records with PEMDAS steps.
    /// </summary>
    public class FormulaSuggestionService : IFormulaSuggestionService
    {
        /// <inheritdoc />
        /// Returns every variable key with a user-friendly display name and unit
        /// label. This list is fixed and does not depend on the current session.
        public IReadOnlyList<FormulaVariable> GetAllVariables() => VariableKeys.AllVariables;

        // ── Availability ──────────────────────────────────────────────────────

        /// <summary>
        /// Returns all formulas whose required inputs are present in
        /// <paramref name="knownValues"/> and for which the computed output
        /// would be a finite, valid number.
        /// </summary>
        /// <remarks>
        /// We dry-run each formula against the current values to catch edge
        /// cases that <see cref="FormulaDefinition.RequiredVariableKeys"/> alone
        /// cannot express, such as a denominator that is mathematically zero
        /// despite being present.
        /// A thrown exception and an out-of-range result are
        /// both silently suppressed — the formula is treated as unavailable.
        /// </remarks>
        public IReadOnlyList<FormulaDefinition> GetAvailableFormulas(
            IReadOnlyDictionary<string, decimal> knownValues)
        {
            // A formula is offered only when every input is known, its output is not yet known,
            // and a dry run yields a usable value; one whose output is already known is never
            // offered again.
            return FormulaCatalog.All
                .Where(f =>
                    f.RequiredVariableKeys.All(k => knownValues.ContainsKey(k)) &&
                    !knownValues.ContainsKey(f.OutputVariableKey) &&
                    WillSucceed(f, knownValues))
                .ToList()
                .AsReadOnly();
        }

        /// <summary>
        /// Dry-runs <paramref name="f"/> against <paramref name="knownValues"/>
        /// and returns <c>true</c> if the result is a finite valid decimal.
        /// Swallows all exceptions — a throw means this formula produces no
        /// meaningful value today and should be hidden.
        /// </summary>
        private static bool WillSucceed(FormulaDefinition f, IReadOnlyDictionary<string, decimal> knownValues)
        {
            // Catch-all on purpose: any exception from a catalog lambda, including divide by zero
            // or overflow, just hides the formula.
            try
            {
                var v = f.Calculate(knownValues);
                // Decimal has no NaN or infinity, so the MaxValue and MinValue sentinels are the
                // only "not finite" results this check can see.
                return IsValidDecimal(v);
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns the subset of <see cref="GetAvailableFormulas"/> results
        /// paired with the number of additional formulas that would become
        /// available if each formula's output were already known (hypothetical chain count).
        /// </summary>
        public IReadOnlyList<(FormulaDefinition Formula, int ChainCount)> GetAvailableFormulasWithChainCounts(
            IReadOnlyDictionary<string, decimal> knownValues)
        {
            // Each available formula is calculated twice here, once in the availability dry run
            // and once below.
            var available = GetAvailableFormulas(knownValues);
            var results = new List<(FormulaDefinition, int)>(available.Count);

            foreach (var formula in available)
            {
                // Compute the result so we can build a hypothetical dictionary
                decimal computed;
                // A throw here after a successful dry run still keeps the formula in the list,
                // ranked with a chain count of zero.
                try { computed = formula.Calculate(knownValues); }
                catch { results.Add((formula, 0)); continue; }

                // Build a hypothetical dict that includes this formula's output
                var hypothetical = new Dictionary<string, decimal>(knownValues)
                {
                    [formula.OutputVariableKey] = computed
                };

                // Count how many other still-unsolved formulas become available
                var chainCount = FormulaCatalog.All.Count(f =>
                    f.RequiredVariableKeys.All(k => hypothetical.ContainsKey(k)) &&
                    !hypothetical.ContainsKey(f.OutputVariableKey) &&
                    WillSucceed(f, hypothetical));

                // The count covers the whole catalog against the hypothetical values, so formulas
                // that were already available before this result are counted too. Example: three
                // already available, plus two newly unlocked, gives five.
                results.Add((formula, chainCount));
            }

            // Order follows the catalog order from GetAvailableFormulas; ranking by chain count is
            // left to the caller.
            return results.AsReadOnly();
        }

        // ── Calculation ───────────────────────────────────────────────────────

        /// <summary>
        /// Executes the supplied formula definition against the current known
        /// values and returns a <see cref="CalculatedFormula"/> that includes
        /// the result, the set of inputs used, and a step-by-step PEMDAS
        /// breakdown.
        /// </summary>
        public CalculatedFormula Calculate(
            FormulaDefinition definition,
            IReadOnlyDictionary<string, decimal> knownValues)
        {
            decimal result;
            List<PemdasStep> steps;

            try
            {
                // The sentinel check below turns a MaxValue or MinValue result into the same error
                // path as a thrown exception.
                result = definition.Calculate(knownValues);

                if (!IsValidDecimal(result))
                    throw new InvalidOperationException("Result is not a finite number.");
            }
            catch (Exception ex)
            {
                // On failure the result is reported as zero with a single Error step, so callers
                // get a CalculatedFormula rather than an exception.
                result = 0m;
                steps  = [new PemdasStep(1, "Error", DescribeError(ex))];
                return BuildResult(definition, knownValues, result, steps);
            }

            try
            {
                // Steps are built only after a usable result exists; if they throw, the result is
                // still returned with a single Result step.
                steps = definition.GetPemdasSteps(knownValues);
            }
            catch
            {
                // Steps failed — surface the result without step detail
                steps = [new PemdasStep(1, "Result", $"{result}")];
            }

            return BuildResult(definition, knownValues, result, steps);
        }

        // ── Private helpers ───────────────────────────────────────────────────

        private static bool IsValidDecimal(decimal value) =>
            value != decimal.MaxValue &&
            value != decimal.MinValue;

        /// <summary>
        /// Only divide-by-zero and overflow get a fixed message; anything else shows the
        /// exception's own message.
        /// </summary>
        private static string DescribeError(Exception ex) => ex switch
        {
            DivideByZeroException =>
                "Cannot divide by zero — check that denominator inputs are non-zero.",
            OverflowException =>
                "Result overflowed — input values may be out of range for this formula.",
            _ =>
                "Calculation error: " + ex.Message,
        };

        private static CalculatedFormula BuildResult(
            FormulaDefinition definition,
            IReadOnlyDictionary<string, decimal> knownValues,
            decimal result,
            List<PemdasStep> steps)
        {
            // A key missing from AllVariables falls back to the raw key as the display name and an
            // empty unit.
            var outputVar = VariableKeys.AllVariables
                .FirstOrDefault(v => v.Key == definition.OutputVariableKey);

            return new CalculatedFormula
            {
                FormulaName      = definition.Name,
                OutputVariableKey = definition.OutputVariableKey,
                OutputDisplayName = outputVar?.DisplayName ?? definition.OutputVariableKey,
                OutputUnit        = outputVar?.Unit        ?? "",
                InputsUsed       = knownValues
                    .Where(kv => definition.RequiredVariableKeys.Contains(kv.Key))
                    .ToDictionary(kv => kv.Key, kv => kv.Value)
                    .AsReadOnly(),
                Result           = result,
                PemdasSteps      = steps,
            };
        }
    }
}
