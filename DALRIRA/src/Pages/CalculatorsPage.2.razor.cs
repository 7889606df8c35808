/*
 * Handles a vehicle dropdown change on the calculators page. It stores the outgoing vehicle's
 * saved variables on that vehicle and clears the panel. It then either clears the selection or
 * switches to the chosen vehicle, records the choice, saves the project, and loads that vehicle's
 * formulas.
 */
using Microsoft.AspNetCore.Components;
using DALRIRA.Shared;
using DataProvider.Services;
using DataProvider.Models;

namespace DALRIRA.Pages;

public partial class CalculatorsPage
{
    [Inject] private ProjectPersistenceService persistence { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] private VehicleService vehicleService { get; set; } = null!;
    [Inject] private ProjectsService ProjService { get; set; } = null!;

    private void SelectCurrentVehicle(ChangeEventArgs e)
    {
        // A null value yields null, which fails the parse below and counts as no selection.
        var raw = e.Value?.ToString();

        // Save current vehicle's saved calcs to memory before switching
        if (vehicleService.CurrentVehicle != null)
            vehicleService.AttachFormulas(savedVariables.GetVariables());

        // Reset variables panel
        savedVariables.Clear();

        // Any non-GUID value clears the selection and records null as the last vehicle.
        if (!Guid.TryParse(raw, out var parsedId))
        {
            vehicleService.CurrentVehicle = null;
            if (ProjService.Current != null)
            {
                persistence.SetLastSelectedVehicle(ProjService.Current.ProjectId, null);
                persistence.SaveImmediate(ProjService.Current);
            }
            StateHasChanged();
            return;
        }

        var vehicle = ProjService.Current?.Vehicles.FirstOrDefault(v => v.Id == parsedId);
        // An ID not in the current project clears the selection without saving or calling
        // StateHasChanged, leaving the panel already emptied.
        if (vehicle == null)
        {
            vehicleService.CurrentVehicle = null;
            return;
        }

        vehicleService.CurrentVehicle = vehicle;

        if (ProjService.Current != null)
        {
            persistence.SetLastSelectedVehicle(ProjService.Current.ProjectId, parsedId);
            persistence.SaveImmediate(ProjService.Current);
        }

        // Load vehicle's saved calcs into the right panel sidebar
        if (vehicle.Formulas.Count > 0)
            savedVariables.Load(vehicle.Formulas);

        StateHasChanged();
    }
}
