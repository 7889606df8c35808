/*
 * Holds the immutable outcome of one calculation: the output variable's key, name and unit, the
 * numeric inputs used, the result, and ordered PEMDAS steps, which default to empty. Required
 * members must be set in the object initializer.
 */
using System;
using System.Collections.Generic;

namespace DataProvider.Models.FormulaSuggestion
{
    public class CalculatedFormula
    {
        public required string FormulaName { get; init; }
        public string? CalculatorTitle { get; init; }
        public required string OutputVariableKey { get; init; }
        public required string OutputDisplayName { get; init; }
        public required string OutputUnit { get; init; }
        public required IReadOnlyDictionary<string, decimal> InputsUsed { get; init; }
        public decimal Result { get; init; }
        public IReadOnlyList<PemdasStep> PemdasSteps { get; init; }
            = Array.Empty<PemdasStep>();
    }
}
