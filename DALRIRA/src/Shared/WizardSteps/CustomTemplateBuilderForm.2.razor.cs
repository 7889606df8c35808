/*
 * Form code-behind that holds template fields in local state, pre-fills them from ExistingTemplate
 * when one is given, and on save builds a ProjectTemplate that it hands out through OnSave. When
 * editing, the template keeps its existing Id. A new template gets a fresh GUID. Chosen
 * calculators are kept as a set toggled by name and written out in sorted order.
 */
using DataProvider.Models;
using CalculatorRegistry = Calculators.CalculatorRegistry;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Shared.WizardSteps;

public partial class CustomTemplateBuilderForm : ComponentBase
{
    private static readonly string[] _incidentTypes =
    {
        "Rear-End", "Head-On", "Angle", "Sideswipe", "Pedestrian", "Motorcycle",
        "Rollover", "Single Vehicle", "Hit & Run", "Multi-Vehicle", "Other"
    };

    [Parameter] public EventCallback<ProjectTemplate> OnSave { get; set; }
    [Parameter] public EventCallback OnCancel { get; set; }

    /// <summary>Non-null when editing an existing template.</summary>
    [Parameter] public ProjectTemplate? ExistingTemplate { get; set; }

    private string _name = "";
    private string _description = "";
    private string _incidentType = "";
    private int _vehicleCount = 1;
    private readonly HashSet<string> _selectedCalcs = new();
    private string _calcSearch = "";

    /// <summary>
    /// This runs each time parameters are set. Whenever the parent passes an ExistingTemplate, the
    /// local fields are overwritten with its values. With a null template, they keep their current
    /// values.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (ExistingTemplate is not null)
        {
            _name          = ExistingTemplate.Name;
            _description   = ExistingTemplate.Description;
            _incidentType  = ExistingTemplate.IncidentType;
            _vehicleCount  = ExistingTemplate.DefaultVehicleCount;
            // Clearing first keeps calculators from an earlier template or from earlier toggles
            // out of the set.
            _selectedCalcs.Clear();
            foreach (var c in ExistingTemplate.RecommendedCalculators)
                _selectedCalcs.Add(c);
        }
    }

    private void OnIncidentTypeChange(ChangeEventArgs e)
    {
        _incidentType = e.Value?.ToString() ?? string.Empty;
    }

    private void ToggleCalc(string name)
    {
        // Remove returns false when the name is absent, so a single call flips membership.
        // Toggling the same name twice leaves the set unchanged.
        if (!_selectedCalcs.Remove(name))
            _selectedCalcs.Add(name);
    }

    private async Task SaveTemplate()
    {
        // Text fields are trimmed only here. Until save they hold the raw input.
        var tmpl = new ProjectTemplate(
            Id:                     ExistingTemplate?.Id ?? Guid.NewGuid().ToString(),
            Name:                   _name.Trim(),
            Description:            _description.Trim(),
            IncidentType:           _incidentType.Trim(),
            DefaultVehicleCount:    _vehicleCount,
            RecommendedCalculators: _selectedCalcs.OrderBy(c => c).ToArray());
        await OnSave.InvokeAsync(tmpl);
    }
}
