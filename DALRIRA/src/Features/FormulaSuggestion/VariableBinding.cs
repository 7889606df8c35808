namespace DALRIRA.Features.FormulaSuggestion;

/// <summary>
/// Associates one of the formula's variable keys (e.g., "F") with the
/// State property that holds its current value (e.g., "DesiredTension").
/// </summary>
public sealed record VariableBinding(string VariableKey, string StatePropertyName);
