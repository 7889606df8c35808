/*
 * Renders the /Calculators page. A header shows the current project's name and a dropdown for
 * choosing which of its vehicles is current. Below it, three columns hold NavMenu, TabControl and
 * SavedVariables. Picking an option hands the vehicle, or null for the placeholder, to
 * VehicleService together with SavedVariablesService. The choice is then recorded per project in
 * ProjectPersistenceService and the project is saved. The page re-renders when VehicleService
 * raises OnChangeCurrentVehicle and detaches that handler on dispose.
 */
using DataProvider.Services;
using DataProvider.Models;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages;

/// <summary>
/// This route is what the Router in Main matches, because it scans this assembly.
/// </summary>
[Route("/Calculators")]
public class CalculatorsPage : LayoutComponentBase, IDisposable
{
    [Inject] private ProjectPersistenceService persistence { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] private VehicleService vehicleService { get; set; } = null!;
    [Inject] private ProjectsService ProjService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddContent(2, "DALRIRA - Calculators");
        }));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-lg-12 py-2");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "calcs-project-select glazed p-2");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "container-fluid");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row");

        // With no project, only a warning linking to /CreateProject is shown and the vehicle
        // selector is skipped. The four closes further down still balance the divs opened above in
        // both branches.
        if (ProjService.Current is null)
        {
            builder.AddMarkupContent(12,
                "<div class=\"col-lg-12\"><div class=\"alert alert-warning d-flex justify-content-center align-items-center gap-3\" role=\"status\" aria-live=\"polite\">" +
                "<span>No project selected. Create or select a project before using the calculators.</span> " +
                "<a href=\"/CreateProject\" class=\"btn btn-sm btn-warning ms-auto\">Create Project</a></div></div>");
        }
        else
        {
            var project = ProjService.Current;

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-lg-12");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex align-items-center justify-content-center gap-3");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "project-title");
            builder.OpenElement(19, "p");
            builder.AddContent(20, "Project: ");
            builder.AddContent(21, project.Name);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "vehicle-select");
            builder.OpenElement(25, "select");
            builder.AddAttribute(26, "class", "form-select form-select-sm w-auto");
            builder.AddAttribute(27, "aria-label", "Select current vehicle");
            // When no vehicle is current the value is null, so the placeholder, which is listed
            // first, stays shown.
            builder.AddAttribute(28, "value", vehicleService.CurrentVehicle?.Id);
            builder.AddAttribute(29, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectCurrentVehicle));
            builder.OpenElement(30, "option");
            // The placeholder's value is not a Guid, so choosing it fails Guid.TryParse in
            // SelectCurrentVehicle and clears the current vehicle.
            builder.AddAttribute(31, "value");
            builder.AddContent(32, "— Select Vehicle —");
            builder.CloseElement();

            // Labels use the 1-based position in project.Vehicles, so the third vehicle reads
            // "Vehicle 3". The Saving to line recomputes the same number with IndexOf.
            foreach (var (vehicle, number) in project.Vehicles.Select((v, i) => (v, i + 1)))
            {
                builder.OpenElement(33, "option");
                builder.AddAttribute(34, "value", vehicle.Id);
                builder.AddContent(35, "Vehicle ");
                builder.AddContent(36, number);
                builder.AddContent(37, " — ");
                builder.AddContent(38, vehicle.Year);
                builder.AddContent(39, " ");
                builder.AddContent(40, vehicle.Make);
                builder.AddContent(41, " ");
                builder.AddContent(42, vehicle.Model);
                if (vehicle.Formulas.Count > 0)
                {
                    var count = vehicle.Formulas.Count;
                    // For example, a count of 1 gives " [1 formula]" and 3 gives " [3 formulas]".
                    // Vehicles with no formulas get no suffix.
                    builder.AddContent(43, $" [{count} formula{(count == 1 ? "" : "s")}]");
                }
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "vehicle-saving-message");
            if (vehicleService.CurrentVehicle is not null)
            {
                var current = vehicleService.CurrentVehicle;
                builder.OpenElement(47, "small");
                builder.AddAttribute(48, "class", "text-success");
                builder.AddContent(49, "Saving to: ");
                builder.OpenElement(50, "strong");
                builder.AddContent(51, "Vehicle ");
                // If the current vehicle is not in this project's list, IndexOf gives -1 and the
                // label reads "Vehicle 0".
                builder.AddContent(52, project.Vehicles.IndexOf(current) + 1);
                builder.AddContent(53, " — ");
                builder.AddContent(54, current.Year);
                builder.AddContent(55, " ");
                builder.AddContent(56, current.Make);
                builder.AddContent(57, " ");
                builder.AddContent(58, current.Model);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        // These close the row, container-fluid, calcs-project-select and col-lg-12 divs opened at
        // the top.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The three columns below are 3, 7 and 2 grid units wide: navigation, tabs and saved
        // variables.
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "col-lg-3");
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "sidebar glazed");
        builder.OpenComponent<NavMenu>(64);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "col-lg-7");
        builder.OpenElement(68, "div");
        builder.OpenElement(69, "article");
        builder.AddAttribute(70, "class", "content glazed");
        builder.OpenComponent<TabControl>(71);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "col-lg-2");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "sidebar glazed");
        builder.OpenComponent<SavedVariables>(77);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // A vehicle switched from elsewhere re-renders this page, updating both the dropdown and
        // the Saving to line.
        vehicleService.OnChangeCurrentVehicle += StateHasChanged;
    }

    public void Dispose()
    {
        // Detaching the handler stops the service from re-rendering a disposed page.
        vehicleService.OnChangeCurrentVehicle -= StateHasChanged;
    }

    /// <summary>
    /// Reads the selected option's value as a Guid. The placeholder clears the current vehicle, a
    /// Guid that matches no vehicle is ignored, and any other value switches vehicles. Both
    /// non-ignored paths store the choice, save the project and re-render.
    /// </summary>
    private void SelectCurrentVehicle(ChangeEventArgs e)
    {
        // A null or empty value fails to parse and takes this clearing path.
        if (!Guid.TryParse(e.Value?.ToString(), out var parsedId))
        {
            // Empty selection clears current vehicle
            vehicleService.SwitchCurrentVehicle(null, savedVariables);
            if (ProjService.Current is not null)
            {
                // Null is stored as the last selected vehicle for this project before
                // SaveImmediate is called on it.
                persistence.SetLastSelectedVehicle(ProjService.Current.ProjectId, null);
                persistence.SaveImmediate(ProjService.Current);
            }
            StateHasChanged();
            return;
        }

        var vehicle = ProjService.Current?.Vehicles.FirstOrDefault(v => v.Id == parsedId);
        // This also covers the case where no project is current: nothing changes and nothing
        // re-renders.
        if (vehicle is null) return;

        vehicleService.SwitchCurrentVehicle(vehicle, savedVariables);
        if (ProjService.Current is not null)
        {
            persistence.SetLastSelectedVehicle(ProjService.Current.ProjectId, parsedId);
            persistence.SaveImmediate(ProjService.Current);
        }
        StateHasChanged();
    }
}
