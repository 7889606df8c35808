/*
 * Declares a service contract that lists formula variables and finds formulas usable from known
 * decimal values keyed by name. It can pair each formula with an integer chain count and calculate
 * a chosen formula.
 */
using DataProvider.Models.FormulaSuggestion;

namespace DALRIRA.Features.FormulaSuggestion;

public interface IFormulaSuggestionService
{
    IReadOnlyList<FormulaVariable> GetAllVariables();
    IReadOnlyList<FormulaDefinition> GetAvailableFormulas(IReadOnlyDictionary<string, decimal> knownValues);
    IReadOnlyList<(FormulaDefinition Definition, int ChainCount)> GetAvailableFormulasWithChainCounts(
        IReadOnlyDictionary<string, decimal> knownValues);
    CalculatedFormula Calculate(
        FormulaDefinition definition,
        IReadOnlyDictionary<string, decimal> knownValues);
}
