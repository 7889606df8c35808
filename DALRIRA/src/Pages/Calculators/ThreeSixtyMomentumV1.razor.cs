/*
 * A Blazor page works out vehicle 1's pre-impact velocity from a 360 momentum balance, building
 * its eight decimal inputs, result line and ten-step breakdown by hand in BuildRenderTree. All
 * inputs and the result live in a ThreeSixtyMomentumV1State taken in OnInitialized from the active
 * tab, so that state must exist before anything renders. Every edit, typed into a DecimalInput or
 * dropped from the drag service, writes one state field and then calls Formulate, which asks
 * ThreeSixtyMomentumV1Calc for V1. The step values are recomputed from state on each read, and
 * AddVariable saves the inputs, result and the same steps as text to the saved variables service.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators._360Momentum;
using Calculators;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The route is built from the enum member's name, so renaming that member changes this page's URL.
/// </summary>
[Route($"/{nameof(ECalcType.ThreeSixtyMomentumV1)}")]
public class ThreeSixtyMomentumV1 : ComponentBase
{
    /// <summary>
    /// Holds the value currently being dragged; the drop handlers read it and end the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; }
    [Inject] private SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Supplies the active page whose stored state, title and tab state this page reads; the active
    /// page may be null and every use guards for that.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// Only source of state.V1; the step-by-step properties below compute their own values and do
    /// not go through it.
    /// </summary>
    private ThreeSixtyMomentumV1Calc calc = new();
    /// <summary>
    /// Assigned in OnInitialized; any read before that throws a NullReferenceException.
    /// </summary>
    private ThreeSixtyMomentumV1State state = null!;

    /// <summary>
    /// Raw HTML added through AddMarkupContent so the square-root spans render as elements rather
    /// than escaped text.
    /// </summary>
    private const string FormulaMarkup =
        "V1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1";

    /// <summary>
    /// Shows "?" whenever either weight is zero, whatever state.V1 holds; W1 = 0 with W2 = 3000
    /// still prints "?".
    /// </summary>
    private string ResultText => state.W1 == 0 || state.W2 == 0 ? "?" : state.V1.ToString();

    /// <summary>
    /// Sequence numbers are fixed constants per source position, which Blazor's diffing relies on;
    /// fields and steps reuse 0-based numbers safely only because RenderField and RenderStep open
    /// their own regions.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "360 Momentum - Vehicle 1 Velocity");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each field gets the current value, a setter lambda that writes back into state, and its
        // own drop handler; call order sets the on-screen order.
        RenderField(builder, 9, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
        RenderField(builder, 10, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
        RenderField(builder, 11, "Post-Impact Velocity 1 (fps)", "vf1", state.Vf1, v => state.Vf1 = v, OnDropVf1);
        RenderField(builder, 12, "Departure Angle 1 (deg)", "θd1", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg);
        RenderField(builder, 13, "Post-Impact Velocity 2 (fps)", "vf2", state.Vf2, v => state.Vf2 = v, OnDropVf2);
        RenderField(builder, 14, "Departure Angle 2 (deg)", "θd2", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg);
        RenderField(builder, 15, "Pre-Impact Velocity 2 (fps)", "v2", state.V2, v => state.V2 = v, OnDropV2);
        RenderField(builder, 16, "Approach Angle 2 (deg)", "θa2", state.App2Deg, v => state.App2Deg = v, OnDropApp2Deg);
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "col-lg-6");
        builder.AddMarkupContent(19, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "calc-result-formula");
        builder.AddAttribute(22, "role", "status");
        builder.AddAttribute(23, "aria-live", "polite");
        builder.AddMarkupContent(24, $"<div class=\"formula-line\">{FormulaMarkup}</div>");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "formula-line result-line");
        builder.AddContent(27, "V1 = ");
        // AddContent escapes text, unlike the markup used for the formula line above.
        builder.AddContent(28, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(29, "button");
        // Created with this as receiver so the component re-renders after the variable is saved.
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(31, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(34, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "pemdas-steps");
        // Step numbers are passed explicitly and are independent of the sequence numbers 37 to 46.
        RenderStep(builder, 37, 1, "FORMULA", b => b.AddMarkupContent(0, FormulaMarkup));
        RenderStep(builder, 38, 2, "SUBSTITUTE KNOWN VALUES", b => b.AddContent(0,
            $"w1={state.W1}, w2={state.W2}, vf1={state.Vf1}, dep1={state.Dep1Deg}°, vf2={state.Vf2}, dep2={state.Dep2Deg}°, V2={state.V2}, app2={state.App2Deg}°"));
        RenderStep(builder, 39, 3, "COMPUTE TOTAL Px", b => b.AddContent(0, $"Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = {TotalPx}"));
        RenderStep(builder, 40, 4, "COMPUTE TOTAL Py", b => b.AddContent(0, $"Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = {TotalPy}"));
        RenderStep(builder, 41, 5, "COMPUTE P2x", b => b.AddContent(0, $"P2x = w2×V2×sin(app2) = {P2x_val}"));
        RenderStep(builder, 42, 6, "COMPUTE P2y", b => b.AddContent(0, $"P2y = w2×V2×cos(app2) = {P2y_val}"));
        RenderStep(builder, 43, 7, "SUBTRACT KNOWN MOMENTUM", b => b.AddContent(0, $"P1x = Px − P2x = {P1x_val} \u00A0|\u00A0 P1y = Py − P2y = {P1y_val}"));
        RenderStep(builder, 44, 8, "EVALUATE EXPONENTS", b => b.AddContent(0, $"P1x² = {P1xSq} \u00A0|\u00A0 P1y² = {P1ySq}"));
        // The fragment is added inside RenderStep with AddContent, which gives it its own region,
        // so its numbers start again at 0.
        RenderStep(builder, 45, 9, "SUM AND TAKE SQUARE ROOT", b =>
        {
            b.OpenElement(0, "span");
            b.AddAttribute(1, "class", "sqrt-wrapper");
            b.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(3, "span");
            b.AddAttribute(4, "class", "sqrt-content");
            b.AddContent(5, $"{P1xSq} + {P1ySq}");
            b.CloseElement();
            b.CloseElement();
            b.AddContent(6, $" = {SqrtVal}");
        });
        // Only the final step overrides the box class, adding "result" to mark it.
        RenderStep(builder, 46, 10, "DIVIDE BY w1 — RESULT", b => b.AddContent(0, $"V1 = {ResultText}"), "formula-box result");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps one labelled DecimalInput in a region so its fixed inner numbers 0 to 11 do not clash
    /// across the eight fields; label and symbol are written as markup.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value,
                             Action<decimal> setValue, Action<MouseEventArgs> onDrop)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // The setter runs before Formulate so the calculator sees the new value.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // A mouse-up on the input is the drop point for a dragged variable.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.AddComponentParameter(9, "AriaLabel", label);
        builder.CloseComponent();
        builder.AddContent(10, " ");
        builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders one numbered step in a region; content is any fragment and boxClass defaults to
    /// "formula-box".
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label,
                                   RenderFragment content, string boxClass = "formula-box")
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "step-content");
        builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", boxClass);
        builder.AddContent(8, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Passes the eight inputs to the calculator in this fixed order and stores only V1; nothing
    /// else in state is changed.
    /// </summary>
    private void Formulate()
    {
        state.V1 = calc.Calculate(state.W1, state.W2, state.Vf1, state.Dep1Deg,
                                   state.Vf2, state.Dep2Deg, state.V2, state.App2Deg);
    }

    /// <summary>
    /// Reuses the active tab's state stored under the enum name, so values entered earlier come
    /// back; with no active page a fresh state is made that is stored nowhere else.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumV1State>(
                    ECalcType.ThreeSixtyMomentumV1.ToString()) ?? new ThreeSixtyMomentumV1State();
    }
    /// <summary>
    /// Saves V1 as "Velocity" along with the inputs formatted with "G" and the text steps; with no
    /// active page the title falls back to "Calculator" and metadata is null.
    /// </summary>
    private void AddVariable()
    {
        var io = new System.Collections.Generic.Dictionary<string, string>
        {
            ["w1"] = state.W1.ToString("G"), ["w2"] = state.W2.ToString("G"),
            ["vf1"] = state.Vf1.ToString("G"), ["dep1"] = state.Dep1Deg.ToString("G"),
            ["vf2"] = state.Vf2.ToString("G"), ["dep2"] = state.Dep2Deg.ToString("G"),
            ["v2"]  = state.V2.ToString("G"), ["app2"]  = state.App2Deg.ToString("G"),
        };
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Velocity",
            value: state.V1,
            metadata: TabManager.GetActivePage()?.TabState,
            inputOutput: io,
            steps: BuildSteps());
    }

    /// <summary>
    /// Mirrors the rendered steps as plain text, but the last step prints state.V1 directly, so
    /// zero weights save the stored number rather than "?".
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "V1 = √( (Px − P2x)² + (Py − P2y)² ) / w1" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"w1={state.W1}, w2={state.W2}, vf1={state.Vf1}, dep1={state.Dep1Deg}°, vf2={state.Vf2}, dep2={state.Dep2Deg}°, V2={state.V2}, app2={state.App2Deg}°" },
        new FormulaStep { Label = "COMPUTE TOTAL Px", Content = $"Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = {TotalPx}" },
        new FormulaStep { Label = "COMPUTE TOTAL Py", Content = $"Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = {TotalPy}" },
        new FormulaStep { Label = "COMPUTE P2x", Content = $"P2x = w2×V2×sin(app2) = {P2x_val}" },
        new FormulaStep { Label = "COMPUTE P2y", Content = $"P2y = w2×V2×cos(app2) = {P2y_val}" },
        new FormulaStep { Label = "SUBTRACT KNOWN MOMENTUM", Content = $"P1x = Px − P2x = {P1x_val}  |  P1y = Py − P2y = {P1y_val}" },
        new FormulaStep { Label = "EVALUATE EXPONENTS", Content = $"P1x² = {P1xSq}  |  P1y² = {P1ySq}" },
        new FormulaStep { Label = "SUM AND TAKE SQUARE ROOT", Content = $"√( {P1xSq} + {P1ySq} ) = {SqrtVal}" },
        new FormulaStep { Label = "DIVIDE BY w1 — RESULT", Content = $"V1 = {state.V1}" },
    };

    /// <summary>
    /// Each drop handler acts only while a drag is active with a value: it writes that value, ends
    /// the drag, then recalculates; a plain mouse-up does nothing.
    /// </summary>
    private void OnDropW1(MouseEventArgs _)     { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropW2(MouseEventArgs _)     { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropVf1(MouseEventArgs _)    { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Vf1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep1Deg(MouseEventArgs _){ if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Dep1Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropVf2(MouseEventArgs _)    { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Vf2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep2Deg(MouseEventArgs _){ if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Dep2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropV2(MouseEventArgs _)     { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.V2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropApp2Deg(MouseEventArgs _){ if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.App2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }

    // Step-by-step values
    private decimal TotalPx => MathUtil.Truncate2((decimal)(
        (double)state.W1 * (double)state.Vf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180.0) +
        (double)state.W2 * (double)state.Vf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180.0)));
    /// <summary>
    /// Angles are converted from degrees to radians; x uses sine and y cosine. With w1 = 3000, vf1
    /// = 20, dep1 = 90, the w1 term gives Px 60000 and a Py term of about 3.7e-12.
    /// </summary>
    private decimal TotalPy => MathUtil.Truncate2((decimal)(
        (double)state.W1 * (double)state.Vf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180.0) +
        (double)state.W2 * (double)state.Vf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180.0)));
    /// <summary>
    /// Computed in double and cast to decimal; the cast throws OverflowException for NaN or values
    /// outside decimal's range.
    /// </summary>
    private decimal P2x_val => MathUtil.Truncate2((decimal)((double)state.W2 * (double)state.V2 * Math.Sin((double)state.App2Deg * Math.PI / 180.0)));
    private decimal P2y_val => MathUtil.Truncate2((decimal)((double)state.W2 * (double)state.V2 * Math.Cos((double)state.App2Deg * Math.PI / 180.0)));
    /// <summary>
    /// Subtracts already processed totals, so each step works on the previous step's output rather
    /// than on full precision.
    /// </summary>
    private decimal P1x_val => MathUtil.Truncate2(TotalPx - P2x_val);
    private decimal P1y_val => MathUtil.Truncate2(TotalPy - P2y_val);
    /// <summary>
    /// Squares the processed P1x, matching the number shown in step 7.
    /// </summary>
    private decimal P1xSq => MathUtil.Truncate2(P1x_val * P1x_val);
    private decimal P1ySq => MathUtil.Truncate2(P1y_val * P1y_val);
    /// <summary>
    /// Root of the summed squares; with P1x = 3 and P1y = 4 this is √(9 + 16) = 5.
    /// </summary>
    private decimal SqrtVal => MathUtil.Truncate2((decimal)Math.Sqrt((double)(P1xSq + P1ySq)));
}
