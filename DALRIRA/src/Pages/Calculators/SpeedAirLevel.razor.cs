/*
 * A Blazor page that takes a horizontal distance d and a vertical drop h, computes a speed s
 * through SpeedAirLevelCalc, and renders the result plus a five-step breakdown of s = 2.73 × d /
 * √h. Inputs and the result live in a SpeedAirLevelState obtained from the active tab in
 * OnInitialized, so they persist with that tab. Every edit, typed or dropped from a dragged
 * variable, writes into that state and then calls Formulate, which sets either the speed or an
 * error message that the next render reads. The Save Variable button hands the result, its inputs
 * and a text copy of the steps to SavedVariablesService.
 */
using System;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using Calculators.Airborne;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The route is built from the class name, so renaming the class changes the URL.
/// </summary>
[Route("/" + nameof(SpeedAirLevel))]
public class SpeedAirLevel : ComponentBase
{
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first render, so BuildRenderTree can
    /// dereference it; null! only silences the nullable warning.
    /// </summary>
    private SpeedAirLevelState state = null!;

    /// <summary>
    /// One calculator per component instance; its Calculate result is what becomes state.Speed.
    /// </summary>
    private SpeedAirLevelCalc calc = new();

    [Inject]
    private VariableDragService dragService { get; set; } = null!;

    [Inject]
    private SavedVariablesService savedVariables { get; set; } = null!;

    [Inject]
    private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// Non-null means the last input failed validation: the render then shows the banner in place
    /// of the result and skips the step card. Only Formulate sets or clears it.
    /// </summary>
    private string? errorMessage;

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders; each
    /// call keeps its own number even across the if/else branches, and new frames need new unique
    /// numbers rather than renumbering existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Airborne Speed (Level Surface)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        // Inputs column
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Horizontal Distance (ft)</label>\r\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Distance);
        // State is updated before recomputing, so Formulate always sees the new value.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Distance = v;
            Formulate();
        }));
        // Releasing the mouse over the input is the drop target for a dragged saved variable; see
        // OnDropDistance.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
        builder.AddComponentParameter(19, "AriaLabel", "Horizontal Distance (ft)");
        builder.CloseComponent();
        builder.AddContent(20, " ");
        builder.AddMarkupContent(21, "<span class=\"variable-symbol\">d</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n            ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "field");
        builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Vertical Drop (ft)</label>\r\n                ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(28);
        builder.AddComponentParameter(29, "Value", state.Drop);
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Drop = v;
            Formulate();
        }));
        builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDrop));
        builder.AddComponentParameter(32, "AriaLabel", "Vertical Drop (ft)");
        builder.CloseComponent();
        builder.AddContent(33, " ");
        builder.AddMarkupContent(34, "<span class=\"variable-symbol\">h</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(35, "\r\n        ");

        // Result column
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "col-lg-6");
        builder.AddMarkupContent(38, "<div class=\"calc-card-label\">Result</div>");
        // Error and result are exclusive here, and the Save Variable button sits in the else
        // branch, so nothing can be saved while an error is shown.
        if (errorMessage != null)
        {
            builder.OpenComponent<CalcErrorBanner>(39);
            builder.AddComponentParameter(40, "Message", errorMessage);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "calc-result-formula");
            builder.AddAttribute(43, "role", "status");
            builder.AddAttribute(44, "aria-live", "polite");
            builder.AddMarkupContent(45, "<div class=\"formula-line\">s = 2.73 × d / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h </span></span></div>\r\n                    ");
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "formula-line result-line");
            builder.AddContent(48, "s = ");
            builder.AddContent(49, state.Speed);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, "\r\n                ");
            builder.OpenElement(51, "button");
            builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(53, "Save Variable");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Returning here skips the step card on error, which also keeps SqrtH from being evaluated
        // for a negative drop, where Math.Sqrt yields NaN and the cast to decimal throws an
        // OverflowException.
        if (errorMessage != null)
        {
            return;
        }

        // A zero input is shown as its symbol, so a blank form displays 2.73 × d / √h rather than
        // zeros; an input deliberately set to 0 also appears as the symbol.
        string distanceText = state.Distance == 0 ? "d" : state.Distance.ToString();
        string dropText = state.Drop == 0 ? "h" : state.Drop.ToString();

        // Step-by-step card
        builder.OpenElement(54, "div");
        builder.AddAttribute(55, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(56, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n        ");
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "pemdas-steps");
        builder.AddMarkupContent(59, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">s = 2.73 × d / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h </span></span></div></div></div>\r\n            ");

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "pemdas-step");
        builder.AddMarkupContent(62, "<div class=\"step-number\">2</div>\r\n                ");
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "step-content");
        builder.AddMarkupContent(65, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                    ");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "formula-box");
        builder.AddMarkupContent(68, "s = 2.73 × ");
        builder.AddContent(69, distanceText);
        builder.AddContent(70, " / ");
        builder.OpenElement(71, "span");
        builder.AddAttribute(72, "class", "sqrt-wrapper");
        builder.AddMarkupContent(73, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(74, "span");
        builder.AddAttribute(75, "class", "sqrt-content");
        builder.AddContent(76, dropText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(77, "\r\n            ");

        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "pemdas-step");
        builder.AddMarkupContent(80, "<div class=\"step-number\">3</div>\r\n                ");
        builder.OpenElement(81, "div");
        builder.AddAttribute(82, "class", "step-content");
        builder.AddMarkupContent(83, "<div class=\"step-label\">EVALUATE SQUARE ROOT (√h)</div>\r\n                    ");
        builder.OpenElement(84, "div");
        builder.AddAttribute(85, "class", "formula-box");
        builder.AddMarkupContent(86, "s = 2.73 × ");
        builder.AddContent(87, distanceText);
        builder.AddContent(88, " / ");
        // With h = 16 this shows 4; with h = 0 it shows 0, while Formulate leaves Speed at 0
        // instead of dividing.
        builder.AddContent(89, SqrtH);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\r\n            ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">4</div>\r\n                ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">MULTIPLY NUMERATOR (2.73 × d)</div>\r\n                    ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "s = ");
        // Computed live from state, e.g. d = 100 gives 273.00, since decimal multiplication keeps
        // the two decimal places of 2.73.
        builder.AddContent(100, Numerator);
        builder.AddContent(101, " / ");
        builder.AddContent(102, SqrtH);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(103, "\r\n            ");

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "pemdas-step");
        builder.AddMarkupContent(106, "<div class=\"step-number\">5</div>\r\n                ");
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "step-content");
        builder.AddMarkupContent(109, "<div class=\"step-label\">DIVIDE</div>\r\n                    ");
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "formula-box result");
        builder.AddContent(112, "s = ");
        // Shows state.Speed from SpeedAirLevelCalc rather than dividing Numerator by SqrtH here.
        builder.AddContent(113, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    // Computed properties for displaying the steps in the UI
    private decimal SqrtH => (decimal)Math.Sqrt((double)state.Drop);
    /// <summary>
    /// Display-only, like SqrtH; neither feeds state.Speed.
    /// </summary>
    private decimal Numerator => 2.73m * state.Distance;

    /// <summary>
    /// Runs after every input change and once at initialization; it is the only writer of Speed and
    /// errorMessage, both of which the render reads.
    /// </summary>
    private void Formulate()
    {
        // A negative drop keeps the previous Speed and only sets the error, so the stale result is
        // hidden rather than cleared.
        if (state.Drop < 0) { errorMessage = "Cannot take the square root of a negative number. Please check your inputs."; return; }
        // A zero drop would make the divisor √h zero, so the calculation is skipped and Speed
        // is reset to zero, as in a fresh state.
        if (state.Drop == 0) { errorMessage = null; state.Speed = 0; return; }
        // Clearing the error before computing lets a corrected input dismiss the banner.
        errorMessage = null;
        // Only reached with Drop greater than zero, so Calculate never receives a zero or negative
        // drop.
        state.Speed = calc.Calculate(state.Distance, state.Drop);
    }

    protected override void OnInitialized()
    {
        // State is kept on the active page under the SPEED_AIR_LEVEL name, so reopening the tab
        // restores earlier inputs; with no active page a fresh state belonging only to this
        // component instance is used.
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedAirLevelState>(DataProvider.ECalcType.SPEED_AIR_LEVEL.ToString()) ?? new SpeedAirLevelState();
        // Recomputing at start gives restored inputs a matching result and error state on the
        // first render.
        Formulate();
    }

    private void AddVariable()
    {
        // Falls back to "Calculator" when no page is active; the active page is looked up again
        // for its TabState below.
        var calculatorName = TabManager.GetActivePage()?.Title ?? "Calculator";

        // These key/value strings are stored with the saved value; the "g" entry is a fixed string
        // that this calculation does not read.
        var inputs = new Dictionary<string, string>
        {
            { "d_h", state.Distance.ToString("G") },
            { "h", state.Drop.ToString("G") },
            { "g", "32.2" }
        };

        // The steps are rebuilt from state at click time, so they match the result currently
        // displayed.
        savedVariables.Add(calculatorName, "Airborne Speed", state.Speed, TabManager.GetActivePage()?.TabState, inputs, BuildSteps());
    }

    /// <summary>
    /// Mirrors the rendered step card as plain text but uses the raw numbers instead of symbol
    /// substitution, so zero inputs appear as 0 here.
    /// </summary>
    private List<FormulaStep> BuildSteps()
    {
        var steps = new List<FormulaStep>();

        steps.Add(new FormulaStep { Label = "FORMULA", Content = "s = 2.73 × d / √( h )" });
        steps.Add(new FormulaStep { Label = "SUBSTITUTE", Content = $"s = 2.73 × {state.Distance} / √( {state.Drop} )" });
        steps.Add(new FormulaStep { Label = "EVALUATE SQUARE ROOT (√h)", Content = $"s = 2.73 × {state.Distance} / {SqrtH}" });
        steps.Add(new FormulaStep { Label = "MULTIPLY NUMERATOR (2.73 × d)", Content = $"s = {Numerator} / {SqrtH}" });
        // The last label differs from the rendered card's "DIVIDE".
        steps.Add(new FormulaStep { Label = "DIVIDE — RESULT", Content = $"s = {state.Speed}" });

        return steps;
    }

    /// <summary>
    /// Acts only while a drag is in progress and its value is a decimal; otherwise the mouse-up is
    /// ignored and the drag is left open.
    /// </summary>
    private void OnDropDistance(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Distance = val;
            // The drag is ended only after a successful drop, before recomputing.
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same drop handling as OnDropDistance but writing to Drop; a dropped negative value goes
    /// through Formulate's error branch.
    /// </summary>
    private void OnDropDrop(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Drop = val;
            dragService.EndDrag();
            Formulate();
        }
    }
}
