/*
 * Blazor page that adds a vehicle to the current project, or edits one chosen by the VehicleId
 * query value, from typed year, make and model or from a decoded VIN. Both entry paths fill the
 * same private fields. Year, make and model drive a cascade of IVehicleSpecsService lookups: each
 * change reloads the next list and drops the choices and spec below it. The render tree switches
 * its upper section on InputType, while the identification card and footer are shared. On save,
 * ApplyFieldsTo copies the fields and any loaded spec onto a VehicleState, which is either the
 * project's existing vehicle or a new one registered with the vehicle and project services.
 */
using DataProvider.Contracts;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DALRIRA.Pages;

/// <summary>
/// Without a VehicleId in the query string, the parameter stays Guid.Empty and the page works in
/// create mode.
/// </summary>
[Route("/CreateVehicle")]
public class CreateVehicle : ComponentBase, IDisposable
{
    /// <summary>
    /// Form values shared by both entry modes. They are read only by the render tree and by
    /// ApplyFieldsTo, so whatever is here at save time is what gets stored.
    /// </summary>
    private string year;
    private string make;
    private string model;
    private string trim;
    private string color;
    private string vin;
    private string licensePlate;
    private string state;
    private int occupantCount;

    // Looked-up full spec, populated when user selects a valid year+make+model.
    private VehicleLiteSpec _spec;

    [Inject] private SavedVariablesService savedVariables { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }
    [Inject] private IVehicleSpecsService VehicleSpecsService { get; set; }
    [Inject] private IVinDecoderService vinDecoder { get; set; }
    [Inject] private ProjectsService ProjService { get; set; }
    [Inject] private VehicleService vehicleService { get; set; }

    [Parameter, SupplyParameterFromQuery(Name = "VehicleId")]
    public Guid VehicleId { get; set; }

    /// <summary>
    /// Manual | Vin Decoder
    /// </summary>
    private string InputType = "Manual";

    /// <summary>
    /// Item sources for the make and model typeaheads. The cascade handlers replace or clear them
    /// so the model list always follows the current make and year.
    /// </summary>
    private List<string> _makesForYear = new();
    private List<string> _modelsForMake = new();

    /// <summary>
    /// Target used only in create mode. It is created once per page instance and registered with
    /// the services on save.
    /// </summary>
    private VehicleState vehicleState = new VehicleState();
    /// <summary>
    /// Non-null means edit mode: it switches the heading, the save button text and the branch taken
    /// in SaveVehicle. It holds the project's own list entry, not a copy made here.
    /// </summary>
    private VehicleState _editVehicle = null;

    // ── Layout ────────────────────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "DALRIRA - Create Vehicle")));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "container-fluid py-4");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row justify-content-center");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-10 col-xl-9");

        // Header with mode toggle
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex align-items-center justify-content-between mb-3");
        builder.OpenElement(11, "div");
        builder.OpenElement(12, "h5");
        builder.AddAttribute(13, "class", "text-white mb-0");
        // The same page serves both modes, so the heading comes from whether an existing vehicle
        // was found in OnInitialized.
        builder.AddContent(14, _editVehicle != null ? "Edit Vehicle" : "Add Vehicle");
        builder.CloseElement();
        builder.AddMarkupContent(15, "<p class=\"text-white-50 small mb-0\">Enter vehicle information manually or decode a VIN.</p>");
        builder.CloseElement();
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "cv-mode-toggle");
        builder.AddAttribute(18, "role", "group");
        builder.OpenElement(19, "button");
        // Any InputType other than "Vin Decoder" renders the manual branch, so the two buttons
        // only ever set one of these two strings.
        builder.AddAttribute(20, "class", "cv-mode-btn " + (InputType == "Manual" ? "cv-mode-active" : ""));
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { InputType = "Manual"; }));
        builder.AddContent(22, "Manual Entry");
        builder.CloseElement();
        builder.AddMarkupContent(23, "\n");
        builder.OpenElement(24, "button");
        builder.AddAttribute(25, "class", "cv-mode-btn " + (InputType == "Vin Decoder" ? "cv-mode-active" : ""));
        builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { InputType = "Vin Decoder"; }));
        builder.AddContent(27, "VIN Lookup");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        if (InputType == "Vin Decoder")
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddMarkupContent(30, "<h6 class=\"cv-section-title\">VIN Decoder</h6>");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row g-3 align-items-end");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col-md-6");
            builder.AddMarkupContent(35, "<label class=\"cds-label\">VIN Number</label>");
            builder.OpenElement(36, "input");
            builder.AddAttribute(37, "type", "text");
            builder.AddAttribute(38, "class", "form-control cds-input");
            builder.AddAttribute(39, "placeholder", "e.g., 1HGCM82633A004352");
            builder.AddAttribute(40, "value", BindConverter.FormatValue(vin));
            // Binds vin on every keystroke, and SetUpdatesAttributeName tells the renderer that
            // this handler updates the value attribute. FindVehicle then reads the latest text.
            builder.AddAttribute(41, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => vin = value, vin));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-md-auto");
            builder.OpenElement(44, "button");
            builder.AddAttribute(45, "class", "styled-btn");
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FindVehicle));
            builder.AddContent(47, "Decode VIN");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Decoded results appear once year holds non-blank text, which is after a decode or
            // when edit mode loaded a stored year.
            if (!string.IsNullOrWhiteSpace(year))
            {
                builder.AddMarkupContent(48, "<hr class=\"cv-divider\">");
                builder.AddMarkupContent(49, "<h6 class=\"cv-section-title\">Decoded Results</h6>");
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "row g-2");
                builder.AddContent(52, (RenderFragment)(pills =>
                {
                    ResultPill(pills, "Year", year);
                    // Missing decoded parts are shown as a dash instead of an empty pill.
                    ResultPill(pills, "Make", make ?? "—");
                    ResultPill(pills, "Model", model ?? "—");
                    ResultPill(pills, "Trim", trim ?? "—");
                }));
                builder.CloseElement();

                if (_spec != null)
                {
                    builder.AddMarkupContent(53, "<hr class=\"cv-divider\">");
                    builder.AddMarkupContent(54, "<h6 class=\"cv-section-title\">Specifications (from database)</h6>");
                    builder.AddContent(55, SpecsGrid(_spec));
                }

                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "mt-3");
                builder.OpenElement(58, "label");
                builder.AddAttribute(59, "class", "cds-label text-white-50 small");
                builder.AddMarkupContent(60, "Need to adjust a value?\n");
                builder.OpenElement(61, "button");
                builder.AddAttribute(62, "class", "btn btn-link p-0 ms-1 cv-override-link");
                // Switching modes keeps every field, so decoded values can be corrected in the
                // manual inputs, whose lists FindVehicle has already loaded.
                builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { InputType = "Manual"; }));
                builder.AddContent(64, "Switch to Manual Entry");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // The identification card is passed as a method-group fragment and rendered in both
            // modes, so colour, plate, state and occupants are entered the same way either way.
            builder.AddContent(65, IdentificationSection);
        }
        else
        {
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddAttribute(68, "style", "position:relative; z-index:2;");
            builder.AddMarkupContent(69, "<h6 class=\"cv-section-title\">Vehicle Identity</h6>");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "row g-3");

            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "col-md-3");
            builder.AddMarkupContent(74, "<label class=\"cds-label\">Year</label>");
            builder.OpenElement(75, "input");
            builder.AddAttribute(76, "type", "text");
            builder.AddAttribute(77, "class", "form-control cds-input");
            builder.AddAttribute(78, "placeholder", "e.g., 2018");
            // This input is not two-way bound. OnYearInput sets year itself so that it can run the
            // make cascade on each keystroke.
            builder.AddAttribute(79, "value", year);
            // Typing "2018" fires four events: "2", "20" and "201" fail the range check and clear
            // the make list, and only "2018" loads makes.
            builder.AddAttribute(80, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnYearInput));
            builder.AddAttribute(81, "autocomplete", "off");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "col-md-4");
            builder.OpenComponent<VehicleTypeaheadInput>(84);
            builder.AddComponentParameter(85, "Label", "Make");
            // The placeholder tells the user why the list is empty: no makes are loaded until a
            // valid year is entered.
            builder.AddComponentParameter(86, "Placeholder", _makesForYear.Count > 0 ? "Type to search..." : "Enter year first");
            builder.AddComponentParameter(87, "Value", make);
            builder.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<string>(this, OnMakeChanged));
            builder.AddComponentParameter(89, "AllItems", _makesForYear);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "col-md-5");
            builder.OpenComponent<VehicleTypeaheadInput>(92);
            builder.AddComponentParameter(93, "Label", "Model");
            builder.AddComponentParameter(94, "Placeholder", !string.IsNullOrWhiteSpace(make) ? "Type to search..." : "Select make first");
            builder.AddComponentParameter(95, "Value", model);
            builder.AddComponentParameter(96, "ValueChanged", EventCallback.Factory.Create<string>(this, OnModelChanged));
            builder.AddComponentParameter(97, "AllItems", _modelsForMake);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Specs appear only after OnModelChanged, a decode or the edit back-fill found a
            // record for the exact year, make and model.
            if (_spec != null)
            {
                builder.OpenElement(98, "div");
                builder.AddAttribute(99, "class", "glazed rounded-3 p-4 mb-3");
                builder.AddMarkupContent(100, "<h6 class=\"cv-section-title\">Specifications</h6>");
                builder.AddContent(101, SpecsGrid(_spec));
                builder.CloseElement();
            }

            builder.AddContent(102, IdentificationSection);
        }

        // Footer actions
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "d-flex justify-content-between");
        builder.AddMarkupContent(105, "<a class=\"btn btn-outline-light\" href=\"/Projects\">Cancel</a>\n");
        builder.OpenElement(106, "button");
        builder.AddAttribute(107, "class", "styled-btn");
        builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveVehicle));
        builder.AddContent(109, _editVehicle != null ? "Save Changes" : "Create Vehicle");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void IdentificationSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "glazed rounded-3 p-4 mb-4");
        builder.AddMarkupContent(2, "<h6 class=\"cv-section-title\">Identification</h6>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row g-3");

        // Each call emits one label-and-input column; the setter lambda writes the typed text back
        // into the matching field.
        TextField(builder, "Color", "e.g., Silver", color, value => color = value);
        TextField(builder, "License Plate", "e.g., ABC-1234", licensePlate, value => licensePlate = value);
        TextField(builder, "State", "e.g., IL", state, value => state = value);

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "col-md-3");
        builder.AddMarkupContent(22, "<label class=\"cds-label\">Number of Occupants</label>");
        builder.OpenElement(23, "input");
        builder.AddAttribute(24, "type", "number");
        builder.AddAttribute(25, "class", "form-control cds-input");
        // The min and max attributes only guide the browser's number control; the binder itself
        // parses any integer into occupantCount.
        builder.AddAttribute(26, "min", "0");
        builder.AddAttribute(27, "max", "20");
        builder.AddAttribute(28, "value", BindConverter.FormatValue(occupantCount, CultureInfo.InvariantCulture));
        // The binder parses with the invariant culture, so the number format does not depend on
        // the user's locale.
        builder.AddAttribute(29, "oninput", EventCallback.Factory.CreateBinder(this, (int value) => occupantCount = value, occupantCount, CultureInfo.InvariantCulture));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void TextField(RenderTreeBuilder builder, string label, string placeholder, string value, Action<string> setter)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "col-md-3");
        builder.OpenElement(12, "label");
        builder.AddAttribute(13, "class", "cds-label");
        builder.AddContent(14, label);
        builder.CloseElement();
        builder.OpenElement(15, "input");
        builder.AddAttribute(16, "type", "text");
        builder.AddAttribute(17, "class", "form-control cds-input");
        builder.AddAttribute(18, "placeholder", placeholder);
        builder.AddAttribute(19, "value", BindConverter.FormatValue(value));
        // The binder gets the current value and the setter from the caller, which lets one helper
        // serve color, licensePlate and state.
        builder.AddAttribute(30, "oninput", EventCallback.Factory.CreateBinder(this, setter, value));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // The page needs a current project both to add a vehicle and to find one to edit.
        // Returning early also skips the event subscription below.
        if (ProjService.Current == null)
        {
            Navigation.NavigateTo("/CreateProject");
            return;
        }

        // Lets changes to the service's current vehicle re-render this page. Dispose removes the
        // handler again.
        vehicleService.OnChangeCurrentVehicle += StateHasChanged;

        if (VehicleId != Guid.Empty)
        {
            // A VehicleId that is not in the current project leaves _editVehicle null, so the page
            // falls back to create mode with empty fields.
            _editVehicle = ProjService.Current.Vehicles.FirstOrDefault(v => v.Id == VehicleId);
            if (_editVehicle != null)
            {
                // Pre-populate fields from existing vehicle
                year = _editVehicle.Year;
                make = _editVehicle.Make;
                model = _editVehicle.Model;
                trim = _editVehicle.Trim;
                color = _editVehicle.Color;
                vin = _editVehicle.VIN;
                licensePlate = _editVehicle.LicensePlate;
                state = _editVehicle.State;
                occupantCount = _editVehicle.OccupantCount;

                // Back-fill dropdowns and spec display
                if (int.TryParse(year, out int eYr) && eYr >= 1900)
                {
                    _makesForYear = VehicleSpecsService.GetMakes(eYr);
                    if (!string.IsNullOrWhiteSpace(make))
                        _modelsForMake = VehicleSpecsService.GetModels(eYr, make);
                    if (!string.IsNullOrWhiteSpace(model))
                        _spec = VehicleSpecsService.GetSpec(eYr, make, model);
                }
            }
        }
    }

    // ── Dropdown cascade handlers ──────────────────────────────────────────────

    /// <summary>User typed/selected a year — reload makes list.</summary>
    private void OnYearInput(ChangeEventArgs e)
    {
        // A null event value leaves year null, which fails the parse below and clears the make
        // list.
        year = e.Value?.ToString();
        // A new year invalidates every choice below it, so make, model, the model list and the
        // spec are reset before the new makes are loaded.
        make = model = null;
        _modelsForMake.Clear();
        _spec = null;

        // The year must parse and fall between 1900 and 2099 before a lookup is made. For example,
        // "1899" or "20x8" clears the list instead.
        if (int.TryParse(year, out int yr) && yr >= 1900 && yr <= 2099)
            _makesForYear = VehicleSpecsService.GetMakes(yr);
        else
            _makesForYear.Clear();
    }

    /// <summary>User selected a make — reload models list.</summary>
    private void OnMakeChanged(string value)
    {
        make = value;
        // A different make makes the old model and spec meaningless, so both are dropped even when
        // the new make is blank.
        model = null;
        _spec = null;
        _modelsForMake.Clear();

        // Models are fetched only when a make is present and the year parses to at least 1900;
        // otherwise the list stays cleared.
        if (!string.IsNullOrWhiteSpace(make) && int.TryParse(year, out int yr) && yr >= 1900)
            _modelsForMake = VehicleSpecsService.GetModels(yr, make);
    }

    /// <summary>User selected a model — load full spec from DB.</summary>
    private void OnModelChanged(string value)
    {
        model = value;
        // The spec is cleared first, so a failed precondition or a blank model leaves no spec from
        // the previous choice.
        _spec = null;

        if (!string.IsNullOrWhiteSpace(make) &&
            !string.IsNullOrWhiteSpace(model) &&
            int.TryParse(year, out int yr) && yr >= 1900)
        {
            _spec = VehicleSpecsService.GetSpec(yr, make, model);
        }
    }

    // ── VIN decoder ───────────────────────────────────────────────────────────

    private async Task FindVehicle()
    {
        // A null vin is sent as an empty string, so the decoder always gets a string.
        var result = await vinDecoder.DecodeVinAsync(vin ?? "");

        // The decoded values overwrite whatever was typed before, including an edit-mode vehicle's
        // stored year, make, model and trim.
        year = result.ModelYear;
        make = result.Make;
        model = result.Model;
        trim = result.Trim;

        // Any spec from an earlier selection is discarded, so a spec can never belong to a
        // different vehicle than the decoded one.
        // The make and model lists follow the decoded year and make, so manual entry can then
        // pick another make or model.
        _spec = null;
        _makesForYear = new();
        _modelsForMake = new();
        // Lookups run only for a decoded year of at least 1900. Otherwise the lists stay empty and
        // no spec is shown.
        if (int.TryParse(year, out int yr) && yr >= 1900)
        {
            _makesForYear = VehicleSpecsService.GetMakes(yr);
            if (!string.IsNullOrWhiteSpace(make))
                _modelsForMake = VehicleSpecsService.GetModels(yr, make);
            if (!string.IsNullOrWhiteSpace(make) && !string.IsNullOrWhiteSpace(model))
                _spec = VehicleSpecsService.GetSpec(yr, make, model);
        }

        // Re-renders once the decode and lookups have finished, so the results, lists and specs
        // appear together.
        StateHasChanged();
    }

    // ── Save ──────────────────────────────────────────────────────────────────

    private void SaveVehicle()
    {
        // Edit mode changes the vehicle already held in the project's list, so saving the project
        // is enough to persist it.
        if (_editVehicle != null)
        {
            // ── Edit mode: update existing vehicle in place ───────────────────
            ApplyFieldsTo(_editVehicle);
            ProjService.SaveCurrent();
            Navigation.NavigateTo("/Projects");
            return;
        }

        // ── Create mode ───────────────────────────────────────────────────────
        ApplyFieldsTo(vehicleState);
        vehicleService.CreateVehicle(vehicleState);
        ProjService.AddVehicle(vehicleState);
        // Clears the saved-variables service once the new vehicle has been registered and before
        // it becomes the current vehicle.
        savedVariables.Clear();
        // Makes the new vehicle the service's current one before leaving for the projects page.
        vehicleService.CurrentVehicle = vehicleState;
        Navigation.NavigateTo("/Projects");
    }

    private void ApplyFieldsTo(VehicleState v)
    {
        v.Year = year;
        v.Make = make;
        v.Model = model;
        v.Trim = trim;
        v.Color = color;
        v.VIN = vin;
        v.LicensePlate = licensePlate;
        v.State = state;
        v.OccupantCount = occupantCount;
        // Owner is reset to null on every save, in both create and edit mode.
        v.Owner = null;

        // Without a loaded spec, the dimensional fields keep whatever the target already held. In
        // edit mode these are the stored values; in create mode, those of the new VehicleState.
        if (_spec != null)
        {
            // The spec's centerline length is what fills the vehicle's overall length.
            v.OverallLength = _spec.CenterlineLength;
            v.OverallHeight = _spec.Height;
            v.OverallWidth = _spec.VehicleWidth;
            v.Wheelbase = _spec.Wheelbase;
            v.FrontOverhang = _spec.FrontOverhang;
            v.CurbWeight = _spec.CurbWeight;
            v.WeightOnFront = _spec.WeightOnFront;
            v.WeightOnRear = _spec.WeightOnRear;
            v.FrontTrack = _spec.FrontTrack;
            v.RearTrack = _spec.RearTrack;
            v.StabilityRatio = _spec.StabilityRatio;
            v.CgHeight = _spec.CgHeight;
            v.StabilityTrackWidth = _spec.StabilityTrackWidth;
            v.HeightFrontBumperTop = _spec.HeightFrontBumperTop;
            v.HeightRearBumperTop = _spec.HeightRearBumperTop;
            v.HeightBaseWindshield = _spec.HeightBaseWindshield;
            v.FrontTireSize = _spec.FrontTireSize;
            v.RearTireSize = _spec.RearTireSize;
            v.DriveWheels = _spec.DriveWheels;
            v.BodyStyle = _spec.BodyStyle;
            v.NumberOfDoors = _spec.NumberOfDoors;
        }
    }

    // ── Specs grid (read-only) ────────────────────────────────────────────────

    private RenderFragment SpecsGrid(VehicleLiteSpec s) => builder =>
    {
        // Every value is shown as a pill through SpecItem, so empty values drop out of the grid
        // without gaps in the layout.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row g-2");
        SpecItem(builder, "Curb Weight (lbs)", s.CurbWeight);
        SpecItem(builder, "Front Weight (lbs)", s.WeightOnFront);
        SpecItem(builder, "Rear Weight (lbs)", s.WeightOnRear);
        SpecItem(builder, "Length (in)", s.CenterlineLength);
        SpecItem(builder, "Width (in)", s.VehicleWidth);
        SpecItem(builder, "Height (in)", s.Height);
        SpecItem(builder, "Wheelbase (in)", s.Wheelbase);
        SpecItem(builder, "Front Overhang (in)", s.FrontOverhang);
        SpecItem(builder, "Front Track (in)", s.FrontTrack);
        SpecItem(builder, "Rear Track (in)", s.RearTrack);
        SpecItem(builder, "CG Height (in)", s.CgHeight);
        SpecItem(builder, "Stability Ratio", s.StabilityRatio);
        SpecItem(builder, "Stability Track Width (in)", s.StabilityTrackWidth);
        SpecItem(builder, "Front Bumper Top (in)", s.HeightFrontBumperTop);
        SpecItem(builder, "Rear Bumper Top (in)", s.HeightRearBumperTop);
        SpecItem(builder, "Windshield Base (in)", s.HeightBaseWindshield);
        SpecItem(builder, "Front Tire", s.FrontTireSize);
        SpecItem(builder, "Rear Tire", s.RearTireSize);
        SpecItem(builder, "Drive Wheels", s.DriveWheels);
        SpecItem(builder, "Body Style", s.BodyStyle);
        SpecItem(builder, "Doors", s.NumberOfDoors);
        builder.CloseElement();
    };

    /// <summary>Shows one spec value; blank and zero values are skipped.</summary>
    private static void SpecItem(RenderTreeBuilder builder, string key, string val)
    {
        // The test compares text, not numbers: "0" is skipped, but "0.0" or "00" would still be
        // shown.
        if (string.IsNullOrWhiteSpace(val) || val == "0")
            return;

        ResultPill(builder, key, val);
    }

    private static void ResultPill(RenderTreeBuilder builder, string key, string val)
    {
        // Both the decoded-results row and the spec grid use this helper, so each pill takes half
        // the width on small screens and a quarter from the md breakpoint up.
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-6 col-md-3");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "cv-result-pill");
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "cv-result-key");
        builder.AddContent(8, key);
        builder.CloseElement();
        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "cv-result-val");
        builder.AddContent(11, val);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    // ── Dispose ───────────────────────────────────────────────────────────────

    public void Dispose()
    {
        // Removes the handler added in OnInitialized, so the service no longer re-renders a
        // disposed page. If OnInitialized returned early, removing a handler that was never added
        // does nothing.
        vehicleService.OnChangeCurrentVehicle -= StateHasChanged;
    }
}
