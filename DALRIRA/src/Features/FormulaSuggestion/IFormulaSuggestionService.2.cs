/*
 * Declares the suggestion contract: list display variables, find formulas runnable from known
 * values, count what each would unlock, and evaluate one formula.
 */
using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion
{
    public interface IFormulaSuggestionService
    {
        /// <summary>Returns every variable key with a human-readable display name.</summary>
        IReadOnlyList<FormulaVariable> GetAllVariables();

        /// <summary>
        /// A formula qualifies only when every required key is present, its output key is absent,
        /// and a dry run succeeds.
        /// </summary>
        IReadOnlyList<FormulaDefinition> GetAvailableFormulas(IReadOnlyDictionary<string, decimal> knownValues);
        IReadOnlyList<(FormulaDefinition Formula, int ChainCount)> GetAvailableFormulasWithChainCounts(IReadOnlyDictionary<string, decimal> knownValues);
        CalculatedFormula Calculate(FormulaDefinition definition, IReadOnlyDictionary<string, decimal> knownValues);
    }
}
