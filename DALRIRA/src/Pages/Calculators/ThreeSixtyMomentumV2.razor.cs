/*
 * Builds, through a hand-written render tree, a calculator page for V2: the size of the momentum
 * left after vehicle 1's pre-impact momentum is taken from both vehicles' total post-impact
 * momentum, divided by w2. The eight decimal inputs live in a state object obtained from the
 * active tab's page, or in a fresh one. Every typed or dropped value is written to that state, and
 * then Formulate stores calc.Calculate's answer in state.V2. The step-by-step panel does not read
 * calc; it recomputes its intermediate values from state, passing each through MathUtil.Truncate2.
 * Save Variable hands V2, the inputs and a plain-text copy of the steps to SavedVariablesService.
 */
using DataProvider;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators._360Momentum;
using Calculators;
using DataProvider.Services;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The page is a plain class that overrides BuildRenderTree instead of using Razor markup, so its
/// route comes from this attribute.
/// </summary>
[Route("/ThreeSixtyMomentumV2")]
public class ThreeSixtyMomentumV2 : ComponentBase
{
    /// <summary>
    /// Supplies the value being dragged onto an input; the drop handlers read IsDragging and
    /// CurrentValue from it.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    /// <summary>
    /// The active page supplies the state, the saved title and the TabState, and the code allows it
    /// to be null.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// The only source of state.V2; the step properties below do their own arithmetic.
    /// </summary>
    private readonly ThreeSixtyMomentumV2Calc calc = new();
    /// <summary>
    /// Null until OnInitialized, yet every render and handler dereferences it.
    /// </summary>
    private ThreeSixtyMomentumV2State state = null!;

    /// <summary>
    /// Raw HTML added with AddMarkupContent in the result card and in step 1, so the spans draw the
    /// radical; BuildSteps keeps its own plain-text version.
    /// </summary>
    private const string FormulaMarkup = "V2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2";

    /// <summary>
    /// Shows "?" whenever either weight is zero, whatever V2 holds; for example W1=3000 and W2=0
    /// gives "?". Otherwise V2 uses its default decimal string.
    /// </summary>
    private string ResultText => state.W1 == 0m || state.W2 == 0m ? "?" : state.V2.ToString();

    // ── Layout ────────────────────────────────────────────────────────────────
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are literals so Blazor's diff can match nodes between renders; they
        // must stay hard-coded and rising rather than computed.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "360 Momentum - Vehicle 2 Velocity");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each RenderInput call sits in its own region because the helper reuses sequence numbers
        // 0–11; the region gives every call a separate numbering scope. The lambda writes one
        // state property, and the drop handler fills the same field.
        builder.OpenRegion(9); RenderInput(builder, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1); builder.CloseRegion();
        builder.OpenRegion(10); RenderInput(builder, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2); builder.CloseRegion();
        builder.OpenRegion(11); RenderInput(builder, "Post-Impact Velocity 1 (fps)", "vf1", state.Vf1, v => state.Vf1 = v, OnDropVf1); builder.CloseRegion();
        builder.OpenRegion(12); RenderInput(builder, "Departure Angle 1 (deg)", "θd1", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg); builder.CloseRegion();
        builder.OpenRegion(13); RenderInput(builder, "Post-Impact Velocity 2 (fps)", "vf2", state.Vf2, v => state.Vf2 = v, OnDropVf2); builder.CloseRegion();
        builder.OpenRegion(14); RenderInput(builder, "Departure Angle 2 (deg)", "θd2", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg); builder.CloseRegion();
        builder.OpenRegion(15); RenderInput(builder, "Pre-Impact Velocity 1 (fps)", "v1", state.V1, v => state.V1 = v, OnDropV1); builder.CloseRegion();
        builder.OpenRegion(16); RenderInput(builder, "Approach Angle 1 (deg)", "θa1", state.App1Deg, v => state.App1Deg = v, OnDropApp1Deg); builder.CloseRegion();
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
        builder.AddContent(27, "V2 = ");
        // ResultText is used instead of V2 so that zero weights show "?".
        builder.AddContent(28, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(29, "button");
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
        builder.AddMarkupContent(37, $"<div class=\"pemdas-step\"><div class=\"step-number\">1</div><div class=\"step-content\"><div class=\"step-label\">FORMULA</div><div class=\"formula-box\">{FormulaMarkup}</div></div></div>");

        builder.OpenRegion(38);
        // The fragment's builder b has its own sequence numbers, so each step starts again at 0.
        RenderStep(builder, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", b =>
        {
            // The raw stored decimals are shown without truncation.
            b.AddContent(0, "w1="); b.AddContent(1, state.W1);
            b.AddContent(2, ", w2="); b.AddContent(3, state.W2);
            b.AddContent(4, ", vf1="); b.AddContent(5, state.Vf1);
            b.AddContent(6, ", dep1="); b.AddContent(7, state.Dep1Deg);
            b.AddContent(8, "°, vf2="); b.AddContent(9, state.Vf2);
            b.AddContent(10, ", dep2="); b.AddContent(11, state.Dep2Deg);
            b.AddContent(12, "°, V1="); b.AddContent(13, state.V1);
            b.AddContent(14, ", app1="); b.AddContent(15, state.App1Deg);
            b.AddContent(16, "°");
        });
        builder.CloseRegion();

        builder.OpenRegion(39);
        RenderStep(builder, 3, "COMPUTE TOTAL Px", "formula-box", b =>
        {
            // Sine feeds x and cosine feeds y, so angles are measured from the y axis. With
            // w1=3000, vf1=20 and dep1=90, vehicle 1 adds 3000×20×1 = 60000 to Px and about 0 to
            // Py.
            b.AddContent(0, "Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = ");
            b.AddContent(1, TotalPx);
        });
        builder.CloseRegion();

        builder.OpenRegion(40);
        RenderStep(builder, 4, "COMPUTE TOTAL Py", "formula-box", b =>
        {
            b.AddContent(0, "Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = ");
            b.AddContent(1, TotalPy);
        });
        builder.CloseRegion();

        builder.OpenRegion(41);
        RenderStep(builder, 5, "COMPUTE P1x", "formula-box", b =>
        {
            b.AddContent(0, "P1x = w1×V1×sin(app1) = ");
            b.AddContent(1, P1x_val);
        });
        builder.CloseRegion();

        builder.OpenRegion(42);
        RenderStep(builder, 6, "COMPUTE P1y", "formula-box", b =>
        {
            b.AddContent(0, "P1y = w1×V1×cos(app1) = ");
            b.AddContent(1, P1y_val);
        });
        builder.CloseRegion();

        builder.OpenRegion(43);
        RenderStep(builder, 7, "SUBTRACT KNOWN MOMENTUM", "formula-box", b =>
        {
            b.AddContent(0, "P2x = Px − P1x = ");
            // The difference uses the truncated totals.
            b.AddContent(1, P2x_val);
            // Markup content is used so "&nbsp;" renders as spaces; AddContent would encode it as
            // literal text.
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P2y = Py − P1y = ");
            b.AddContent(3, P2y_val);
        });
        builder.CloseRegion();

        builder.OpenRegion(44);
        RenderStep(builder, 8, "EVALUATE EXPONENTS", "formula-box", b =>
        {
            b.AddContent(0, "P2x² = ");
            // These are squares of the truncated differences, not of the raw momentum.
            b.AddContent(1, P2xSq);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P2y² = ");
            b.AddContent(3, P2ySq);
        });
        builder.CloseRegion();

        builder.OpenRegion(45);
        RenderStep(builder, 9, "SUM AND TAKE SQUARE ROOT", "formula-box", b =>
        {
            b.OpenElement(0, "span");
            b.AddAttribute(1, "class", "sqrt-wrapper");
            b.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(3, "span");
            b.AddAttribute(4, "class", "sqrt-content");
            // Shows the same truncated squares whose sum SqrtVal takes the root of.
            b.AddContent(5, P2xSq);
            b.AddContent(6, " + ");
            b.AddContent(7, P2ySq);
            b.CloseElement();
            b.CloseElement();
            b.AddContent(8, " = ");
            b.AddContent(9, SqrtVal);
        });
        builder.CloseRegion();

        builder.OpenRegion(46);
        RenderStep(builder, 10, "DIVIDE BY w2 — RESULT", "formula-box result", b =>
        {
            b.AddContent(0, "V2 = ");
            // The final line shows ResultText, so it comes from calc and not from SqrtVal divided
            // by w2.
            b.AddContent(1, ResultText);
        });
        builder.CloseRegion();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one labelled DecimalInput followed by its symbol. Both callbacks are created with
    /// this as receiver, so the page re-renders after each one runs. The label and the symbol are
    /// inserted as markup.
    /// </summary>
    private void RenderInput(RenderTreeBuilder builder, string label, string symbol, decimal value, Action<decimal> assign, Action<MouseEventArgs> onDrop)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // Assigning before Formulate matters; in the other order V2 would be computed from the old
        // value.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { assign(v); Formulate(); }));
        // A mouse-up on the input acts as the drop target for a dragged variable.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.AddComponentParameter(9, "AriaLabel", label);
        builder.CloseComponent();
        builder.AddContent(10, " ");
        builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps a fragment in a numbered step; boxClass lets the last step add the "result" class.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int number, string label, string boxClass, RenderFragment content)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "step-content");
        builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", boxClass);
        // Passing a RenderFragment to AddContent renders it in place inside the box.
        builder.AddContent(8, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The only place V2 is set. The eight values go in the positional order Calculate takes, so
    /// the argument order must stay in step with it.
    /// </summary>
    private void Formulate()
    {
        state.V2 = calc.Calculate(state.W1, state.W2, state.Vf1,
                                  state.Dep1Deg, state.Vf2, state.Dep2Deg,
                                  state.V1, state.App1Deg);
    }

    /// <summary>
    /// OnInitialized runs before the first render, so state is set before BuildRenderTree reads it.
    /// The key is the enum member's name. With no active page, or a null result, a new state is
    /// made for this instance only. Formulate is not called here, so V2 starts as whatever the
    /// state already holds.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumV2State>(ECalcType.ThreeSixtyMomentumV2.ToString()) ?? new();
    }

    // ── Step building ─────────────────────────────────────────────────────────
    private void AddVariable()
    {
        // The formula name falls back to "Calculator" with no active page. Inputs are stored under
        // short symbol keys, formatted with "G".
        savedVariables.Add(
            formula: TabManager.GetActivePage()?.Title ?? "Calculator",
            name: "Velocity",
            value: state.V2,
            tabState: TabManager.GetActivePage()?.TabState,
            inputs: new Dictionary<string, string>
            {
                ["w1"] = state.W1.ToString("G"), ["w2"] = state.W2.ToString("G"),
                ["vf1"] = state.Vf1.ToString("G"), ["dep1"] = state.Dep1Deg.ToString("G"),
                ["vf2"] = state.Vf2.ToString("G"), ["dep2"] = state.Dep2Deg.ToString("G"),
                ["v1"] = state.V1.ToString("G"), ["app1"] = state.App1Deg.ToString("G")
            },
            steps: BuildSteps()
        );
    }

    /// <summary>
    /// Produces a plain-text record with the same ten labels and order as the rendered steps. It
    /// reads the same properties, so the saved numbers match the display at the moment of saving.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "V2 = √( (Px − P1x)² + (Py − P1y)² ) / w2" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"w1={state.W1}, w2={state.W2}, vf1={state.Vf1}, dep1={state.Dep1Deg}°, vf2={state.Vf2}, dep2={state.Dep2Deg}°, V1={state.V1}, app1={state.App1Deg}°" },
        new FormulaStep { Label = "COMPUTE TOTAL Px", Content = $"Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = {TotalPx}" },
        new FormulaStep { Label = "COMPUTE TOTAL Py", Content = $"Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = {TotalPy}" },
        new FormulaStep { Label = "COMPUTE P1x", Content = $"P1x = w1×V1×sin(app1) = {P1x_val}" },
        new FormulaStep { Label = "COMPUTE P1y", Content = $"P1y = w1×V1×cos(app1) = {P1y_val}" },
        new FormulaStep { Label = "SUBTRACT KNOWN MOMENTUM", Content = $"P2x = Px − P1x = {P2x_val}  |  P2y = Py − P1y = {P2y_val}" },
        new FormulaStep { Label = "EVALUATE EXPONENTS", Content = $"P2x² = {P2xSq}  |  P2y² = {P2ySq}" },
        new FormulaStep { Label = "SUM AND TAKE SQUARE ROOT", Content = $"√( {P2xSq} + {P2ySq} ) = {SqrtVal}" },
        new FormulaStep { Label = "DIVIDE BY w2 — RESULT", Content = $"V2 = {state.V2}" }
    };

    // ── Drag-drop handlers ─────────────────────────────────────────────────────
    private void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// Each drop handler here acts only when a drag is in progress and carries a value. It then
    /// writes that value to its one field, ends the drag and recomputes; a mouse-up without such a
    /// drag changes nothing.
    /// </summary>
    private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropVf1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Vf1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep1Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Dep1Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropVf2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Vf2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Dep2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropV1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.V1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropApp1Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.App1Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }

    /// <summary>
    /// Angles go from degrees to radians via π/180, and the sum is done in double before being cast
    /// back to decimal. These properties recompute from state on every access; nothing is cached
    /// between the display and BuildSteps.
    /// </summary>
    private decimal TotalPx => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.Vf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Vf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)));
    private decimal TotalPy => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.Vf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Vf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)));
    /// <summary>
    /// Vehicle 1's pre-impact momentum. With w1=3000, V1=30 and app1=0, P1x is 0 and P1y is 90000.
    /// </summary>
    private decimal P1x_val => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.V1 * Math.Sin((double)state.App1Deg * Math.PI / 180)));
    private decimal P1y_val => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.V1 * Math.Cos((double)state.App1Deg * Math.PI / 180)));
    /// <summary>
    /// Each remaining value is built from already truncated results and truncated again, so
    /// rounding steps accumulate along the chain.
    /// </summary>
    private decimal P2x_val => MathUtil.Truncate2(TotalPx - P1x_val);
    private decimal P2y_val => MathUtil.Truncate2(TotalPy - P1y_val);
    private decimal P2xSq => MathUtil.Truncate2(P2x_val * P2x_val);
    private decimal P2ySq => MathUtil.Truncate2(P2y_val * P2y_val);
    /// <summary>
    /// The root is taken in double, from the sum of the two truncated squares.
    /// </summary>
    private decimal SqrtVal => MathUtil.Truncate2((decimal)Math.Sqrt((double)(P2xSq + P2ySq)));
}
