/*
 * Gathers a project template's fields in local state and passes a new ProjectTemplate to the
 * parent through OnSave. When ExistingTemplate is set, its values are copied into the fields on
 * every parameter set, so a parameter update replaces the form's current values. Without it, the
 * fields keep their defaults. Calculator choices live in a set that is toggled by name.
 */
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALRIRA.Shared.WizardSteps;

public partial class CustomTemplateBuilderForm : ComponentBase
{
    [Parameter] public EventCallback<ProjectTemplate> OnSave { get; set; }
    [Parameter] public EventCallback OnCancel { get; set; }
    [Parameter] public ProjectTemplate? ExistingTemplate { get; set; }

    private string _name = "";
    private string _description = "";
    private string _incidentType = "";
    private int _vehicleCount = 1;
    private readonly HashSet<string> _selectedCalcs = new();
    private string _calcSearch = "";

    private static readonly string[] _incidentTypes =
    {
        "Rear-End", "Head-On", "Angle", "Sideswipe", "Pedestrian",
        "Motorcycle", "Rollover", "Single Vehicle", "Hit & Run", "Multi-Vehicle", "Other",
    };

    protected override void OnParametersSet()
    {
        if (ExistingTemplate != null)
        {
            _name = ExistingTemplate.Name;
            _description = ExistingTemplate.Description;
            _incidentType = ExistingTemplate.IncidentType;
            _vehicleCount = ExistingTemplate.DefaultVehicleCount;
            // Cleared first so calculators from an earlier template do not remain selected.
            _selectedCalcs.Clear();
            foreach (var c in ExistingTemplate.RecommendedCalculators)
                _selectedCalcs.Add(c);
        }
    }

    private void OnIncidentTypeChange(ChangeEventArgs e) =>
        _incidentType = e.Value?.ToString() ?? string.Empty;

    private void ToggleCalc(string name)
    {
        // Remove returns false when the name is absent, so one call deselects a chosen calculator
        // or selects a new one.
        if (!_selectedCalcs.Remove(name))
            _selectedCalcs.Add(name);
    }

    private async Task SaveTemplate()
    {
        // The Id of the template being edited is kept, and a new template gets a fresh GUID. Text
        // is trimmed, and calculators are sorted so their order does not depend on click order.
        var template = new ProjectTemplate(
            ExistingTemplate?.Id ?? Guid.NewGuid().ToString(),
            _name.Trim(),
            _description.Trim(),
            _incidentType.Trim(),
            _vehicleCount,
            _selectedCalcs.OrderBy(c => c).ToArray());

        await OnSave.InvokeAsync(template);
    }
}
