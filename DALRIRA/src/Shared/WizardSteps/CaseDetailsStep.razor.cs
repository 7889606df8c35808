/*
 * Binds case detail inputs to the shared Project object and tells the parent after every edit
 * through OnFieldChanged. Name, incident type, report number and notes are written straight onto
 * Project. Vehicle count is not stored here; it is clamped and passed up through
 * OnVehicleCountChanged. The name error flag is refreshed on each name input and on demand via
 * ShowValidation.
 */
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace DALRIRA.Shared.WizardSteps;

public partial class CaseDetailsStep
{
    [Parameter] public ProjectState Project { get; set; } = new();
    [Parameter] public bool HasTemplate { get; set; }
    [Parameter] public int VehicleCount { get; set; }
    [Parameter] public EventCallback<int> OnVehicleCountChanged { get; set; }
    [Parameter] public EventCallback OnFieldChanged { get; set; }

    private bool _showNameError;

    private static readonly string[] _incidentTypes =
    {
        "Rear-End", "Head-On", "Angle", "Sideswipe", "Pedestrian",
        "Motorcycle", "Rollover", "Single Vehicle", "Hit & Run", "Multi-Vehicle", "Other",
    };

    private async Task OnNameInput(ChangeEventArgs e)
    {
        Project.Name = e.Value?.ToString() ?? string.Empty;
        // The error shows for an empty or whitespace-only name such as "  ".
        _showNameError = string.IsNullOrWhiteSpace(Project.Name);
        await OnFieldChanged.InvokeAsync();
    }

    private async Task OnIncidentTypeChange(ChangeEventArgs e)
    {
        Project.IncidentType = e.Value?.ToString();
        await OnFieldChanged.InvokeAsync();
    }

    private async Task OnReportNumberInput(ChangeEventArgs e)
    {
        Project.ReportNumber = e.Value?.ToString();
        await OnFieldChanged.InvokeAsync();
    }

    private async Task OnNotesInput(ChangeEventArgs e)
    {
        Project.Notes = e.Value?.ToString();
        await OnFieldChanged.InvokeAsync();
    }

    private async Task OnVehicleCountInput(ChangeEventArgs e)
    {
        // Text such as "" or "abc" sends no count, though OnFieldChanged still fires. Parsed
        // values are clamped to 0..10, so 15 becomes 10 and -3 becomes 0.
        if (int.TryParse(e.Value?.ToString(), out var n))
            await OnVehicleCountChanged.InvokeAsync(Math.Max(0, Math.Min(10, n)));

        await OnFieldChanged.InvokeAsync();
    }

    /// <summary>
    /// Lets the parent show the name error before the user has typed anything.
    /// </summary>
    public void ShowValidation() =>
        _showNameError = string.IsNullOrWhiteSpace(Project.Name);
}
