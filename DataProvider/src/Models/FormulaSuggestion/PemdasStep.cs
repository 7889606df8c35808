/*
 * One numbered PEMDAS step, with a heading label and content text.
 */
namespace DataProvider.Models.FormulaSuggestion
{
    public record PemdasStep(int StepNumber, string Label, string Content);
}
