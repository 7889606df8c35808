/*
 * Blazor wizard step that collects vehicles one at a time and appends each, as a VehicleState, to
 * the StagedVehicles list supplied by the parent. A vehicle is entered either by typing a year,
 * make and model, with cascading lookups through IVehicleSpecsService, or by decoding a VIN
 * through IVinDecoderService. Color, plate, state and occupant fields are added in both modes.
 * BuildRenderTree writes the markup by hand and branches on _showingComplete and _pendingGoBack.
 * Event handlers only change private fields, and Blazor re-renders after each callback. Within the
 * form, a change to year clears make, model and spec, and a change to make clears model and spec,
 * so a stale downstream value never outlives its source. _subStep counts the vehicle being entered
 * against VehicleCount, and going back removes the last staged vehicle.
 */
using DataProvider.Contracts;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DALRIRA.Shared.WizardSteps;

/// <summary>
/// Keeps all of the form's state in private fields rather than bound models, so state is lost
/// whenever the component is disposed. Only the staged vehicles survive, because that list belongs
/// to the parent.
/// </summary>
public class VehicleCreationStep : ComponentBase
{
    /// <summary>
    /// Assigned by dependency injection before the component's first use; the null! only silences
    /// the nullable warning until then.
    /// </summary>
    [Inject] private IVehicleSpecsService VehicleSpecsService { get; set; } = null!;
    [Inject] private IVinDecoderService VinDecoder { get; set; } = null!;

    /// <summary>
    /// Target number of vehicles. A value of 0 or less means no fixed target, so every save goes
    /// straight to the completion panel.
    /// </summary>
    [Parameter] public int VehicleCount { get; set; }
    /// <summary>
    /// Mutated in place by SaveVehicle (Add) and GoBack (RemoveAt), so the parent sees the changes
    /// through the same list instance. The default empty list is used only when the parent passes
    /// none.
    /// </summary>
    [Parameter] public List<VehicleState> StagedVehicles { get; set; } = new();
    [Parameter] public EventCallback OnSkip { get; set; }
    [Parameter] public EventCallback OnComplete { get; set; }

    /// <summary>
    /// Zero-based index of the vehicle currently being entered. The header shows it plus one, and
    /// SaveVehicle compares it with VehicleCount.
    /// </summary>
    private int _subStep;
    /// <summary>
    /// When true, the form is replaced by the completion panel with its Back, Add Another and Done
    /// buttons.
    /// </summary>
    private bool _showingComplete;
    /// <summary>
    /// Only the exact value "VIN" selects the VIN section, and any other value renders the manual
    /// section. Switching modes does not clear the fields, so values decoded from a VIN appear in
    /// the manual inputs as well.
    /// </summary>
    private string _inputMode = "Manual";
    /// <summary>
    /// Bound to a numeric input. The min and max of 0 and 20 are HTML attributes only and are not
    /// checked in this code.
    /// </summary>
    private int _occupantCount;

    // Parsed form fields
    private string? _year;
    /// <summary>
    /// Shared by both input modes. _trim is set only by a VIN decode and is cleared only by
    /// ResetForm, because manual edits leave it alone.
    /// </summary>
    private string? _make;
    private string? _model;
    private string? _trim;
    private string? _color;
    private string? _vin;
    private string? _licensePlate;
    private string? _state;
    /// <summary>
    /// Spec found for the current year, make and model. When set, it is shown as pills and copied
    /// into the saved vehicle.
    /// </summary>
    private VehicleLiteSpec? _spec;

    // Cascade lists
    private List<string> _makesForYear = new();
    /// <summary>
    /// Makes list, filled by OnYearInput; models list, filled by OnMakeChanged. Both are passed to
    /// the typeahead inputs as their AllItems.
    /// </summary>
    private List<string> _modelsForMake = new();

    // Back-confirmation
    private bool _pendingGoBack;

    // ── Rendering ────────────────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers here are fixed literals so Blazor's diff can match elements across
        // renders. The helper methods open regions, which lets each of them restart its own
        // numbering at 0.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex justify-content-between align-items-start mb-3");
        builder.OpenElement(4, "div");
        builder.OpenElement(5, "h5");
        builder.AddAttribute(6, "class", "text-white mb-1");
        builder.OpenElement(7, "span");
        // With a target the header reads, for example, "Vehicle 2 of 3" when _subStep is 1;
        // without one it reads "Add Vehicle 2".
        if (VehicleCount > 0)
            builder.AddContent(8, $"Vehicle {_subStep + 1} of {VehicleCount}");
        else
            builder.AddContent(9, $"Add Vehicle {_subStep + 1}");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(10, "<p class=\"text-white-50 small mb-0\">Enter information manually or decode a VIN. This step is optional.</p>");
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "vcs-mode-toggle");
        AddModeButton(builder, 13, "Manual", "Manual");
        AddModeButton(builder, 14, "VIN", "VIN Lookup");
        builder.CloseElement();
        builder.CloseElement();

        if (StagedVehicles.Count > 0)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex flex-wrap gap-2 mb-3");
            foreach (var staged in StagedVehicles)
            {
                // Joins only the non-blank parts of the label. For example, year "2018", a null
                // make and model "Civic" give "✓ 2018 Civic", and a vehicle saved with all three
                // blank shows "✓ Vehicle".
                var label = string.Join(" ", new[] { staged.Year, staged.Make, staged.Model }
                    .Where(part => !string.IsNullOrWhiteSpace(part)));
                builder.OpenElement(17, "span");
                builder.AddAttribute(18, "class", "vcs-done-chip");
                builder.AddContent(19, "✓ " + (string.IsNullOrWhiteSpace(label) ? "Vehicle" : label));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // The identification section and the buttons are rendered under either input mode, so
        // those fields are kept when the user switches modes.
        if (!_showingComplete)
        {
            if (_inputMode == "VIN")
                BuildVinSection(builder, 20);
            else
                BuildManualSection(builder, 21);

            BuildIdentificationSection(builder, 22);

            // While a go-back is pending, the confirmation replaces the whole button row, so the
            // user cannot save or skip until they confirm or cancel.
            if (_pendingGoBack)
            {
                BuildGoBackConfirm(builder, 23, "tps-delete-confirm mt-2");
            }
            else
            {
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "d-flex justify-content-between mt-2");
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "d-flex gap-2");
                // Back is offered in the form only after the first vehicle. From the completion
                // panel it is always offered.
                if (_subStep > 0)
                {
                    builder.OpenElement(28, "button");
                    builder.AddAttribute(29, "class", "btn btn-outline-light");
                    builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RequestGoBack));
                    builder.AddContent(31, "← Back");
                    builder.CloseElement();
                }
                builder.OpenElement(32, "button");
                builder.AddAttribute(33, "class", "btn btn-outline-light");
                builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SkipStep));
                builder.AddContent(35, "Skip Step");
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(36, "button");
                builder.AddAttribute(37, "class", "styled-btn");
                builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveVehicle));
                builder.AddContent(39, "Save Vehicle →");
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else
        {
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "glazed rounded-3 p-4 text-center mb-3");
            builder.AddMarkupContent(42, "<div class=\"mb-2\" style=\"font-size:1.5rem;\">&#10003;</div>");
            builder.OpenElement(43, "p");
            builder.AddAttribute(44, "class", "text-white mb-1");
            builder.OpenElement(45, "span");
            // Pluralizes on the count: 1 gives "All 1 vehicle entered." and 3 gives "All 3
            // vehicles entered." Without a target, the generic message is shown.
            if (VehicleCount > 0)
                builder.AddContent(46, $"All {VehicleCount} vehicle{(VehicleCount == 1 ? "" : "s")} entered.");
            else
                builder.AddContent(47, "Vehicle saved.");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(48, "<p class=\"text-white-50 small\">You can add another vehicle or continue to the next step.</p>");
            builder.CloseElement();

            // The same confirmation as in the form branch, but without the top margin class.
            if (_pendingGoBack)
            {
                BuildGoBackConfirm(builder, 49, "tps-delete-confirm");
            }
            else
            {
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "d-flex justify-content-between");
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "d-flex gap-2");
                builder.OpenElement(54, "button");
                builder.AddAttribute(55, "class", "btn btn-outline-light");
                builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RequestGoBack));
                builder.AddContent(57, "← Back");
                builder.CloseElement();
                builder.OpenElement(58, "button");
                builder.AddAttribute(59, "class", "btn btn-outline-light");
                builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddAnother));
                builder.AddContent(61, "+ Add Another Vehicle");
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(62, "button");
                builder.AddAttribute(63, "class", "styled-btn");
                builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Complete));
                builder.AddContent(65, "Done →");
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.CloseElement();
    }

    private void AddModeButton(RenderTreeBuilder builder, int sequence, string mode, string text)
    {
        // The region gives each button its own sequence space, so the two calls at 13 and 14 can
        // both number their contents from 0.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "vcs-mode-btn " + (_inputMode == mode ? "vcs-mode-active" : ""));
        builder.AddAttribute(2, "aria-pressed", _inputMode == mode ? "true" : "false");
        // The lambda captures this call's mode, so each button sets its own value. The re-render
        // that follows the callback updates the active class and aria-pressed.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _inputMode = mode));
        builder.AddContent(4, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void BuildVinSection(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dark-background rounded-3 p-3 mb-3");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "row g-3 align-items-end");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-md-8");
        builder.AddMarkupContent(6, "<label class=\"cds-label\">VIN Number</label>");
        builder.OpenElement(7, "input");
        builder.AddAttribute(8, "type", "text");
        builder.AddAttribute(9, "class", "form-control cds-input");
        builder.AddAttribute(10, "placeholder", "e.g., 1HGCM82633A004352");
        builder.AddAttribute(11, "value", BindConverter.FormatValue(_vin));
        // Two-way binding on every keystroke. The VIN is only decoded when the Decode button calls
        // FindVehicle.
        builder.AddAttribute(12, "oninput", EventCallback.Factory.CreateBinder(this, (string? value) => _vin = value, _vin));
        // Tells the renderer that this handler updates the value attribute, so the renderer can
        // keep its stored value in line with what the browser already holds.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-md-auto");
        builder.OpenElement(15, "button");
        builder.AddAttribute(16, "class", "styled-btn");
        builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FindVehicle));
        builder.AddContent(18, "Decode VIN");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Decoded results appear only once a decode has filled _year. A missing make, model or
        // trim is shown as a dash.
        if (!string.IsNullOrWhiteSpace(_year))
        {
            builder.AddMarkupContent(19, "<hr class=\"vcs-divider\">");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "row g-2");
            AddResultPill(builder, 22, "Year", _year);
            AddResultPill(builder, 23, "Make", _make ?? "—");
            AddResultPill(builder, 24, "Model", _model ?? "—");
            AddResultPill(builder, 25, "Trim", _trim ?? "—");
            builder.CloseElement();

            // Specs are shown only when FindVehicle found a matching spec for the decoded year,
            // make and model.
            if (_spec is not null)
            {
                builder.AddMarkupContent(26, "<hr class=\"vcs-divider\">");
                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "row g-2");
                builder.AddContent(29, SpecPills(_spec));
                builder.CloseElement();
            }
        }

        builder.CloseElement();
        builder.CloseRegion();
    }

    private void BuildManualSection(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dark-background rounded-3 p-3 mb-3");
        builder.AddAttribute(2, "style", "position:relative; z-index:2;");
        builder.AddMarkupContent(3, "<h6 class=\"vcs-section-title\">Vehicle Identity</h6>");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-3");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-md-3");
        builder.AddMarkupContent(8, "<label class=\"cds-label\">Year</label>");
        builder.OpenElement(9, "input");
        builder.AddAttribute(10, "type", "text");
        builder.AddAttribute(11, "class", "form-control cds-input");
        builder.AddAttribute(12, "placeholder", "e.g., 2018");
        // Year is not bound two-way. The value is written out, and OnYearInput both stores it and
        // rebuilds the cascading lists.
        builder.AddAttribute(13, "value", _year);
        builder.AddAttribute(14, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnYearInput));
        builder.AddAttribute(15, "autocomplete", "off");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-md-4");
        builder.OpenComponent<VehicleTypeaheadInput>(18);
        builder.AddComponentParameter(19, "Label", "Make");
        // The placeholder tells the user why the list is empty. Makes arrive only after a year
        // from 1900 to 2099 is typed.
        builder.AddComponentParameter(20, "Placeholder", _makesForYear.Count > 0 ? "Type to search..." : "Enter year first");
        builder.AddComponentParameter(21, "Value", _make);
        builder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, OnMakeChanged));
        builder.AddComponentParameter(23, "AllItems", _makesForYear);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "col-md-5");
        builder.OpenComponent<VehicleTypeaheadInput>(26);
        builder.AddComponentParameter(27, "Label", "Model");
        builder.AddComponentParameter(28, "Placeholder", !string.IsNullOrWhiteSpace(_make) ? "Type to search..." : "Select make first");
        builder.AddComponentParameter(29, "Value", _model);
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, OnModelChanged));
        builder.AddComponentParameter(31, "AllItems", _modelsForMake);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // The spec block is a sibling of the identity box, inside the same region, so it renders
        // only in manual mode once OnModelChanged or a VIN decode has set _spec.
        if (_spec is not null)
        {
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "dark-background rounded-3 p-3 mb-3");
            builder.AddMarkupContent(34, "<h6 class=\"vcs-section-title\">Specifications</h6>");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "row g-2");
            builder.AddContent(37, SpecPills(_spec));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseRegion();
    }

    private void BuildIdentificationSection(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dark-background rounded-3 p-3 mb-3");
        builder.AddMarkupContent(2, "<h6 class=\"vcs-section-title\">Identification</h6>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row g-3");

        // Each setter lambda writes straight to its field. AddTextField wraps the setter in a
        // binder that fires on every keystroke.
        AddTextField(builder, 5, "vcs-color", "Color", "e.g., Silver", _color, value => _color = value);
        AddTextField(builder, 6, "vcs-plate", "License Plate", "e.g., ABC-1234", _licensePlate, value => _licensePlate = value);
        AddTextField(builder, 7, "vcs-state", "State", "e.g., IL", _state, value => _state = value);

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-md-3");
        builder.AddMarkupContent(10, "<label class=\"cds-label\" for=\"vcs-occupants\">Number of Occupants</label>");
        builder.OpenElement(11, "input");
        builder.AddAttribute(12, "id", "vcs-occupants");
        builder.AddAttribute(13, "type", "number");
        builder.AddAttribute(14, "class", "form-control cds-input");
        builder.AddAttribute(15, "min", "0");
        builder.AddAttribute(16, "max", "20");
        builder.AddAttribute(17, "value", BindConverter.FormatValue(_occupantCount, CultureInfo.InvariantCulture));
        // Parses with the invariant culture in both directions, so the number format does not
        // depend on the user's locale.
        builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, (int value) => _occupantCount = value, _occupantCount, CultureInfo.InvariantCulture));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddTextField(RenderTreeBuilder builder, int sequence, string id, string label, string placeholder,
        string? value, Action<string?> setter)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-md-3");
        // The id ties the label to its input through the for attribute. Callers pass fixed ids, so
        // these ids must stay unique within the page.
        builder.AddMarkupContent(2, $"<label class=\"cds-label\" for=\"{id}\">{label}</label>");
        builder.OpenElement(3, "input");
        builder.AddAttribute(4, "id", id);
        builder.AddAttribute(5, "type", "text");
        builder.AddAttribute(6, "class", "form-control cds-input");
        builder.AddAttribute(7, "placeholder", placeholder);
        builder.AddAttribute(8, "value", BindConverter.FormatValue(value));
        // The current value is passed as the binder's existing value, which the binder uses
        // alongside the setter when it converts the input.
        builder.AddAttribute(9, "oninput", EventCallback.Factory.CreateBinder(this, setter, value));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void BuildGoBackConfirm(RenderTreeBuilder builder, int sequence, string cssClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        // Shown whenever at least one vehicle is staged, because GoBack removes the last staged
        // vehicle as well as resetting the form.
        builder.AddMarkupContent(2, "<span class=\"tps-delete-msg\">Going back will discard the last vehicle you saved. Continue?</span>");
        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "class", "tps-confirm-yes");
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmGoBack));
        builder.AddContent(6, "Discard & Go Back");
        builder.CloseElement();
        builder.OpenElement(7, "button");
        builder.AddAttribute(8, "class", "tps-confirm-no");
        // Cancel only drops the pending flag; no vehicle is removed and the form is left as it
        // was.
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _pendingGoBack = false));
        builder.AddContent(10, "Cancel");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    // ── Event handlers ───────────────────────────────────────────────────────

    private void OnYearInput(ChangeEventArgs e)
    {
        // Every keystroke in the year box invalidates everything below it in the cascade, even if
        // the new text is not yet a valid year.
        _year = e.Value?.ToString();
        _make = _model = null;
        _modelsForMake.Clear();
        _spec = null;

        // Makes are fetched only for a four-digit-range year from 1900 to 2099. Partial input such
        // as "201" fails the check and empties the makes list.
        if (int.TryParse(_year, out int yr) && yr >= 1900 && yr <= 2099)
            _makesForYear = VehicleSpecsService.GetMakes(yr);
        else
            _makesForYear.Clear();
    }

    private void OnMakeChanged(string? value)
    {
        _make = value;
        _model = null;
        _spec = null;
        _modelsForMake.Clear();

        // Models need a non-blank make and a parsed year of at least 1900. The upper bound is not
        // rechecked here.
        if (!string.IsNullOrWhiteSpace(_make) && int.TryParse(_year, out int y) && y >= 1900)
            _modelsForMake = VehicleSpecsService.GetModels(y, _make);
    }

    private void OnModelChanged(string? value)
    {
        _model = value;
        _spec = null;

        // A spec lookup needs year, make and model together. If any one of them is missing or
        // blank, _spec stays null and no spec pills render.
        if (!string.IsNullOrWhiteSpace(_make) && !string.IsNullOrWhiteSpace(_model)
            && int.TryParse(_year, out int y) && y >= 1900)
            _spec = VehicleSpecsService.GetSpec(y, _make, _model);
    }

    private async Task FindVehicle()
    {
        // A null VIN is sent as an empty string. The decoded year, make, model and trim then
        // overwrite the current form values, including ones typed in manual mode.
        var vinResult = await VinDecoder.DecodeVinAsync(_vin ?? "");
        _year  = vinResult.ModelYear;
        _make  = vinResult.Make;
        _model = vinResult.Model;
        _trim  = vinResult.Trim;
        _spec  = null;

        // The spec lookup follows the same rule as in manual mode. The makes and models lists are
        // not filled here, so they stay as they were.
        if (int.TryParse(_year, out int vinYear) && vinYear >= 1900
            && !string.IsNullOrWhiteSpace(_make) && !string.IsNullOrWhiteSpace(_model))
            _spec = VehicleSpecsService.GetSpec(vinYear, _make, _model);
    }

    private void SaveVehicle()
    {
        // Saves whatever is in the form with no required fields, so an all-empty vehicle can be
        // staged.
        var vehicle = new VehicleState
        {
            Year          = _year,
            Make          = _make,
            Model         = _model,
            Trim          = _trim,
            Color         = _color,
            VIN           = _vin,
            LicensePlate  = _licensePlate,
            State         = _state,
            OccupantCount = _occupantCount
        };

        // Spec values are copied only when a spec was found, and otherwise the spec fields keep
        // the defaults VehicleState gives them.
        if (_spec is not null)
        {
            // The names do not all match: the spec's CenterlineLength goes to OverallLength, and
            // VehicleWidth goes to OverallWidth.
            vehicle.OverallLength            = _spec.CenterlineLength;
            vehicle.OverallHeight            = _spec.Height;
            vehicle.OverallWidth             = _spec.VehicleWidth;
            vehicle.Wheelbase                = _spec.Wheelbase;
            vehicle.FrontOverhang            = _spec.FrontOverhang;
            vehicle.CurbWeight               = _spec.CurbWeight;
            vehicle.WeightOnFront            = _spec.WeightOnFront;
            vehicle.WeightOnRear             = _spec.WeightOnRear;
            vehicle.FrontTrack               = _spec.FrontTrack;
            vehicle.RearTrack                = _spec.RearTrack;
            vehicle.StabilityRatio           = _spec.StabilityRatio;
            vehicle.CgHeight                 = _spec.CgHeight;
            vehicle.StabilityTrackWidth      = _spec.StabilityTrackWidth;
            vehicle.HeightFrontBumperTop     = _spec.HeightFrontBumperTop;
            vehicle.HeightRearBumperTop      = _spec.HeightRearBumperTop;
            vehicle.HeightBaseWindshield     = _spec.HeightBaseWindshield;
            vehicle.FrontTireSize            = _spec.FrontTireSize;
            vehicle.RearTireSize             = _spec.RearTireSize;
            vehicle.DriveWheels              = _spec.DriveWheels;
            vehicle.BodyStyle                = _spec.BodyStyle;
            vehicle.NumberOfDoors            = _spec.NumberOfDoors;
        }

        // The vehicle is added before the sub-step check, so the staged count already includes
        // this vehicle when the decision below is made.
        StagedVehicles.Add(vehicle);

        // With VehicleCount 3, saves at _subStep 0 and 1 move on to a cleared form. The save at
        // _subStep 2 fails the check 3 < 3 and shows the completion panel instead, with _subStep
        // left at 2.
        if (VehicleCount > 0 && _subStep + 1 < VehicleCount)
        {
            _subStep++;
            ResetForm();
        }
        else
        {
            _showingComplete = true;
        }
    }

    private void AddAnother()
    {
        // The counter can pass VehicleCount here. Any later save then fails the check in
        // SaveVehicle and returns to the completion panel after that one vehicle.
        _subStep++;
        _showingComplete = false;
        ResetForm();
    }

    private async Task Complete()
    {
        // Only tells the parent; the staged vehicles stay in the parent's list and this component
        // clears nothing.
        await OnComplete.InvokeAsync();
    }

    private async Task SkipStep()
    {
        await OnSkip.InvokeAsync();
    }

    private void RequestGoBack()
    {
        // Asks for confirmation only when a staged vehicle would be lost. With none staged, the
        // form is simply reset.
        if (StagedVehicles.Count > 0)
            _pendingGoBack = true;
        else
            GoBack();
    }

    private void ConfirmGoBack()
    {
        // The flag is cleared first, so the re-render after GoBack shows the normal buttons again
        // rather than the prompt.
        _pendingGoBack = false;
        GoBack();
    }

    private void GoBack()
    {
        // The removed vehicle is not loaded back into the form, because ResetForm below clears
        // every field.
        if (StagedVehicles.Count > 0)
            StagedVehicles.RemoveAt(StagedVehicles.Count - 1);

        // In the form, _subStep is one past the last saved vehicle, so it steps back; on the
        // completion panel it already points at that vehicle. For example, with VehicleCount 3 and
        // the panel shown at _subStep 2, Back removes the third vehicle and shows an empty
        // "Vehicle 3 of 3".
        if (!_showingComplete && _subStep > 0)
            _subStep--;

        _showingComplete = false;
        ResetForm();
    }

    private void ResetForm()
    {
        // Clears every form field, the spec and both cascade lists, so the next vehicle starts
        // from an empty manual form.
        _year = _make = _model = _trim = _color = _vin = _licensePlate = _state = null;
        _occupantCount = 0;
        _spec = null;
        _makesForYear.Clear();
        _modelsForMake.Clear();
        // The input mode is reset too, so each new vehicle starts in manual mode even if the last
        // one was entered by VIN.
        _inputMode = "Manual";
    }

    // ── Helpers ──────────────────────────────────────────────────────────────

    private static void AddResultPill(RenderTreeBuilder builder, int sequence, string key, string? val)
    {
        // Static, and used both for the decoded-identity pills and, through SpecPills, for each
        // spec value.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-6 col-md-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "vcs-result-pill");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "vcs-key");
        builder.AddContent(6, key);
        builder.CloseElement();
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "vcs-val");
        builder.AddContent(9, val);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns a fragment rather than writing to the caller's builder, so BuildVinSection and
    /// BuildManualSection can each insert it with AddContent.
    /// </summary>
    private RenderFragment SpecPills(VehicleLiteSpec s) => __builder =>
    {
        void AddSpecPill(string key, string? val)
        {
            // Blank values and the exact string "0" are hidden, so a value such as "0.0" would
            // still appear.
            if (string.IsNullOrWhiteSpace(val) || val == "0") return;
            // Every pill passes sequence 0, and AddResultPill wraps each pill in its own region so
            // its inner elements are still numbered apart.
            AddResultPill(__builder, 0, key, val);
        }

        AddSpecPill("Curb Weight (lbs)",       s.CurbWeight);
        AddSpecPill("Front Weight (lbs)",      s.WeightOnFront);
        AddSpecPill("Rear Weight (lbs)",       s.WeightOnRear);
        AddSpecPill("Length (in)",             s.CenterlineLength);
        AddSpecPill("Width (in)",              s.VehicleWidth);
        AddSpecPill("Height (in)",             s.Height);
        AddSpecPill("Wheelbase (in)",          s.Wheelbase);
        AddSpecPill("Front Overhang (in)",     s.FrontOverhang);
        AddSpecPill("Front Track (in)",        s.FrontTrack);
        AddSpecPill("Rear Track (in)",         s.RearTrack);
        AddSpecPill("CG Height (in)",          s.CgHeight);
        AddSpecPill("Stability Ratio",         s.StabilityRatio);
        AddSpecPill("Stability Track Width (in)", s.StabilityTrackWidth);
        AddSpecPill("Front Bumper Top (in)",   s.HeightFrontBumperTop);
        AddSpecPill("Rear Bumper Top (in)",    s.HeightRearBumperTop);
        AddSpecPill("Windshield Base (in)",    s.HeightBaseWindshield);
        AddSpecPill("Front Tire",              s.FrontTireSize);
        AddSpecPill("Rear Tire",               s.RearTireSize);
        AddSpecPill("Drive Wheels",            s.DriveWheels);
        AddSpecPill("Body Style",              s.BodyStyle);
        AddSpecPill("Doors",                   s.NumberOfDoors);
    };
}
