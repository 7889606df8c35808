/*
 * Describes one formula as data: the variable keys it reads, the single key it produces, and
 * delegates that compute the value and build its step-by-step breakdown.
 */
using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion;

public class FormulaDefinition
{
    public required string Name { get; init; }
    public required string[] RequiredVariableKeys { get; init; }
    public required string OutputVariableKey { get; init; }
    public string? CalculatorTitle { get; init; }
    public required Func<IReadOnlyDictionary<string, decimal>, decimal> Calculate { get; init; }
    public required Func<IReadOnlyDictionary<string, decimal>, List<PemdasStep>> GetPemdasSteps { get; init; }
}
