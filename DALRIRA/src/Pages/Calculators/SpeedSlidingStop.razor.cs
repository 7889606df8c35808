/*
 * Blazor page that works out the speed of a vehicle sliding to a stop from a distance d and a
 * coefficient of friction f, shown as S = √(30 × d × f). In static mode each input change, drop,
 * or update from the linked friction tab writes into the shared state object and runs Formulate,
 * which refreshes state.Speed through calcNew or sets an error message. In ranged mode two pairs
 * of range sliders define a grid, CalculateTable fills a distance-by-friction table with calcNew
 * results, and clicking a cell shows its worked steps. OnInitialized must load the tab's saved
 * state before the first render so the inputs show restored values.
 */
using DataProvider;
using DataProvider.Contracts;
using DataProvider.Models;
using DALRIRA.Shared;
using Formulas.KineticEnergyEquivalent;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Page reachable at /SpeedSlidingStop; the render tree is built by hand in BuildRenderTree and
    /// its two section helpers, and every event callback is created with this component as
    /// receiver, so Blazor re-renders it after each handler without explicit StateHasChanged calls.
    /// </summary>
    [Route("/SpeedSlidingStop")]
    public class SpeedSlidingStop : ComponentBase
    {
        /// <summary>
        /// Shared drag-and-drop holder; the drop handlers read its CurrentValue and call EndDrag
        /// once a value has been applied to an input.
        /// </summary>
        [Inject]
        private DataProvider.Services.VariableDragService dragService { get; set; }

        [Inject]
        private DataProvider.Services.SavedVariablesService savedVariables { get; set; }

        /// <summary>
        /// Supplies the active page, whose per-tab state, title and TabState this component reads,
        /// and opens linked child tabs.
        /// </summary>
        [Inject]
        private ITabManager TabManager { get; set; }

        /// <summary>
        /// Non-null means the static result area shows an error banner instead of the formula and
        /// result, and the step-by-step card is left out entirely.
        /// </summary>
        private string errorMessage;
        /// <summary>
        /// Does the actual speed calculation for both the static inputs and every ranged table
        /// cell, so both modes always agree on the result.
        /// </summary>
        private SpeedSlidingStopCalc calcNew = new();
        /// <summary>
        /// Replaced in OnInitialized by the active page's stored state object, so edits made here
        /// persist with the tab rather than with this component instance.
        /// </summary>
        private SpeedSlidingStopState state { get; set; } = new();

        /// <summary>
        /// Chooses which of the two sections BuildRenderTree draws; both pill buttons read it to
        /// mark the active one.
        /// </summary>
        private bool _useRangedValues = false;
        /// <summary>
        /// Distance slider bounds in whole feet, kept within 1..100 by the slider limits and kept
        /// so that min never exceeds max by the input handlers.
        /// </summary>
        private int _distMin = 10;
        private int _distMax = 50;
        /// <summary>
        /// Friction slider bounds in hundredths, limited to 0.01..1 by the sliders and rounded to
        /// two places when set from input.
        /// </summary>
        private decimal _cofMin = 0.25m;
        private decimal _cofMax = 0.75m;
        /// <summary>
        /// Jagged result grid, indexed [distance row][friction column]; null means no table has
        /// been calculated for the current slider values, which hides the table and the selection
        /// panel.
        /// </summary>
        private decimal[][] _tableData;
        /// <summary>
        /// Axis values used for the last calculated table; they start empty so the row and header
        /// loops have nothing to draw before the first calculation.
        /// </summary>
        private int[] _tableDistValues = Array.Empty<int>();
        private decimal[] _tableCofValues = Array.Empty<decimal>();
        /// <summary>
        /// Indexes of the clicked cell; the selection panel is drawn only when both have values.
        /// </summary>
        private int? _selectedRow;
        private int? _selectedCol;
        /// <summary>
        /// Copies of the clicked cell's axis values, kept so the selection panel and its steps can
        /// be drawn and recomputed without indexing the axis arrays again.
        /// </summary>
        private decimal _selectedDist;
        private decimal _selectedCof;

        /// <summary>
        /// Draws the heading and the mode toggle, then exactly one of the two sections; sequence
        /// numbers are fixed per code position and the two sections use separate ranges, so Blazor
        /// can diff them when the mode flips.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "Speed of vehicle sliding to a stop");
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\r\n\r\n");

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "pill-group pill-blue mb-3 mx-3");
            __builder.OpenElement(5, "button");
            // The trailing space plus "pill-active" marks the static button as current when ranged
            // mode is off.
            __builder.AddAttribute(6, "class", "pill-toggle " + (!_useRangedValues ? "pill-active" : ""));
            __builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SwitchToStatic));
            __builder.AddContent(8, "Static Values");
            __builder.CloseElement();
            __builder.AddMarkupContent(9, "\r\n    ");
            __builder.OpenElement(10, "button");
            __builder.AddAttribute(11, "class", "pill-toggle " + (_useRangedValues ? "pill-active" : ""));
            // Switching to ranged mode only flips the flag; any table or selection from earlier
            // was already cleared by SwitchToStatic or by slider input.
            __builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _useRangedValues = true; }));
            __builder.AddContent(13, "Ranged Values");
            __builder.CloseElement();
            __builder.CloseElement();

            // Only one section exists in the tree at a time, so switching modes discards the other
            // section's elements.
            if (!_useRangedValues)
            {
                BuildStaticSection(__builder);
            }
            else
            {
                BuildRangedSection(__builder);
            }
        }

        /// <summary>
        /// Builds the distance and friction inputs, the live result and the four-step breakdown,
        /// all read from state; a value of 0 in an input is treated as not yet entered and shown as
        /// its letter.
        /// </summary>
        private void BuildStaticSection(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "dark-card calc-inputs-card");
            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "row g-4");

            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "col-lg-6");
            __builder.AddMarkupContent(20, "<div class=\"calc-card-label\">Variables</div>\r\n                ");

            __builder.OpenElement(21, "div");
            __builder.AddAttribute(22, "class", "field");
            __builder.AddMarkupContent(23, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                    ");
            __builder.OpenElement(24, "div");
            __builder.AddAttribute(25, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(26);
            // Binds the input to the shared state; the ValueChanged handler below writes back and
            // recalculates, giving two-way binding without a bind directive.
            __builder.AddComponentParameter(27, "Value", state.Distance);
            // Each keystroke update stores the new distance and reruns Formulate, so speed and
            // error message stay in step with the inputs.
            __builder.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.Distance = v;
                Formulate();
            }));
            // Mouse-up over the input acts as the drop target for a dragged value.
            __builder.AddComponentParameter(29, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
            __builder.AddComponentParameter(30, "AriaLabel", "Distance (ft)");
            __builder.CloseComponent();
            __builder.AddMarkupContent(31, "\r\n                        ");
            __builder.AddMarkupContent(32, "<span class=\"variable-symbol\">d</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(33, "\r\n                ");

            __builder.OpenElement(34, "div");
            __builder.AddAttribute(35, "class", "field");
            __builder.AddMarkupContent(36, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                    ");
            __builder.OpenElement(37, "div");
            __builder.AddAttribute(38, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(39);
            __builder.AddComponentParameter(40, "Value", state.CoF);
            __builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.CoF = v;
                Formulate();
            }));
            __builder.AddComponentParameter(42, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            __builder.AddComponentParameter(43, "AriaLabel", "Coefficient of Friction (decimal)");
            __builder.CloseComponent();
            __builder.AddMarkupContent(44, "\r\n                        ");
            __builder.AddMarkupContent(45, "<span class=\"variable-symbol\">f</span>\r\n                        ");
            __builder.OpenElement(46, "a");
            __builder.AddAttribute(47, "class", "btn");
            // Opens the friction calculator in a linked tab whose result flows back through
            // HandleChildVariableChanged.
            __builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            __builder.AddContent(49, "Calculate Coefficient of Friction");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(50, "\r\n            ");

            __builder.OpenElement(51, "div");
            __builder.AddAttribute(52, "class", "col-lg-6");
            __builder.AddMarkupContent(53, "<div class=\"calc-card-label\">Result</div>");
            // With an error the save button is also hidden, so an invalid result cannot be stored
            // from this view.
            if (errorMessage != null)
            {
                __builder.OpenComponent<CalcErrorBanner>(54);
                __builder.AddComponentParameter(55, "Message", errorMessage);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(56, "div");
                __builder.AddAttribute(57, "class", "calc-result-formula");
                __builder.AddAttribute(58, "role", "status");
                __builder.AddAttribute(59, "aria-live", "polite");
                __builder.OpenElement(60, "div");
                __builder.AddAttribute(61, "class", "formula-line");
                __builder.AddMarkupContent(62, "\r\n                            S = ");
                __builder.OpenElement(63, "span");
                __builder.AddAttribute(64, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(65, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(66, "span");
                __builder.AddAttribute(67, "class", "sqrt-content");
                __builder.AddMarkupContent(68, " 30 × ");
                // Shows the letter d until a non-zero distance is entered, e.g. distance 0
                // displays "30 × d × 0.7".
                __builder.AddContent(69, state.Distance == 0 ? "d" : state.Distance.ToString());
                __builder.AddMarkupContent(70, " × ");
                __builder.AddContent(71, state.CoF == 0 ? "f" : state.CoF.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(72, "\r\n                        ");
                __builder.OpenElement(73, "div");
                __builder.AddAttribute(74, "class", "formula-line result-line");
                __builder.AddMarkupContent(75, "\r\n                            S = ");
                // The result stays a dash until both inputs are non-zero, even though Formulate
                // already computes a speed when only one of them is zero.
                __builder.AddContent(76, state.Distance == 0 || state.CoF == 0 ? "—" : state.Speed.ToString());
                __builder.AddMarkupContent(77, " mph\r\n                        ");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(78, "\r\n                    ");
                __builder.OpenElement(79, "button");
                __builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                __builder.AddContent(81, "Save Variable");
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            // The step card follows the same error rule as the result block above, so a negative
            // radicand hides both.
            if (errorMessage == null)
            {
                __builder.OpenElement(82, "div");
                __builder.AddAttribute(83, "class", "dark-card calc-step-card");
                __builder.AddMarkupContent(84, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n        ");
                __builder.OpenElement(85, "div");
                __builder.AddAttribute(86, "class", "pemdas-steps");
                __builder.AddMarkupContent(87, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">S = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × d × f </span></span></div></div></div>\r\n            ");

                __builder.OpenElement(88, "div");
                __builder.AddAttribute(89, "class", "pemdas-step");
                __builder.AddMarkupContent(90, "<div class=\"step-number\">2</div>\r\n                ");
                __builder.OpenElement(91, "div");
                __builder.AddAttribute(92, "class", "step-content");
                __builder.AddMarkupContent(93, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
                __builder.OpenElement(94, "div");
                __builder.AddAttribute(95, "class", "formula-box");
                __builder.AddContent(96, "S = ");
                __builder.OpenElement(97, "span");
                __builder.AddAttribute(98, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(99, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(100, "span");
                __builder.AddAttribute(101, "class", "sqrt-content");
                __builder.AddMarkupContent(102, " 30 × ");
                __builder.AddContent(103, state.Distance == 0 ? "d" : state.Distance.ToString());
                __builder.AddMarkupContent(104, " × ");
                __builder.AddContent(105, state.CoF == 0 ? "f" : state.CoF.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(106, "\r\n            ");

                __builder.OpenElement(107, "div");
                __builder.AddAttribute(108, "class", "pemdas-step");
                __builder.AddMarkupContent(109, "<div class=\"step-number\">3</div>\r\n                ");
                __builder.OpenElement(110, "div");
                __builder.AddAttribute(111, "class", "step-content");
                __builder.AddMarkupContent(112, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                    ");
                __builder.OpenElement(113, "div");
                __builder.AddAttribute(114, "class", "formula-box");
                __builder.AddContent(115, "S = ");
                __builder.OpenElement(116, "span");
                __builder.AddAttribute(117, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(118, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(119, "span");
                __builder.AddAttribute(120, "class", "sqrt-content");
                // Shows the radicand computed from state, e.g. d = 100 and f = 0.7 gives 2100; a
                // question mark is shown while either input is zero.
                __builder.AddContent(121, state.Distance == 0 || state.CoF == 0 ? "?" : RadicalInner.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(122, "\r\n            ");

                __builder.OpenElement(123, "div");
                __builder.AddAttribute(124, "class", "pemdas-step");
                __builder.AddMarkupContent(125, "<div class=\"step-number\">4</div>\r\n                ");
                __builder.OpenElement(126, "div");
                __builder.AddAttribute(127, "class", "step-content");
                __builder.AddMarkupContent(128, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                    ");
                __builder.OpenElement(129, "div");
                __builder.AddAttribute(130, "class", "formula-box result");
                __builder.AddContent(131, "S = ");
                __builder.AddContent(132, state.Distance == 0 || state.CoF == 0 ? "?" : state.Speed.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        /// <summary>
        /// Builds the two range pickers, the table button, the result table and the selected-cell
        /// breakdown; the table part is drawn only after CalculateTable has filled _tableData.
        /// </summary>
        private void BuildRangedSection(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(133, "div");
            __builder.AddAttribute(134, "class", "dark-card p-3");
            __builder.OpenElement(135, "div");
            __builder.AddAttribute(136, "class", "row");
            __builder.OpenElement(137, "div");
            __builder.AddAttribute(138, "class", "col-lg-12");

            __builder.OpenElement(139, "div");
            __builder.AddAttribute(140, "class", "mc-range-section");
            __builder.OpenElement(141, "div");
            __builder.AddAttribute(142, "class", "mc-range-header");
            __builder.AddMarkupContent(143, "<span class=\"mc-range-label\">Distance</span>\r\n                        ");
            __builder.OpenElement(144, "span");
            __builder.AddAttribute(145, "class", "mc-range-values");
            __builder.AddContent(146, _distMin);
            __builder.AddMarkupContent(147, " ft — ");
            __builder.AddContent(148, _distMax);
            __builder.AddContent(149, " ft");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(150, "\r\n                    ");
            __builder.OpenElement(151, "div");
            __builder.AddAttribute(152, "class", "mc-slider-wrapper");
            __builder.OpenElement(153, "div");
            __builder.AddAttribute(154, "class", "mc-slider-track-bg");
            __builder.OpenElement(155, "div");
            __builder.AddAttribute(156, "class", "mc-slider-track-fill");
            // The coloured fill between the two thumbs is positioned from the current bounds; see
            // GetDistTrackFillStyle for the percentages.
            __builder.AddAttribute(157, "style", GetDistTrackFillStyle());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(158, "\r\n                        ");
            __builder.OpenElement(159, "input");
            __builder.AddAttribute(160, "type", "range");
            __builder.AddAttribute(161, "class", "mc-range");
            // These attribute limits must match the 1 and 99 constants in GetDistTrackFillStyle,
            // or the fill will no longer line up with the thumbs.
            __builder.AddAttribute(162, "min", "1");
            __builder.AddAttribute(163, "max", "100");
            __builder.AddAttribute(164, "step", "1");
            __builder.AddAttribute(165, "value", _distMin);
            __builder.AddAttribute(166, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnDistMinInput));
            // When the thumbs meet, the minimum slider is raised above the maximum one so the
            // pointer grabs it, which lets the user pull the pair apart by moving the lower bound
            // down.
            __builder.AddAttribute(167, "style", "z-index:" + (_distMin >= _distMax ? 5 : 2));
            __builder.CloseElement();
            __builder.AddMarkupContent(168, "\r\n                        ");
            __builder.OpenElement(169, "input");
            __builder.AddAttribute(170, "type", "range");
            __builder.AddAttribute(171, "class", "mc-range");
            __builder.AddAttribute(172, "min", "1");
            __builder.AddAttribute(173, "max", "100");
            __builder.AddAttribute(174, "step", "1");
            __builder.AddAttribute(175, "value", _distMax);
            __builder.AddAttribute(176, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnDistMaxInput));
            __builder.AddAttribute(177, "style", "z-index:" + (_distMin >= _distMax ? 2 : 5));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(178, "\r\n                    ");
            __builder.AddMarkupContent(179, "<div class=\"mc-slider-limits\"><span>1 ft</span>\r\n                        <span>100 ft</span></div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(180, "\r\n\r\n                ");

            __builder.OpenElement(181, "div");
            __builder.AddAttribute(182, "class", "mc-range-section");
            __builder.OpenElement(183, "div");
            __builder.AddAttribute(184, "class", "mc-range-header");
            __builder.AddMarkupContent(185, "<span class=\"mc-range-label\">Coefficient of Friction</span>\r\n                        ");
            __builder.OpenElement(186, "span");
            __builder.AddAttribute(187, "class", "mc-range-values");
            // Header values use the current culture's F2 format, while the slider value attributes
            // below use invariant culture so the browser always receives a dot as decimal
            // separator.
            __builder.AddContent(188, _cofMin.ToString("F2"));
            __builder.AddMarkupContent(189, " — ");
            __builder.AddContent(190, _cofMax.ToString("F2"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(191, "\r\n                    ");
            __builder.OpenElement(192, "div");
            __builder.AddAttribute(193, "class", "mc-slider-wrapper");
            __builder.OpenElement(194, "div");
            __builder.AddAttribute(195, "class", "mc-slider-track-bg");
            __builder.OpenElement(196, "div");
            __builder.AddAttribute(197, "class", "mc-slider-track-fill");
            __builder.AddAttribute(198, "style", GetCofTrackFillStyle());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(199, "\r\n                        ");
            __builder.OpenElement(200, "input");
            __builder.AddAttribute(201, "type", "range");
            __builder.AddAttribute(202, "class", "mc-range");
            // Friction limits 0.01 and 1 must match the constants in GetCofTrackFillStyle.
            __builder.AddAttribute(203, "min", "0.01");
            __builder.AddAttribute(204, "max", "1");
            __builder.AddAttribute(205, "step", "0.01");
            // Invariant formatting matters here: a comma decimal would not be read as a number by
            // the range input.
            __builder.AddAttribute(206, "value", _cofMin.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            __builder.AddAttribute(207, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnCofMinInput));
            __builder.AddAttribute(208, "style", "z-index:" + (_cofMin >= _cofMax ? 5 : 2));
            __builder.CloseElement();
            __builder.AddMarkupContent(209, "\r\n                        ");
            __builder.OpenElement(210, "input");
            __builder.AddAttribute(211, "type", "range");
            __builder.AddAttribute(212, "class", "mc-range");
            __builder.AddAttribute(213, "min", "0.01");
            __builder.AddAttribute(214, "max", "1");
            __builder.AddAttribute(215, "step", "0.01");
            __builder.AddAttribute(216, "value", _cofMax.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            __builder.AddAttribute(217, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnCofMaxInput));
            // Same stacking rule as the distance sliders: the upper bound sits on top unless the
            // bounds are equal.
            __builder.AddAttribute(218, "style", "z-index:" + (_cofMin >= _cofMax ? 2 : 5));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(219, "\r\n                    ");
            __builder.AddMarkupContent(220, "<div class=\"mc-slider-limits\"><span>0.01</span>\r\n                        <span>1.00</span></div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(221, "\r\n\r\n                ");

            __builder.OpenElement(222, "button");
            __builder.AddAttribute(223, "class", "mc-calc-btn");
            // The table is only rebuilt on this click; moving a slider clears the old table
            // instead of recalculating it.
            __builder.AddAttribute(224, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CalculateTable));
            __builder.AddContent(225, "Calculate Monte Carlo Table");
            __builder.CloseElement();

            // Everything below exists only after a calculation; _tableData stays null after any
            // slider input until the button is pressed again.
            if (_tableData != null)
            {
                __builder.OpenElement(226, "div");
                __builder.AddAttribute(227, "class", "mc-table-wrapper");
                __builder.AddMarkupContent(228, "<p class=\"mc-table-label\">Results in mph &nbsp;·&nbsp; Rows: Distance (ft) &nbsp;·&nbsp; Columns: CoF</p>\r\n                        ");
                __builder.OpenElement(229, "div");
                __builder.AddAttribute(230, "class", "mc-table-scroll");
                __builder.OpenElement(231, "table");
                __builder.AddAttribute(232, "class", "mc-table");
                __builder.OpenElement(233, "thead");
                __builder.OpenElement(234, "tr");
                __builder.AddMarkupContent(235, "<th class=\"mc-th-corner\">d \\ f</th>");
                // Column headers come from the friction steps of the last calculation, not from
                // the current slider values.
                foreach (decimal cof in _tableCofValues)
                {
                    __builder.OpenElement(236, "th");
                    __builder.AddAttribute(237, "class", "mc-col-header");
                    __builder.AddContent(238, cof.ToString("F2"));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(239, "\r\n                                ");
                __builder.OpenElement(240, "tbody");
                // Sequence numbers inside these loops repeat for each row and cell; with no key
                // set, Blazor matches rows by position when the table is redrawn.
                for (int r = 0; r < _tableDistValues.Length; r++)
                {
                    // Copying the loop counters into locals gives each click lambda its own row
                    // and column; capturing r or c directly would leave every cell with the final
                    // loop value.
                    int rowIdx = r;
                    __builder.OpenElement(241, "tr");
                    __builder.OpenElement(242, "th");
                    __builder.AddAttribute(243, "class", "mc-row-header");
                    __builder.AddContent(244, _tableDistValues[rowIdx]);
                    __builder.CloseElement();
                    for (int c = 0; c < _tableCofValues.Length; c++)
                    {
                        int colIdx = c;
                        __builder.OpenElement(245, "td");
                        __builder.AddAttribute(246, "class", GetCellClass(rowIdx, colIdx));
                        // A cell click stores its indexes and axis values, which re-renders the
                        // table with that cell highlighted and opens the breakdown below.
                        __builder.AddAttribute(247, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectCell(rowIdx, colIdx)));
                        // Cells show the stored table values rounded to two places, while the
                        // panel below recomputes the speed at full precision.
                        __builder.AddContent(248, _tableData[rowIdx][colIdx].ToString("F2"));
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.OpenElement(249, "div");
                __builder.AddAttribute(250, "class", "mc-pemdas-wrapper");
                // Both indexes are required; slider input clears only the row, but the table
                // itself is then gone, so this panel cannot show stale indexes.
                if (_selectedRow.HasValue && _selectedCol.HasValue)
                {
                    __builder.OpenElement(251, "div");
                    __builder.AddAttribute(252, "class", "mc-cell-info");
                    __builder.AddMarkupContent(253, "<span class=\"mc-cell-info-label\">Selected Cell</span>\r\n                                ");
                    __builder.OpenElement(254, "span");
                    __builder.AddContent(255, "Distance = ");
                    __builder.OpenElement(256, "strong");
                    // The distance comes from an integer axis, so it shows without decimals, e.g.
                    // 30 rather than 30.00.
                    __builder.AddContent(257, _selectedDist);
                    __builder.AddContent(258, " ft");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(259, "\r\n                                ");
                    __builder.OpenElement(260, "span");
                    __builder.AddContent(261, "CoF = ");
                    __builder.OpenElement(262, "strong");
                    __builder.AddContent(263, _selectedCof.ToString("F2"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(264, "\r\n                                ");
                    __builder.OpenElement(265, "span");
                    __builder.AddContent(266, "Result = ");
                    __builder.OpenElement(267, "strong");
                    // Recomputed through calcNew from the stored axis values instead of read from
                    // the table, so it is not rounded to the table's two places.
                    __builder.AddContent(268, SelectedSpeed);
                    __builder.AddContent(269, " mph");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(270, "\r\n                            ");

                    __builder.OpenElement(271, "div");
                    __builder.AddAttribute(272, "class", "pemdas-section");
                    __builder.AddMarkupContent(273, "<p class=\"pemdas-header\">STEP-BY-STEP — PEMDAS</p>\r\n                                ");
                    __builder.OpenElement(274, "div");
                    __builder.AddAttribute(275, "class", "pemdas-steps");
                    __builder.AddMarkupContent(276, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                                        <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                                            <div class=\"formula-box\">S = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × d × f </span></span></div></div></div>\r\n                                    ");

                    __builder.OpenElement(277, "div");
                    __builder.AddAttribute(278, "class", "pemdas-step");
                    __builder.AddMarkupContent(279, "<div class=\"step-number\">2</div>\r\n                                        ");
                    __builder.OpenElement(280, "div");
                    __builder.AddAttribute(281, "class", "step-content");
                    __builder.AddMarkupContent(282, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                                            ");
                    __builder.OpenElement(283, "div");
                    __builder.AddAttribute(284, "class", "formula-box");
                    __builder.AddContent(285, "S = ");
                    __builder.OpenElement(286, "span");
                    __builder.AddAttribute(287, "class", "sqrt-wrapper");
                    __builder.AddMarkupContent(288, "<span class=\"sqrt-symbol\">√</span>");
                    __builder.OpenElement(289, "span");
                    __builder.AddAttribute(290, "class", "sqrt-content");
                    __builder.AddMarkupContent(291, " 30 × ");
                    __builder.AddContent(292, _selectedDist);
                    __builder.AddMarkupContent(293, " × ");
                    __builder.AddContent(294, _selectedCof.ToString("F2"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(295, "\r\n                                    ");

                    __builder.OpenElement(296, "div");
                    __builder.AddAttribute(297, "class", "pemdas-step");
                    __builder.AddMarkupContent(298, "<div class=\"step-number\">3</div>\r\n                                        ");
                    __builder.OpenElement(299, "div");
                    __builder.AddAttribute(300, "class", "step-content");
                    __builder.AddMarkupContent(301, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                                            ");
                    __builder.OpenElement(302, "div");
                    __builder.AddAttribute(303, "class", "formula-box");
                    __builder.AddContent(304, "S = ");
                    __builder.OpenElement(305, "span");
                    __builder.AddAttribute(306, "class", "sqrt-wrapper");
                    __builder.AddMarkupContent(307, "<span class=\"sqrt-symbol\">√</span>");
                    __builder.OpenElement(308, "span");
                    __builder.AddAttribute(309, "class", "sqrt-content");
                    // Radicand for the selected cell, e.g. distance 30 and friction 0.50 gives
                    // 450.
                    __builder.AddContent(310, SelectedRadicalInner);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(311, "\r\n                                    ");

                    __builder.OpenElement(312, "div");
                    __builder.AddAttribute(313, "class", "pemdas-step");
                    __builder.AddMarkupContent(314, "<div class=\"step-number\">4</div>\r\n                                        ");
                    __builder.OpenElement(315, "div");
                    __builder.AddAttribute(316, "class", "step-content");
                    __builder.AddMarkupContent(317, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                                            ");
                    __builder.OpenElement(318, "div");
                    __builder.AddAttribute(319, "class", "formula-box result");
                    __builder.AddContent(320, "S = ");
                    __builder.AddContent(321, SelectedSpeed);
                    __builder.AddContent(322, " mph");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    // Shown after a calculation until a cell is picked, and again after each
                    // recalculation because CalculateTable clears the selection.
                    __builder.AddMarkupContent(323, "<p class=\"mc-hint\">Click any cell in the table to view the step-by-step calculation for that combination.</p>");
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Radicand of the displayed formula from the static inputs; Formulate checks it for a
        /// negative value before calling calcNew.
        /// </summary>
        private decimal RadicalInner => 30 * state.Distance * state.CoF;
        /// <summary>
        /// Same radicand for the selected table cell, e.g. 30 × 14 × 0.30 = 126.0.
        /// </summary>
        private decimal SelectedRadicalInner => 30 * _selectedDist * _selectedCof;
        /// <summary>
        /// Evaluated on every render that shows the selection panel, and it is used twice there, so
        /// calcNew runs twice per render.
        /// </summary>
        private decimal SelectedSpeed => calcNew.Calculate(_selectedDist, _selectedCof);

        /// <summary>
        /// Maps the distance bounds onto the 1..100 slider track as CSS percentages for the fill
        /// bar.
        /// </summary>
        private string GetDistTrackFillStyle()
        {
            // The track spans 99 steps from 1 to 100, so 1 maps to 0% and 100 to 100%; for the
            // default 10 to 50 this gives left 9.09% and width 40.40%.
            double left = (_distMin - 1) / 99.0 * 100;
            double width = (_distMax - _distMin) / 99.0 * 100;
            return $"left:{left:F2}%;width:{Math.Max(width, 0):F2}%";
        }

        /// <summary>
        /// Same mapping for the friction track, which spans 0.99 from 0.01 to 1.
        /// </summary>
        private string GetCofTrackFillStyle()
        {
            // For the default 0.25 to 0.75 this gives left 24.24% and width 50.51%; the decimal
            // difference is converted to double before dividing by 0.99.
            double left = ((double)(_cofMin - 0.01m)) / 0.99 * 100;
            double width = (double)(_cofMax - _cofMin) / 0.99 * 100;
            return $"left:{left:F2}%;width:{Math.Max(width, 0):F2}%";
        }

        /// <summary>
        /// Sets the lower distance bound from the slider, clamped so it never passes the upper
        /// bound, and drops the now outdated table.
        /// </summary>
        private void OnDistMinInput(ChangeEventArgs e)
        {
            // A value that cannot be parsed leaves the bound unchanged, but the table is still
            // cleared below.
            if (int.TryParse(e.Value?.ToString(), out int val))
                _distMin = Math.Min(val, _distMax);
            // Clearing the table rather than recomputing it means results are only rebuilt by the
            // calculate button, keeping slider dragging cheap.
            _tableData = null;
            _selectedRow = null;
        }

        private void OnDistMaxInput(ChangeEventArgs e)
        {
            if (int.TryParse(e.Value?.ToString(), out int val))
                _distMax = Math.Max(val, _distMin);
            _tableData = null;
            _selectedRow = null;
        }

        /// <summary>
        /// Lower friction bound: parsed with invariant culture to match the dot-formatted slider
        /// value, rounded to two places, then clamped to the upper bound.
        /// </summary>
        private void OnCofMinInput(ChangeEventArgs e)
        {
            // NumberStyles.Any with invariant culture accepts the browser's "0.25" form whatever
            // the server's culture is.
            if (decimal.TryParse(e.Value?.ToString(),
                System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out decimal val))
                _cofMin = Math.Min(Math.Round(val, 2), _cofMax);
            _tableData = null;
            _selectedRow = null;
        }

        /// <summary>
        /// Upper friction bound, the mirror of OnCofMinInput: rounded to two places and never
        /// allowed below the lower bound.
        /// </summary>
        private void OnCofMaxInput(ChangeEventArgs e)
        {
            if (decimal.TryParse(e.Value?.ToString(),
                System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out decimal val))
                _cofMax = Math.Max(Math.Round(val, 2), _cofMin);
            _tableData = null;
            _selectedRow = null;
        }

        /// <summary>
        /// Leaving ranged mode discards the table and selection, so returning to ranged mode starts
        /// without results until the button is pressed.
        /// </summary>
        private void SwitchToStatic()
        {
            _useRangedValues = false;
            _tableData = null;
            _selectedRow = null;
            _selectedCol = null;
        }

        /// <summary>
        /// Builds up to 11 distance rows and up to 11 friction columns from the current bounds and
        /// fills each cell with calcNew's speed, at most 121 calls.
        /// </summary>
        private void CalculateTable()
        {
            _tableDistValues = ComputeDistSteps(_distMin, _distMax);
            _tableCofValues = ComputeCofSteps(_cofMin, _cofMax);
            // One inner array per distance row, each sized to the friction column count, so
            // _tableData[r][c] pairs _tableDistValues[r] with _tableCofValues[c].
            _tableData = new decimal[_tableDistValues.Length][];
            for (int r = 0; r < _tableDistValues.Length; r++)
            {
                _tableData[r] = new decimal[_tableCofValues.Length];
                for (int c = 0; c < _tableCofValues.Length; c++)
                    _tableData[r][c] = calcNew.Calculate(_tableDistValues[r], _tableCofValues[c]);
            }
            // Indexes from an earlier table could point outside or at different values in the new
            // one, so the selection is reset.
            _selectedRow = null;
            _selectedCol = null;
        }

        /// <summary>
        /// Records the clicked cell and copies its axis values for the breakdown panel; the indexes
        /// come from the loops over the current axes, so they are in range.
        /// </summary>
        private void SelectCell(int row, int col)
        {
            _selectedRow = row;
            _selectedCol = col;
            // Integer distance widened to decimal for the shared calculation and display.
            _selectedDist = _tableDistValues[row];
            _selectedCof = _tableCofValues[col];
        }

        /// <summary>
        /// Only the one cell matching both stored indexes gets the extra highlight class.
        /// </summary>
        private string GetCellClass(int row, int col) =>
            _selectedRow == row && _selectedCol == col ? "mc-cell mc-selected" : "mc-cell";

        /// <summary>
        /// Picks evenly spaced whole-foot distances from min to max inclusive, using every value
        /// when there are 11 or fewer and otherwise 11 points.
        /// </summary>
        private static int[] ComputeDistSteps(int min, int max)
        {
            int diff = max - min;
            // Equal bounds give a single row, which also avoids dividing by zero when steps is 1.
            if (diff == 0) return new[] { min };
            // Range 10..13 gives diff 3 and 4 steps: 10, 11, 12, 13; range 10..50 gives 11 steps
            // of 4 ft: 10, 14, 18, ... 50.
            int steps = Math.Min(diff + 1, 11);
            var result = new int[steps];
            // Each point is min + i × diff / (steps − 1) rounded to the nearest foot with
            // Math.Round's round-half-to-even default; for 1..100, i = 5 gives 50.5, which becomes
            // 50.
            for (int i = 0; i < steps; i++)
                result[i] = (int)Math.Round(min + (double)i * diff / (steps - 1));
            return result;
        }

        /// <summary>
        /// Picks evenly spaced friction values in hundredths from min to max inclusive, at most 11
        /// of them.
        /// </summary>
        private static decimal[] ComputeCofSteps(decimal min, decimal max)
        {
            // Counts hundredth steps between the bounds, e.g. 0.25..0.75 gives 50; bounds set by
            // the input handlers are already two-place values, so the division is exact.
            int diff = (int)Math.Round((max - min) / 0.01m);
            if (diff == 0) return new[] { min };
            // 0.25..0.75 gives 11 steps of 0.05: 0.25, 0.30, ... 0.75; 0.25..0.28 gives 4 steps:
            // 0.25, 0.26, 0.27, 0.28.
            int steps = Math.Min(diff + 1, 11);
            var result = new decimal[steps];
            // Each point is rounded back to two places so headers and calculations use the same
            // values, e.g. 0.25 + 1 × 0.50 / 10 = 0.30.
            for (int i = 0; i < steps; i++)
                result[i] = Math.Round(min + i * (max - min) / (steps - 1), 2);
            return result;
        }

        /// <summary>
        /// Recomputes the static result from state and decides whether an error is shown; every
        /// input path calls it after changing distance or friction.
        /// </summary>
        private void Formulate()
        {
            // Both inputs at zero is the untouched form: no error and no calculation, leaving
            // state.Speed as it was.
            if (state.Distance == 0 && state.CoF == 0) { errorMessage = null; return; }
            // A negative radicand, possible only if one input is negative, sets the error and
            // skips the calculation, so state.Speed keeps its previous value.
            if (RadicalInner < 0) { errorMessage = "Cannot take the square root of a negative number. Please check your inputs."; return; }
            errorMessage = null;
            // Runs even when only one input is zero; the display still shows a dash in that case.
            state.Speed = calcNew.Calculate(state.Distance, state.CoF);
        }

        /// <summary>
        /// Opens a linked tab hosting the given component, passing the current friction in and
        /// receiving updates through a callback.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            // The fragment is rendered by the tab host, but it captures this component's state and
            // callback, so results land here.
            RenderFragment childContent = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // The parameter names must match the child component's parameter and its Changed
                // callback, or Blazor will not bind them.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, HandleChildVariableChanged));
                builder.CloseComponent();
            };
            // The active page is passed as the parent, tying the new tab to the calculator tab it
            // was opened from.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
        }

        /// <summary>
        /// Receives friction from the linked tab, stores it in the shared state and recalculates;
        /// the callback was created with this component as receiver, so it re-renders afterwards.
        /// </summary>
        private Task HandleChildVariableChanged(decimal NewValue)
        {
            state.CoF = NewValue;
            Formulate();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Loads the tab's stored state before the first render, so reopening the tab shows its
        /// earlier inputs.
        /// </summary>
        protected override void OnInitialized()
        {
            // State is keyed by the calculation type name, so each page keeps one state object for
            // this calculator; with no active page a fresh unshared state is used.
            state = TabManager.GetActivePage()?
                .GetOrCreateState<SpeedSlidingStopState>(ECalcType.SPEED_SLIDING_STOP.ToString()) ?? new SpeedSlidingStopState();
            // Recalculating right away makes restored inputs show a current speed or error on the
            // first render.
            Formulate();
        }

        /// <summary>
        /// Stores the current speed as a saved variable, labelled "Speed", with the page title (or
        /// "Calculator" when no page is active), the tab state, the d and f inputs, and the four
        /// text steps.
        /// </summary>
        private void AddVariable()
        {
            var steps = BuildSteps();
            // Uses state.Speed as last set by Formulate; the "G" format writes the inputs without
            // padding, e.g. 0.70 stays "0.70" and 100 stays "100".
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "d", state.Distance.ToString("G") },
                    { "f", state.CoF.ToString("G") }
                },
                steps);
        }

        /// <summary>
        /// Applies a dragged value to the friction input, but only while the drag service reports
        /// an active drag that holds a value.
        /// </summary>
        private void OnDropCoF(MouseEventArgs e)
        {
            // A mouse-up with no drag in progress does nothing, so ordinary clicks in the input
            // leave the value alone.
            if (dragService.IsDragging)
            {
                var val = dragService.CurrentValue;
                if (val.HasValue)
                {
                    state.CoF = val.GetValueOrDefault();
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        /// <summary>
        /// Applies a dragged value to the distance input on mouse-up, ends the drag and
        /// recalculates.
        /// </summary>
        private void OnDropDistance(MouseEventArgs e)
        {
            Console.WriteLine("On Drop Fired");
            // Here the value is applied whenever the drag service holds one, without checking
            // IsDragging first.
            var val = dragService.CurrentValue;
            if (val.HasValue)
            {
                state.Distance = val.GetValueOrDefault();
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Text form of the four displayed steps, saved alongside the variable by AddVariable;
        /// values print at full precision rather than with the table's two-place formatting.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new FormulaStep { Label = "FORMULA", Content = "S = √( 30 × d × f )" },
                new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"S = √( 30 × {state.Distance} × {state.CoF} )" },
                new FormulaStep { Label = "EVALUATE INSIDE THE RADICAL", Content = $"S = √( {RadicalInner} )" },
                new FormulaStep { Label = "TAKE THE SQUARE ROOT — RESULT", Content = $"S = {state.Speed}" }
            };
        }
    }
}
