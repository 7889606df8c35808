/*
 * Names one formula variable by its key, display name and unit.
 */
namespace DataProvider.Models.FormulaSuggestion
{
    public record FormulaVariable(string Key, string DisplayName, string Unit);
}
