/*
 * Runs a Blazor calculator page that finds vehicle 1's pre-impact speed S1 from a 360-degree
 * momentum balance of two vehicles. The page takes eight inputs, either typed into DecimalInput
 * fields or dropped from VariableDragService. Every change writes to the shared state object and
 * then calls Formulate, which asks the calculator for S1. The step-by-step panel recomputes its
 * intermediate momentum values here from the same state, separately from the calculator. The state
 * comes from the active tab, so values last as long as that tab's page state does, and a button
 * saves the result with its inputs and steps.
 */
using FlowState;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALRIRA.Shared;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Calculators;
using Calculators._360Momentum;

namespace DALRIRA.Pages.Calculators;

[Route("/ThreeSixtyMomentumS1")]
public class ThreeSixtyMomentumS1 : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;
    /// <summary>
    /// Does the actual S1 computation in Formulate; the step-by-step properties below do not call
    /// it.
    /// </summary>
    ThreeSixtyMomentumS1Calc calc = new();
    /// <summary>
    /// Set in OnInitialized, which runs before the first render, so BuildRenderTree can read it
    /// without a null check.
    /// </summary>
    ThreeSixtyMomentumS1State state = default!;

    // ── Layout ────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers in this method are fixed literals. RenderField and RenderStep open
        // their own regions, so those calls take only one outer number each.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "360 Momentum - Vehicle 1 Speed");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each field's setter lambda writes straight into the state, and its drop handler does the
        // same for a dragged value.
        RenderField(builder, 9, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
        RenderField(builder, 10, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
        RenderField(builder, 11, "Post-Impact Speed 1 (mph)", "sf1", state.Sf1, v => state.Sf1 = v, OnDropSf1);
        RenderField(builder, 12, "Departure Angle 1 (deg)", "θd1", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg);
        RenderField(builder, 13, "Post-Impact Speed 2 (mph)", "sf2", state.Sf2, v => state.Sf2 = v, OnDropSf2);
        RenderField(builder, 14, "Departure Angle 2 (deg)", "θd2", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg);
        RenderField(builder, 15, "Pre-Impact Speed 2 (mph)", "s2", state.S2, v => state.S2 = v, OnDropS2);
        RenderField(builder, 16, "Approach Angle 2 (deg)", "θa2", state.App2Deg, v => state.App2Deg = v, OnDropApp2Deg);
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "col-lg-6");
        builder.AddMarkupContent(19, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "calc-result-formula");
        builder.AddAttribute(22, "role", "status");
        builder.AddAttribute(23, "aria-live", "polite");
        // Static markup for the general formula; the live value comes from the next element.
        builder.AddMarkupContent(24, "<div class=\"formula-line\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div>");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "formula-line result-line");
        builder.AddContent(27, "S1 = ");
        // Shows "?" instead of the computed number while either weight is zero. This changes only
        // the display; state.S1 still holds whatever Formulate last stored.
        builder.AddContent(28, state.W1 == 0 || state.W2 == 0 ? "?" : state.S1.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(29, "button");
        // Saves the current S1 through AddVariable; nothing is recomputed on click.
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(AddVariable)));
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

        // Each step's content is a RenderFragment that runs in its own sequence scope, so its
        // numbers start again at 0.
        RenderStep(builder, 37, 1, "FORMULA", "formula-box", b =>
            b.AddMarkupContent(0, "S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1"));
        RenderStep(builder, 38, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", b =>
            b.AddContent(0, $"w1={state.W1}, w2={state.W2}, sf1={state.Sf1}, dep1={state.Dep1Deg}°, sf2={state.Sf2}, dep2={state.Dep2Deg}°, S2={state.S2}, app2={state.App2Deg}°"));
        // Example: w1=3000, sf1=20, dep1=0, w2=4000, sf2=10, dep2=90 gives Px = 0 + 40000 = 40000.
        // Sine goes with x and cosine with y here, so an angle of 0 points wholly along y.
        RenderStep(builder, 39, 3, "COMPUTE TOTAL Px", "formula-box", b =>
        {
            b.AddContent(0, "Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = ");
            b.AddContent(1, TotalPx);
        });
        RenderStep(builder, 40, 4, "COMPUTE TOTAL Py", "formula-box", b =>
        {
            b.AddContent(0, "Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = ");
            b.AddContent(1, TotalPy);
        });
        RenderStep(builder, 41, 5, "COMPUTE P2x", "formula-box", b =>
        {
            b.AddContent(0, "P2x = w2×S2×sin(app2) = ");
            b.AddContent(1, P2x_val);
        });
        RenderStep(builder, 42, 6, "COMPUTE P2y", "formula-box", b =>
        {
            b.AddContent(0, "P2y = w2×S2×cos(app2) = ");
            b.AddContent(1, P2y_val);
        });
        RenderStep(builder, 43, 7, "SUBTRACT KNOWN MOMENTUM", "formula-box", b =>
        {
            b.AddContent(0, "P1x = Px − P2x = ");
            b.AddContent(1, P1x_val);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P1y = Py − P2y = ");
            b.AddContent(3, P1y_val);
        });
        // With the example above and S2=0, P1x=40000 and P1y=60000, so the squares are 1.6e9 and
        // 3.6e9.
        RenderStep(builder, 44, 8, "EVALUATE EXPONENTS", "formula-box", b =>
        {
            b.AddContent(0, "P1x² = ");
            b.AddContent(1, P1xSq);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P1y² = ");
            b.AddContent(3, P1ySq);
        });
        // Continuing the example, √(5.2e9) is about 72111, which the last step divides by w1.
        RenderStep(builder, 45, 9, "SUM AND TAKE SQUARE ROOT", "formula-box", b =>
        {
            b.OpenElement(0, "span");
            b.AddAttribute(1, "class", "sqrt-wrapper");
            b.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(3, "span");
            b.AddAttribute(4, "class", "sqrt-content");
            b.AddContent(5, P1xSq);
            b.AddContent(6, " + ");
            b.AddContent(7, P1ySq);
            b.CloseElement();
            b.CloseElement();
            b.AddContent(8, " = ");
            b.AddContent(9, SqrtVal);
        });
        // Uses the same zero-weight guard as the result card, so the two displays always agree.
        RenderStep(builder, 46, 10, "DIVIDE BY w1 — RESULT", "formula-box result", b =>
        {
            b.AddContent(0, "S1 = ");
            b.AddContent(1, state.W1 == 0 || state.W2 == 0 ? "?" : state.S1.ToString());
        });

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one labelled input with its symbol. OpenRegion lets the inner sequence numbers restart
    /// at 0 for every field, so each call can reuse 0–15.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "calc-field-label");
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(7);
        builder.AddComponentParameter(8, "Value", value);
        // The setter must run before Formulate, because Formulate reads the fields from state
        // rather than taking the new value.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // A drop is detected on mouse-up over the input, and the field's drop handler decides
        // whether a drag was active.
        builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.AddComponentParameter(11, "AriaLabel", label);
        builder.CloseComponent();
        builder.AddContent(12, " ");
        builder.OpenElement(13, "span");
        builder.AddAttribute(14, "class", "variable-symbol");
        builder.AddContent(15, symbol);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Draws a numbered step with its label and a content box of the given CSS class; it is static
    /// because it touches no component state.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "step-number");
        builder.AddContent(4, number);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "step-content");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "step-label");
        builder.AddContent(9, label);
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", boxClass);
        builder.AddContent(12, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Recomputes S1 from all eight state fields in one call. Callers invoke it after every
    /// single-field change, so S1 never lags behind an input.
    /// </summary>
    private void Formulate()
    {
        state.S1 = calc.Calculate(
            state.W1, state.W2, state.Sf1, state.Dep1Deg,
            state.Sf2, state.Dep2Deg, state.S2, state.App2Deg);
    }

    /// <summary>
    /// Keys the state by the calculator type's enum name, so reopening this calculator in the same
    /// tab returns the same values. Without an active page, a fresh state is used that no tab
    /// holds.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumS1State>(ECalcType.ThreeSixtyMomentumS1.ToString()) ?? new ThreeSixtyMomentumS1State();
    }

    private void AddVariable()
    {
        // Stores S1 under the name "Speed", titled with the active page title or "Calculator". The
        // inputs go in as general-format strings under the same symbols the fields show, and the
        // step list is attached.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Speed",
            state.S1,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                ["w1"] = state.W1.ToString("G"),
                ["w2"] = state.W2.ToString("G"),
                ["sf1"] = state.Sf1.ToString("G"),
                ["dep1"] = state.Dep1Deg.ToString("G"),
                ["sf2"] = state.Sf2.ToString("G"),
                ["dep2"] = state.Dep2Deg.ToString("G"),
                ["s2"] = state.S2.ToString("G"),
                ["app2"] = state.App2Deg.ToString("G"),
            },
            BuildSteps()
        );

    }

    /// <summary>
    /// Plain-text copy of the rendered steps for the saved variable. The labels and formulas repeat
    /// those in BuildRenderTree, so a change in one place needs the same change in the other.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "S1 = √( (Px − P2x)² + (Py − P2y)² ) / w1" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"w1={state.W1}, w2={state.W2}, sf1={state.Sf1}, dep1={state.Dep1Deg}°, sf2={state.Sf2}, dep2={state.Dep2Deg}°, S2={state.S2}, app2={state.App2Deg}°" },
        new FormulaStep { Label = "COMPUTE TOTAL Px", Content = $"Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = {TotalPx}" },
        new FormulaStep { Label = "COMPUTE TOTAL Py", Content = $"Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = {TotalPy}" },
        new FormulaStep { Label = "COMPUTE P2x", Content = $"P2x = w2×S2×sin(app2) = {P2x_val}" },
        new FormulaStep { Label = "COMPUTE P2y", Content = $"P2y = w2×S2×cos(app2) = {P2y_val}" },
        new FormulaStep { Label = "SUBTRACT KNOWN MOMENTUM", Content = $"P1x = Px − P2x = {P1x_val}  |  P1y = Py − P2y = {P1y_val}" },
        new FormulaStep { Label = "EVALUATE EXPONENTS", Content = $"P1x² = {P1xSq}  |  P1y² = {P1ySq}" },
        new FormulaStep { Label = "SUM AND TAKE SQUARE ROOT", Content = $"√( {P1xSq} + {P1ySq} ) = {SqrtVal}" },
        new FormulaStep { Label = "DIVIDE BY w1 — RESULT", Content = $"S1 = {state.S1}" },
    };

    // ── Drag/Drop ─────────────────────────────────────────────

    private void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// Each drop handler acts only while a drag is in progress and carries a value. It writes the
    /// value into its one field, ends the drag so another mouse-up cannot drop it again, and then
    /// recomputes S1.
    /// </summary>
    private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropSf1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Sf1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep1Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Dep1Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropSf2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Sf2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Dep2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropS2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.S2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropApp2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.App2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }

    // ── Step-by-step computed values ─
    private decimal TotalPx => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180.0) + (double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180.0)));
    /// <summary>
    /// Angles are in degrees and become radians through π/180. The arithmetic runs in double for
    /// Math.Cos and is converted back to decimal before MathUtil.Truncate2.
    /// </summary>
    private decimal TotalPy => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180.0) + (double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180.0)));
    /// <summary>
    /// Vehicle 2's pre-impact momentum uses its approach angle and speed S2, not its departure
    /// values.
    /// </summary>
    private decimal P2x_val => MathUtil.Truncate2((decimal)((double)state.W2 * (double)state.S2 * Math.Sin((double)state.App2Deg * Math.PI / 180.0)));
    private decimal P2y_val => MathUtil.Truncate2((decimal)((double)state.W2 * (double)state.S2 * Math.Cos((double)state.App2Deg * Math.PI / 180.0)));
    /// <summary>
    /// Subtracts the already-truncated totals, so each shown step follows from the values displayed
    /// before it.
    /// </summary>
    private decimal P1x_val => MathUtil.Truncate2(TotalPx - P2x_val);
    private decimal P1y_val => MathUtil.Truncate2(TotalPy - P2y_val);
    /// <summary>
    /// Squares the truncated P1x in decimal; a very large weight-times-speed product could exceed
    /// decimal's range here.
    /// </summary>
    private decimal P1xSq => MathUtil.Truncate2(P1x_val * P1x_val);
    private decimal P1ySq => MathUtil.Truncate2(P1y_val * P1y_val);
    /// <summary>
    /// The sum of squares goes through double for Math.Sqrt and comes back to decimal. It is never
    /// negative, since both terms are squares.
    /// </summary>
    private decimal SqrtVal => MathUtil.Truncate2((decimal)Math.Sqrt((double)(P1xSq + P1ySq)));
}
