using System.Text.Json;
using DataProvider.Models;

namespace DataProvider.Services;

/// <summary>
/// An in-memory list of saved formula results. Duplicate variable names are allowed, and lookups by
/// name take the most recently added one.
/// </summary>
public class SavedVariablesService
{
    private readonly List<SavedVariable> _variables = new();

    public event Action? OnChange;
    public event Action<SavedVariable>? OnVariableAdded;
    public event Action? OnVariableRemoved;

    public void Add(string calculatorName, string variableName, decimal value, Dictionary<string, object>? tabState = null, Dictionary<string, string>? inputValues = null, List<FormulaStep>? steps = null)
    {
        var entry = new SavedVariable
        {
            CalculatorName = calculatorName,
            VariableName = variableName,
            Value = value,
            TabState = CopyTabState(tabState),
            InputValues = inputValues,
            Steps = steps
        };
        _variables.Add(entry);
        // OnChange fires before OnVariableAdded, so subscribers to the general event see the new
        // entry first.
        OnChange?.Invoke();
        OnVariableAdded?.Invoke(entry);
    }

    public IReadOnlyList<SavedVariable> GetVariables() => _variables.AsReadOnly();

    public void Remove(Guid id)
    {
        var item = _variables.FirstOrDefault(v => v.Id == id);
        if (item != null)
        {
            _variables.Remove(item);
            OnChange?.Invoke();
            OnVariableRemoved?.Invoke();
        }
    }

    public void Clear()
    {
        _variables.Clear();
        OnChange?.Invoke();
    }

    public void Load(IEnumerable<VehicleFormula> formulas)
    {
        _variables.Clear();
        foreach (var f in formulas)
        {
            _variables.Add(ToSavedVariable(f, Guid.NewGuid()));
        }
        // Load raises only OnChange, not the added or removed events.
        OnChange?.Invoke();
    }

    /// <summary>
    /// A saved variable built from a formula stored on a vehicle, under the given id. The tab
    /// state is restored into the type each value was stored with; an empty one gives null.
    /// </summary>
    public static SavedVariable ToSavedVariable(VehicleFormula f, Guid id)
    {
        return new SavedVariable
        {
            Id = id,
            CalculatorName = f.FormulaName,
            VariableName = f.VariableName,
            Value = decimal.TryParse(f.Result, out var d) ? d : 0m,
            TabState = f.TabState.Count > 0
                ? f.TabState.ToDictionary(kvp => kvp.Key, kvp => JsonSerializer.Deserialize(kvp.Value.Json, Type.GetType(kvp.Value.TypeName)!)!)
                : null,
            InputValues = f.VariableValues.Count > 0 ? f.VariableValues : null,
            Steps = f.Steps.Count > 0 ? f.Steps : null
        };
    }

    /// <summary>
    /// A copy of a tab's state that shares no object with the tab: each value goes through JSON
    /// under its runtime type, as FormulaIdMap stores it. Null stays null.
    /// </summary>
    public static Dictionary<string, object>? CopyTabState(Dictionary<string, object>? tabState)
    {
        return tabState?.ToDictionary(kvp => kvp.Key, kvp =>
            JsonSerializer.Deserialize(JsonSerializer.Serialize(kvp.Value, kvp.Value.GetType()), kvp.Value.GetType())!);
    }

    /// <summary>
    /// The same id for the same vehicle and formula index on every call, so a list rebuilt from
    /// stored formulas keeps its ids between renders.
    /// </summary>
    public static Guid DeriveStableId(Guid vehicleId, int index)
    {
        var bytes = vehicleId.ToByteArray().Concat(BitConverter.GetBytes(index)).ToArray();
        return new Guid(System.Security.Cryptography.MD5.HashData(bytes));
    }

    public void Set(string key, decimal value)
    {
        Add("Calculator", key, value);
    }

    public decimal GetVariable(string name)
    {
        // Returns 0 for an unknown name, which cannot be told apart from a stored 0.
        return _variables.LastOrDefault(v => v.VariableName == name)?.Value ?? 0m;
    }

    public void RemoveVariable(string key)
    {
        var item = _variables.LastOrDefault(v => v.VariableName == key);
        if (item != null)
        {
            _variables.Remove(item);
            OnChange?.Invoke();
            OnVariableRemoved?.Invoke();
        }
    }
}
