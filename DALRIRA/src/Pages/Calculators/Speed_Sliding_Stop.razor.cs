/*
 * A Blazor page at /SpeedSlidingStop that gives the speed of a vehicle sliding to a stop from a
 * skid distance d in feet and a coefficient of friction f, shown as S = √(30 × d × f). In static
 * mode an input can be typed, dropped from the drag service or sent back from a linked child tab.
 * Each of these writes into SpeedSlidingStopState and calls Formulate, which stores
 * SpeedSlidingStopCalc's result in state.Speed; the result card and step cards read it at the next
 * render. In ranged mode, paired sliders set distance and friction bounds, and CalculateTable
 * turns each pair into at most 11 evenly spaced values and fills a grid using the same calculator.
 * Clicking a cell copies its inputs into the selected fields that drive a second step-by-step
 * panel. Any slider change discards the grid and the selection, so a table is shown only for the
 * bounds it was built from.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Formulas.KineticEnergyEquivalent;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Reached at the /SpeedSlidingStop route. It is a plain ComponentBase whose markup comes entirely
/// from BuildRenderTree below.
/// </summary>
[Route("/SpeedSlidingStop")]
public class SpeedSlidingStop : ComponentBase
{
    /// <summary>
    /// Shared drag state. The MouseUp handlers on both static inputs read its CurrentValue and end
    /// the drag once they have taken the value.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; }
    /// <summary>
    /// Receives the current result, its two inputs and the text step list when Save Variable is
    /// clicked.
    /// </summary>
    [Inject] private SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Supplies the active page, which holds this calculator's state object and its tab state. It
    /// also opens the linked friction tab.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; }

    /// <summary>
    /// One calculator instance serves both modes: Formulate, every table cell and SelectedSpeed all
    /// call its Calculate(distance, cof).
    /// </summary>
    private Formulas.KineticEnergyEquivalent.SpeedSlidingStopCalc calcNew = new();
    /// <summary>
    /// Holds Distance, CoF and Speed for static mode. OnInitialized replaces this default with the
    /// object held by the active page, so edits land in that page's state.
    /// </summary>
    private DataProvider.Models.SpeedSlidingStopState state { get; set; } = new();

    // Ranged mode state
    private bool _useRangedValues = false;
    /// <summary>
    /// Ranged-mode bounds are plain fields on this instance, not part of state, so a new instance
    /// starts again at 10–50 ft and 0.25–0.75. Distance bounds are whole feet on the slider's 1–100
    /// scale, and the input handlers keep min ≤ max.
    /// </summary>
    private int _distMin = 10;
    private int _distMax = 50;
    /// <summary>
    /// Friction bounds are kept to two decimals by the handlers, on the slider's 0.01–1 scale.
    /// </summary>
    private decimal _cofMin = 0.25m;
    private decimal _cofMax = 0.75m;
    /// <summary>
    /// Row and column values the current grid was built from. They stay matched to _tableData
    /// because CalculateTable assigns all three together.
    /// </summary>
    private int[] _tableDistValues = Array.Empty<int>();
    private decimal[] _tableCofValues = Array.Empty<decimal>();
    /// <summary>
    /// null means there is no grid, and render skips both the table and the selection panel. Every
    /// slider change and the switch back to static mode reset it to null.
    /// </summary>
    private decimal[][] _tableData = null;

    /// <summary>
    /// Row and column of the clicked cell. The selection panel renders only when both have values.
    /// </summary>
    private int? _selectedRow = null;
    private int? _selectedCol = null;
    /// <summary>
    /// Copies of the clicked cell's inputs. The selection panel and the Selected* properties read
    /// these instead of indexing the table arrays again.
    /// </summary>
    private decimal _selectedDist = 0;
    private decimal _selectedCof = 0;

    /// <summary>
    /// Runs once, before the first render, so state is in place before any input or result is
    /// drawn.
    /// </summary>
    protected override void OnInitialized()
    {
        // Looks up state on the active page under the calculator type's name. With no active page,
        // or a null result, a fresh state is used and the values live only on this instance.
        state = this.TabManager.GetActivePage()?
            .GetOrCreateState<SpeedSlidingStopState>(ECalcType.SPEED_SLIDING_STOP.ToString())
            ?? new SpeedSlidingStopState();
    }

    /// <summary>
    /// Builds the page in three parts: a heading, a two-pill mode toggle, and then one body chosen
    /// by _useRangedValues. The body is either the static input, result and step cards, or the
    /// ranged sliders, grid and selection panel.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
        __builder.AddComponentParameter(1, "Title", "Speed of vehicle sliding to a stop");
        __builder.CloseComponent();

        __builder.AddMarkupContent(2, "\r\n\r\n");

        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "pill-group pill-blue mb-3 mx-3");

        __builder.OpenElement(5, "button");
        // The highlight follows _useRangedValues, so exactly one of the two pills carries
        // pill-active.
        __builder.AddAttribute(6, "class", "pill-toggle " + (!_useRangedValues ? "pill-active" : ""));
        // Returning to static mode goes through SwitchToStatic so that the grid and the selection
        // are dropped.
        __builder.AddAttribute(7, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(
                this, () => SwitchToStatic()));
        __builder.AddContent(8, "Static Values");
        __builder.CloseElement();

        __builder.AddMarkupContent(9, "\r\n    ");

        __builder.OpenElement(10, "button");
        __builder.AddAttribute(11, "class", "pill-toggle " + (_useRangedValues ? "pill-active" : ""));
        // Switching to ranged mode only flips the flag. Bounds set earlier on this instance are
        // kept, and no table exists until Calculate is clicked.
        __builder.AddAttribute(12, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(
                this, () => { _useRangedValues = true; }));
        __builder.AddContent(13, "Ranged Values");
        __builder.CloseElement();

        __builder.CloseElement();

        // Only one mode's markup exists at a time, so switching modes removes the other mode's
        // elements from the page.
        if (!_useRangedValues)
        {
            // ── STATIC MODE ──
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "dark-card calc-inputs-card");

            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "row g-4");
            {
                // Inputs column
                __builder.OpenElement(18, "div");
                __builder.AddAttribute(19, "class", "col-lg-6");
                __builder.AddMarkupContent(20, "<div class=\"calc-card-label\">Variables</div>\r\n                ");

                // Distance
                __builder.OpenElement(21, "div");
                __builder.AddAttribute(22, "class", "field");
                __builder.AddMarkupContent(23, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                    ");
                __builder.OpenElement(24, "div");
                __builder.AddAttribute(25, "class", "calc-field-row variable-drop");
                __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(26);
                // Shows state.Distance. Each change writes the value back and recalculates at
                // once, so the result card and step cards update on the next render.
                __builder.AddComponentParameter(27, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>((state.Distance)));
                __builder.AddComponentParameter(28, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<decimal>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, 
                (v) => { state.Distance = v; Formulate(); })));
                // Releasing the mouse over this field lets OnDropDistance take a dragged value
                // from the drag service.
                __builder.AddComponentParameter(29, "MouseUp", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropDistance)));
                __builder.CloseComponent();
                __builder.AddMarkupContent(30, "\r\n                        ");
                __builder.AddMarkupContent(31, "<span class=\"variable-symbol\">d</span>");
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(32, "\r\n                ");

                // Coefficient of Friction
                __builder.OpenElement(33, "div");
                __builder.AddAttribute(34, "class", "field");
                __builder.AddMarkupContent(35, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                    ");
                __builder.OpenElement(36, "div");
                __builder.AddAttribute(37, "class", "calc-field-row variable-drop");
                __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(38);
                // Same wiring as distance: a value change writes state.CoF and recalculates.
                __builder.AddComponentParameter(39, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>((state.CoF)));
                __builder.AddComponentParameter(40, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<decimal>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, 
                (v) => { state.CoF = v; Formulate(); })));
                // Drops here go to OnDropCoF, which also requires the drag service to report an
                // active drag.
                __builder.AddComponentParameter(41, "MouseUp", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
               
                    OnDropCoF)));
                __builder.CloseComponent();
                __builder.AddMarkupContent(42, "\r\n                        ");
                __builder.AddMarkupContent(43, "<span class=\"variable-symbol\">f</span>\r\n                        ");
                __builder.OpenElement(44, "a");
                __builder.AddAttribute(45, "class", "btn");
                // Opens a linked CoFMain tab. Its result comes back through
                // HandleChildVariableChanged into state.CoF.
                __builder.AddAttribute(46, "onclick",
                    Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(
                        this, () =>
                        {
                            AddChildTab<CoFMain>("Coefficient of Friction");
                        }));

                __builder.AddContent(47, "Calculate Coefficient of Friction");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(48, "\r\n            ");

                // Result column
                __builder.OpenElement(49, "div");
                __builder.AddAttribute(50, "class", "col-lg-6");
                __builder.AddMarkupContent(51, "<div class=\"calc-card-label\">Result</div>\r\n                ");
                __builder.OpenElement(52, "div");
                __builder.AddAttribute(53, "class", "calc-result-formula");
                __builder.OpenElement(54, "div");
                __builder.AddAttribute(55, "class", "formula-line");
                __builder.AddMarkupContent(56, "\r\n                        S = ");
                __builder.OpenElement(57, "span");
                __builder.AddAttribute(58, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(59, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(60, "span");
                __builder.AddAttribute(61, "class", "sqrt-content");
                __builder.AddMarkupContent(62, " 30 × ");
                // A zero input is shown as its letter, so the formula reads as a template until a
                // value is entered. For example, d = 0 and f = 0.7 renders √ 30 × d × 0.7.
                __builder.AddContent(63, state.Distance == 0m ? "d" : state.Distance.ToString());
                __builder.AddMarkupContent(64, " × ");
                __builder.AddContent(65, state.CoF == 0m ? "f" : state.CoF.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(66, "\r\n                    ");
                __builder.OpenElement(67, "div");
                __builder.AddAttribute(68, "class", "formula-line result-line");
                __builder.AddMarkupContent(69, "\r\n                        S = ");
                // The result appears only when both inputs are nonzero; otherwise a dash is shown,
                // whatever state.Speed holds.
                __builder.AddContent(70, state.Distance == 0m || state.CoF == 0m ? "—" : state.Speed.ToString());
                __builder.AddMarkupContent(71, " mph\r\n                    ");
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(72, "\r\n                ");

                // Save Variable button
                __builder.OpenElement(73, "button");
                // Saves state.Speed together with both inputs and the text steps. Nothing here
                // stops a save while an input is zero.
                __builder.AddAttribute(74, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(
                        this, () => AddVariable()));
                __builder.AddContent(75, "Save Variable");
                __builder.CloseElement();

                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();

            // Step-by-step
            __builder.OpenElement(76, "div");
            __builder.AddAttribute(77, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(78, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n        ");
            __builder.OpenElement(79, "div");
            __builder.AddAttribute(80, "class", "pemdas-steps");
            // Step 1 is the fixed formula. Steps 2–4 apply the same zero-placeholder rules as the
            // result card.
            __builder.AddMarkupContent(81, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">S = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × d × f </span></span></div></div></div>\r\n            ");

            __builder.OpenElement(82, "div");
            __builder.AddAttribute(83, "class", "pemdas-step");
            __builder.AddMarkupContent(84, "<div class=\"step-number\">2</div>\r\n                ");
            __builder.OpenElement(85, "div");
            __builder.AddAttribute(86, "class", "step-content");
            __builder.AddMarkupContent(87, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
            __builder.OpenElement(88, "div");
            __builder.AddAttribute(89, "class", "formula-box");
            __builder.AddContent(90, "S = ");
            __builder.OpenElement(91, "span");
            __builder.AddAttribute(92, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(93, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(94, "span");
            __builder.AddAttribute(95, "class", "sqrt-content");
            __builder.AddMarkupContent(96, " 30 × ");
            __builder.AddContent(97, state.Distance == 0m ? "d" : state.Distance.ToString());
            __builder.AddMarkupContent(98, " × ");
            __builder.AddContent(99, state.CoF == 0m ? "f" : state.CoF.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.AddMarkupContent(100, "\r\n            ");

            __builder.OpenElement(101, "div");
            __builder.AddAttribute(102, "class", "pemdas-step");
            __builder.AddMarkupContent(103, "<div class=\"step-number\">3</div>\r\n                ");
            __builder.OpenElement(104, "div");
            __builder.AddAttribute(105, "class", "step-content");
            __builder.AddMarkupContent(106, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                    ");
            __builder.OpenElement(107, "div");
            __builder.AddAttribute(108, "class", "formula-box");
            __builder.AddContent(109, "S = ");
            __builder.OpenElement(110, "span");
            __builder.AddAttribute(111, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(112, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(113, "span");
            __builder.AddAttribute(114, "class", "sqrt-content");
            // Shows RadicalInner, which is 30 × d × f rounded to four places. For example, d = 100
            // and f = 0.75 gives 30 × 100 × 0.75 = 2250.
            __builder.AddContent(115, state.Distance == 0m || state.CoF == 0m ? "?" : RadicalInner.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            __builder.AddMarkupContent(116, "\r\n            ");

            __builder.OpenElement(117, "div");
            __builder.AddAttribute(118, "class", "pemdas-step");
            __builder.AddMarkupContent(119, "<div class=\"step-number\">4</div>\r\n                ");
            __builder.OpenElement(120, "div");
            __builder.AddAttribute(121, "class", "step-content");
            __builder.AddMarkupContent(122, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                    ");
            __builder.OpenElement(123, "div");
            __builder.AddAttribute(124, "class", "formula-box result");
            __builder.AddContent(125, "S = ");
            // The final step reuses state.Speed from the last Formulate call and does not
            // recompute it.
            __builder.AddContent(126, state.Distance == 0m || state.CoF == 0m ? "?" : state.Speed.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            // ── RANGED MODE ──
            __builder.OpenElement(127, "div");
            __builder.AddAttribute(128, "class", "dark-card p-3");
            __builder.OpenElement(129, "div");
            __builder.AddAttribute(130, "class", "row");

            // Controls column
            __builder.OpenElement(131, "div");
            __builder.AddAttribute(132, "class", "col-lg-12");

            // Distance range slider
            __builder.OpenElement(133, "div");
            __builder.AddAttribute(134, "class", "mc-range-section");
            __builder.OpenElement(135, "div");
            __builder.AddAttribute(136, "class", "mc-range-header");
            __builder.AddMarkupContent(137, "<span class=\"mc-range-label\">Distance</span>\r\n                        ");
            __builder.OpenElement(138, "span");
            __builder.AddAttribute(139, "class", "mc-range-values");
            __builder.AddContent(140, _distMin);
            __builder.AddMarkupContent(141, " ft — ");
            __builder.AddContent(142, _distMax);
            __builder.AddContent(143, " ft");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(144, "\r\n                    ");
            __builder.OpenElement(145, "div");
            __builder.AddAttribute(146, "class", "mc-slider-wrapper");
            __builder.OpenElement(147, "div");
            __builder.AddAttribute(148, "class", "mc-slider-track-bg");
            __builder.OpenElement(149, "div");
            __builder.AddAttribute(150, "class", "mc-slider-track-fill");
            // The fill bar spans the selected distance range. Its left offset and width come from
            // GetDistTrackFillStyle.
            __builder.AddAttribute(151, "style", GetDistTrackFillStyle());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(152, "\r\n                        ");
            __builder.OpenElement(153, "input");
            __builder.AddAttribute(154, "type", "range");
            __builder.AddAttribute(155, "class", "mc-range");
            // Both thumbs share the 1–100 ft scale in 1 ft steps, which matches the 99 ft span the
            // fill math divides by.
            __builder.AddAttribute(156, "min", "1");
            __builder.AddAttribute(157, "max", "100");
            __builder.AddAttribute(158, "step", "1");
            // oninput hands the raw slider string to OnDistMinInput, which parses it and clamps it
            // against _distMax.
            __builder.AddAttribute(159, "value", _distMin);
            __builder.AddAttribute(160, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnDistMinInput));
            // The two range inputs overlap. When the min bound reaches or passes the max, the min
            // input is stacked above the max input (z-index 5 over 2); otherwise the max input is
            // on top.
            __builder.AddAttribute(161, "style", "z-index:" + (_distMin >= _distMax ? "5" : "2"));
            __builder.CloseElement();
            __builder.AddMarkupContent(162, "\r\n                        ");
            __builder.OpenElement(163, "input");
            __builder.AddAttribute(164, "type", "range");
            __builder.AddAttribute(165, "class", "mc-range");
            __builder.AddAttribute(166, "min", "1");
            __builder.AddAttribute(167, "max", "100");
            __builder.AddAttribute(168, "step", "1");
            __builder.AddAttribute(169, "value", _distMax);
            __builder.AddAttribute(170, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnDistMaxInput));
            // Mirrors the min input's z-index, so the two inputs always hold opposite stacking
            // values.
            __builder.AddAttribute(171, "style", "z-index:" + (_distMin >= _distMax ? "2" : "5"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(172, "\r\n                    ");
            __builder.AddMarkupContent(173, "<div class=\"mc-slider-limits\"><span>1 ft</span>\r\n                        <span>100 ft</span></div>");
            __builder.CloseElement();

            __builder.AddMarkupContent(174, "\r\n\r\n                ");

            // CoF range slider
            __builder.OpenElement(175, "div");
            __builder.AddAttribute(176, "class", "mc-range-section");
            __builder.OpenElement(177, "div");
            __builder.AddAttribute(178, "class", "mc-range-header");
            __builder.AddMarkupContent(179, "<span class=\"mc-range-label\">Coefficient of Friction</span>\r\n                        ");
            __builder.OpenElement(180, "span");
            __builder.AddAttribute(181, "class", "mc-range-values");
            // The header shows the bounds with two decimals in the current culture. The slider
            // value attributes below use the invariant culture, so the browser always receives a
            // dot as the decimal separator.
            __builder.AddContent(182, _cofMin.ToString("F2"));
            __builder.AddMarkupContent(183, " — ");
            __builder.AddContent(184, _cofMax.ToString("F2"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(185, "\r\n                    ");
            __builder.OpenElement(186, "div");
            __builder.AddAttribute(187, "class", "mc-slider-wrapper");
            __builder.OpenElement(188, "div");
            __builder.AddAttribute(189, "class", "mc-slider-track-bg");
            __builder.OpenElement(190, "div");
            __builder.AddAttribute(191, "class", "mc-slider-track-fill");
            __builder.AddAttribute(192, "style", GetCofTrackFillStyle());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(193, "\r\n                        ");
            __builder.OpenElement(194, "input");
            __builder.AddAttribute(195, "type", "range");
            __builder.AddAttribute(196, "class", "mc-range");
            __builder.AddAttribute(197, "min", "0.01");
            __builder.AddAttribute(198, "max", "1");
            __builder.AddAttribute(199, "step", "0.01");
            // Invariant formatting matches the invariant parse in OnCofMinInput; for example, 0.25
            // is sent as "0.25".
            __builder.AddAttribute(200, "value", _cofMin.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            __builder.AddAttribute(201, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnCofMinInput));
            __builder.AddAttribute(202, "style", "z-index:" + (_cofMin >= _cofMax ? "5" : "2"));
            __builder.CloseElement();
            __builder.AddMarkupContent(203, "\r\n                        ");
            __builder.OpenElement(204, "input");
            __builder.AddAttribute(205, "type", "range");
            __builder.AddAttribute(206, "class", "mc-range");
            __builder.AddAttribute(207, "min", "0.01");
            __builder.AddAttribute(208, "max", "1");
            __builder.AddAttribute(209, "step", "0.01");
            __builder.AddAttribute(210, "value", _cofMax.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            __builder.AddAttribute(211, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnCofMaxInput));
            __builder.AddAttribute(212, "style", "z-index:" + (_cofMin >= _cofMax ? "2" : "5"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(213, "\r\n                    ");
            __builder.AddMarkupContent(214, "<div class=\"mc-slider-limits\"><span>0.01</span>\r\n                        <span>1.00</span></div>");
            __builder.CloseElement();

            __builder.AddMarkupContent(215, "\r\n\r\n                ");

            __builder.OpenElement(216, "button");
            __builder.AddAttribute(217, "class", "mc-calc-btn");
            // Builds the grid from the current bounds. After any slider change no table is shown
            // until this is clicked again.
            __builder.AddAttribute(218, "onclick",
                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(
                    this, () => CalculateTable()));
            __builder.AddContent(219, "Calculate Monte Carlo Table");
            __builder.CloseElement();

            // The table and selection panel appear only if CalculateTable has run since the last
            // bound change or mode switch.
            if (_tableData != null)
            {
                __builder.OpenElement(220, "div");
                __builder.AddAttribute(221, "class", "mc-table-wrapper");
                __builder.AddMarkupContent(222, "<p class=\"mc-table-label\">Results in mph &nbsp;·&nbsp; Rows: Distance (ft) &nbsp;·&nbsp; Columns: CoF</p>\r\n                        ");
                __builder.OpenElement(223, "div");
                __builder.AddAttribute(224, "class", "mc-table-scroll");
                __builder.OpenElement(225, "table");
                __builder.AddAttribute(226, "class", "mc-table");
                __builder.OpenElement(227, "thead");
                __builder.OpenElement(228, "tr");
                // The corner cell labels rows as d and columns as f.
                __builder.AddMarkupContent(229, "<th class=\"mc-th-corner\">d \\ f</th>");
                // One header cell per friction value, formatted to two places.
                foreach (var cof in _tableCofValues)
                {
                    // Sequence numbers repeat on every pass of the loop, so the render diff treats
                    // each header cell as the same position in the loop.
                    __builder.OpenElement(230, "th");
                    __builder.AddAttribute(231, "class", "mc-col-header");
                    __builder.AddContent(232, cof.ToString("F2"));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(233, "\r\n                                ");
                __builder.OpenElement(234, "tbody");
                for (int ri = 0; ri < _tableDistValues.Length; ri++)
                {
                    {
                        // Copy of the loop index for the click lambda below. A lambda capturing ri
                        // itself would see its final value, _tableDistValues.Length, and
                        // SelectCell would index past the end of the arrays.
                        int rowIdx = ri;
                        __builder.OpenElement(235, "tr");
                        __builder.OpenElement(236, "th");
                        __builder.AddAttribute(237, "class", "mc-row-header");
                        __builder.AddContent(238, _tableDistValues[rowIdx]);
                        __builder.CloseElement();
                        for (int ci = 0; ci < _tableCofValues.Length; ci++)
                        {
                            // Per-iteration copy of the column index, needed for the same reason
                            // as rowIdx.
                            int colIdx = ci;
                            __builder.OpenElement(239, "td");
                            // Highlights only the cell whose row and column both match the
                            // selection.
                            __builder.AddAttribute(240, "class", GetCellClass(rowIdx, colIdx));
                            __builder.AddAttribute(241, "onclick",
                                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(
                                    this, () =>
                                    {
                                        SelectCell(rowIdx, colIdx);
                                    }));
                            // The speeds were computed in CalculateTable; here they are only
                            // formatted to two places.
                            __builder.AddContent(242, _tableData[rowIdx][colIdx].ToString("F2"));
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.OpenElement(243, "div");
                __builder.AddAttribute(244, "class", "mc-pemdas-wrapper");
                // Both indices must be set. The slider handlers clear only _selectedRow, which is
                // enough to fall back to the hint.
                if (_selectedRow.HasValue && _selectedCol.HasValue)
                {
                    __builder.OpenElement(245, "div");
                    __builder.AddAttribute(246, "class", "mc-cell-info");
                    __builder.AddMarkupContent(247, "<span class=\"mc-cell-info-label\">Selected Cell</span>\r\n                                ");
                    __builder.OpenElement(248, "span");
                    __builder.AddContent(249, "Distance = ");
                    __builder.OpenElement(250, "strong");
                    // _selectedDist is copied from an int, so it prints without decimals, for
                    // example 14.
                    __builder.AddContent(251, _selectedDist);
                    __builder.AddContent(252, " ft");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(253, "\r\n                                ");
                    __builder.OpenElement(254, "span");
                    __builder.AddContent(255, "CoF = ");
                    __builder.OpenElement(256, "strong");
                    __builder.AddContent(257, _selectedCof.ToString("F2"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(258, "\r\n                                ");
                    __builder.OpenElement(259, "span");
                    __builder.AddContent(260, "Result = ");
                    __builder.OpenElement(261, "strong");
                    // SelectedSpeed calls the calculator again for the stored inputs instead of
                    // reading the grid. It is not rounded to two places here, unlike the cell
                    // text.
                    __builder.AddContent(262, SelectedSpeed);
                    __builder.AddContent(263, " mph");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();

                    __builder.AddMarkupContent(264, "\r\n                            ");

                    __builder.OpenElement(265, "div");
                    __builder.AddAttribute(266, "class", "pemdas-section");
                    __builder.AddMarkupContent(267, "<p class=\"pemdas-header\">STEP-BY-STEP — PEMDAS</p>\r\n                                ");
                    __builder.OpenElement(268, "div");
                    __builder.AddAttribute(269, "class", "pemdas-steps");
                    __builder.AddMarkupContent(270, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                                        <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                                            <div class=\"formula-box\">S = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × d × f </span></span></div></div></div>\r\n                                    ");

                    __builder.OpenElement(271, "div");
                    __builder.AddAttribute(272, "class", "pemdas-step");
                    __builder.AddMarkupContent(273, "<div class=\"step-number\">2</div>\r\n                                        ");
                    __builder.OpenElement(274, "div");
                    __builder.AddAttribute(275, "class", "step-content");
                    __builder.AddMarkupContent(276, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                                            ");
                    __builder.OpenElement(277, "div");
                    __builder.AddAttribute(278, "class", "formula-box");
                    __builder.AddContent(279, "S = ");
                    __builder.OpenElement(280, "span");
                    __builder.AddAttribute(281, "class", "sqrt-wrapper");
                    __builder.AddMarkupContent(282, "<span class=\"sqrt-symbol\">√</span>");
                    __builder.OpenElement(283, "span");
                    __builder.AddAttribute(284, "class", "sqrt-content");
                    __builder.AddMarkupContent(285, " 30 × ");
                    __builder.AddContent(286, _selectedDist);
                    __builder.AddMarkupContent(287, " × ");
                    __builder.AddContent(288, _selectedCof.ToString("F2"));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();

                    __builder.AddMarkupContent(289, "\r\n                                    ");

                    __builder.OpenElement(290, "div");
                    __builder.AddAttribute(291, "class", "pemdas-step");
                    __builder.AddMarkupContent(292, "<div class=\"step-number\">3</div>\r\n                                        ");
                    __builder.OpenElement(293, "div");
                    __builder.AddAttribute(294, "class", "step-content");
                    __builder.AddMarkupContent(295, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                                            ");
                    __builder.OpenElement(296, "div");
                    __builder.AddAttribute(297, "class", "formula-box");
                    __builder.AddContent(298, "S = ");
                    __builder.OpenElement(299, "span");
                    __builder.AddAttribute(300, "class", "sqrt-wrapper");
                    __builder.AddMarkupContent(301, "<span class=\"sqrt-symbol\">√</span>");
                    __builder.OpenElement(302, "span");
                    __builder.AddAttribute(303, "class", "sqrt-content");
                    // The radicand for the selected cell; for example, d = 30 and f = 0.50 gives
                    // 450.
                    __builder.AddContent(304, SelectedRadicalInner);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();

                    __builder.AddMarkupContent(305, "\r\n                                    ");

                    __builder.OpenElement(306, "div");
                    __builder.AddAttribute(307, "class", "pemdas-step");
                    __builder.AddMarkupContent(308, "<div class=\"step-number\">4</div>\r\n                                        ");
                    __builder.OpenElement(309, "div");
                    __builder.AddAttribute(310, "class", "step-content");
                    __builder.AddMarkupContent(311, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                                            ");
                    __builder.OpenElement(312, "div");
                    __builder.AddAttribute(313, "class", "formula-box result");
                    __builder.AddContent(314, "S = ");
                    __builder.AddContent(315, SelectedSpeed);
                    __builder.AddContent(316, " mph");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    // Shown while a grid exists but no cell is selected, including right after
                    // CalculateTable clears the selection.
                    __builder.AddMarkupContent(317, "<p class=\"mc-hint\">Click any cell in the table to view the step-by-step calculation for that combination.</p>");
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    // ── Helper properties ──
    private decimal RadicalInner => Math.Round(30m * state.Distance * state.CoF, 4);
    /// <summary>
    /// Ranged-mode counterpart, built from the clicked cell's copied inputs.
    /// </summary>
    private decimal SelectedRadicalInner => Math.Round(30m * _selectedDist * _selectedCof, 4);
    /// <summary>
    /// Recomputed on every render that shows the selection panel, which reads it twice per render.
    /// </summary>
    private decimal SelectedSpeed => calcNew.Calculate(_selectedDist, _selectedCof);

    /// <summary>
    /// Maps the distance bounds onto percentages of the 1–100 track: 1 ft is 0%, 100 ft is 100%,
    /// and each foot is 1/99 of the width. With 10 and 50, left = 9/99 × 100 = 9.09% and width =
    /// 40/99 × 100 = 40.40%.
    /// </summary>
    private string GetDistTrackFillStyle()
    {
        double left = (_distMin - 1) / 99.0 * 100;
        double right = (_distMax - _distMin) / 99.0 * 100;
        // Math.Max keeps the width from going negative. The numbers are formatted with the current
        // culture.
        return $"left:{left:F2}%;width:{Math.Max(right, 0):F2}%";
    }

    /// <summary>
    /// Same mapping on the 0.01–1 track, whose span is 0.99. With 0.25 and 0.75, left = 0.24/0.99 ×
    /// 100 = 24.24% and width = 0.50/0.99 × 100 = 50.51%.
    /// </summary>
    private string GetCofTrackFillStyle()
    {
        double left = ((double)_cofMin - 0.01) / 0.99 * 100;
        double right = (double)(_cofMax - _cofMin) / 0.99 * 100;
        return $"left:{left:F2}%;width:{Math.Max(right, 0):F2}%";
    }

    /// <summary>
    /// Reads the slider's string value. A value that does not parse as an int leaves _distMin
    /// unchanged, but the grid is still discarded.
    /// </summary>
    private void OnDistMinInput(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        if (int.TryParse(e.Value?.ToString(), out int v))
            _distMin = Math.Min(v, _distMax);

        // The old grid no longer matches the bounds, so it is dropped. Clearing the row index
        // alone is enough to hide the selection panel.
        _tableData = null;
        _selectedRow = null;
    }

    /// <summary>
    /// Mirror of OnDistMinInput: it raises the upper bound to at least the lower one. For example,
    /// with min 10, an input of 5 sets max to 10.
    /// </summary>
    private void OnDistMaxInput(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        if (int.TryParse(e.Value?.ToString(), out int v))
            _distMax = Math.Max(v, _distMin);

        _tableData = null;
        _selectedRow = null;
    }

    /// <summary>
    /// Parses with the invariant culture to match the dot-separated value the range input sends.
    /// NumberStyles.Any also accepts signs, currency symbols and thousands separators.
    /// </summary>
    private void OnCofMinInput(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        if (decimal.TryParse(e.Value?.ToString(), System.Globalization.NumberStyles.Any,
                             System.Globalization.CultureInfo.InvariantCulture, out decimal v))
            _cofMin = Math.Min(Math.Round(v, 2), _cofMax);

        _tableData = null;
        _selectedRow = null;
    }

    /// <summary>
    /// Rounds to two places, then raises the value to at least _cofMin. For example, with min 0.25,
    /// an input of 0.1 gives 0.25.
    /// </summary>
    private void OnCofMaxInput(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        if (decimal.TryParse(e.Value?.ToString(), System.Globalization.NumberStyles.Any,
                             System.Globalization.CultureInfo.InvariantCulture, out decimal v))
            _cofMax = Math.Max(Math.Round(v, 2), _cofMin);

        _tableData = null;
        _selectedRow = null;
    }

    /// <summary>
    /// Leaving ranged mode drops the grid and both selection indices. The bounds themselves are
    /// kept for the next switch.
    /// </summary>
    private void SwitchToStatic()
    {
        _useRangedValues = false;
        _tableData = null;
        _selectedRow = null;
        _selectedCol = null;
    }

    /// <summary>
    /// Rows come from the distance steps and columns from the friction steps, and each cell is one
    /// Calculate call, so at most 11 × 11 = 121 calls. With the defaults of 10–50 and 0.25–0.75,
    /// the rows are 10, 14, …, 50 and the columns are 0.25, 0.30, …, 0.75.
    /// </summary>
    private void CalculateTable()
    {
        _tableDistValues = ComputeDistSteps(_distMin, _distMax);
        _tableCofValues = ComputeCofSteps(_cofMin, _cofMax);

        // A jagged array sized to the row count; each row gets its own array of column length.
        _tableData = new decimal[_tableDistValues.Length][];
        for (int r = 0; r < _tableDistValues.Length; r++)
        {
            _tableData[r] = new decimal[_tableCofValues.Length];
            for (int c = 0; c < _tableCofValues.Length; c++)
                _tableData[r][c] = calcNew.Calculate(_tableDistValues[r], _tableCofValues[c]);
        }

        // A new grid invalidates any earlier selection, since its indices could now point to
        // different values or past the end.
        _selectedRow = null;
        _selectedCol = null;
    }

    /// <summary>
    /// Stores the indices for highlighting and copies the cell's inputs. row and col come from the
    /// per-iteration copies in render, so they index the arrays the grid was drawn from.
    /// </summary>
    private void SelectCell(int row, int col)
    {
        _selectedRow = row;
        _selectedCol = col;
        _selectedDist = _tableDistValues[row];
        _selectedCof = _tableCofValues[col];
    }

    /// <summary>
    /// A null index compares unequal to any int, so no cell is highlighted until one is clicked.
    /// </summary>
    private string GetCellClass(int row, int col)
        => _selectedRow == row && _selectedCol == col ? "mc-cell mc-selected" : "mc-cell";

    // Distance steps: up to 11 evenly spaced whole-foot values across the range
    private static int[] ComputeDistSteps(int min, int max)
    {
        // A range of 0 (min equals max) gives a single row. Otherwise there are range + 1 values,
        // capped at 11.
        int range = max - min;
        if (range == 0) return new[] { min };
        // For example, 10 to 13 gives 4 steps (10, 11, 12, 13), and 10 to 50 gives 11 steps 4 ft
        // apart.
        int numSteps = Math.Min(range + 1, 11);
        var steps = new int[numSteps];
        for (int i = 0; i < numSteps; i++)
            steps[i] = (int)Math.Round(min + (double)i * range / (numSteps - 1));
        return steps;
    }

    // CoF steps: up to 11 evenly spaced values across the range, rounded to 0.01
    private static decimal[] ComputeCofSteps(decimal min, decimal max)
    {
        // Counts the 0.01 increments between the bounds. 0.25 to 0.75 gives 50, so 11 columns;
        // 0.25 to 0.28 gives 3, so 4 columns (0.25, 0.26, 0.27, 0.28).
        int totalSteps = (int)Math.Round((max - min) / 0.01m);
        // Equal bounds give a single column.
        if (totalSteps == 0) return new[] { min };
        int numSteps = Math.Min(totalSteps + 1, 11);
        var steps = new decimal[numSteps];
        for (int i = 0; i < numSteps; i++)
            steps[i] = Math.Round(min + (decimal)i * (max - min) / (numSteps - 1), 2);
        return steps;
    }

    /// <summary>
    /// The single recalculation point for static mode. Every input path calls it after writing
    /// state, and the result and step cards read only the stored Speed.
    /// </summary>
    private void Formulate()
    {
        state.Speed = calcNew.Calculate(state.Distance, state.CoF);
    }

    /// <summary>
    /// Opens TComponent in a tab linked to the active page, passing the current friction value and
    /// a callback for the child's result.
    /// </summary>
    private void AddChildTab<TComponent>(string title)
        where TComponent : IComponent
    {
        // The fragment reads state.CoF each time it renders, not once when the tab is created.
        RenderFragment childContent = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            // The callback targets this component, so a change made in the child tab updates this
            // page's state and re-renders it.
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, HandleChildVariableChanged));
            builder.CloseComponent();
        };

        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
    }

    /// <summary>
    /// Stores the child's friction value and recalculates. It returns a completed task because
    /// there is no asynchronous work.
    /// </summary>
    private Task HandleChildVariableChanged(decimal NewValue)
    {
        state.CoF = NewValue;
        Formulate();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Saves under the active page's title, or under "Calculator" when there is no active page.
    /// </summary>
    private void AddVariable()
    {
        // The inputs are keyed by their formula letters and written in the general format. The
        // step list repeats the four display steps as text.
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
                BuildSteps()
            );
    }

    /// <summary>
    /// Takes the dragged value only while a drag is active and holds a value, then ends the drag
    /// and recalculates. A mouse-up without a drag leaves CoF unchanged.
    /// </summary>
    private void OnDropCoF(MouseEventArgs c)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue.HasValue)
            {
                decimal value = dragService.CurrentValue.GetValueOrDefault();
                state.CoF = value;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
    /// <summary>
    /// Unlike OnDropCoF, this acts whenever the drag service holds a value, without checking
    /// IsDragging. It writes Distance, ends the drag and recalculates.
    /// </summary>
    private void OnDropDistance(MouseEventArgs c)
    {
        Console.WriteLine("On Drop Fired");
        if (dragService.CurrentValue.HasValue)
        {
            decimal value = dragService.CurrentValue.GetValueOrDefault();
            state.Distance = value;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Text form of the four steps, used when saving. Unlike the on-screen steps, zero inputs are
    /// written as numbers rather than as letters or "?".
    /// </summary>
    private System.Collections.Generic.List<DataProvider.Models.FormulaStep> BuildSteps()
    {
        return new System.Collections.Generic.List<DataProvider.Models.FormulaStep>
        {
            new() { Label = "FORMULA", Content = "S = √( 30 × d × f )" },
            new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"S = √( 30 × {state.Distance} × {state.CoF} )" },
            new() { Label = "EVALUATE INSIDE THE RADICAL", Content = $"S = √( {RadicalInner} )" },
            new() { Label = "TAKE THE SQUARE ROOT — RESULT", Content = $"S = {state.Speed}" },
        };
    }
}
