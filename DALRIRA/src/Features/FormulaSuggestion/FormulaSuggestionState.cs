/*
 * Holds mutable state for a suggestion view: input rows, known values, calculated results,
 * available formulas paired with unlock counts, an error message, and a set of integers tracking
 * expanded derivations.
 */
namespace DALRIRA.Features.FormulaSuggestion;

public class FormulaSuggestionState
{
    public record InputRow(string Key, string DisplayValue);

    public List<InputRow> Rows { get; set; } = [];
    public Dictionary<string, decimal> KnownValues { get; set; } = [];
    public List<DataProvider.Models.FormulaSuggestion.CalculatedFormula> CalculatedResults { get; } = [];
    public List<( FormulaDefinition Definition, int DownstreamUnlockCount )> Available { get; set; } = [];
    public string? CalcError { get; set; }
    public HashSet<int> ExpandedDerivations { get; } = [];
}
