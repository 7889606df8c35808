/*
 * Renders a Blazor calculator that takes a distance, a friction coefficient and a takeoff angle,
 * shows the speed returned by a Searle speed-angle calculation object, and lays out a six-step
 * breakdown of the formula. The render tree is built by hand. Each input field, each drag-and-drop
 * drop and the linked friction tab write into one shared state object and then call Formulate,
 * which recomputes the speed. The state is fetched from the active tab page in OnInitialized,
 * before the first render uses it. Display-only trig and radical values are computed separately
 * from the stored speed, and the same breakdown can be saved with the result as a variable.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;


namespace DALRIRA.Pages.Calculators;

[Route("/SpeedAngle")]
public class SpeedAngle : ComponentBase
{
    [Inject]
    private VariableDragService dragService { get; set; } = default!;

    [Inject]
    private SavedVariablesService savedVariables { get; set; } = default!;

    [Inject]
    private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Performs the actual speed computation; Formulate is the only place it is called.
    /// </summary>
    private global::Calculators.Searle.SpeedAngleCalc calc = new global::Calculators.Searle.SpeedAngleCalc();
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so the render
    /// code reads it without a null check. Holds the three inputs and the last computed Speed.
    /// </summary>
    private SpeedAngleState state = default!;

    /// <summary>
    /// Raw HTML emitted with AddMarkupContent both in the result card and as step 1; the
    /// square-root bar is drawn by the CSS classes around the content.
    /// </summary>
    private const string FormulaMarkup =
        "s = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × f × d </span></span> / ( cos θ₃ + f × sin θ₃ )";

    // Trig values computed for display in step breakdown
    private decimal CosTheta => Math.Round((decimal)Math.Cos((double)state.AngleDegrees * Math.PI / 180.0), 6);
    private decimal SinTheta => Math.Round((decimal)Math.Sin((double)state.AngleDegrees * Math.PI / 180.0), 6);
    private decimal FTimesSin => Math.Round(state.Friction * SinTheta, 6);
    /// <summary>
    /// Degrees are converted to radians before each trig call. Example: 30° gives cos 0.866025 and
    /// sin 0.5; with f = 0.7, FTimesSin is 0.35 and Denominator is 1.216025.
    /// </summary>
    private decimal Denominator => Math.Round(CosTheta + FTimesSin, 6);
    private decimal RadicalInner => Math.Round((decimal)30 * state.Friction * state.Distance, 4);
    /// <summary>
    /// The guard keeps a negative product away from Math.Sqrt, whose NaN result would throw when
    /// cast to decimal; a zero product also shows 0. Example: f = 0.7 and d = 100 give RadicalInner
    /// 2100 and SqrtNumerator 45.825757.
    /// </summary>
    private decimal SqrtNumerator => RadicalInner > 0 ? Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6) : 0;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Top-level sequence numbers 0–35 are literals that must stay unique and stable across
        // renders for Blazor's diffing; each helper call takes one number and opens a region for
        // its own children.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Speed Angle (Searle)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        RenderField(builder, 9, "Distance (ft)", state.Distance, v => state.Distance = v, OnDropDistance, "d");
        // The extra fragment is a separate RenderFragment, so its sequence numbers start again at
        // 0. Its link opens the friction calculator in a linked tab.
        RenderField(builder, 10, "Coefficient of Friction (decimal)", state.Friction, v => state.Friction = v, OnDropFriction, "f", b =>
        {
            b.AddContent(0, " ");
            b.OpenElement(1, "a");
            b.AddAttribute(2, "class", "btn");
            b.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            b.AddContent(4, "Calculate Coefficient of Friction");
            b.CloseElement();
        });
        RenderField(builder, 11, "Takeoff Angle (Degrees)", state.AngleDegrees, v => state.AngleDegrees = v, OnDropAngleDegrees, "θ₃");
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-lg-6");
        builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "calc-result-formula");
        builder.AddMarkupContent(17, "<div class=\"formula-line\">" + FormulaMarkup + "</div>");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "formula-line result-line");
        builder.AddContent(20, "s = ");
        // Shows the stored Speed, which changes only when Formulate accepts the inputs.
        builder.AddContent(21, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(22, "button");
        builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(24, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(27, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "pemdas-steps");

        // Steps 3–5 show the rounded display properties, while step 6 shows the stored Speed from
        // the calc object.
        RenderStep(builder, 30, 1, "FORMULA", "formula-box", b => b.AddMarkupContent(0, FormulaMarkup));
        RenderStep(builder, 31, 2, "SUBSTITUTE", "formula-box", b =>
        {
            b.AddContent(0, "s = ");
            b.OpenElement(1, "span");
            b.AddAttribute(2, "class", "sqrt-wrapper");
            b.AddMarkupContent(3, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(4, "span");
            b.AddAttribute(5, "class", "sqrt-content");
            // Symbol shows the letter instead of the number while an input is still zero.
            b.AddContent(6, $" 30 × {Symbol(state.Friction, "f")} × {Symbol(state.Distance, "d")}");
            b.CloseElement();
            b.CloseElement();
            b.AddContent(7, $" / ( cos {Symbol(state.AngleDegrees, "θ₃")}° + {Symbol(state.Friction, "f")} × sin {Symbol(state.AngleDegrees, "θ₃")}° )");
        });
        RenderStep(builder, 32, 3, "EVALUATE TRIG (cos θ₃, sin θ₃)", "formula-box", b =>
            b.AddContent(0, $"cos {Symbol(state.AngleDegrees, "θ₃")}° = {CosTheta} \u00A0\u00A0 sin {Symbol(state.AngleDegrees, "θ₃")}° = {SinTheta}"));
        RenderStep(builder, 33, 4, "EVALUATE NUMERATOR √( 30 × f × d )", "formula-box", b =>
            b.AddContent(0, $"s = {SqrtNumerator} / ( {CosTheta} + {Symbol(state.Friction, "f")} × {SinTheta} )"));
        RenderStep(builder, 34, 5, "EVALUATE DENOMINATOR ( cos θ₃ + f × sin θ₃ )", "formula-box", b =>
            b.AddContent(0, $"s = {SqrtNumerator} / {Denominator}"));
        RenderStep(builder, 35, 6, "DIVIDE", "formula-box result", b =>
            b.AddContent(0, $"s = {state.Speed}"));

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderField(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> assign, Action<MouseEventArgs> onDrop, string symbol, RenderFragment? extra = null)
    {
        // The region gives this field's frames their own sequence space, so the 0–11 numbers
        // inside repeat safely across the three fields.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // Writes the value through the assign delegate first and then recomputes, so Formulate
        // sees the new value.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            assign(v);
            Formulate();
        }));
        // Dropped variables arrive as a mouse-up on the input, not through ValueChanged.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.AddContent(11, extra);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Uses the same region scheme as RenderField; the box fragment fills the inner div and numbers
    /// its own frames from 0.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment box)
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
        builder.AddContent(8, box);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Example: Symbol(0, "f") gives "f", while Symbol(0.7m, "f") gives "0.7".
    /// </summary>
    private static string Symbol(decimal value, string symbol) => value == 0 ? symbol : value.ToString();

    private void Formulate()
    {
        // trig values
        double radians = (double)state.AngleDegrees * Math.PI / 180.0;
        double denominator =
        Math.Cos(radians) + (double)state.Friction * Math.Sin(radians);
        // A zero or negative denominator leaves the previous Speed in place and skips the calc.
        // Example: θ₃ = 120° and f = 0.5 give −0.5 + 0.5 × 0.866025 ≈ −0.067, so nothing is
        // recomputed. This check uses unrounded doubles, unlike the displayed Denominator.
        if (denominator <= 0) return;

        state.Speed = calc.Calculate(state.Distance, state.Friction, state.AngleDegrees);
    }

    /// <summary>
    /// State is looked up on the active page under the key "SPEED_ANGLE"; if there is no active
    /// page or the lookup yields null, a fresh state is used that no page holds.
    /// </summary>
    protected override void OnInitialized()
        => state = TabManager.GetActivePage()?.GetOrCreateState<SpeedAngleState>(nameof(ECalcType.SPEED_ANGLE)) ?? new();
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        // Parameters are named after CoFMain's properties whatever TComponent is, so the component
        // passed must accept them. Its changed callback writes friction back here and recomputes.
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, nameof(CoFMain.CoefficientOfFriction), state.Friction);
            builder.AddAttribute(2, nameof(CoFMain.CoefficientOfFrictionChanged), EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Friction = v;
                Formulate();
            }));
            builder.CloseComponent();
        };

        // The new tab is linked to whichever page is active when the button is clicked.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }

    private void AddVariable()
    {
        // Saves Speed under the active page title, or "Calculator" when there is none, together
        // with the page's tab state, the three inputs as "G"-formatted strings keyed d, f and
        // theta3, and the text steps.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                    state.Speed,
                        TabManager.GetActivePage()?.TabState,
                        new()
                        {
                            ["d"] = state.Distance.ToString("G"),
                            ["f"] = state.Friction.ToString("G"),
                            ["theta3"] = state.AngleDegrees.ToString("G"),
                        },
                steps: BuildSteps());
    }

    private void OnDropDistance(MouseEventArgs e)
    {
        // Acts only while a drag carrying a decimal is in progress; other mouse-ups or non-decimal
        // values leave the field and the drag unchanged. The drag is ended before recomputing.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Distance = v;
            dragService.EndDrag();
            Formulate();
        }
    }
    private void OnDropFriction(MouseEventArgs e)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Friction = v;
            dragService.EndDrag();
            Formulate();
        }
    }
    private void OnDropAngleDegrees(MouseEventArgs e)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.AngleDegrees = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Plain-text twin of the rendered steps, used when saving; unlike the rendered version it
    /// always prints the raw numbers, zeros included, instead of symbol letters.
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new() { Label = "FORMULA", Content = "s = √( 30 × f × d ) / ( cos θ₃ + f × sin θ₃ )" },
        new() { Label = "SUBSTITUTE", Content = $"s = √( 30 × {state.Friction} × {state.Distance} ) / ( cos {state.AngleDegrees}° + {state.Friction} × sin {state.AngleDegrees}° )" },
        new() { Label = "EVALUATE TRIG (cos θ₃, sin θ₃)", Content = $"cos {state.AngleDegrees}° = {CosTheta}   sin {state.AngleDegrees}° = {SinTheta}" },
        new() { Label = "EVALUATE NUMERATOR √( 30 × f × d )", Content = $"s = {SqrtNumerator} / ( {CosTheta} + {state.Friction} × {SinTheta} )" },
        new() { Label = "EVALUATE DENOMINATOR ( cos θ₃ + f × sin θ₃ )", Content = $"s = {SqrtNumerator} / {Denominator}" },
        new() { Label = "DIVIDE", Content = $"s = {state.Speed}" },
    ];
}
