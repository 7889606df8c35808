using DataProvider;
using DataProvider.Models;
using DataProvider.Services;

namespace DALRIRA.Tests.DataProvider;

public class SavedVariablesTests
{
    [Fact]
    public void Variables_are_added_and_removed()
    {
        var service = new SavedVariablesService();
        var changes = 0;
        service.OnChange += () => changes++;

        service.Add("Speed Sliding To Stop", "S", 45.82m, inputValues: new() { ["d"] = "100", ["f"] = "0.7" });
        service.Add("Grade", "m", 0.05m);
        service.Remove(service.GetVariables()[0].Id);

        Assert.Equal("m", Assert.Single(service.GetVariables()).VariableName);
        Assert.Equal(0.05m, service.GetVariable("m"));
        Assert.Equal(3, changes);
    }

    /// <summary>
    /// A saved result stored on a vehicle and read back as a saved variable keeps its name, value,
    /// inputs and steps; the expression comes from the title, built from the signs for a
    /// multi-surface Speed Combined, and is absent for an unknown title.
    /// </summary>
    [Theory]
    [InlineData("Speed Sliding To Stop", "d=100;f=0.7", "sqrt(30*[d]*[f])")]
    [InlineData("Speed Combined", "S_o=50;Signs=+,-;d1=20;f1=0.5;d2=10;f2=0.4", "sqrt([S_o]^2 + 30*[d1]*[f1] - 30*[d2]*[f2])")]
    [InlineData("No Such Calculator", "x=1", null)]
    public void A_saved_variable_round_trips_through_a_vehicle_formula(string title, string inputs, string? expression)
    {
        var saved = new SavedVariable
        {
            CalculatorName = title,
            VariableName = "S",
            Value = 45.82m,
            InputValues = inputs.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(kv => kv.Split('=')).ToDictionary(kv => kv[0], kv => kv[1]),
            Steps = [new FormulaStep { Label = "Result", Content = "45.82" }],
        };

        var formula = FormulaIdMap.ToVehicleFormula(saved);
        var back = SavedVariablesService.ToSavedVariable(formula, Guid.NewGuid());

        Assert.Equal(expression, formula.Expression);
        Assert.Equivalent(new { saved.CalculatorName, saved.VariableName, saved.Value, saved.InputValues, saved.Steps }, back, strict: false);
    }
}
