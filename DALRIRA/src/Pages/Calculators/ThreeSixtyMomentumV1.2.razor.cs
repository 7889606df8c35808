/*
 * Renders an interactive Blazor calculator that finds vehicle 1's pre-impact velocity from eight
 * inputs, and a ten-step breakdown of the working. Each input edit or drag-drop writes into a
 * per-tab state object and then calls Formulate, which stores the result V1 in that state through
 * the shared calc instance. The intermediate values shown in the steps are recomputed on every
 * render by the private properties at the end of the class, separately from the calc. The Save
 * Variable button stores V1, the inputs and a plain-text copy of the steps with the
 * saved-variables service.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DataProvider.Models;
using DALRIRA.Shared;
using global::Calculators._360Momentum;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Routable component that builds its markup by hand in BuildRenderTree instead of a Razor
/// template; every rendered value comes from _state.
/// </summary>
[Route("/ThreeSixtyMomentumV1")]
public class ThreeSixtyMomentumV1 : ComponentBase
{
    /// <summary>
    /// Holds the value being dragged between calculators; the OnDrop handlers read it and end the
    /// drag.
    /// </summary>
    [Inject] private DataProvider.Services.VariableDragService dragService { get; set; } = default!;
    [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Only Formulate uses this; the step display values do not come from it.
    /// </summary>
    private ThreeSixtyMomentumV1Calc calc = new ThreeSixtyMomentumV1Calc();
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so the render
    /// code can read it without null checks.
    /// </summary>
    private DataProvider.Models.ThreeSixtyMomentumV1State _state = null!;

    /// <summary>
    /// Raw HTML inserted through AddMarkupContent in both the result card and step 1, so it is not
    /// escaped and must stay valid markup.
    /// </summary>
    private const string SqrtFormulaMarkup =
        "V1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1";

    /// <summary>
    /// Shows "?" when either weight is zero, matching the case where Formulate forces V1 to 0.
    /// </summary>
    private string ResultText => _state.W1 == 0m || _state.W2 == 0m ? "?" : _state.V1.ToString();

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match nodes between renders; the
    /// helpers open regions so their inner numbering can restart at 0.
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
        // Each field gets its own outer sequence number, and the setter lambda writes straight
        // into the shared state.
        RenderField(builder, 9, "Weight 1 (lbs)", _state.W1, v => _state.W1 = v, OnDropW1, "w1");
        RenderField(builder, 10, "Weight 2 (lbs)", _state.W2, v => _state.W2 = v, OnDropW2, "w2");
        RenderField(builder, 11, "Post-Impact Velocity 1 (fps)", _state.Vf1, v => _state.Vf1 = v, OnDropVf1, "vf1");
        RenderField(builder, 12, "Departure Angle 1 (deg)", _state.Dep1Deg, v => _state.Dep1Deg = v, OnDropDep1Deg, "θd1");
        RenderField(builder, 13, "Post-Impact Velocity 2 (fps)", _state.Vf2, v => _state.Vf2 = v, OnDropVf2, "vf2");
        RenderField(builder, 14, "Departure Angle 2 (deg)", _state.Dep2Deg, v => _state.Dep2Deg = v, OnDropDep2Deg, "θd2");
        RenderField(builder, 15, "Pre-Impact Velocity 2 (fps)", _state.V2, v => _state.V2 = v, OnDropV2, "v2");
        RenderField(builder, 16, "Approach Angle 2 (deg)", _state.App2Deg, v => _state.App2Deg = v, OnDropApp2Deg, "θa2");
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "col-lg-6");
        builder.AddMarkupContent(19, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "calc-result-formula");
        builder.AddMarkupContent(22, "<div class=\"formula-line\">" + SqrtFormulaMarkup + "</div>");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "formula-line result-line");
        builder.AddContent(25, "V1 = ");
        builder.AddContent(26, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(27, "button");
        // Wrapping AddVariable in an EventCallback bound to this component makes Blazor re-render
        // it after the click.
        builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddVariable));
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
        builder.AddMarkupContent(35,
            "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>" +
            "<div class=\"step-content\"><div class=\"step-label\">FORMULA</div>" +
            "<div class=\"formula-box\">" + SqrtFormulaMarkup + "</div></div></div>");

        // Numbering inside each fragment is local to that fragment, so it starts again at 0.
        RenderStep(builder, 36, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", b =>
        {
            b.AddContent(0, "w1=");
            b.AddContent(1, _state.W1);
            b.AddContent(2, ", w2=");
            b.AddContent(3, _state.W2);
            b.AddContent(4, ", vf1=");
            b.AddContent(5, _state.Vf1);
            b.AddContent(6, ", dep1=");
            b.AddContent(7, _state.Dep1Deg);
            b.AddMarkupContent(8, "°, vf2=");
            b.AddContent(9, _state.Vf2);
            b.AddContent(10, ", dep2=");
            b.AddContent(11, _state.Dep2Deg);
            b.AddMarkupContent(12, "°, V2=");
            b.AddContent(13, _state.V2);
            b.AddContent(14, ", app2=");
            b.AddContent(15, _state.App2Deg);
            b.AddMarkupContent(16, "°");
        });

        RenderStep(builder, 37, 3, "COMPUTE TOTAL Px", "formula-box", b =>
        {
            // TotalPx is recomputed on every render from the current state, not taken from the
            // calc.
            b.AddMarkupContent(0, "Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = ");
            b.AddContent(1, TotalPx);
        });

        RenderStep(builder, 38, 4, "COMPUTE TOTAL Py", "formula-box", b =>
        {
            b.AddMarkupContent(0, "Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = ");
            b.AddContent(1, TotalPy);
        });

        RenderStep(builder, 39, 5, "COMPUTE P2x", "formula-box", b =>
        {
            b.AddMarkupContent(0, "P2x = w2×V2×sin(app2) = ");
            b.AddContent(1, P2x_val);
        });

        RenderStep(builder, 40, 6, "COMPUTE P2y", "formula-box", b =>
        {
            b.AddMarkupContent(0, "P2y = w2×V2×cos(app2) = ");
            b.AddContent(1, P2y_val);
        });

        RenderStep(builder, 41, 7, "SUBTRACT KNOWN MOMENTUM", "formula-box", b =>
        {
            b.AddMarkupContent(0, "P1x = Px − P2x = ");
            b.AddContent(1, P1x_val);
            // &nbsp; is markup, so this part needs AddMarkupContent rather than AddContent.
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P1y = Py − P2y = ");
            b.AddContent(3, P1y_val);
        });

        RenderStep(builder, 42, 8, "EVALUATE EXPONENTS", "formula-box", b =>
        {
            b.AddMarkupContent(0, "P1x² = ");
            b.AddContent(1, P1xSq);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; P1y² = ");
            b.AddContent(3, P1ySq);
        });

        RenderStep(builder, 43, 9, "SUM AND TAKE SQUARE ROOT", "formula-box", b =>
        {
            // The root is built from elements rather than SqrtFormulaMarkup so the two squared
            // values go in as escaped content.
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

        // Shows the stored V1 from Formulate, not SqrtVal divided by w1, so this line and step 9
        // come from separate computations.
        RenderStep(builder, 44, 10, "DIVIDE BY w1 — RESULT", "formula-box result", b =>
        {
            b.AddContent(0, "V1 = ");
            b.AddContent(1, ResultText);
        });

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Writes one labelled DecimalInput with its symbol; the region keeps the inner sequence
    /// numbers distinct across the eight calls.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> setValue, Action<Microsoft.AspNetCore.Components.Web.MouseEventArgs> onDrop, string symbol)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // The new value is stored before Formulate runs, so the recalculation sees it.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // Mouse-up on the input is where a dragged value is dropped; the per-field handler decides
        // whether a drag is actually in progress.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps caller-supplied content in the numbered step layout; boxClass lets the last step add
    /// the "result" class.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment content)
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
    /// Recomputes V1 from all eight state values; it runs after every edit and every accepted drop,
    /// not on initialization, so V1 on first render is whatever the state already held.
    /// </summary>
    private void Formulate()
    {
        // The result shows "?" while a weight is zero; the calc would divide by it and throw, so
        // V1 is reset to 0 instead.
        if (_state.W1 == 0m || _state.W2 == 0m) { _state.V1 = 0; return; }
        // Argument order is w1, w2, vf1, dep1, vf2, dep2, v2, app2 and must match the calc's
        // parameter order.
        _state.V1 = calc.Calculate(_state.W1, _state.W2, _state.Vf1, _state.Dep1Deg, _state.Vf2, _state.Dep2Deg, _state.V2, _state.App2Deg);
    }

    /// <summary>
    /// State is fetched or created on the active tab under the calc type's enum name, so values
    /// survive navigation within that tab; with no active page a fresh, unattached state is used
    /// instead.
    /// </summary>
    protected override void OnInitialized()
        => _state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.ThreeSixtyMomentumV1State>(DataProvider.ECalcType.MOMENTUM_360_V1.ToString()) ?? new DataProvider.Models.ThreeSixtyMomentumV1State();

    /// <summary>
    /// Saves V1 as a "Velocity" under the tab title, or "Calculator" when no page is active, with
    /// each input formatted using "G" and the text steps from BuildSteps.
    /// </summary>
    private void AddVariable()
        => savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Velocity",
            _state.V1,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string> {
                { "w1", _state.W1.ToString("G") },
                { "w2", _state.W2.ToString("G") },
                { "vf1", _state.Vf1.ToString("G") },
                { "dep1", _state.Dep1Deg.ToString("G") },
                { "vf2", _state.Vf2.ToString("G") },
                { "dep2", _state.Dep2Deg.ToString("G") },
                { "v2", _state.V2.ToString("G") },
                { "app2", _state.App2Deg.ToString("G") }
            },
            BuildSteps()
        );

    /// <summary>
    /// Plain-text twin of the rendered steps; a change to a step in BuildRenderTree has to be made
    /// here too. The last step prints _state.V1 directly, so zero weights give "V1 = 0" here rather
    /// than "?".
    /// </summary>
    private List<FormulaStep> BuildSteps() => new List<FormulaStep>
    {
        new FormulaStep { Label = "FORMULA",
            Content = "V1 = √( (Px − P2x)² + (Py − P2y)² ) / w1" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
            Content = $"w1={_state.W1}, w2={_state.W2}, vf1={_state.Vf1}, dep1={_state.Dep1Deg}°, vf2={_state.Vf2}, dep2={_state.Dep2Deg}°, V2={_state.V2}, app2={_state.App2Deg}°" },
        new FormulaStep { Label = "COMPUTE TOTAL Px",
            Content = $"Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2) = {TotalPx}" },
        new FormulaStep { Label = "COMPUTE TOTAL Py",
            Content = $"Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2) = {TotalPy}" },
        new FormulaStep { Label = "COMPUTE P2x",
            Content = $"P2x = w2×V2×sin(app2) = {P2x_val}" },
        new FormulaStep { Label = "COMPUTE P2y",
            Content = $"P2y = w2×V2×cos(app2) = {P2y_val}" },
        new FormulaStep { Label = "SUBTRACT KNOWN MOMENTUM",
            Content = $"P1x = Px − P2x = {P1x_val}  |  P1y = Py − P2y = {P1y_val}" },
        new FormulaStep { Label = "EVALUATE EXPONENTS",
            Content = $"P1x² = {P1xSq}  |  P1y² = {P1ySq}" },
        new FormulaStep { Label = "SUM AND TAKE SQUARE ROOT",
            Content = $"√( {P1xSq} + {P1ySq} ) = {SqrtVal}" },
        new FormulaStep { Label = "DIVIDE BY w1 — RESULT",
            Content = $"V1 = {_state.V1}" },
    };

    /// <summary>
    /// Each drop handler acts only while a drag is active and carries a value, otherwise the
    /// mouse-up does nothing; the drag is ended before Formulate recalculates.
    /// </summary>
    private void OnDropW1(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.W1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropW2(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.W2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropVf1(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.Vf1 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropDep1Deg(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.Dep1Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropVf2(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.Vf2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropDep2Deg(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.Dep2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropV2(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.V2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropApp2Deg(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue) { _state.App2Deg = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); }
    }

    /// <summary>
    /// Angles are in degrees and converted to radians for the double trig functions; the sum is
    /// cast back to decimal and rounded to 4 places. Example: w1=3000, vf1=20, dep1=90, dep2=0
    /// gives 3000×20×1 + 0 = 60000. A double outside decimal's range makes the cast throw
    /// OverflowException.
    /// </summary>
    private decimal TotalPx
        => Math.Round((decimal)((double)_state.W1 * (double)_state.Vf1 * Math.Sin((double)_state.Dep1Deg * Math.PI / 180) + (double)_state.W2 * (double)_state.Vf2 * Math.Sin((double)_state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Same pattern with cosine. With the example above plus w2=2000, vf2=30, cos(90°) leaves only
    /// a tiny floating residue that rounding to 4 places removes, so Py = 2000×30×1 = 60000.
    /// </summary>
    private decimal TotalPy
        => Math.Round((decimal)((double)_state.W1 * (double)_state.Vf1 * Math.Cos((double)_state.Dep1Deg * Math.PI / 180) + (double)_state.W2 * (double)_state.Vf2 * Math.Cos((double)_state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Vehicle 2's known pre-impact momentum components use approach angle app2 instead of the
    /// departure angles.
    /// </summary>
    private decimal P2x_val
        => Math.Round((decimal)((double)_state.W2 * (double)_state.V2 * Math.Sin((double)_state.App2Deg * Math.PI / 180)), 4);
    private decimal P2y_val
        => Math.Round((decimal)((double)_state.W2 * (double)_state.V2 * Math.Cos((double)_state.App2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Subtracts already-rounded values, so small rounding errors from the totals carry into P1x
    /// and P1y.
    /// </summary>
    private decimal P1x_val => Math.Round(TotalPx - P2x_val, 4);
    private decimal P1y_val => Math.Round(TotalPy - P2y_val, 4);
    /// <summary>
    /// Squares are rounded to 4 places again before they are summed.
    /// </summary>
    private decimal P1xSq => Math.Round(P1x_val * P1x_val, 4);
    private decimal P1ySq => Math.Round(P1y_val * P1y_val, 4);
    /// <summary>
    /// The sum of two squares is never negative, so Math.Sqrt never returns NaN here. Example:
    /// P1x=3, P1y=4 gives √(9 + 16) = 5, rounded to 6 places.
    /// </summary>
    private decimal SqrtVal => Math.Round((decimal)Math.Sqrt((double)(P1xSq + P1ySq)), 6);
}
