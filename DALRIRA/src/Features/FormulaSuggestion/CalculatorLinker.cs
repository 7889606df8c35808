/*
 * Turns a solved formula's inputs and result into a calculator tab's starting state. It looks up
 * the calculator's variable bindings and component type by title, finds the matching state class
 * by a naming convention, creates it by reflection and fills its bound properties. The state is
 * then keyed by the instance's CalcType value, and any missing link yields null.
 */
using DALRIRA.Features.FormulaSuggestion;
using System.Reflection;

namespace DALRIRA.Features.FormulaSuggestion;

public static class CalculatorLinker
{
    /// <summary>
    /// Builds the StateContainer dictionary for a calculator given solved
    /// variable values.
    /// </summary>
    public static Dictionary<string, object>? BuildTabState(
        string calculatorTitle, string outputVariableKey,
        IReadOnlyDictionary<string, decimal> inputs, decimal result)
    {
        if (!CalculatorVariableBindings.ByCalculatorTitle
            .TryGetValue(calculatorTitle, out var bindings)) return null;
        if (!CalculatorRegistry.ByTitle.TryGetValue(calculatorTitle, out var componentType)) return null;

        var stateType = FindStateType(componentType.Name);
        if (stateType == null) return null;

        var calcTypeField = stateType.GetField("CalcType", BindingFlags.Public | BindingFlags.Instance);
        if (calcTypeField == null) return null;

        var state = Activator.CreateInstance(stateType);
        if (state == null) return null;

        var calcType = calcTypeField.GetValue(state);
        if (calcType == null) return null;

        // Maps formula variable keys to state property names; ToDictionary throws
        // ArgumentException if two bindings share a VariableKey.
        var keyToProp = bindings.Values.ToDictionary(b => b.VariableKey, b => b.StatePropertyName);

        foreach (var (key, val) in inputs)
        {
            // A single input key with no binding aborts the whole build with null instead of being
            // skipped.
            if (!keyToProp.TryGetValue(key, out var propName)) return null;

            var prop = stateType.GetProperty(propName);
            if (prop == null) return null;

            prop.SetValue(state, val);
        }

        if (!keyToProp.TryGetValue(outputVariableKey, out var outputPropName)) return null;

        var outputProp = stateType.GetProperty(outputPropName);
        if (outputProp == null) return null;

        outputProp.SetValue(state, result);

        // The outer key is the ToString of CalcType as read from the freshly created instance, so
        // it reflects that field's default or constructor-set value.
        var key2 = calcType.ToString()!;
        var returnDict = new Dictionary<string, object>();

        returnDict[key2] = state;

        return returnDict;
    }

    private static Type? FindStateType(string componentTypeName)
    {
        var stateTypeName = $"DataProvider.Models.{componentTypeName}State";

        // Only assemblies already loaded into the domain are searched, and the first one defining
        // the name wins.
        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            var type = asm.GetType(stateTypeName);

            if (type != null) return type;
        }

        return null;
    }
}
