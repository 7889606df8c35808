/*
 * Turns user-entered key/value rows into a dictionary of known decimals, which the formula service
 * uses to list the formulas that can run. Each key edit, value edit or row removal rebuilds the
 * dictionary, drops earlier results and refreshes that list. Running a formula feeds its output
 * back into the known values, so further formulas can chain from it.
 */
using DataProvider;
using DataProvider.Models.FormulaSuggestion;
using DALRIRA.Features.FormulaSuggestion;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Pages;

/// <summary>
/// Code-behind for the FormulaSuggestion page.
/// Contains all state fields, lifecycle methods, and private methods.
/// </summary>
public partial class FormulaSuggestion
{
    [Inject] private IFormulaSuggestionService FormulaService { get; set; } = null!;

    private IReadOnlyList<FormulaVariable> _allVariables = Array.Empty<FormulaVariable>();

    private List<InputRow> _rows = new()
    {
      new("", "")
    };

    private Dictionary<string, decimal> _knownValues = new();
    private List<CalculatedFormula> _calculatedResults = new();
    private List<(FormulaDefinition Formula, int ChainCount)> _available = new();
    private string? _calcError;

    protected override void OnInitialized()
    {
      _allVariables = FormulaService.GetAllVariables();
    }

    private void AddRow() => _rows.Add(new InputRow("", ""));

    private void RemoveRow(int idx)
    {
      _rows.RemoveAt(idx);
      RebuildKnownValues();
    }

    private void OnKeyChanged(int idx, string newKey)
    {
      // Rows are immutable records, so an edit replaces the row with a changed copy.
      _rows[idx] = _rows[idx] with { Key = newKey };
      RebuildKnownValues();
    }

    private void OnValueChanged(int idx, string raw)
    {
      _rows[idx] = _rows[idx] with { DisplayValue = raw };
      RebuildKnownValues();
    }

    private void RebuildKnownValues()
    {
      // Rows with a blank key or an unparsable value are skipped, and the last row wins for a
      // duplicate key: rows a=2, a=x, a=5 give a=5.
      _knownValues = _rows
          .Where(r => !string.IsNullOrWhiteSpace(r.Key) && decimal.TryParse(r.DisplayValue, out _))
          .GroupBy(r => r.Key)
          .ToDictionary(g => g.Key, g => decimal.Parse(g.Last().DisplayValue));

      // Outputs added by CalculateFormula are lost here too, because the dictionary is rebuilt
      // from rows only.
      _calculatedResults.Clear();
      _calcError = null;
      Recompute();
    }

    private void Recompute()
    {
      // With no known values the service is not called and the list is emptied.
      _available = _knownValues.Count > 0
          ? FormulaService.GetAvailableFormulasWithChainCounts(_knownValues).ToList()
          : new List<(FormulaDefinition, int)>();
    }

    private void CalculateFormula(FormulaDefinition definition)
    {
      _calcError = null;
      try
      {
        var result = FormulaService.Calculate(definition, _knownValues);
        _calculatedResults.Add(result);
        // Overwrites any existing entry with the same key.
        _knownValues[result.OutputVariableKey] = result.Result;
        Recompute();
      }
      catch (Exception ex)
      {
        // When Calculate throws, no result is added and the known values are unchanged.
        _calcError = ex.Message;
      }
    }

    private record InputRow(string Key, string DisplayValue);
  }
