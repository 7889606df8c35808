/*
 * Renders a Blazor page that takes eight inputs: two weights, each vehicle's post-impact speed and
 * departure angle, and vehicle 2's pre-impact speed and approach angle. It shows vehicle 1's speed
 * S1, as returned by ThreeSixtyMomentumS1Calc, beside a numbered step-by-step breakdown. The
 * inputs and S1 live in a state object fetched from the active tab. Every edit, whether typed into
 * a DecimalInput or dropped from the drag service, writes into that state and calls Formulate,
 * which stores S1. Each render then recomputes the intermediate momentum components for display.
 * Save Variable passes S1, the inputs and a text copy of the steps to the saved-variables service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators._360Momentum;
using DataProvider;
using DataProvider.Models;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The markup is built by hand in BuildRenderTree, and this attribute is what makes the page
/// reachable at this path.
/// </summary>
[Route("/ThreeSixtyMomentumS1")]
public class ThreeSixtyMomentumS1 : ComponentBase
{
    [Inject] private DataProvider.Services.VariableDragService dragService { get; set; }
    [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; }
    [Inject] private ITabManager TabManager { get; set; }
     /// <summary>
     /// Each component instance gets its own calculator; only Formulate calls it.
     /// </summary>
     private ThreeSixtyMomentumS1Calc calc = new ThreeSixtyMomentumS1Calc();
    /// <summary>
    /// This is assigned in OnInitialized before the first render, and BuildRenderTree dereferences
    /// it without a null check.
    /// </summary>
    private ThreeSixtyMomentumS1State state;

    protected override void OnInitialized()
    {
        // The key is the enum's name, so a tab page holds one state of this type for this
        // calculator. With no active page, a fresh state that nothing else sees is used. S1 is not
        // recomputed here, so the first render shows whatever S1 the fetched state already holds.
        state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumS1State>(ECalcType.MOMENTUM_360_S1.ToString()) ?? new ThreeSixtyMomentumS1State();
    }

    /// <summary>
    /// Sequence numbers are fixed literals because Blazor's diff matches frames by them. They must
    /// stay constant and unique within each region and must not be computed at runtime. The layout
    /// is a heading, an inputs card with a variables column and a result column, then a step card.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "360 Momentum - Vehicle 1 Speed");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
        // Each setter lambda writes through the state field, so it updates whichever state object
        // the component holds when the edit fires.
        RenderField(builder, 10, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
        builder.AddMarkupContent(11, "\r\n    ");
        RenderField(builder, 12, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
        builder.AddMarkupContent(13, "\r\n    ");
        RenderField(builder, 14, "Post-Impact Speed 1 (mph)", "sf1", state.Sf1, v => state.Sf1 = v, OnDropSf1);
        builder.AddMarkupContent(15, "\r\n    ");
        RenderField(builder, 16, "Departure Angle 1 (deg)", "θd1", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg);
        builder.AddMarkupContent(17, "\r\n    ");
        RenderField(builder, 18, "Post-Impact Speed 2 (mph)", "sf2", state.Sf2, v => state.Sf2 = v, OnDropSf2);
        builder.AddMarkupContent(19, "\r\n    ");
        RenderField(builder, 20, "Departure Angle 2 (deg)", "θd2", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg);
        builder.AddMarkupContent(21, "\r\n    ");
        RenderField(builder, 22, "Pre-Impact Speed 2 (mph)", "s2", state.S2, v => state.S2 = v, OnDropS2);
        builder.AddMarkupContent(23, "\r\n    ");
        RenderField(builder, 24, "Approach Angle 2 (deg)", "θa2", state.App2Deg, v => state.App2Deg = v, OnDropApp2Deg);
        builder.CloseElement();
        builder.AddMarkupContent(25, "\r\n        ");

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "col-lg-6");
        builder.AddMarkupContent(28, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "calc-result-formula");
        builder.AddMarkupContent(31, "<div class=\"formula-line\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div>\r\n                ");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "formula-line result-line");
        builder.AddContent(34, "S1 = ");
        builder.AddContent(35, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(36, "\r\n            ");
        builder.OpenElement(37, "button");
        // The callback is created with this as receiver, so ComponentBase re-renders the page
        // after AddVariable returns.
        builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(39, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(40, "\r\n");

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(43, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "pemdas-steps");
        // Step 1 is static markup. Steps 2 to 10 go through RenderStep so each gets its own
        // region.
        builder.AddMarkupContent(46, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div></div></div>\r\n        ");

        // AddContent runs this fragment inside a region of its own, so its sequence numbers
        // restart at 0 without clashing with the outer ones.
        RenderStep(builder, 47, "2", "SUBSTITUTE KNOWN VALUES", "formula-box", b =>
        {
            b.AddContent(0, "w1=");
            b.AddContent(1, state.W1);
            b.AddContent(2, ", w2=");
            b.AddContent(3, state.W2);
            b.AddContent(4, ", sf1=");
            b.AddContent(5, state.Sf1);
            b.AddContent(6, ", dep1=");
            b.AddContent(7, state.Dep1Deg);
            b.AddContent(8, "°, sf2=");
            b.AddContent(9, state.Sf2);
            b.AddContent(10, ", dep2=");
            b.AddContent(11, state.Dep2Deg);
            b.AddContent(12, "°, S2=");
            b.AddContent(13, state.S2);
            b.AddContent(14, ", app2=");
            b.AddContent(15, state.App2Deg);
            b.AddContent(16, "°");
        });
        builder.AddMarkupContent(48, "\r\n        ");

        // Example: w1=3000, sf1=20, dep1=0°, w2=4000, sf2=30, dep2=90° gives Px = 3000×20×0 +
        // 4000×30×1 = 120000.
        RenderStep(builder, 49, "3", "COMPUTE TOTAL Px", "formula-box", b =>
        {
            b.AddContent(0, "Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = ");
            b.AddContent(1, TotalPx);
        });
        builder.AddMarkupContent(50, "\r\n        ");

        // With the same inputs, Py = 3000×20×1 + 4000×30×cos(90°). In double that cosine is a tiny
        // nonzero value, and rounding to 4 places removes it, giving 60000.
        RenderStep(builder, 51, "4", "COMPUTE TOTAL Py", "formula-box", b =>
        {
            b.AddContent(0, "Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = ");
            b.AddContent(1, TotalPy);
        });
        builder.AddMarkupContent(52, "\r\n        ");

        // With S2=40 and app2=90°, P2x = 4000×40×1 = 160000, and P2y rounds to 0.
        RenderStep(builder, 53, "5", "COMPUTE P2x", "formula-box", b =>
        {
            b.AddContent(0, "P2x = w2×S2×sin(app2) = ");
            b.AddContent(1, P2x_val);
        });
        builder.AddMarkupContent(54, "\r\n        ");

        RenderStep(builder, 55, "6", "COMPUTE P2y", "formula-box", b =>
        {
            b.AddContent(0, "P2y = w2×S2×cos(app2) = ");
            b.AddContent(1, P2y_val);
        });
        builder.AddMarkupContent(56, "\r\n        ");

        // Continuing the example, P1x = 120000 − 160000 = −40000 and P1y = 60000 − 0 = 60000.
        RenderStep(builder, 57, "7", "SUBTRACT KNOWN MOMENTUM", "formula-box", b =>
        {
            b.AddContent(0, "P1x = Px − P2x = ");
            b.AddContent(1, P1x_val);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P1y = Py − P2y = ");
            b.AddContent(3, P1y_val);
        });
        builder.AddMarkupContent(58, "\r\n        ");

        RenderStep(builder, 59, "8", "EVALUATE EXPONENTS", "formula-box", b =>
        {
            b.AddContent(0, "P1x² = ");
            b.AddContent(1, P1xSq);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P1y² = ");
            b.AddContent(3, P1ySq);
        });
        builder.AddMarkupContent(60, "\r\n        ");

        // The root is taken of the already rounded squares. In the example, √(1600000000 +
        // 3600000000) ≈ 72111.0255. SqrtVal is not divided by w1 here; step 10 shows the
        // calculator's stored result instead.
        RenderStep(builder, 61, "9", "SUM AND TAKE SQUARE ROOT", "formula-box", b =>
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
        builder.AddMarkupContent(62, "\r\n        ");

        // ResultText reads state.S1, which is written by the calculator rather than rebuilt from
        // the helper values above.
        RenderStep(builder, 63, "10", "DIVIDE BY w1 — RESULT", "formula-box result", b =>
        {
            b.AddContent(0, "S1 = ");
            b.AddContent(1, ResultText);
        });

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one labelled input inside its own region, so every call can reuse sequence numbers 0
    /// to 10. The label and symbol are inserted as raw markup, not encoded text.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int region, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
    {
        builder.OpenRegion(region);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n            ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // The setter runs before Formulate, so the recalculation sees the new value. Because the
        // receiver is this, the page re-renders afterward.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // A mouse-up over the input acts as the drop point for a variable dragged from elsewhere.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a step's content in the number, label and box markup. boxClass lets the last step add
    /// the "result" style.
    /// </summary>
    private void RenderStep(RenderTreeBuilder builder, int region, string number, string label, string boxClass, RenderFragment content)
    {
        builder.OpenRegion(region);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>\r\n            ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "step-content");
        builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>\r\n                ");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", boxClass);
        builder.AddContent(8, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// "?" appears when either weight is zero. In that case Formulate has reset S1 to 0, so a
    /// displayed 0 never means a zero weight.
    /// </summary>
    private string ResultText => state.W1 == 0m || state.W2 == 0m ? "?" : state.S1.ToString();

    /// <summary>
    /// GetActivePage is called once for the title and again for the tab state. With no active page,
    /// the title falls back to "Calculator" and the tab state is null. The inputs are stored as
    /// culture-formatted "G" strings under their symbol keys.
    /// </summary>
    void AddVariable()
    {
        savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Speed", state.S1, TabManager.GetActivePage()?.TabState, new Dictionary<string, string>
        {
            ["w1"] = state.W1.ToString("G"),
            ["w2"] = state.W2.ToString("G"),
            ["sf1"] = state.Sf1.ToString("G"),
            ["dep1"] = state.Dep1Deg.ToString("G"),
            ["sf2"] = state.Sf2.ToString("G"),
            ["dep2"] = state.Dep2Deg.ToString("G"),
            ["s2"] = state.S2.ToString("G"),
            ["app2"] = state.App2Deg.ToString("G")
        }, BuildSteps());
    }

    /// <summary>
    /// Mirrors the rendered steps 1 to 10 as plain text for the saved variable. Any change to the
    /// on-screen steps has to be repeated here to keep them matching.
    /// </summary>
    private List<FormulaStep> BuildSteps()
    {
        return new List<FormulaStep>
        {
            new() { Label = "FORMULA", Content = $"S1 = √( (Px − P2x)² + (Py − P2y)² ) / w1" },
            new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"w1={state.W1}, w2={state.W2}, sf1={state.Sf1}, dep1={state.Dep1Deg}°, sf2={state.Sf2}, dep2={state.Dep2Deg}°, S2={state.S2}, app2={state.App2Deg}°" },
            new() { Label = "COMPUTE TOTAL Px", Content = $"Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = {TotalPx}" },
            new() { Label = "COMPUTE TOTAL Py", Content = $"Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = {TotalPy}" },
            new() { Label = "COMPUTE P2x", Content = $"P2x = w2×S2×sin(app2) = {P2x_val}" },
            new() { Label = "COMPUTE P2y", Content = $"P2y = w2×S2×cos(app2) = {P2y_val}" },
            new() { Label = "SUBTRACT KNOWN MOMENTUM", Content = $"P1x = Px − P2x = {P1x_val}  |  P1y = Py − P2y = {P1y_val}" },
            new() { Label = "EVALUATE EXPONENTS", Content = $"P1x² = {P1xSq}  |  P1y² = {P1ySq}" },
            new() { Label = "SUM AND TAKE SQUARE ROOT", Content = $"√( {P1xSq} + {P1ySq} ) = {SqrtVal}" },
            new() { Label = "DIVIDE BY w1 — RESULT", Content = $"S1 = {state.S1}" },
        };
    }

    /// <summary>
    /// Runs after every input change and is the only place in this class that writes S1.
    /// </summary>
    void Formulate()
    {
        // The result shows "?" while a weight is zero; the calc would divide by it and throw, so
        // S1 is reset to 0 instead.
        if (state.W1 == 0m || state.W2 == 0m) { state.S1 = 0; return; }
        state.S1 = calc.Calculate(state.W1, state.W2, state.Sf1, state.Dep1Deg, state.Sf2, state.Dep2Deg, state.S2, state.App2Deg);
    }

    /// <summary>
    /// Each drop handler acts only while a drag is active and the dragged value is a boxed decimal.
    /// Null, or values of any other type, including double, are ignored. The value is read before
    /// EndDrag, then the result is recomputed.
    /// </summary>
    private void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W1 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W2 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropSf1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Sf1 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep1Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Dep1Deg = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropSf2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Sf2 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Dep2Deg = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropS2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.S2 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropApp2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.App2Deg = v; dragService.EndDrag(); Formulate(); } }

    // Step-by-step helpers
    private decimal TotalPx => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// TotalPx is the same expression with sine. x takes sine and y takes cosine of the angle in
    /// degrees, so 0° puts all momentum on y and 90° all on x. The double result is cast to decimal
    /// and rounded to 4 places using Math.Round's default to-even midpoint rule.
    /// </summary>
    private decimal TotalPy => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)), 4);
    private decimal P2x_val => Math.Round((decimal)((double)state.W2 * (double)state.S2 * Math.Sin((double)state.App2Deg * Math.PI / 180)), 4);
    private decimal P2y_val => Math.Round((decimal)((double)state.W2 * (double)state.S2 * Math.Cos((double)state.App2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// The subtraction uses the already rounded totals, so the displayed steps add up exactly as
    /// shown.
    /// </summary>
    private decimal P1x_val => Math.Round(TotalPx - P2x_val, 4);
    private decimal P1y_val => Math.Round(TotalPy - P2y_val, 4);
    /// <summary>
    /// Squaring runs in decimal on the rounded P1 values, then rounds again to 4 places.
    /// </summary>
    private decimal P1xSq => Math.Round(P1x_val * P1x_val, 4);
    private decimal P1ySq => Math.Round(P1y_val * P1y_val, 4);
    /// <summary>
    /// Passes through double for Math.Sqrt and rounds to 6 places, two more than the other helpers.
    /// </summary>
    private decimal SqrtVal => Math.Round((decimal)Math.Sqrt((double)(P1xSq + P1ySq)), 6);
}
