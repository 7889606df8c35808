/*
 * Lets a user add a vehicle to the current project, or edit one of its vehicles, by typing year,
 * make and model or by decoding a VIN. The form markup is built by hand through RenderTreeBuilder.
 * Year, make and model edits cascade into VehicleSpecsService lookups that refill the typeahead
 * lists and pick a matching spec, and a decoded VIN runs the same lookups in one pass. Both entry
 * modes read and write the same fields, so switching modes keeps what was entered. On save the
 * fields, plus the spec when one matched, are copied onto the edited vehicle or a new one.
 */
using DataProvider.Contracts;
using DataProvider.Enums;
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

namespace DALRIRA.Pages
{
    /// <summary>
    /// Served at /CreateVehicle; an optional VehicleId query value selects edit mode.
    /// </summary>
    [Route("/CreateVehicle")]
    public class CreateVehicle : ComponentBase, IDisposable
    {
        // ── Inputs ────────────────────────────────────────────────────────────
        private string InputType = "Manual"; // "Manual" | "Vin Decoder"
        /// <summary>
        /// Form values shared by both entry modes; text fields are written on every keystroke
        /// through oninput, and year stays a string that each lookup handler parses before calling
        /// VehicleSpecsService.
        /// </summary>
        private string? year;
        private string? make;
        private string? model;
        private string? trim;
        private string? color;
        private string? vin;
        private string? licensePlate;
        private string? state;
        /// <summary>
        /// Bound to a number input; stays 0 until edited or loaded from an existing vehicle.
        /// </summary>
        private int occupantCount;

        // ── Live data ─────────────────────────────────────────────────────────
        private List<string> _makesForYear = new();
        /// <summary>
        /// Models offered for the chosen make; emptied whenever year or make changes and refilled
        /// only when year parses to 1900 or later and make is non-blank.
        /// </summary>
        private List<string> _modelsForMake = new();
        /// <summary>
        /// Spec matched for the current year, make and model, or null; any change to those three
        /// clears it, and while set it both shows the specs grid and overlays its values in
        /// ApplyFieldsTo.
        /// </summary>
        private VehicleLiteSpec? _spec;
        /// <summary>
        /// Target object for create mode; filled by ApplyFieldsTo and handed to the services in
        /// SaveVehicle.
        /// </summary>
        private VehicleState vehicleState = new();
        /// <summary>
        /// Set only when VehicleId matches a vehicle in the current project; its presence switches
        /// the title, the save button text and the save path to editing.
        /// </summary>
        private VehicleState? _editVehicle;

        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private NavigationManager Navigation { get; set; } = default!;
        [Inject] private IVehicleSpecsService VehicleSpecsService { get; set; } = default!;
        [Inject] private IVinDecoderService vinDecoder { get; set; } = default!;
        [Inject] private ProjectsService ProjService { get; set; } = default!;
        [Inject] private VehicleService vehicleService { get; set; } = default!;

        /// <summary>
        /// Guid.Empty, the value when the query parameter is absent, means create mode; an id with
        /// no match also ends in create mode because _editVehicle stays null.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery(Name = "VehicleId")]
        public Guid VehicleId { get; set; }

        // ── Layout ────────────────────────────────────────────────────────────

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid py-4");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row justify-content-center");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-lg-10 col-xl-9");

            // Each helper numbers its frames from 0, so wrapping it in its own region keeps those
            // sequence numbers from colliding with this method's.
            builder.OpenRegion(6);
            RenderHeader(builder);
            builder.CloseRegion();

            // Only one entry section renders at a time; both write the same fields, so toggling
            // modes keeps entered values.
            if (InputType == "Vin Decoder")
            {
                builder.OpenRegion(7);
                RenderVinLookup(builder);
                builder.CloseRegion();
            }
            else
            {
                builder.OpenRegion(8);
                RenderManualEntry(builder);
                builder.CloseRegion();
            }

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex justify-content-between");
            // Cancel is a plain link, so nothing entered here is written back before leaving.
            builder.AddMarkupContent(11, "<a class=\"btn btn-outline-light\" href=\"/Projects\">Cancel</a>\n");
            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "class", "styled-btn");
            // SaveVehicle chooses between update and create by whether _editVehicle is set,
            // matching the label chosen on the next line.
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveVehicle));
            builder.AddContent(15, _editVehicle is not null ? "Save Changes" : "Create Vehicle");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center justify-content-between mb-3");
            builder.OpenElement(2, "div");
            builder.OpenElement(3, "h5");
            builder.AddAttribute(4, "class", "text-white mb-0");
            // The title follows the same edit-versus-create test as the save button.
            builder.AddContent(5, _editVehicle is not null ? "Edit Vehicle" : "Add Vehicle");
            builder.CloseElement();
            builder.AddMarkupContent(6, "\n<p class=\"text-white-50 small mb-0\">Enter vehicle information manually or decode a VIN.</p>");
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "cv-mode-toggle");
            builder.AddAttribute(10, "role", "group");
            // Each mode button takes four sequence numbers from its seq, so 11 covers 11–14 and 21
            // covers 21–24, clear of the 20 used between them.
            RenderModeButton(builder, 11, "Manual", "Manual Entry");
            builder.AddMarkupContent(20, "\n");
            RenderModeButton(builder, 21, "Vin Decoder", "VIN Lookup");
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderModeButton(RenderTreeBuilder builder, int seq, string mode, string text)
        {
            builder.OpenElement(seq, "button");
            builder.AddAttribute(seq + 1, "class", "cv-mode-btn " + (InputType == mode ? "cv-mode-active" : ""));
            // Clicking only sets InputType; the EventCallback then re-renders this component,
            // which swaps the section chosen in BuildRenderTree.
            builder.AddAttribute(seq + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => InputType = mode));
            builder.AddContent(seq + 3, text);
            builder.CloseElement();
        }

        private void RenderVinLookup(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddMarkupContent(2, "<h6 class=\"cv-section-title\">VIN Decoder</h6>\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row g-3 align-items-end");
            builder.OpenRegion(5);
            // The setter writes vin on each keystroke; FindVehicle reads it when Decode VIN is
            // clicked.
            RenderTextField(builder, "col-md-6", "VIN Number", "e.g., 1HGCM82633A004352", vin, value => vin = value);
            builder.CloseRegion();
            builder.AddMarkupContent(6, "\n");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-md-auto");
            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "class", "styled-btn");
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FindVehicle));
            builder.AddContent(12, "Decode VIN");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The results block depends on year alone, so a year typed in manual mode also shows
            // it here after switching modes.
            if (!string.IsNullOrWhiteSpace(year))
            {
                builder.AddMarkupContent(13, "<hr class=\"cv-divider\">\n<h6 class=\"cv-section-title\">Decoded Results</h6>\n");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "row g-2");
                builder.OpenRegion(16);
                RenderResultPill(builder, "Year", year);
                // Missing decoded values show as a dash rather than an empty pill.
                RenderResultPill(builder, "Make", make ?? "—");
                RenderResultPill(builder, "Model", model ?? "—");
                RenderResultPill(builder, "Trim", trim ?? "—");
                builder.CloseRegion();
                builder.CloseElement();

                // The specs grid appears only when the decoded year, make and model led to a
                // database match.
                if (_spec is not null)
                {
                    builder.AddMarkupContent(17, "<hr class=\"cv-divider\">\n<h6 class=\"cv-section-title\">Specifications (from database)</h6>");
                    builder.AddContent(18, SpecsGrid(_spec));
                }

                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "mt-3");
                builder.OpenElement(21, "label");
                builder.AddAttribute(22, "class", "cds-label text-white-50 small");
                builder.AddMarkupContent(23, "Need to adjust a value?\n");
                builder.OpenElement(24, "button");
                builder.AddAttribute(25, "class", "btn btn-link p-0 ms-1 cv-override-link");
                // Switching modes keeps the decoded values, so the manual typeaheads open already
                // filled.
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => InputType = "Manual"));
                builder.AddContent(27, "Switch to Manual Entry");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenRegion(28);
            // Identification renders in both modes from the same fields, so color, plate, state
            // and occupants survive a mode switch.
            RenderIdentification(builder);
            builder.CloseRegion();
        }

        private void RenderManualEntry(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "glazed rounded-3 p-4 mb-3");
            builder.AddAttribute(2, "style", "position:relative; z-index:2;");
            builder.AddMarkupContent(3, "<h6 class=\"cv-section-title\">Vehicle Identity</h6>\n");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-3");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-md-3");
            builder.AddMarkupContent(8, "<label class=\"cds-label\">Year</label>\n");
            builder.OpenElement(9, "input");
            builder.AddAttribute(10, "type", "text");
            builder.AddAttribute(11, "class", "form-control cds-input");
            builder.AddAttribute(12, "placeholder", "e.g., 2018");
            builder.AddAttribute(13, "value", year);
            // Year goes through OnYearInput rather than a binder, so every keystroke also resets
            // make, model and the spec and reloads the makes list.
            builder.AddAttribute(14, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnYearInput));
            builder.AddAttribute(15, "autocomplete", "off");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(16, "\n");
            // Each typeahead takes eight sequence numbers from its seq (17–24 and 31–38), clear of
            // the surrounding 16, 30 and 44 onward; the make placeholder asks for a year until
            // GetMakes has returned something.
            RenderTypeahead(builder, 17, "col-md-4", "Make",
                _makesForYear.Count > 0 ? "Type to search..." : "Enter year first",
                make, OnMakeChanged, _makesForYear);
            builder.AddMarkupContent(30, "\n");
            RenderTypeahead(builder, 31, "col-md-5", "Model",
                !string.IsNullOrWhiteSpace(make) ? "Type to search..." : "Select make first",
                model, OnModelChanged, _modelsForMake);

            builder.CloseElement();
            builder.CloseElement();

            // In manual mode this grid appears as soon as OnModelChanged finds a spec.
            if (_spec is not null)
            {
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "glazed rounded-3 p-4 mb-3");
                builder.AddMarkupContent(46, "<h6 class=\"cv-section-title\">Specifications</h6>\n");
                builder.AddContent(47, SpecsGrid(_spec));
                builder.CloseElement();
            }

            builder.OpenRegion(48);
            RenderIdentification(builder);
            builder.CloseRegion();
        }

        private void RenderTypeahead(RenderTreeBuilder builder, int seq, string columnClass, string label,
            string placeholder, string? value, Action<string> onChanged, List<string> items)
        {
            builder.OpenElement(seq, "div");
            builder.AddAttribute(seq + 1, "class", columnClass);
            // VehicleTypeaheadInput gets the full item list and reports picks through
            // ValueChanged, which runs onChanged (OnMakeChanged or OnModelChanged) and then
            // re-renders this page.
            builder.OpenComponent<VehicleTypeaheadInput>(seq + 2);
            builder.AddComponentParameter(seq + 3, "Label", label);
            builder.AddComponentParameter(seq + 4, "Placeholder", placeholder);
            builder.AddComponentParameter(seq + 5, "Value", value);
            builder.AddComponentParameter(seq + 6, "ValueChanged", EventCallback.Factory.Create<string>(this, onChanged));
            // The list is passed by reference; the handlers replace or clear these lists before
            // the next render.
            builder.AddComponentParameter(seq + 7, "AllItems", items);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderIdentification(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "glazed rounded-3 p-4 mb-4");
            builder.AddMarkupContent(2, "<h6 class=\"cv-section-title\">Identification</h6>\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row g-3");

            builder.OpenRegion(5);
            RenderTextField(builder, "col-md-3", "Color", "e.g., Silver", color, value => color = value);
            builder.CloseRegion();
            builder.AddMarkupContent(6, "\n");
            builder.OpenRegion(7);
            RenderTextField(builder, "col-md-3", "License Plate", "e.g., ABC-1234", licensePlate, value => licensePlate = value);
            builder.CloseRegion();
            builder.AddMarkupContent(8, "\n");
            builder.OpenRegion(9);
            RenderTextField(builder, "col-md-3", "State", "e.g., IL", state, value => state = value);
            builder.CloseRegion();
            builder.AddMarkupContent(10, "\n");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-md-3");
            builder.AddMarkupContent(13, "<label class=\"cds-label\">Number of Occupants</label>\n");
            builder.OpenElement(14, "input");
            builder.AddAttribute(15, "type", "number");
            builder.AddAttribute(16, "class", "form-control cds-input");
            builder.AddAttribute(17, "min", "0");
            builder.AddAttribute(18, "max", "20");
            // Formatting and parsing use the invariant culture, so 3 renders as "3" in any locale.
            builder.AddAttribute(19, "value", BindConverter.FormatValue(occupantCount, CultureInfo.InvariantCulture));
            // CreateBinder parses the input text to int and assigns occupantCount; min and max are
            // only attributes on the browser input.
            builder.AddAttribute(20, "oninput", EventCallback.Factory.CreateBinder(this,
                (int value) => occupantCount = value, occupantCount, CultureInfo.InvariantCulture));
            // Marks value as updated by this event, so the renderer keeps the browser's current
            // text in step with the diff.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderTextField(RenderTreeBuilder builder, string columnClass, string label,
            string placeholder, string? value, Action<string?> setter)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            // The label text is concatenated into raw markup; the callers pass fixed literals.
            builder.AddMarkupContent(2, "<label class=\"cds-label\">" + label + "</label>\n");
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "type", "text");
            builder.AddAttribute(5, "class", "form-control cds-input");
            builder.AddAttribute(6, "placeholder", placeholder);
            builder.AddAttribute(7, "value", BindConverter.FormatValue(value));
            // The binder hands the input string to the caller's setter, which assigns the matching
            // field on every keystroke.
            builder.AddAttribute(8, "oninput", EventCallback.Factory.CreateBinder(this, setter, value));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses only its arguments; each pill reuses sequence numbers 0–9 inside the caller's
        /// region.
        /// </summary>
        private static void RenderResultPill(RenderTreeBuilder builder, string key, string? val)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-6 col-md-3");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "cv-result-pill");
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "cv-result-key");
            builder.AddContent(6, key);
            builder.CloseElement();
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "cv-result-val");
            builder.AddContent(9, val);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // ── Lifecycle ─────────────────────────────────────────────────────────

        protected override void OnInitialized()
        {
            // ProjService.Current is needed both to find an edited vehicle and to add a new one,
            // so the page redirects and returns before subscribing or loading anything.
            if (ProjService.Current == null)
            {
                Navigation.NavigateTo("/CreateProject", forceLoad: false);
                return;
            }

            // Re-renders when the current vehicle changes elsewhere; Dispose removes this handler.
            vehicleService.OnChangeCurrentVehicle += StateHasChanged;

            // Edit mode — pre-populate from the existing vehicle
            if (VehicleId != Guid.Empty)
            {
                // Looks up by id in the current project only; no match leaves _editVehicle null
                // and the page in create mode.
                _editVehicle = ProjService.Current.Vehicles
                    .FirstOrDefault(v => v.Id == VehicleId);

                if (_editVehicle is not null)
                {
                    year = _editVehicle.Year;
                    make = _editVehicle.Make;
                    model = _editVehicle.Model;
                    trim = _editVehicle.Trim;
                    color = _editVehicle.Color;
                    vin = _editVehicle.VIN;
                    licensePlate = _editVehicle.LicensePlate;
                    state = _editVehicle.State;
                    occupantCount = _editVehicle.OccupantCount;

                    // Restore spec so specs grid shows for existing vehicles
                    if (int.TryParse(year, out int y) && y >= 1900)
                    {
                        // Reloads the lists and spec in the same order as the cascade handlers, so
                        // the typeaheads and specs grid show for an existing vehicle; this path
                        // checks only the 1900 lower bound.
                        _makesForYear = VehicleSpecsService.GetMakes(y);
                        if (!string.IsNullOrWhiteSpace(make))
                            _modelsForMake = VehicleSpecsService.GetModels(y, make);
                        if (!string.IsNullOrWhiteSpace(model))
                            _spec = VehicleSpecsService.GetSpec(y, make, model);
                    }
                }
            }
        }

        // ── Dropdown reload helpers ───────────────────────────────────────────

        private void OnYearInput(ChangeEventArgs e)
        {
            // e.Value is the raw input text, so partial entries such as "201" are stored as typed.
            year = e.Value?.ToString();
            // Make, model and spec depend on year, so they are dropped on every year keystroke;
            // trim is left as it was.
            make = model = null;
            _modelsForMake.Clear();
            _spec = null;

            // Makes load only for years 1900 to 2099: "201" parses to 201 and clears the list,
            // while "2018" loads GetMakes(2018).
            if (int.TryParse(year, out int yr) && yr >= 1900 && yr <= 2099)
                _makesForYear = VehicleSpecsService.GetMakes(yr);
            else
                _makesForYear.Clear();
        }

        private void OnMakeChanged(string value)
        {
            // Picking a make invalidates model and spec; models reload only when make is non-blank
            // and year parses to 1900 or more.
            make = value;
            model = null;
            _spec = null;
            _modelsForMake.Clear();

            if (!string.IsNullOrWhiteSpace(make) && int.TryParse(year, out int yr) && yr >= 1900)
                _modelsForMake = VehicleSpecsService.GetModels(yr, make);
        }

        private void OnModelChanged(string value)
        {
            // A spec needs all three keys; if any is blank or year does not parse to 1900 or more,
            // _spec stays null and the grid hides.
            model = value;
            _spec = null;

            if (!string.IsNullOrWhiteSpace(make) && !string.IsNullOrWhiteSpace(model)
                && int.TryParse(year, out int yr) && yr >= 1900)
                _spec = VehicleSpecsService.GetSpec(yr, make, model);
        }

        // ── VIN decode ────────────────────────────────────────────────────────

        private async Task FindVehicle()
        {
            // A null vin is sent as an empty string; the decoded year, make, model and trim
            // overwrite whatever was there, including manual entries.
            var result = await vinDecoder.DecodeVinAsync(vin ?? "");
            year = result.ModelYear;
            make = result.Make;
            model = result.Model;
            trim = result.Trim;

            _spec = null;
            // Fresh lists replace the old ones, so a year that fails to parse leaves both
            // typeaheads empty; a decoded year of "2015" with make and model present instead loads
            // both lists and the spec for 2015.
            _makesForYear = new();
            _modelsForMake = new();
            if (int.TryParse(year, out int yr) && yr >= 1900)
            {
                _makesForYear = VehicleSpecsService.GetMakes(yr);
                if (!string.IsNullOrWhiteSpace(make))
                    _modelsForMake = VehicleSpecsService.GetModels(yr, make);
                if (!string.IsNullOrWhiteSpace(make) && !string.IsNullOrWhiteSpace(model))
                    _spec = VehicleSpecsService.GetSpec(yr, make, model);
            }

            // Requests a render once the decoded values and lookups are in place.
            StateHasChanged();
        }

        private void SaveVehicle()
        {
            // Edit mode writes into the vehicle found in the project and calls SaveCurrent; saved
            // variables and the current vehicle are left as they are.
            if (_editVehicle is not null)
            {
                ApplyFieldsTo(_editVehicle);
                ProjService.SaveCurrent();
                Navigation.NavigateTo("/Projects");
                return;
            }

            // Create mode: the fields go onto vehicleState, which is passed to VehicleService and
            // added to the current project before it becomes the current vehicle.
            ApplyFieldsTo(vehicleState);
            vehicleService.CreateVehicle(vehicleState);
            ProjService.AddVehicle(vehicleState);

            // Reset saved calculator variables for the new vehicle
            savedVariables.Clear();

            // Set new vehicle as active
            vehicleService.CurrentVehicle = vehicleState;

            Navigation.NavigateTo("/Projects");
        }

        private void ApplyFieldsTo(VehicleState v)
        {
            // Identity fields are copied as they stand, nulls included, and Owner is always set to
            // null.
            v.Year = year;
            v.Make = make;
            v.Model = model;
            v.Trim = trim;
            v.Color = color;
            v.VIN = vin;
            v.LicensePlate = licensePlate;
            v.State = state;
            v.OccupantCount = occupantCount;
            v.Owner = null;

            // Overlay spec fields when a DB match exists
            if (_spec is not null)
            {
                // Spec values are copied only when a spec matched; without one the target keeps
                // its own dimension and weight values, so an edited vehicle keeps what it had.
                // CenterlineLength lands in OverallLength, Height in OverallHeight and
                // VehicleWidth in OverallWidth.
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

        /// <summary>
        /// Returns a fragment that lists the spec's values as pills in a fixed order, rendered
        /// inside whichever section calls it.
        /// </summary>
        private RenderFragment SpecsGrid(VehicleLiteSpec s) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row g-2");
            Field("Curb Weight (lbs)", s.CurbWeight);
            Field("Front Weight (lbs)", s.WeightOnFront);
            Field("Rear Weight (lbs)", s.WeightOnRear);
            Field("Length (in)", s.CenterlineLength);
            Field("Width (in)", s.VehicleWidth);
            Field("Height (in)", s.Height);
            Field("Wheelbase (in)", s.Wheelbase);
            Field("Front Overhang (in)", s.FrontOverhang);
            Field("Front Track (in)", s.FrontTrack);
            Field("Rear Track (in)", s.RearTrack);
            Field("CG Height (in)", s.CgHeight);
            Field("Stability Ratio", s.StabilityRatio);
            Field("Stability Track Width (in)", s.StabilityTrackWidth);
            Field("Front Bumper Top (in)", s.HeightFrontBumperTop);
            Field("Rear Bumper Top (in)", s.HeightRearBumperTop);
            Field("Windshield Base (in)", s.HeightBaseWindshield);
            Field("Front Tire", s.FrontTireSize);
            Field("Rear Tire", s.RearTireSize);
            Field("Drive Wheels", s.DriveWheels);
            Field("Body Style", s.BodyStyle);
            Field("Doors", s.NumberOfDoors);
            builder.CloseElement();

            void Field(string key, string? val)
            {
                // Blank values and the literal "0" count as missing, so a CurbWeight of "0"
                // produces no pill.
                if (string.IsNullOrWhiteSpace(val) || val == "0") return;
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
        };

        /// <summary>
        /// Removes the handler added in OnInitialized; when OnInitialized returned early, removing
        /// a handler that was never added leaves the event unchanged.
        /// </summary>
        public void Dispose()
            => vehicleService.OnChangeCurrentVehicle -= StateHasChanged;
    }
}
