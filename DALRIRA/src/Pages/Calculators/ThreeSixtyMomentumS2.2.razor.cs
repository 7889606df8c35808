/*
 * Renders a calculator page that finds vehicle 2's pre-impact speed from two-vehicle 360 momentum
 * inputs, and lets the user save the result with its inputs and worked steps. Each input edit or
 * drag-drop writes one field of the shared state object and then calls Formulate, which asks the
 * calc object for S2. The step-by-step card is rebuilt from chained computed properties on every
 * render. The state must come from OnInitialized before the first render, because the render tree,
 * the handlers and AddVariable all read it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Calculators._360Momentum;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators;

[Route("/ThreeSixtyMomentumS2")]
public class ThreeSixtyMomentumS2 : ComponentBase
{
    /// <summary>
    /// The drop handlers read the dragged value from this service and end the drag only after they
    /// have used that value.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Set in OnInitialized from the active page, or to a new instance when there is none. Every
    /// input, the result text and the saved variable read from this one object.
    /// </summary>
    private ThreeSixtyMomentumS2State state = default!;
    /// <summary>
    /// S2 comes only from this object. The step properties below compute their own intermediate
    /// values and never call it.
    /// </summary>
    private ThreeSixtyMomentumS2Calc calc = new ThreeSixtyMomentumS2Calc();

    /// <summary>
    /// Raw HTML that is passed to AddMarkupContent and so is not escaped. The result card and step
    /// 1 both reuse it.
    /// </summary>
    private const string FormulaMarkup =
        "S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2";

    /// <summary>
    /// Shows "?" rather than the stored S2 whenever either weight is zero, which matches the case
    /// where Formulate skips the calculation.
    /// </summary>
    private string ResultText => state.W1 == 0m || state.W2 == 0m ? "?" : state.S2.ToString();

    /// <summary>
    /// The render tree is built by hand, so every sequence number is a fixed constant. These
    /// numbers must stay unique and unchanged at this level, or the diffing will pair elements
    /// wrongly between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "360 Momentum - Vehicle 2 Speed");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
        // Each field gets its own even sequence number for its region, a setter lambda that writes
        // exactly one state property, and the matching drop handler.
        RenderField(builder, 10, "Weight 1 (lbs)", state.W1, v => state.W1 = v, OnDropW1, "w1");
        builder.AddMarkupContent(11, "\r\n    ");
        RenderField(builder, 12, "Weight 2 (lbs)", state.W2, v => state.W2 = v, OnDropW2, "w2");
        builder.AddMarkupContent(13, "\r\n    ");
        RenderField(builder, 14, "Post-Impact Speed 1 (mph)", state.Sf1, v => state.Sf1 = v, OnDropSf1, "sf1");
        builder.AddMarkupContent(15, "\r\n    ");
        RenderField(builder, 16, "Departure Angle 1 (deg)", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg, "θd1");
        builder.AddMarkupContent(17, "\r\n    ");
        RenderField(builder, 18, "Post-Impact Speed 2 (mph)", state.Sf2, v => state.Sf2 = v, OnDropSf2, "sf2");
        builder.AddMarkupContent(19, "\r\n    ");
        RenderField(builder, 20, "Departure Angle 2 (deg)", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg, "θd2");
        builder.AddMarkupContent(21, "\r\n    ");
        RenderField(builder, 22, "Pre-Impact Speed 1 (mph)", state.S1, v => state.S1 = v, OnDropS1, "s1");
        builder.AddMarkupContent(23, "\r\n    ");
        RenderField(builder, 24, "Approach Angle 1 (deg)", state.App1Deg, v => state.App1Deg = v, OnDropApp1Deg, "θa1");
        builder.CloseElement();

        builder.AddMarkupContent(25, "\r\n        ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "col-lg-6");
        builder.AddMarkupContent(28, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "calc-result-formula");
        builder.AddMarkupContent(31, "<div class=\"formula-line\">" + FormulaMarkup + "</div>\r\n                ");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "formula-line result-line");
        builder.AddContent(34, "S2 = ");
        builder.AddContent(35, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(36, "\r\n            ");
        builder.OpenElement(37, "button");
        // Saving records state.S2 as it stands and does not call Formulate first.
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
        // Step 1 is static markup, while steps 2 to 10 go through RenderStep so each one gets its
        // own region.
        builder.AddMarkupContent(46,
            "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            " +
            "<div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                " +
            "<div class=\"formula-box\">" + FormulaMarkup + "</div></div></div>");

        RenderStep(builder, 47, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", b =>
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
            b.AddContent(12, "°, S1=");
            b.AddContent(13, state.S1);
            b.AddContent(14, ", app1=");
            b.AddContent(15, state.App1Deg);
            b.AddContent(16, "°");
        });

        // Each intermediate step value comes from the rounded properties at the end of the class,
        // so it is recomputed on every render.
        RenderStep(builder, 48, 3, "COMPUTE TOTAL Px", "formula-box", b =>
        {
            b.AddContent(0, "Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = ");
            b.AddContent(1, TotalPx);
        });

        RenderStep(builder, 49, 4, "COMPUTE TOTAL Py", "formula-box", b =>
        {
            b.AddContent(0, "Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = ");
            b.AddContent(1, TotalPy);
        });

        RenderStep(builder, 50, 5, "COMPUTE P1x", "formula-box", b =>
        {
            b.AddContent(0, "P1x = w1×S1×sin(app1) = ");
            b.AddContent(1, P1x_val);
        });

        RenderStep(builder, 51, 6, "COMPUTE P1y", "formula-box", b =>
        {
            b.AddContent(0, "P1y = w1×S1×cos(app1) = ");
            b.AddContent(1, P1y_val);
        });

        // The separator is added as markup so that &nbsp; renders as a space instead of being
        // escaped as text.
        RenderStep(builder, 52, 7, "SUBTRACT KNOWN MOMENTUM", "formula-box", b =>
        {
            b.AddContent(0, "P2x = Px − P1x = ");
            b.AddContent(1, P2x_val);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P2y = Py − P1y = ");
            b.AddContent(3, P2y_val);
        });

        RenderStep(builder, 53, 8, "EVALUATE EXPONENTS", "formula-box", b =>
        {
            b.AddContent(0, "P2x² = ");
            b.AddContent(1, P2xSq);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P2y² = ");
            b.AddContent(3, P2ySq);
        });

        // The radical is rebuilt as elements so that the live squared values can sit inside the
        // sqrt-content span.
        RenderStep(builder, 54, 9, "SUM AND TAKE SQUARE ROOT", "formula-box", b =>
        {
            b.OpenElement(0, "span");
            b.AddAttribute(1, "class", "sqrt-wrapper");
            b.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(3, "span");
            b.AddAttribute(4, "class", "sqrt-content");
            b.AddContent(5, P2xSq);
            b.AddContent(6, " + ");
            b.AddContent(7, P2ySq);
            b.CloseElement();
            b.CloseElement();
            b.AddContent(8, " = ");
            b.AddContent(9, SqrtVal);
        });

        // The final step shows ResultText from the calc, not SqrtVal divided by w2, so a zero
        // weight shows "?" here too.
        RenderStep(builder, 55, 10, "DIVIDE BY w2 — RESULT", "formula-box result", b =>
        {
            b.AddContent(0, "S2 = ");
            b.AddContent(1, ResultText);
        });

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps one labelled DecimalInput in a region, which lets the inner sequence numbers restart
    /// at 0 on every call. A typed change runs the setter and then Formulate. A mouse-up on the
    /// input goes to the field's drop handler.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop, string symbol)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n            ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // The setter must run before Formulate so that the calculation sees the new value.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        // The label and symbol are interpolated into raw markup, so any HTML they contain is
        // rendered as HTML.
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders one numbered step inside its own region. The caller's content fragment goes inside a
    /// div whose class is boxClass, and that fragment has its own sequence numbering starting at 0.
    /// </summary>
    private void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.AddMarkupContent(0, "\r\n        ");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "pemdas-step");
        builder.AddMarkupContent(3, $"<div class=\"step-number\">{number}</div>\r\n            ");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "step-content");
        builder.AddMarkupContent(6, $"<div class=\"step-label\">{label}</div>\r\n                ");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", boxClass);
        builder.AddContent(9, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void Formulate()
    {
        // The result shows "?" while a weight is zero; the calc would divide by it and throw, so
        // S2 is reset to 0 instead.
        if (state.W1 == 0m || state.W2 == 0m) { state.S2 = 0; return; }
        // Called only after an input change or a successful drop, so a state loaded in
        // OnInitialized keeps whatever S2 it already holds until the first edit.
        state.S2 = calc.Calculate(state.W1, state.W2, state.Sf1, state.Dep1Deg, state.Sf2, state.Dep2Deg, state.S1, state.App1Deg);
    }

    protected override void OnInitialized()
    {
        // The state is looked up under the MOMENTUM_360 key name. If there is no active page, the
        // null-conditional falls through to a new state, so the component never renders with a
        // null state.
        state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumS2State>(ECalcType.MOMENTUM_360.ToString()) ?? new ThreeSixtyMomentumS2State();
    }

    private void AddVariable()
    {
        // Saves S2 under the kind "Speed", titled with the active page's title or "Calculator"
        // when there is no page. Each input is stored by its short symbol and formatted with "G"
        // in the current culture.
        savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Speed", state.S2, TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                {"w1", state.W1.ToString("G")},
                {"w2", state.W2.ToString("G")},
                {"sf1", state.Sf1.ToString("G")},
                {"dep1", state.Dep1Deg.ToString("G")},
                {"sf2", state.Sf2.ToString("G")},
                {"dep2", state.Dep2Deg.ToString("G")},
                {"s1", state.S1.ToString("G")},
                {"app1", state.App1Deg.ToString("G")}
            }, BuildSteps());
    }

    /// <summary>
    /// Mirrors the on-screen steps as plain text. The last step writes state.S2 directly, so when a
    /// weight is zero it records the stored S2, which Formulate has set to 0, rather than "?".
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new() { Label = "FORMULA", Content = "S2 = √( (Px − P1x)² + (Py − P1y)² ) / w2" },
        new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"w1={state.W1}, w2={state.W2}, sf1={state.Sf1}, dep1={state.Dep1Deg}°, sf2={state.Sf2}, dep2={state.Dep2Deg}°, S1={state.S1}, app1={state.App1Deg}°" },
        new() { Label = "COMPUTE TOTAL Px", Content = $"Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = {TotalPx}" },
        new() { Label = "COMPUTE TOTAL Py", Content = $"Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = {TotalPy}" },
        new() { Label = "COMPUTE P1x", Content = $"P1x = w1×S1×sin(app1) = {P1x_val}" },
        new() { Label = "COMPUTE P1y", Content = $"P1y = w1×S1×cos(app1) = {P1y_val}" },
        new() { Label = "SUBTRACT KNOWN MOMENTUM", Content = $"P2x = Px − P1x = {P2x_val}  |  P2y = Py − P1y = {P2y_val}" },
        new() { Label = "EVALUATE EXPONENTS", Content = $"P2x² = {P2xSq}  |  P2y² = {P2ySq}" },
        new() { Label = "SUM AND TAKE SQUARE ROOT", Content = $"√( {P2xSq} + {P2ySq} ) = {SqrtVal}" },
        new() { Label = "DIVIDE BY w2 — RESULT", Content = $"S2 = {state.S2}" },
    };

    /// <summary>
    /// Each drop handler acts only while a drag is active and holds a value. It writes that value
    /// to one field, ends the drag, then recalculates. A drag that has no value is left running.
    /// </summary>
    private void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.W1 = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.W2 = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropSf1(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.Sf1 = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropDep1Deg(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.Dep1Deg = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropSf2(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.Sf2 = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropDep2Deg(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.Dep2Deg = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropS1(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.S1 = v.Value; dragService.EndDrag(); Formulate(); } } }
    private void OnDropApp1Deg(MouseEventArgs _) { if (dragService.IsDragging) { var v = dragService.CurrentValue; if (v.HasValue) { state.App1Deg = v.Value; dragService.EndDrag(); Formulate(); } } }

    /// <summary>
    /// Momentum x-component: degrees are turned into radians, the sum is worked out in double, then
    /// cast to decimal and rounded to 4 places. For example, w1=3000, sf1=20, dep1=0 and w2=2000,
    /// sf2=30, dep2=90 give 0 + 60000 = 60000.
    /// </summary>
    private decimal TotalPx => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Same inputs as the x-component example: 3000×20×cos 0 gives 60000, and w2's term at 90° is
    /// about 4e-12, so the rounding leaves TotalPy at 60000.
    /// </summary>
    private decimal TotalPy => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180) + (double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Vehicle 1's approach momentum, worked out like TotalPx. With w1=3000, S1=30 and app1=0, P1x
    /// is 0 and P1y is 90000.
    /// </summary>
    private decimal P1x_val => Math.Round((decimal)((double)state.W1 * (double)state.S1 * Math.Sin((double)state.App1Deg * Math.PI / 180)), 4);
    private decimal P1y_val => Math.Round((decimal)((double)state.W1 * (double)state.S1 * Math.Cos((double)state.App1Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Subtracts values that have already been rounded, so any error left from the earlier rounding
    /// carries into P2. In the example, P2x is 60000 and P2y is 60000 − 90000 = −30000.
    /// </summary>
    private decimal P2x_val => Math.Round(TotalPx - P1x_val, 4);
    private decimal P2y_val => Math.Round(TotalPy - P1y_val, 4);
    /// <summary>
    /// Squaring removes the sign of the components. The example gives 3600000000 and 900000000.
    /// </summary>
    private decimal P2xSq => Math.Round(P2x_val * P2x_val, 4);
    private decimal P2ySq => Math.Round(P2y_val * P2y_val, 4);
    /// <summary>
    /// The sum of two squares is never negative, so Math.Sqrt gets a valid input. The result is
    /// rounded to 6 places: √4500000000 is about 67082.039325.
    /// </summary>
    private decimal SqrtVal => Math.Round((decimal)Math.Sqrt((double)(P2xSq + P2ySq)), 6);
}
