using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion
{
    /// <summary>
    /// Defines a single formula that the suggestion engine knows about.
    /// </summary>
    public class FormulaDefinition
    {
        /// <summary>Human-readable name shown to the user.</summary>
        public required string Name { get; init; }

        /// <summary>Variable keys that must be present in knownValues before this formula is available.</summary>
        public required string[] RequiredVariableKeys { get; init; }

        /// <summary>The output variable key this formula computes.</summary>
        public required string OutputVariableKey { get; init; }

        /// <summary>
        /// Lambda that takes a dictionary of known variable key → value pairs
        /// and returns the computed result.
        /// </summary>
        public required Func<IReadOnlyDictionary<string, decimal>, decimal> Calculate { get; init; }

        /// <summary>
        /// Lambda that produces the PEMDAS / formula steps for display.
        /// Called after Calculate succeeds, using the same known values.
        /// </summary>
        public required Func<IReadOnlyDictionary<string, decimal>, List<PemdasStep>> GetPemdasSteps { get; init; }
    }
}
