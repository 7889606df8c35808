/*
 * Collects vehicles one at a time for a wizard step and appends each saved entry to the parent's
 * StagedVehicles list. Details come either from typed year, make and model, backed by typeahead
 * lists and a spec lookup from IVehicleSpecsService, or from a VIN decoded by IVinDecoderService.
 * All form state lives in private fields: handlers change them and BuildRenderTree redraws from
 * them, so a change in year clears make, model and spec further down. _subStep and
 * _showingComplete act as a small state machine. Saving moves to the next vehicle until
 * VehicleCount is reached, or straight to the completion prompt when VehicleCount is zero or less.
 * The prompt offers Back, Add Another or Done. Skip and Done only raise OnSkip and OnComplete, and
 * the parent decides what follows.
 */
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;
using DataProvider.Contracts;

namespace DALRIRA.Shared.WizardSteps;

public class VehicleCreationStep : ComponentBase
{
    /// <summary>
    /// Supplies the make and model lists and the spec record for a year, make and model; it is
    /// called from the year, make and model handlers and after a VIN decode.
    /// </summary>
    [Inject] private IVehicleSpecsService VehicleSpecsService { get; set; } = default!;
    /// <summary>
    /// Turns the typed VIN into year, make, model and trim strings; FindVehicle calls it.
    /// </summary>
    [Inject] private IVinDecoderService VinDecoder { get; set; } = default!;

    /// <summary>
    /// The list instance comes from the parent, so SaveVehicle's Add and GoBack's RemoveAt act on
    /// the parent's own list rather than a copy.
    /// </summary>
    [Parameter] public List<VehicleState> StagedVehicles { get; set; } = new();
    /// <summary>
    /// When positive, it caps how many vehicles are entered before the completion prompt appears
    /// and drives the "Vehicle N of M" header; at zero or less each save goes straight to the
    /// prompt.
    /// </summary>
    [Parameter] public int VehicleCount { get; set; }
    /// <summary>
    /// Raised only by the Skip Step button; this component changes none of its own state when
    /// skipping.
    /// </summary>
    [Parameter] public EventCallback OnSkip { get; set; }
    [Parameter] public EventCallback OnComplete { get; set; }

    // ── State machine ──────────────────────────────────────────────────
    // Sub-step index 0-based: which vehicle we're filling (0..VehicleCount-1)
    private int _subStep = 0;
    // True when wizard done with this step and showing "add another?" prompt
    private bool _showingComplete = false;

    // ── Form fields ────────────────────────────────────────────────────
    private int _occupantCount = 0;

    /// <summary>
    /// These start as null despite the non-nullable type, and ResetForm sets them back to null, so
    /// every reader must handle null; the render and lookup code uses null-tolerant checks such as
    /// IsNullOrWhiteSpace and ??.
    /// </summary>
    private string _year = null!, _make = null!, _model = null!;
    private string _trim = null!, _color = null!, _vin = null!;
    private string _licensePlate = null!, _state = null!;

    /// <summary>
    /// Spec for the current year, make and model; it is non-null only after a successful lookup,
    /// and each identity change clears it first so a stale spec is never shown or saved.
    /// </summary>
    private VehicleLiteSpec? _spec;

    /// <summary>
    /// Compared by exact string in the render code; both modes edit the same fields, so switching
    /// modes keeps whatever was already entered.
    /// </summary>
    private string _inputMode = "Manual"; // Manual / VIN

    // ── Autocomplete data ──────────────────────────────────────────────
    private List<string> _makesForYear = new();
    /// <summary>
    /// Filled by OnMakeChanged and emptied whenever year or make changes or the form resets; it
    /// feeds the Model typeahead.
    /// </summary>
    private List<string> _modelsForMake = new();

    // ── Rendering ─────────────────────────────────────────────────────
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "mb-3");

        // Header with title and input mode toggle
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "d-flex justify-content-between align-items-start mb-3");
        __builder.OpenElement(4, "div");
        __builder.OpenElement(5, "h5");
        __builder.AddAttribute(6, "class", "text-white mb-1");
        // Header text, for example VehicleCount 3 and _subStep 1 gives "Vehicle 2 of 3"; without a
        // count it reads "Add Vehicle 2".
        if (VehicleCount > 0)
        {
            __builder.OpenElement(7, "span");
            __builder.AddContent(8, "Vehicle ");
            __builder.AddContent(9, _subStep + 1);
            __builder.AddContent(10, " of ");
            __builder.AddContent(11, VehicleCount);
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(12, "span");
            __builder.AddContent(13, "Add Vehicle ");
            __builder.AddContent(14, _subStep + 1);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(15, "\n            ");
        __builder.AddMarkupContent(16, "<p class=\"text-white-50 small mb-0\">Enter information manually or decode a VIN. This step is optional.</p>");
        __builder.CloseElement();
        __builder.AddMarkupContent(17, "\n        ");
        __builder.OpenElement(18, "div");
        __builder.AddAttribute(19, "class", "vcs-mode-toggle");
        __builder.OpenElement(20, "button");
        __builder.AddAttribute(21, "class", "vcs-mode-btn " + (_inputMode == "Manual" ? "vcs-mode-active" : ""));
        // The toggle only flips the mode string; the EventCallback re-renders the component, so
        // the active class and the matching panel follow.
        __builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _inputMode = "Manual"; }));
        __builder.AddContent(23, "Manual");
        __builder.CloseElement();
        __builder.AddMarkupContent(24, "\n            ");
        __builder.OpenElement(25, "button");
        __builder.AddAttribute(26, "class", "vcs-mode-btn " + (_inputMode == "VIN" ? "vcs-mode-active" : ""));
        __builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _inputMode = "VIN"; }));
        __builder.AddContent(28, "VIN Lookup");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();

        // Chips for vehicles saved so far
        if (StagedVehicles.Count > 0)
        {
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "d-flex flex-wrap gap-2 mb-3");
            foreach (var vehicle in StagedVehicles)
            {
                // Builds the chip label from the non-blank parts only, so Year "2018", a blank
                // make and Model "Civic" gives "2018 Civic"; if all three are blank, the chip
                // falls back to "Vehicle".
                var label = string.Join(" ", new[] { vehicle.Year, vehicle.Make, vehicle.Model }
                    .Where(part => !string.IsNullOrWhiteSpace(part)));
                __builder.OpenElement(31, "span");
                __builder.AddAttribute(32, "class", "vcs-done-chip");
                __builder.AddContent(33, "✓ ");
                __builder.AddContent(34, string.IsNullOrWhiteSpace(label) ? "Vehicle" : label);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        // The form and its navigation show until SaveVehicle sets _showingComplete; after that the
        // completion prompt replaces them.
        if (!_showingComplete)
        {
            if (_inputMode == "VIN")
            {
                __builder.OpenElement(35, "div");
                __builder.AddAttribute(36, "class", "glazed rounded-3 p-3 mb-3");
                __builder.OpenElement(37, "div");
                __builder.AddAttribute(38, "class", "row g-3 align-items-end");
                __builder.OpenElement(39, "div");
                __builder.AddAttribute(40, "class", "col-md-8");
                __builder.AddMarkupContent(41, "<label class=\"cds-label\">VIN Number</label>\n                        ");
                __builder.OpenElement(42, "input");
                __builder.AddAttribute(43, "type", "text");
                __builder.AddAttribute(44, "class", "form-control cds-input");
                __builder.AddAttribute(45, "placeholder", "e.g., 1HGCM82633A004352");
                __builder.AddAttribute(46, "value", BindConverter.FormatValue(_vin));
                // Two-way binding on each keystroke: the binder writes the typed text into _vin,
                // and the value attribute renders it back.
                __builder.AddAttribute(47, "oninput", EventCallback.Factory.CreateBinder(this, __value => { _vin = __value!; }, _vin));
                // Marks the oninput handler as the one that updates "value", so the renderer keeps
                // the DOM value and the field in step during diffing.
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(48, "\n                    ");
                __builder.OpenElement(49, "div");
                __builder.AddAttribute(50, "class", "col-md-auto");
                __builder.OpenElement(51, "button");
                __builder.AddAttribute(52, "class", "styled-btn");
                __builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FindVehicle));
                __builder.AddContent(54, "Decode VIN");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

                // Decode results appear only once a year is present, which in VIN mode normally
                // means a decode has run; a year typed in manual mode will also show them here.
                if (!string.IsNullOrWhiteSpace(_year))
                {
                    // Local helper that writes into the same builder; its fixed sequence numbers
                    // are reused on each call, which is fine because each number marks a code
                    // position, not an item.
                    void resultPill(string key, string val)
                    {
                        __builder.OpenElement(60, "div");
                        __builder.AddAttribute(61, "class", "col-6 col-md-3");
                        __builder.OpenElement(62, "div");
                        __builder.AddAttribute(63, "class", "vcs-result-pill");
                        __builder.OpenElement(64, "span");
                        __builder.AddAttribute(65, "class", "vcs-key");
                        __builder.AddContent(66, key);
                        __builder.CloseElement();
                        __builder.OpenElement(67, "span");
                        __builder.AddAttribute(68, "class", "vcs-val");
                        __builder.AddContent(69, val);
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }

                    __builder.AddMarkupContent(55, "<hr class=\"vcs-divider\">\n                    ");
                    __builder.OpenElement(56, "div");
                    __builder.AddAttribute(57, "class", "row g-2");
                    resultPill("Year", _year);
                    // A null make, model or trim shows as a dash; an empty string is shown as is.
                    resultPill("Make", _make ?? "—");
                    resultPill("Model", _model ?? "—");
                    resultPill("Trim", _trim ?? "—");
                    __builder.CloseElement();

                    if (_spec != null)
                    {
                        __builder.AddMarkupContent(93, "<hr class=\"vcs-divider\">\n                        ");
                        __builder.OpenElement(94, "div");
                        __builder.AddAttribute(95, "class", "row g-2");
                        // SpecPills returns a RenderFragment, so its elements carry their own
                        // sequence numbers separate from this method's.
                        __builder.AddContent(96, SpecPills(_spec));
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();

                // The region gives IdentificationSection its own sequence-number space, so it can
                // start at 0 and be called from both mode branches without clashing with numbers
                // here.
                __builder.OpenRegion(97);
                IdentificationSection(__builder);
                __builder.CloseRegion();
            }
            else
            {
                __builder.OpenElement(142, "div");
                __builder.AddAttribute(143, "class", "glazed rounded-3 p-3 mb-3");
                __builder.AddAttribute(144, "style", "position:relative; z-index:2;");
                __builder.AddMarkupContent(145, "<h6 class=\"vcs-section-title\">Vehicle Identity</h6>\n                ");
                __builder.OpenElement(146, "div");
                __builder.AddAttribute(147, "class", "row g-3");
                __builder.OpenElement(148, "div");
                __builder.AddAttribute(149, "class", "col-md-3");
                __builder.AddMarkupContent(150, "<label class=\"cds-label\">Year</label>\n                        ");
                __builder.OpenElement(151, "input");
                __builder.AddAttribute(152, "type", "text");
                __builder.AddAttribute(153, "class", "form-control cds-input");
                __builder.AddAttribute(154, "placeholder", "e.g., 2018");
                __builder.AddAttribute(155, "value", _year);
                // Uses a plain handler instead of a binder so that each keystroke also clears the
                // dependent fields and refreshes the make list.
                __builder.AddAttribute(156, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnYearInput));
                __builder.AddAttribute(157, "autocomplete", "off");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(158, "\n                    ");
                __builder.OpenElement(159, "div");
                __builder.AddAttribute(160, "class", "col-md-4");
                __builder.OpenComponent<VehicleTypeaheadInput>(161);
                __builder.AddComponentParameter(162, "Label", "Make");
                // The placeholder follows the make list: if the year did not give any makes, it
                // reads "Enter year first".
                __builder.AddComponentParameter(163, "Placeholder", _makesForYear.Count > 0 ? "Type to search..." : "Enter year first");
                __builder.AddComponentParameter(164, "Value", _make);
                __builder.AddComponentParameter(165, "ValueChanged", EventCallback.Factory.Create<string>(this, OnMakeChanged));
                // The typeahead gets the current list instance; the handlers either replace this
                // field with a new list from the service or empty it.
                __builder.AddComponentParameter(166, "AllItems", _makesForYear);
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(167, "\n                    ");
                __builder.OpenElement(168, "div");
                __builder.AddAttribute(169, "class", "col-md-5");
                __builder.OpenComponent<VehicleTypeaheadInput>(170);
                __builder.AddComponentParameter(171, "Label", "Model");
                // The model placeholder depends on whether a make is chosen, not on whether any
                // models were found.
                __builder.AddComponentParameter(172, "Placeholder", !string.IsNullOrWhiteSpace(_make) ? "Type to search..." : "Select make first");
                __builder.AddComponentParameter(173, "Value", _model);
                __builder.AddComponentParameter(174, "ValueChanged", EventCallback.Factory.Create<string>(this, OnModelChanged));
                __builder.AddComponentParameter(175, "AllItems", _modelsForMake);
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

                // In manual mode a specs panel appears only after OnModelChanged or a decode has
                // set _spec.
                if (_spec != null)
                {
                    __builder.OpenElement(176, "div");
                    __builder.AddAttribute(177, "class", "glazed rounded-3 p-3 mb-3");
                    __builder.AddMarkupContent(178, "<h6 class=\"vcs-section-title\">Specifications</h6>\n                    ");
                    __builder.OpenElement(179, "div");
                    __builder.AddAttribute(180, "class", "row g-2");
                    __builder.AddContent(181, SpecPills(_spec));
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                __builder.OpenRegion(182);
                IdentificationSection(__builder);
                __builder.CloseRegion();
            }

            // Navigation
            __builder.OpenElement(227, "div");
            __builder.AddAttribute(228, "class", "d-flex justify-content-between mt-2");
            __builder.OpenElement(229, "div");
            __builder.AddAttribute(230, "class", "d-flex gap-2");
            // Back shows only past the first vehicle, since at _subStep 0 there is no earlier
            // entry in this pass to return to.
            if (_subStep > 0)
            {
                __builder.OpenElement(231, "button");
                __builder.AddAttribute(232, "class", "btn btn-outline-light");
                __builder.AddAttribute(233, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
                __builder.AddContent(234, "← Back");
                __builder.CloseElement();
            }
            __builder.OpenElement(235, "button");
            __builder.AddAttribute(236, "class", "btn btn-outline-light");
            // Skip leaves any already staged vehicles in the list; it only raises OnSkip.
            __builder.AddAttribute(237, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SkipStep));
            __builder.AddContent(238, "Skip Step");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(239, "\n            ");
            __builder.OpenElement(240, "button");
            __builder.AddAttribute(241, "class", "styled-btn");
            // Save always appends, even with every field blank, then advances or shows the prompt.
            __builder.AddAttribute(242, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveVehicle));
            __builder.AddContent(243, "Save Vehicle →");
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(244, "div");
            __builder.AddAttribute(245, "class", "glazed rounded-3 p-4 text-center mb-3");
            __builder.AddMarkupContent(246, "<div class=\"mb-2\" style=\"font-size:1.5rem;\">&#10003;</div>\n            ");
            __builder.OpenElement(247, "p");
            __builder.AddAttribute(248, "class", "text-white mb-1");
            if (VehicleCount > 0)
            {
                __builder.OpenElement(249, "span");
                __builder.AddContent(250, "All ");
                __builder.AddContent(251, VehicleCount);
                __builder.AddContent(252, " vehicle");
                // Pluralises the count: 1 gives "All 1 vehicle entered.", 3 gives "All 3 vehicles
                // entered.".
                __builder.AddContent(253, VehicleCount == 1 ? "" : "s");
                __builder.AddContent(254, " entered.");
                __builder.CloseElement();
            }
            else
            {
                __builder.AddMarkupContent(255, "<span>Vehicle saved.</span>");
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(256, "\n            ");
            __builder.AddMarkupContent(257, "<p class=\"text-white-50 small\">You can add another vehicle or continue to the next step.</p>");
            __builder.CloseElement();
            __builder.AddMarkupContent(258, "\n        ");
            __builder.OpenElement(259, "div");
            __builder.AddAttribute(260, "class", "d-flex justify-content-between");
            __builder.OpenElement(261, "div");
            __builder.AddAttribute(262, "class", "d-flex gap-2");
            __builder.OpenElement(263, "button");
            __builder.AddAttribute(264, "class", "btn btn-outline-light");
            // From the prompt, Back removes the last saved vehicle and reopens an empty form for
            // that same slot, because GoBack leaves _subStep alone while _showingComplete is set.
            __builder.AddAttribute(265, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            __builder.AddContent(266, "← Back");
            __builder.CloseElement();
            __builder.AddMarkupContent(267, "\n                ");
            __builder.OpenElement(268, "button");
            __builder.AddAttribute(269, "class", "btn btn-outline-light");
            // Add Another moves _subStep past VehicleCount when a count is set, so the header can
            // then read, for example, "Vehicle 4 of 3".
            __builder.AddAttribute(270, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddAnother));
            __builder.AddContent(271, "+ Add Another Vehicle");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(272, "\n            ");
            __builder.OpenElement(273, "button");
            __builder.AddAttribute(274, "class", "styled-btn");
            // Done only raises OnComplete; the staged list is already up to date because
            // SaveVehicle added to it directly.
            __builder.AddAttribute(275, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Complete));
            __builder.AddContent(276, "Done →");
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    // Color, plate, state and occupant inputs shared by both input modes
    private void IdentificationSection(RenderTreeBuilder __builder)
    {
        // Sequence numbers restart at 0 here because both callers open a region before calling.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "glazed rounded-3 p-3 mb-3");
        __builder.AddMarkupContent(2, "<h6 class=\"vcs-section-title\">Identification</h6>\n                ");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "row g-3");

        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "col-md-3");
        __builder.AddMarkupContent(7, "<label class=\"cds-label\">Color</label>");
        __builder.OpenElement(8, "input");
        __builder.AddAttribute(9, "type", "text");
        __builder.AddAttribute(10, "class", "form-control cds-input");
        __builder.AddAttribute(11, "placeholder", "e.g., Silver");
        __builder.AddAttribute(12, "value", BindConverter.FormatValue(_color));
        // Each identification input uses the same two-way binder as the VIN box, so these fields
        // keep their values when the input mode is toggled.
        __builder.AddAttribute(13, "oninput", EventCallback.Factory.CreateBinder(this, __value => { _color = __value!; }, _color));
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(14, "\n                    ");

        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "class", "col-md-3");
        __builder.AddMarkupContent(17, "<label class=\"cds-label\">License Plate</label>");
        __builder.OpenElement(18, "input");
        __builder.AddAttribute(19, "type", "text");
        __builder.AddAttribute(20, "class", "form-control cds-input");
        __builder.AddAttribute(21, "placeholder", "e.g., ABC-1234");
        __builder.AddAttribute(22, "value", BindConverter.FormatValue(_licensePlate));
        __builder.AddAttribute(23, "oninput", EventCallback.Factory.CreateBinder(this, __value => { _licensePlate = __value!; }, _licensePlate));
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(24, "\n                    ");

        __builder.OpenElement(25, "div");
        __builder.AddAttribute(26, "class", "col-md-3");
        __builder.AddMarkupContent(27, "<label class=\"cds-label\">State</label>");
        __builder.OpenElement(28, "input");
        __builder.AddAttribute(29, "type", "text");
        __builder.AddAttribute(30, "class", "form-control cds-input");
        __builder.AddAttribute(31, "placeholder", "e.g., IL");
        __builder.AddAttribute(32, "value", BindConverter.FormatValue(_state));
        __builder.AddAttribute(33, "oninput", EventCallback.Factory.CreateBinder(this, __value => { _state = __value!; }, _state));
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(34, "\n                    ");

        __builder.OpenElement(35, "div");
        __builder.AddAttribute(36, "class", "col-md-3");
        __builder.AddMarkupContent(37, "<label class=\"cds-label\">Number of Occupants</label>");
        __builder.OpenElement(38, "input");
        __builder.AddAttribute(39, "type", "number");
        __builder.AddAttribute(40, "class", "form-control cds-input");
        // The 0 to 20 range is only a browser hint on the input; the binder stores whatever
        // integer it receives.
        __builder.AddAttribute(41, "min", "0");
        __builder.AddAttribute(42, "max", "20");
        // Invariant culture keeps the number format fixed regardless of the user's locale,
        // matching the binder below.
        __builder.AddAttribute(43, "value", BindConverter.FormatValue(_occupantCount, CultureInfo.InvariantCulture));
        // If the text cannot be parsed as an integer, the binder does not run the setter, so
        // _occupantCount keeps its last valid value.
        __builder.AddAttribute(44, "oninput", EventCallback.Factory.CreateBinder(this, (int __value) => { _occupantCount = __value; }, _occupantCount, CultureInfo.InvariantCulture));
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.CloseElement();
        __builder.CloseElement();
    }

    // ── Handlers ──────────────────────────────────────────────────────
    private void OnYearInput(ChangeEventArgs e)
    {
        // e.Value may be null, which leaves _year null; the parse below then fails and the make
        // list is emptied.
        _year = e.Value?.ToString();
        // Changing the year clears make, model, the model list and the spec, because each of them
        // was picked for the old year.
        _make = _model = null;
        _modelsForMake.Clear();
        _spec = null;

        // Only four-digit years from 1900 to 2099 load makes; for example "2018" calls
        // GetMakes(2018), while "18" or a partial entry such as "201" empties the list.
        if (int.TryParse(_year, out int y) && y >= 1900 && y <= 2099)
            _makesForYear = VehicleSpecsService.GetMakes(y);
        else
            _makesForYear.Clear();
    }

    /// <summary>
    /// Called by the Make typeahead's ValueChanged; picking a new make clears model and spec, and
    /// reloads models only if a make is set and the year parses to 1900 or later.
    /// </summary>
    private void OnMakeChanged(string? value)
    {
        _make = value;
        _model = null;
        _spec = null;
        _modelsForMake.Clear();

        if (!string.IsNullOrWhiteSpace(_make) && int.TryParse(_year, out int y) && y >= 1900)
        {
            _modelsForMake = VehicleSpecsService.GetModels(y, _make);
        }
    }

    /// <summary>
    /// Called by the Model typeahead; the spec is looked up only once year, make and model are all
    /// present, so clearing the model leaves _spec null.
    /// </summary>
    private void OnModelChanged(string? value)
    {
        _model = value;
        _spec = null;

        // Same year test as OnMakeChanged, with only the lower bound of 1900 checked here.
        if (!string.IsNullOrWhiteSpace(_make)
            && !string.IsNullOrWhiteSpace(_model)
            && int.TryParse(_year, out int y) && y >= 1900)
        {
            _spec = VehicleSpecsService.GetSpec(y, _make, _model);
        }
    }

    /// <summary>
    /// Bound to the Decode VIN button; the EventCallback awaits this task and re-renders once the
    /// decode and the spec lookup have finished.
    /// </summary>
    private async Task FindVehicle()
    {
        // A null VIN is sent as an empty string, so the decoder always gets a non-null argument.
        var result = await VinDecoder.DecodeVinAsync(_vin ?? "");
        // Decode results overwrite year, make, model and trim whatever was typed, and clear the
        // spec before it is looked up again.
        _year  = result.ModelYear;
        _make  = result.Make;
        _model = result.Model;
        _trim  = result.Trim;
        _spec  = null;

        // The spec is fetched only if the decoded year parses to 1900 or later and both make and
        // model are non-blank; otherwise _spec stays null and the spec pills do not show.
        if (int.TryParse(_year, out int y) && y >= 1900
            && !string.IsNullOrWhiteSpace(_make)
            && !string.IsNullOrWhiteSpace(_model))
        {
            _spec = VehicleSpecsService.GetSpec(y, _make, _model);
        }
    }

    // ── Save / navigate ───────────────────────────────────────────────
    private void SaveVehicle()
    {
        // Builds a new VehicleState from the form fields each time, so later edits to the form do
        // not touch vehicles already saved.
        var state = new VehicleState
        {
            Year          = _year,
            Make          = _make,
            Model         = _model,
            Trim          = _trim,
            Color         = _color,
            VIN           = _vin,
            LicensePlate  = _licensePlate,
            State         = _state,
            OccupantCount = _occupantCount,
        };

        // Dimension, weight and body fields are copied only when a spec was found; otherwise this
        // method leaves them unset.
        if (_spec != null)
        {
            // The spec's centerline length is stored as the vehicle's overall length.
            state.OverallLength     = _spec.CenterlineLength;
            state.OverallHeight     = _spec.Height;
            state.OverallWidth      = _spec.VehicleWidth;
            state.Wheelbase         = _spec.Wheelbase;
            state.FrontOverhang     = _spec.FrontOverhang;
            state.CurbWeight        = _spec.CurbWeight;
            state.WeightOnFront     = _spec.WeightOnFront;
            state.WeightOnRear      = _spec.WeightOnRear;
            state.FrontTrack        = _spec.FrontTrack;
            state.RearTrack         = _spec.RearTrack;
            state.StabilityRatio    = _spec.StabilityRatio;
            state.CgHeight          = _spec.CgHeight;
            state.StabilityTrackWidth = _spec.StabilityTrackWidth;
            state.HeightFrontBumperTop = _spec.HeightFrontBumperTop;
            state.HeightRearBumperTop  = _spec.HeightRearBumperTop;
            state.HeightBaseWindshield = _spec.HeightBaseWindshield;
            state.FrontTireSize    = _spec.FrontTireSize;
            state.RearTireSize     = _spec.RearTireSize;
            state.DriveWheels      = _spec.DriveWheels;
            state.BodyStyle        = _spec.BodyStyle;
            state.NumberOfDoors    = _spec.NumberOfDoors;
        }

        // Adds to the parent's list directly, so the new entry is visible to the parent before
        // either callback fires.
        StagedVehicles.Add(state);

        // Move to next sub-step or show completion prompt
        if (VehicleCount > 0 && (_subStep + 1) < VehicleCount)
        {
            // For example, with VehicleCount 3, saves at _subStep 0 and 1 advance with an empty
            // form, and the save at _subStep 2 fails (2+1) < 3, which shows the prompt.
            _subStep++;
            ResetForm();
        }
        else
        {
            // The form fields are not reset on this path, so ResetForm in AddAnother or GoBack is
            // what clears them before the next entry.
            _showingComplete = true;
        }
    }

    /// <summary>
    /// Leaves the prompt for a fresh, empty form for one more vehicle.
    /// </summary>
    private void AddAnother()
    {
        _subStep++;
        _showingComplete = false;
        ResetForm();
    }

    /// <summary>
    /// Completion is left entirely to the parent.
    /// </summary>
    private async Task Complete()
    {
        await OnComplete.InvokeAsync();
    }

    private async Task SkipStep() => await OnSkip.InvokeAsync();

    /// <summary>
    /// Always removes the most recently staged vehicle, including vehicles the parent passed in,
    /// and does not reload its data; the form reopens empty.
    /// </summary>
    private void GoBack()
    {
        if (StagedVehicles.Count > 0)
            StagedVehicles.RemoveAt(StagedVehicles.Count - 1);

        // From the form, it steps back one slot when possible; from the prompt, it stays on the
        // current slot. For example, at _subStep 1 in the form, the first vehicle is removed and
        // the form returns to slot 0.
        if (!_showingComplete && _subStep > 0) _subStep--;
        _showingComplete = false;
        ResetForm();
    }

    /// <summary>
    /// Shared by SaveVehicle, AddAnother and GoBack to start each vehicle from a blank form.
    /// </summary>
    private void ResetForm()
    {
        _occupantCount = 0;
        // Trim is cleared too; manual mode has no trim input, so only a VIN decode can set it
        // again.
        _year = _make = _model = _trim = _color = _vin = _licensePlate = _state = null!;
        _spec = null;
        // Emptying both lists puts the typeaheads back into their "Enter year first" and "Select
        // make first" states.
        _makesForYear.Clear();
        _modelsForMake.Clear();
        // Each new vehicle starts in manual mode, whatever mode the last one used.
        _inputMode = "Manual";
    }

    /// <summary>
    /// Renders one labelled pill per spec field; the manual specs panel and the VIN results share
    /// it so both show the same fields in the same order.
    /// </summary>
    private RenderFragment SpecPills(VehicleLiteSpec s) => __builder =>
    {
        void pill(string key, string? val)
        {
            // Blank values and the literal "0" are skipped, so a spec with FrontOverhang "0" shows
            // no Front Overhang pill, and a spec with no usable values shows an empty row.
            if (string.IsNullOrWhiteSpace(val) || val == "0") return;
            __builder.OpenElement(0, "div"); __builder.AddAttribute(1, "class", "col-6 col-md-3");
            __builder.OpenElement(2, "div"); __builder.AddAttribute(3, "class", "vcs-result-pill");
            __builder.OpenElement(4, "span"); __builder.AddAttribute(5, "class", "vcs-key"); __builder.AddContent(6, key); __builder.CloseElement();
            __builder.OpenElement(7, "span"); __builder.AddAttribute(8, "class", "vcs-val"); __builder.AddContent(9, val); __builder.CloseElement();
            __builder.CloseElement(); __builder.CloseElement();
        }
        // Pill order here sets the display order; the labels give the unit each string is shown
        // in, and the values are not converted.
        pill("Curb Weight (lbs)", s.CurbWeight);
        pill("Front Weight (lbs)", s.WeightOnFront);
        pill("Rear Weight (lbs)", s.WeightOnRear);
        pill("Length (in)", s.CenterlineLength);
        pill("Width (in)", s.VehicleWidth);
        pill("Height (in)", s.Height);
        pill("Wheelbase (in)", s.Wheelbase);
        pill("Front Overhang (in)", s.FrontOverhang);
        pill("Front Track (in)", s.FrontTrack);
        pill("Rear Track (in)", s.RearTrack);
        pill("CG Height (in)", s.CgHeight);
        pill("Stability Ratio", s.StabilityRatio);
        pill("Stability Track Width (in)", s.StabilityTrackWidth);
        pill("Front Bumper Top (in)", s.HeightFrontBumperTop);
        pill("Rear Bumper Top (in)", s.HeightRearBumperTop);
        pill("Windshield Base (in)", s.HeightBaseWindshield);
        pill("Front Tire", s.FrontTireSize);
        pill("Rear Tire", s.RearTireSize);
        pill("Drive Wheels", s.DriveWheels);
        pill("Body Style", s.BodyStyle);
        pill("Doors", s.NumberOfDoors);
    };
}
