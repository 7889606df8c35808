/*
 * Renders a Blazor calculator page for the combined momentum magnitude of two vehicles, built by
 * hand in BuildRenderTree from each vehicle's weight, post-impact speed and departure angle. Each
 * of the six inputs writes into a shared state object, by typing or by dropping a dragged
 * variable, and then calls Formulate. Formulate asks the separate calculator for the magnitude and
 * stores it on that state. The step panel and the saved step list recompute the x and y components
 * themselves from the same state. OnInitialized must run before any render or handler, since all
 * of them read state.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators.VectorSumAnalysis;

namespace DALRIRA.Pages.Calculators;

[Route("/TotalMomentumMagnitudeV2S")]
public class TotalMomentumMagnitudeV2S : ComponentBase
{
    /// <summary>
    /// Shared drag state: each drop handler reads its current value and ends the drag once the
    /// value is taken.
    /// </summary>
    [Inject] private VariableDragService dragService {get;set;}
    [Inject] private SavedVariablesService savedVariables { get; set; }
    [Inject] private ITabManager TabManager { get; set; }

    /// <summary>
    /// Raw HTML, not escaped, because it is emitted with AddMarkupContent both in the result card
    /// and in step 1.
    /// </summary>
    const string RadicalMarkup = "P = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> Px² + Py² </span></span>";

    /// <summary>
    /// Null until OnInitialized assigns it. Every input, handler and derived property reads and
    /// writes this one object.
    /// </summary>
    TotalMomentumMagnitudeV2SState state; 
    
    /// <summary>
    /// Only Formulate uses this. The step values further down come from this component's own
    /// properties, not from the calculator.
    /// </summary>
    TotalMomentumMagnitudeV2SCalc calc = new TotalMomentumMagnitudeV2SCalc();
    //=SQRT((( (G5*I5)*SIN((K5/180)*PI())   +    (G6*I6)*SIN((K6/180)*PI()) )^2)   +   ( (G5*I5)*COS((K5/180)*PI())  +   (G6*I6)*COS((K6/180)*PI()) )^2)

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor can match elements between renders. The
        // helper calls take one outer number each and number their own content inside a region.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Total Momentum Magnitude (Speed, 2 Vehicles)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each setter lambda writes one state field. RenderInput runs Formulate after the setter,
        // so the result always reflects the newest value.
        RenderInput(builder, 9, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
        RenderInput(builder, 10, "Post-Impact Speed 1 (mph)", "sf1", state.Sf1, v => state.Sf1 = v, OnDropSf1);
        RenderInput(builder, 11, "Departure Angle 1 (deg)", "θd1", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg);
        RenderInput(builder, 12, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
        RenderInput(builder, 13, "Post-Impact Speed 2 (mph)", "sf2", state.Sf2, v => state.Sf2 = v, OnDropSf2);
        RenderInput(builder, 14, "Departure Angle 2 (deg)", "θd2", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg);
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col-lg-6");
        builder.AddMarkupContent(17, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "calc-result-formula");
        builder.AddAttribute(20, "role", "status");
        builder.AddAttribute(21, "aria-live", "polite");
        builder.AddMarkupContent(22, $"<div class=\"formula-line\">{RadicalMarkup}</div>");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "formula-line result-line");
        builder.AddContent(25, "P = ");
        // Shows "?" instead of a number while either weight is zero (see MagnitudeText).
        builder.AddContent(26, MagnitudeText);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(27, "button");
        // Saves the current magnitude together with its inputs and steps. Nothing here
        // recalculates first.
        builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(29, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(32, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "pemdas-steps");
        RenderStep(builder, 35, 1, "FORMULA", "formula-box", b => b.AddMarkupContent(0, RadicalMarkup));
        RenderStep(builder, 36, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", b => b.AddMarkupContent(0, "Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2)<br>Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2)"));
        // Computed in decimal with (decimal)Math.PI, not with the double math used by X1..Y2. For
        // example, 90° shows about 1.5708 rad.
        RenderStep(builder, 37, 3, "CONVERT ANGLES TO RADIANS", "formula-box", b => b.AddContent(0, $"dep1 = {state.Dep1Deg}° = {state.Dep1Deg * (decimal)Math.PI / 180} rad \u00A0|\u00A0 dep2 = {state.Dep2Deg}° = {state.Dep2Deg * (decimal)Math.PI / 180} rad"));
        RenderStep(builder, 38, 4, "EVALUATE x MOMENTUM COMPONENTS", "formula-box", b => b.AddContent(0, $"w1×sf1×sin(dep1) = {X1} \u00A0|\u00A0 w2×sf2×sin(dep2) = {X2}"));
        RenderStep(builder, 39, 5, "EVALUATE y MOMENTUM COMPONENTS", "formula-box", b => b.AddContent(0, $"w1×sf1×cos(dep1) = {Y1} \u00A0|\u00A0 w2×sf2×cos(dep2) = {Y2}"));
        RenderStep(builder, 40, 6, "SUM x AND y COMPONENTS", "formula-box", b => b.AddContent(0, $"Px = {X1} + {X2} = {TotalPx} \u00A0|\u00A0 Py = {Y1} + {Y2} = {TotalPy}"));
        RenderStep(builder, 41, 7, "EVALUATE EXPONENTS (Px², Py²)", "formula-box", b => b.AddContent(0, $"Px² = {PxSquared} \u00A0|\u00A0 Py² = {PySquared}"));
        RenderStep(builder, 42, 8, "ADD INSIDE RADICAL", "formula-box", b => b.AddContent(0, $"Px² + Py² = {PxSquared} + {PySquared} = {RadicalInner}"));
        // Uses MagnitudeText, so this step shows "?" when a weight is zero. BuildSteps prints
        // state.Magnitude directly.
        RenderStep(builder, 43, 9, "TAKE SQUARE ROOT — RESULT", "formula-box result", b => b.AddContent(0, $"P = {MagnitudeText}"));
        builder.CloseElement();
        builder.CloseElement();
    }

    void RenderInput(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
    {
        // The region gives the inner sequence numbers 0–11 their own space, so calling this helper
        // several times does not collide.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // The setter runs before Formulate so that the calculator sees the new value. A callback
        // created with this component as receiver causes a re-render afterwards.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // Mouse-up on the input acts as the drop target for a dragged variable.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.AddComponentParameter(9, "AriaLabel", label);
        builder.CloseComponent();
        builder.AddContent(10, " ");
        builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment content)
    {
        // Same region pattern as RenderInput. The content fragment is written into the box with
        // the given class.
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
    /// Either weight being zero yields "?". Otherwise it shows whatever Magnitude Formulate last
    /// stored, or the value the state already held.
    /// </summary>
    string MagnitudeText => state.W1 == 0 || state.W2 == 0 ? "?" : state.Magnitude.ToString();
   
    protected override void OnInitialized()
    {
        // Asks the active tab for a state object keyed by the calculator type name. With no active
        // page, a new state is made that this component stores nowhere else.
        state = TabManager.GetActivePage()?.GetOrCreateState<TotalMomentumMagnitudeV2SState>(ECalcType.TotalMomentumMagnitudeV2S.ToString()) ?? new TotalMomentumMagnitudeV2SState();
    }

    void AddVariable()
    {
        // The title falls back to "Calculator" and the tab state may be null. Inputs are stored as
        // "G"-formatted strings under their symbol names.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Momentum",
            state.Magnitude,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string,string> 
            {
                ["w1"]  = state.W1.ToString("G"),
                ["sf1"] = state.Sf1.ToString("G"),
                ["dep1"] = state.Dep1Deg.ToString("G"),
                ["w2"]  = state.W2.ToString("G"),
                ["sf2"] = state.Sf2.ToString("G"),
                ["dep2"] = state.Dep2Deg.ToString("G")
            },
            BuildSteps());
    }

    /// <summary>
    /// Plain-text twin of the on-screen steps, using ordinary spaces instead of non-breaking ones.
    /// Wording changes must be made in both places.
    /// </summary>
    List<FormulaStep> BuildSteps() => new()
    {
        new() { Label="FORMULA", Content="P = √( Px² + Py² )" },
        new() { Label="SUBSTITUTE KNOWN VALUES", Content="Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2); Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2)"},
        new() { Label="CONVERT ANGLES TO RADIANS", Content=$"dep1 = {state.Dep1Deg}° = {state.Dep1Deg * (decimal)Math.PI / 180} rad  |  dep2 = {state.Dep2Deg}° = {state.Dep2Deg * (decimal)Math.PI / 180} rad" },
        new() { Label="EVALUATE x MOMENTUM COMPONENTS", Content=$"w1×sf1×sin(dep1) = {X1}  |  w2×sf2×sin(dep2) = {X2}" },
        new() { Label="EVALUATE y MOMENTUM COMPONENTS", Content=$"w1×sf1×cos(dep1) = {Y1}  |  w2×sf2×cos(dep2) = {Y2}" },
        new() { Label="SUM x AND y COMPONENTS", Content=$"Px = {X1} + {X2} = {TotalPx}  |  Py = {Y1} + {Y2} = {TotalPy}" },
        new() { Label="EVALUATE EXPONENTS (Px², Py²)", Content=$"Px² = {PxSquared}  |  Py² = {PySquared}" },
        new() { Label="ADD INSIDE RADICAL", Content=$"Px² + Py² = {PxSquared} + {PySquared} = {RadicalInner}" },
        new() { Label="TAKE SQUARE ROOT — RESULT", Content=$"P = {state.Magnitude}" }
    };

    void Formulate()
    {
        // The only place Magnitude is written in this component, and it runs after every edit or
        // drop.
        state.Magnitude = calc.Calculate(state.W1, state.Sf1, state.Dep1Deg, state.W2, state.Sf2, state.Dep2Deg);
    }

    /// <summary>
    /// Converts degrees to radians, then uses sine for x and cosine for y, so 0° points along y.
    /// Example: w1=3000, sf1=30, dep1=90 gives X1=90000 and Y1 nearly 0, a tiny residue from double
    /// rounding.
    /// </summary>
    decimal X1 => (decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180));
    decimal X2 => (decimal)((double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180));
    decimal Y1 => (decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180));
    decimal Y2 => (decimal)((double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180));
    /// <summary>
    /// Continuing that example with w2=4000, sf2=20, dep2=0 gives Px=90000 and Py≈80000.
    /// </summary>
    decimal TotalPx => X1 + X2;
    decimal TotalPy => Y1 + Y2;
    /// <summary>
    /// Squaring in decimal throws OverflowException once a component exceeds about 2.8e14. In the
    /// example, Px² = 8.1e9.
    /// </summary>
    decimal PxSquared => TotalPx * TotalPx;
    decimal PySquared => TotalPy * TotalPy;
    /// <summary>
    /// Example: 8.1e9 + 6.4e9 = 1.45e10, whose square root is about 120416.
    /// </summary>
    decimal RadicalInner => PxSquared + PySquared;

    /// <summary>
    /// Acts only while a drag is in progress with a non-null value, so a plain mouse-up changes
    /// nothing. The drag ends before recalculating, and the same pattern repeats for all six
    /// fields.
    /// </summary>
    void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.W1 = v; dragService.EndDrag(); Formulate(); } }
    void OnDropSf1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Sf1 = v; dragService.EndDrag(); Formulate(); } }
    void OnDropDep1Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Dep1Deg = v; dragService.EndDrag(); Formulate(); } }
    void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.W2 = v; dragService.EndDrag(); Formulate(); } }
    void OnDropSf2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Sf2 = v; dragService.EndDrag(); Formulate(); } }
    void OnDropDep2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Dep2Deg = v; dragService.EndDrag(); Formulate(); } }
}
