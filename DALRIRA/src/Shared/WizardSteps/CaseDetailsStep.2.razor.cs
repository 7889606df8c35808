/*
 * Code-behind for a wizard step that writes the user's case details straight into the shared
 * Project object and raises OnFieldChanged after every edit. The vehicle count is not stored here.
 * It is clamped and passed back through OnVehicleCountChanged, and the parent supplies it again as
 * VehicleCount. The name error flag is set on each name input, and the parent can also set it by
 * calling ShowValidation.
 */
using DataProvider.Models;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Shared.WizardSteps;

public partial class CaseDetailsStep : ComponentBase
{
    private static readonly string[] _incidentTypes =
    {
        "Rear-End", "Head-On", "Angle", "Sideswipe", "Pedestrian", "Motorcycle",
        "Rollover", "Single Vehicle", "Hit & Run", "Multi-Vehicle", "Other"
    };

    private bool _showNameError;

    [Parameter]
    public ProjectState Project { get; set; } = new();

    [Parameter]
    public bool HasTemplate { get; set; }

    [Parameter]
    public int VehicleCount { get; set; }

    [Parameter]
    public EventCallback<int> OnVehicleCountChanged { get; set; }

    /// <summary>Raised whenever any field changes.</summary>
    [Parameter]
    public EventCallback OnFieldChanged { get; set; }

    private async Task OnNameInput(ChangeEventArgs e)
    {
        Project.Name = e.Value?.ToString() ?? string.Empty;
        // A whitespace-only name such as "  " counts as missing and shows the error.
        _showNameError = string.IsNullOrWhiteSpace(Project.Name);
        await OnFieldChanged.InvokeAsync();
    }

    private async Task OnIncidentTypeChange(ChangeEventArgs e)
    {
        // Unlike Name, a missing value stays null here instead of becoming an empty string.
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
        // The count is clamped to 0–10, so "15" becomes 10 and "-3" becomes 0. Non-numeric text
        // skips this callback but still raises OnFieldChanged below.
        if (int.TryParse(e.Value?.ToString(), out var c))
            await OnVehicleCountChanged.InvokeAsync(Math.Max(0, Math.Min(10, c)));
        await OnFieldChanged.InvokeAsync();
    }

    /// <summary>Surfaces the project name validation error.</summary>
    public void ShowValidation() => _showNameError = string.IsNullOrWhiteSpace(Project.Name);
}
