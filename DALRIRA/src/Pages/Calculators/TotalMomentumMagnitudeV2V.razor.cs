/*
 * Renders a routed Blazor calculator for the combined momentum magnitude of two vehicles from
 * their weights, post-impact velocities and departure angles, with the render tree built by hand.
 * Each input edit or drag-and-drop writes into a shared state object and then calls Formulate,
 * which stores the calculator's result in state.Magnitude. The step-by-step panel recomputes the x
 * and y components itself from the same state, separately from the calculator. The state comes
 * from the active tab so values survive tab switches, and the Save Variable button copies the
 * result, inputs and rendered steps into the saved-variables service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALRIRA.Shared;
using DataProvider.Models;
using DataProvider.Services;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Serves the TotalMomentumMagnitudeV2V route; markup and event wiring come from BuildRenderTree
/// below rather than from a .razor template.
/// </summary>
[Microsoft.AspNetCore.Components.Route("/TotalMomentumMagnitudeV2V")]
public class TotalMomentumMagnitudeV2V : Microsoft.AspNetCore.Components.ComponentBase

{
    /// <summary>
    /// Assigned in OnInitialized before the first render, so every render and handler reads a
    /// non-null object; it may be shared with the active tab page rather than owned by this
    /// component.
    /// </summary>
    private DataProvider.Models.TotalMomentumMagnitudeV2VState state = default!;

    /// <summary>
    /// Stateless helper whose Calculate result is the single source of state.Magnitude; the step
    /// values below do not pass through it.
    /// </summary>
    private global::Calculators.VectorSumAnalysis.TotalMomentumMagnitudeV2VCalc calc = new();

    /// <summary>
    /// Emits the inputs card, the result card and the step card; sequence numbers are fixed
    /// literals so the diff stays stable between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Total Momentum Magnitude (Velocity, 2 Vehicles)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
        // Each field pairs a getter value with a setter lambda and a drop handler, so RenderField
        // needs no knowledge of which state property it edits.
        RenderField(builder, 10, "Weight 1 (lbs)", state.W1, v => state.W1 = v, OnDropW1, "w1");
        builder.AddMarkupContent(11, "\r\n    ");
        RenderField(builder, 12, "Post-Impact Velocity 1 (fps)", state.Vf1, v => state.Vf1 = v, OnDropVf1, "vf1");
        builder.AddMarkupContent(13, "\r\n    ");
        RenderField(builder, 14, "Departure Angle 1 (deg)", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg, "θd1");
        builder.AddMarkupContent(15, "\r\n    ");
        RenderField(builder, 16, "Weight 2 (lbs)", state.W2, v => state.W2 = v, OnDropW2, "w2");
        builder.AddMarkupContent(17, "\r\n    ");
        RenderField(builder, 18, "Post-Impact Velocity 2 (fps)", state.Vf2, v => state.Vf2 = v, OnDropVf2, "vf2");
        builder.AddMarkupContent(19, "\r\n    ");
        RenderField(builder, 20, "Departure Angle 2 (deg)", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg, "θd2");
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n        ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "col-lg-6");
        builder.AddMarkupContent(24, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-result-formula");
        builder.AddAttribute(27, "role", "status");
        builder.AddAttribute(28, "aria-live", "polite");
        // Static formula markup; only the result line that follows changes between renders.
        builder.AddMarkupContent(29, "<div class=\"formula-line\">P = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> Px² + Py² </span></span></div>\r\n                ");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "formula-line result-line");
        builder.AddContent(32, "P = ");
        // Shows "?" instead of a number while either weight is zero.
        builder.AddContent(33, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(34, "\r\n            ");
        builder.OpenElement(35, "button");
        // The handler receives this component as receiver so the component re-renders after the
        // save.
        builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(37, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(38, "\r\n");

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(41, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "pemdas-steps");
        // Steps 1 and 2 never depend on input values, so they are emitted as fixed markup.
        builder.AddMarkupContent(44, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">P = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> Px² + Py² </span></span></div></div></div>\r\n        ");
        builder.AddMarkupContent(45, "<div class=\"pemdas-step\"><div class=\"step-number\">2</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                <div class=\"formula-box\">Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2)<br>Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2)</div></div></div>\r\n        ");

        // Uses a decimal approximation of π for display only; the component values in later steps
        // use Math.PI in double. For dep1 = 90 this shows about 1.5708 rad.
        RenderStep(builder, 46, 3, "CONVERT ANGLES TO RADIANS", "formula-box", b =>
        {
            b.AddContent(0, "dep1 = ");
            b.AddContent(1, state.Dep1Deg);
            b.AddMarkupContent(2, "° = ");
            b.AddContent(3, state.Dep1Deg * 3.14159265358979m / 180m);
            b.AddContent(4, " rad \u00A0|\u00A0 dep2 = ");
            b.AddContent(5, state.Dep2Deg);
            b.AddMarkupContent(6, "° = ");
            b.AddContent(7, state.Dep2Deg * 3.14159265358979m / 180m);
            b.AddContent(8, " rad");
        });
        builder.AddMarkupContent(47, "\r\n        ");

        // X1 and X2 are the sine terms, so with this convention an angle of 90° puts all of a
        // vehicle's momentum on the x axis.
        RenderStep(builder, 48, 4, "EVALUATE x MOMENTUM COMPONENTS", "formula-box", b =>
        {
            b.AddMarkupContent(0, "w1×vf1×sin(dep1) = ");
            b.AddContent(1, X1);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; w2×vf2×sin(dep2) = ");
            b.AddContent(3, X2);
        });
        builder.AddMarkupContent(49, "\r\n        ");

        RenderStep(builder, 50, 5, "EVALUATE y MOMENTUM COMPONENTS", "formula-box", b =>
        {
            b.AddMarkupContent(0, "w1×vf1×cos(dep1) = ");
            b.AddContent(1, Y1);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; w2×vf2×cos(dep2) = ");
            b.AddContent(3, Y2);
        });
        builder.AddMarkupContent(51, "\r\n        ");

        // Sums are the TotalPx and TotalPy properties, which re-evaluate X1, X2, Y1 and Y2 on each
        // access.
        RenderStep(builder, 52, 6, "SUM x AND y COMPONENTS", "formula-box", b =>
        {
            b.AddContent(0, "Px = ");
            b.AddContent(1, X1);
            b.AddContent(2, " + ");
            b.AddContent(3, X2);
            b.AddContent(4, " = ");
            b.AddContent(5, TotalPx);
            b.AddContent(6, " \u00A0|\u00A0 Py = ");
            b.AddContent(7, Y1);
            b.AddContent(8, " + ");
            b.AddContent(9, Y2);
            b.AddContent(10, " = ");
            b.AddContent(11, TotalPy);
        });
        builder.AddMarkupContent(53, "\r\n        ");

        RenderStep(builder, 54, 7, "EVALUATE EXPONENTS (Px², Py²)", "formula-box", b =>
        {
            b.AddMarkupContent(0, "Px² = ");
            b.AddContent(1, PxSquared);
            b.AddMarkupContent(2, " &nbsp;|&nbsp; Py² = ");
            b.AddContent(3, PySquared);
        });
        builder.AddMarkupContent(55, "\r\n        ");

        RenderStep(builder, 56, 8, "ADD INSIDE RADICAL", "formula-box", b =>
        {
            b.AddMarkupContent(0, "Px² + Py² = ");
            b.AddContent(1, PxSquared);
            b.AddContent(2, " + ");
            b.AddContent(3, PySquared);
            b.AddContent(4, " = ");
            b.AddContent(5, RadicalInner);
        });
        builder.AddMarkupContent(57, "\r\n        ");

        // The final step shows the calculator's stored result, not a square root of RadicalInner,
        // so the two can only agree if Calculate uses the same formula.
        RenderStep(builder, 58, 9, "TAKE SQUARE ROOT — RESULT", "formula-box result", b =>
        {
            b.AddContent(0, "P = ");
            b.AddContent(1, ResultText);
        });

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one labelled DecimalInput plus its symbol; typing and dropping both end in Formulate
    /// so the result follows every change.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop, string symbol)
    {
        // The region gives the field its own sequence-number space, so the inner literals 0–11 can
        // repeat across all six calls without clashing.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n            ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // Writes the new value through the caller's setter first, then recomputes, so Formulate
        // always sees the updated input.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            setValue(v);
            Formulate();
        }));
        // A mouse-up over the input is treated as a drop target for a dragged saved variable.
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
    /// Wraps arbitrary step content in the numbered step layout; static because it touches no
    /// instance state.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>\r\n            ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "step-content");
        builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>\r\n                ");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", boxClass);
        // The content fragment is rendered inside this region, so its own sequence numbers start
        // again at 0.
        builder.AddContent(8, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// A zero weight on either side yields "?", even though Magnitude may still hold a number from
    /// an earlier calculation.
    /// </summary>
    private string ResultText => state.W1 == 0m || state.W2 == 0m ? "?" : state.Magnitude.ToString();

    /// <summary>
    /// The only place Magnitude is written; it runs after edits and drops, not on initialization,
    /// so a restored state shows whatever Magnitude it already holds.
    /// </summary>
    private void Formulate()
    {
        state.Magnitude = calc.Calculate(
            state.W1,
            state.Vf1,
            state.Dep1Deg,
            state.W2,
            state.Vf2,
            state.Dep2Deg);
    }

    /// <summary>
    /// Looks up this calculator's state on the active tab keyed by the enum name; with no active
    /// page a fresh, unshared state is used instead.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.TotalMomentumMagnitudeV2VState>(DataProvider.ECalcType.TOTAL_MOMENTUM_MAGNITUDE_V_2V.ToString()) ?? new DataProvider.Models.TotalMomentumMagnitudeV2VState();
    }

    /// <summary>
    /// Saves under the active tab's title, or "Calculator" when none is active, tagged "Momentum",
    /// with the six inputs in general ("G") format and the step list for later display.
    /// </summary>
    private void AddVariable()
    {
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Momentum",
            state.Magnitude,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "w1", state.W1.ToString("G") },
                { "vf1", state.Vf1.ToString("G") },
                { "dep1", state.Dep1Deg.ToString("G") },
                { "w2", state.W2.ToString("G") },
                { "vf2", state.Vf2.ToString("G") },
                { "dep2", state.Dep2Deg.ToString("G") }
            },
            BuildSteps());
    }

    /// <summary>
    /// Mirrors the on-screen steps as plain text so a saved variable carries the same working shown
    /// at save time.
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new() { Label = "FORMULA",
                Content = "P = √( Px² + Py² )" },
        new() { Label = "SUBSTITUTE KNOWN VALUES",
                Content = "Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2); Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2)" },
        new() { Label = "CONVERT ANGLES TO RADIANS",
                Content = $"dep1 = {state.Dep1Deg}° = {state.Dep1Deg * 3.14159265358979m / 180m} rad  |  dep2 = {state.Dep2Deg}° = {state.Dep2Deg * 3.14159265358979m / 180m} rad" },
        new() { Label = "EVALUATE x MOMENTUM COMPONENTS",
                Content = $"w1×vf1×sin(dep1) = {X1}  |  w2×vf2×sin(dep2) = {X2}" },
        new() { Label = "EVALUATE y MOMENTUM COMPONENTS",
                Content = $"w1×vf1×cos(dep1) = {Y1}  |  w2×vf2×cos(dep2) = {Y2}" },
        new() { Label = "SUM x AND y COMPONENTS",
                Content = $"Px = {X1} + {X2} = {TotalPx}  |  Py = {Y1} + {Y2} = {TotalPy}" },
        new() { Label = "EVALUATE EXPONENTS (Px², Py²)",
                Content = $"Px² = {PxSquared}  |  Py² = {PySquared}" },
        new() { Label = "ADD INSIDE RADICAL",
                Content = $"Px² + Py² = {PxSquared} + {PySquared} = {RadicalInner}" },
        new() { Label = "TAKE SQUARE ROOT — RESULT",
                Content = $"P = {state.Magnitude}" },
    ];

    /// <summary>
    /// Drop handlers differ only in the property they assign; each applies a value only while a
    /// drag is active and the dragged value is a decimal.
    /// </summary>
    private void OnDropW1(MouseEventArgs e)
    {
        // A mouse-up with no drag in progress, or with a non-decimal value, leaves the state and
        // the drag untouched.
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal val)
            {
                state.W1 = val;
                // The drag is ended before recalculation so the service is cleared even if the new
                // inputs make Formulate produce an unusual result.
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    private void OnDropVf1(MouseEventArgs e)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal val)
            {
                state.Vf1 = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    private void OnDropDep1Deg(MouseEventArgs e)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal val)
            {
                state.Dep1Deg = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    private void OnDropW2(MouseEventArgs e)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal val)
            {
                state.W2 = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    private void OnDropVf2(MouseEventArgs e)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal val)
            {
                state.Vf2 = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    private void OnDropDep2Deg(MouseEventArgs e)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal val)
            {
                state.Dep2Deg = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    /// <summary>
    /// Provides the in-progress drag flag and value read by the drop handlers.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject] private DataProvider.Services.VariableDragService dragService { get; set; } = default!;
    /// <summary>
    /// Receives saved results from AddVariable.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = default!;
    /// <summary>
    /// Supplies the active page used for state lookup, save title and tab state.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject] private ITabManager TabManager { get; set; } = default!;

    // Intermediate step calculations
    private decimal X1 => (decimal)((double)state.W1 * (double)state.Vf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180.0));
    /// <summary>
    /// Components are computed in double and cast back to decimal; a product beyond decimal's range
    /// makes the cast throw OverflowException. For w2 = 4000, vf2 = 15 and dep2 = 0, X2 = 0 and Y2
    /// = 60000.
    /// </summary>
    private decimal X2 => (decimal)((double)state.W2 * (double)state.Vf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180.0));
    /// <summary>
    /// Math.Cos of the double nearest π/2 is not exactly zero, so at 90° Y1 comes out as a tiny
    /// nonzero value instead of 0.
    /// </summary>
    private decimal Y1 => (decimal)((double)state.W1 * (double)state.Vf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180.0));
    private decimal Y2 => (decimal)((double)state.W2 * (double)state.Vf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180.0));
    /// <summary>
    /// With w1 = 3000, vf1 = 20 and dep1 = 90 plus the vehicle-2 values above, TotalPx = 60000 and
    /// TotalPy is about 60000.
    /// </summary>
    private decimal TotalPx => X1 + X2;
    private decimal TotalPy => Y1 + Y2;
    /// <summary>
    /// Decimal multiplication throws OverflowException instead of saturating when a total is very
    /// large.
    /// </summary>
    private decimal PxSquared => TotalPx * TotalPx;
    private decimal PySquared => TotalPy * TotalPy;
    /// <summary>
    /// For the example totals this is about 7,200,000,000, whose square root is about 84,853.
    /// </summary>
    private decimal RadicalInner => PxSquared + PySquared;

}
