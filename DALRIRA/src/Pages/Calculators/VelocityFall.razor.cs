/*
 * Renders a calculator page for airborne velocity in a fall. The user enters horizontal distance
 * d, vertical height h and takeoff angle θ, and picks a direction with two selects; the page shows
 * V = 4.01 × d / (cos θ × √(±h ± d × tan θ)) and an eight-step worked breakdown. Each typed value,
 * select change or dropped saved variable is written into the shared state object and then passed
 * to Formulate, which validates the inputs and stores the velocity. After each event
 * BuildRenderTree runs again, and its display properties recompute every intermediate step from
 * that same state. OnInitialized must supply the state before the first render, and AddVariable
 * copies the result, its signed inputs and the step strings into the saved-variables service.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The page answers at /VelocityFall. All of its markup is built by hand in BuildRenderTree below,
/// with no template.
/// </summary>
[Route("/VelocityFall")]
public class VelocityFall : ComponentBase
{
    // state of variables
    private VelocityFallState state = default!;
    /// <summary>
    /// Null means the inputs are valid. A non-null message replaces the result with an error banner
    /// and hides the step-by-step card.
    /// </summary>
    private string? errorMessage;

    // id used to prevent id collisions.
    private string _id = Guid.NewGuid().ToString("N")[..8];
    private string LandingLabelId => $"velocityfall-landing-label-{_id}";
    private string TakeoffLabelId => $"velocityfall-takeoff-label-{_id}";

    // drag functionality
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// global:: is needed here because inside namespace DALRIRA.Pages.Calculators a bare
    /// Calculators would bind to the enclosing namespace instead of the root one.
    /// </summary>
    private global::Calculators.Airborne.VelocityFallCalc calc = new();

    // General form of the formula, shown on the result card and as the first step.
    private const string FormulaMarkup =
        "V = 4.01 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (±h) (±d) × tan θ </span></span> )";

    // h and d are entered as magnitudes; the directional signs are chosen by the selects.
    private decimal HSign => state.LandsLower ? 1m : -1m;
    /// <summary>
    /// For example, LandsLower true and TakeoffUphill false give HSign +1 and DSign −1, so the
    /// radicand becomes h − d × tan θ.
    /// </summary>
    private decimal DSign => state.TakeoffUphill ? 1m : -1m;

    // Truncated trig and intermediate values derived from state for the step-by-step display;
    // the velocity itself comes from Calculate().
    private decimal CosTheta => MathUtil.Truncate4((decimal)Math.Cos((double)state.AngleDegrees * Math.PI / 180.0));
    private decimal TanTheta => MathUtil.Truncate4((decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0));

    private decimal DTanMagnitude => MathUtil.Truncate2(state.Distance * TanTheta);
    private decimal Radicand => MathUtil.Truncate2(HSign * state.Drop + DSign * DTanMagnitude);
    /// <summary>
    /// Math.Sqrt of a negative number returns NaN, and casting NaN to decimal throws
    /// OverflowException. Clamping to 0 also covers the empty form, where the radicand is exactly
    /// 0.
    /// </summary>
    private decimal SqrtVal => Radicand > 0 ? MathUtil.Truncate2((decimal)Math.Sqrt((double)Radicand)) : 0m;
    private decimal Denominator => MathUtil.Truncate2(CosTheta * SqrtVal);

    /// <summary>
    /// A zero value is shown as its letter, so an empty form reads like the general formula. A real
    /// 0 entry also appears as the letter.
    /// </summary>
    private string DDisplay => state.Distance == 0m ? "d" : state.Distance.ToString();
    private string HDisplay => state.Drop == 0m ? "h" : state.Drop.ToString();
    private string ThetaDisplay => state.AngleDegrees == 0m ? "θ" : state.AngleDegrees.ToString();
    private string HSignSym => state.LandsLower ? "+" : "−";
    private string DSignSym => state.TakeoffUphill ? "+" : "−";

    /// <summary>
    /// Sequence numbers are fixed literals, and the two branches of the error check use different
    /// ranges. This lets the renderer diff frames correctly when the banner and the result swap.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Airborne Velocity (Fall)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        // inputs column
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each field's callback stores the typed value and then recomputes. The mouse-up handler
        // accepts a dragged saved variable into the same field.
        RenderDecimalField(builder, 9, "Horizontal Distance (ft)", "d", state.Distance,
            v => { state.Distance = v; Formulate(); }, OnDropDistance);
        RenderDecimalField(builder, 10, "Vertical Height (ft)", "h", state.Drop,
            v => { state.Drop = v; Formulate(); }, OnDropDrop);
        RenderSignSelect(builder, 11, LandingLabelId, "Landing Height", state.LandsLower,
            "Lands Lower (+h)", "Lands Higher (−h)", OnLandingChanged);
        RenderSignSelect(builder, 12, TakeoffLabelId, "Takeoff Grade", state.TakeoffUphill,
            "Uphill (+d)", "Downhill (−d)", OnTakeoffChanged);
        RenderDecimalField(builder, 13, "Takeoff Angle (Degrees)", "θ", state.AngleDegrees,
            v => { state.AngleDegrees = v; Formulate(); }, OnDropAngle);
        builder.CloseElement();

        // result column
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col-lg-6");
        builder.AddMarkupContent(16, "<div class=\"calc-card-label\">Result</div>");
        // Only one of the two is rendered: either the banner or the formula, the result and the
        // save button. So a velocity cannot be saved while the inputs are invalid.
        if (errorMessage != null)
        {
            builder.OpenComponent<CalcErrorBanner>(17);
            builder.AddComponentParameter(18, "Message", errorMessage);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "calc-result-formula");
            builder.AddAttribute(21, "role", "status");
            builder.AddAttribute(22, "aria-live", "polite");
            builder.AddMarkupContent(23, $"<div class=\"formula-line\">{FormulaMarkup}</div>");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "formula-line result-line");
            builder.AddContent(26, "V = ");
            builder.AddContent(27, state.Velocity);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(28, "button");
            // The callback is bound to this component, so the component renders again after the
            // save.
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(30, "Save Variable");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // step-by-step card
        if (errorMessage == null)
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(33, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "pemdas-steps");

            RenderStep(builder, 36, 1, "FORMULA", "formula-box",
                b => b.AddMarkupContent(0, FormulaMarkup));

            RenderStep(builder, 37, 2, "SUBSTITUTE", "formula-box", b =>
            {
                b.AddContent(0, $"V = 4.01 × {DDisplay} / ( cos {ThetaDisplay}° × ");
                RenderSqrt(b, 1, $"{HSignSym}{HDisplay} {DSignSym} {DDisplay} × tan {ThetaDisplay}° ");
                b.AddContent(2, " )");
            });

            RenderStep(builder, 38, 3, "EVALUATE TRIG VALUES (cos θ, tan θ)", "formula-box",
                b => b.AddContent(0, $"cos {ThetaDisplay}° = {CosTheta} \u00A0\u00A0 tan {ThetaDisplay}° = {TanTheta}"));

            RenderStep(builder, 39, 4, "MULTIPLY (d × tan θ)", "formula-box", b =>
            {
                b.AddContent(0, $"V = 4.01 × {DDisplay} / ( {CosTheta} × ");
                RenderSqrt(b, 1, $"{HSignSym}{HDisplay} {DSignSym} {DTanMagnitude}");
                b.AddContent(2, " )");
            });

            RenderStep(builder, 40, 5, "ADD/SUBTRACT INSIDE RADICAL", "formula-box", b =>
            {
                b.AddContent(0, $"V = 4.01 × {DDisplay} / ( {CosTheta} × ");
                RenderSqrt(b, 1, $"{Radicand}");
                b.AddContent(2, " )");
            });

            RenderStep(builder, 41, 6, "EVALUATE SQUARE ROOT", "formula-box",
                b => b.AddContent(0, $"V = 4.01 × {DDisplay} / ( {CosTheta} × {SqrtVal} )"));

            RenderStep(builder, 42, 7, "MULTIPLY DENOMINATOR", "formula-box",
                b => b.AddContent(0, $"V = 4.01 × {DDisplay} / {Denominator}"));

            RenderStep(builder, 43, 8, "DIVIDE — RESULT", "formula-box result",
                b => b.AddContent(0, $"V = {state.Velocity}"));

            builder.CloseElement();
            builder.CloseElement();
        }
    }

    // a labelled decimal input that also accepts a dragged saved variable
    private void RenderDecimalField(RenderTreeBuilder builder, int sequence, string label, string symbol,
        decimal value, Action<decimal> onChanged, Action<MouseEventArgs> onMouseUp)
    {
        // OpenRegion gives the helper its own sequence-number space. The 0-based numbers inside
        // cannot clash with the caller's numbers or with other calls, as long as each call passes
        // a distinct outer sequence.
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
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, onChanged));
        builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onMouseUp));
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

    // a labelled select choosing the positive or negative direction
    private void RenderSignSelect(RenderTreeBuilder builder, int sequence, string labelId, string label,
        bool isPositive, string positiveText, string negativeText, Action<ChangeEventArgs> onChange)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "calc-field-label");
        builder.AddAttribute(4, "id", labelId);
        builder.AddContent(5, label);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "calc-field-row");
        builder.OpenElement(8, "select");
        builder.AddAttribute(9, "aria-labelledby", labelId);
        builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, onChange));
        builder.OpenElement(11, "option");
        builder.AddAttribute(12, "value", "true");
        // The boolean form of the attribute makes the renderer emit selected only when the value
        // is true. This keeps the select in sync with the restored state.
        builder.AddAttribute(13, "selected", isPositive);
        builder.AddContent(14, positiveText);
        builder.CloseElement();
        builder.OpenElement(15, "option");
        builder.AddAttribute(16, "value", "false");
        builder.AddAttribute(17, "selected", !isPositive);
        builder.AddContent(18, negativeText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    // one numbered entry of the step-by-step card
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label,
        string boxClass, RenderFragment content)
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
        // The fragment renders with its own sequence numbers, which start at 0 inside each step
        // lambda.
        builder.AddContent(12, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    // a square root sign over the given content
    private static void RenderSqrt(RenderTreeBuilder builder, int sequence, string content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "sqrt-wrapper");
        builder.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "sqrt-content");
        builder.AddContent(5, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    // Recomputes the velocity whenever an input changes. Validation before substitution: a
    // downhill takeoff landing higher, cos θ ≈ 0 (θ at/near 90°), and a ≤ 0 radicand each raise
    // errorMessage, which hides the formula card and the Save Variable button; an all-zero
    // input set clears the error and leaves the velocity unchanged.
    private void Formulate()
    {
        // This check comes before the empty-input check, so choosing downhill and landing higher
        // shows the error even on a blank form.
        if (!state.TakeoffUphill && !state.LandsLower)
        {
            errorMessage = "Taking off downhill and landing higher than the takeoff point is not physically possible. Please check your inputs.";
            return;
        }

        // Without this early return an empty form would produce a radicand of 0 and show the
        // square-root error. Returning here keeps the result and step cards visible, with
        // placeholder letters, before anything is entered. The velocity is reset so it matches
        // the empty inputs.
        if (state.Distance == 0m && state.Drop == 0m && state.AngleDegrees == 0m)
        {
            errorMessage = null;
            state.Velocity = default;
            return;
        }

        var rad = (double)state.AngleDegrees * Math.PI / 180.0;
        // Floating-point cos of 90° is about 6e-17 rather than exactly 0, so an exact comparison
        // would miss it. This test also runs before the tan below, which grows without bound near
        // 90°.
        if (Math.Abs(Math.Cos(rad)) < 1e-9)
        {
            errorMessage = "The angle is at or near 90 degrees, where cos θ is zero and the formula is undefined. Please check your inputs.";
            return;
        }

        // This is computed in double, separately from the truncated display values. Example: d 40,
        // h 10, θ 20°, uphill and landing lower: tan 20° ≈ 0.36397, so 10 + 40 × 0.36397 ≈ 24.56
        // and the velocity is calculated. Switch to downhill and it becomes 10 − 14.56 ≈ −4.56,
        // which raises the error.
        var radicand = (double)(HSign * state.Drop) + (double)DSign * (double)state.Distance * Math.Tan(rad);
        if (radicand <= 0)
        {
            errorMessage = "The value under the square root (±h ± d × tan θ) is zero or negative. Please check your inputs.";
            return;
        }

        errorMessage = null;
        // Calculate receives h with its sign already applied, but d unsigned, with DSign passed as
        // a separate argument.
        state.Velocity = calc.Calculate(state.Distance, HSign * state.Drop, state.AngleDegrees, DSign);
    }

    // get state on init from the active tab
    protected override void OnInitialized()
    {
        // The state is looked up on the active tab under the enum name. With no active page a
        // fresh state is used that belongs to no tab.
        state =
            TabManager.GetActivePage()?.GetOrCreateState<VelocityFallState>(
                nameof(ECalcType.VELOCITY_FALL)
            )
            ?? new VelocityFallState();
        // If a restored state is invalid, this also shows the error immediately instead of a stale
        // velocity.
        Formulate(); // seed the velocity for persisted non-zero variables
    }

    // handlers to update state
    private void OnLandingChanged(ChangeEventArgs e)
    {
        // The option values are the strings "true" and "false". Any other value, including null,
        // counts as false.
        state.LandsLower = e.Value?.ToString() == "true";
        Formulate();
    }

    private void OnTakeoffChanged(ChangeEventArgs e)
    {
        state.TakeoffUphill = e.Value?.ToString() == "true";
        Formulate();
    }

    // Saves the current velocity together with its inputs (h with the landing sign, the angle
    // with the takeoff sign) and the step-by-step breakdown.
    private void AddVariable()
    {
        // Without an active tab the entry is filed under "Calculator", and a null tab state is
        // passed on.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Velocity",
            state.Velocity,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                ["d"] = state.Distance.ToString("G"),
                ["h"] = (HSign * state.Drop).ToString("G"),
                ["a"] = (DSign * state.AngleDegrees).ToString("G"),
            },
            BuildSteps()
        );
    }

    // Builds the eight display strings of the step-by-step formula card, in the order the card
    // shows them, so the breakdown is stored with the saved variable.
    private List<FormulaStep> BuildSteps() =>
    [
        new() { Label = "FORMULA", Content = "V = 4.01 × d / ( cos θ × √( (±h) (±d) × tan θ ) )" },
        new()
        {
            Label = "SUBSTITUTE",
            Content = $"V = 4.01 × {DDisplay} / ( cos {ThetaDisplay}° × √( {HSignSym}{HDisplay} {DSignSym} {DDisplay} × tan {ThetaDisplay}° ) )",
        },
        new()
        {
            Label = "EVALUATE TRIG VALUES (cos θ, tan θ)",
            Content = $"cos {ThetaDisplay}° = {CosTheta}  tan {ThetaDisplay}° = {TanTheta}",
        },
        new()
        {
            Label = "MULTIPLY (d × tan θ)",
            Content = $"V = 4.01 × {DDisplay} / ( {CosTheta} × √( {HSignSym}{HDisplay} {DSignSym} {DTanMagnitude} ) )",
        },
        new()
        {
            Label = "ADD/SUBTRACT INSIDE RADICAL",
            Content = $"V = 4.01 × {DDisplay} / ( {CosTheta} × √( {Radicand} ) )",
        },
        new() { Label = "EVALUATE SQUARE ROOT", Content = $"V = 4.01 × {DDisplay} / ( {CosTheta} × {SqrtVal} )" },
        new() { Label = "MULTIPLY DENOMINATOR", Content = $"V = 4.01 × {DDisplay} / {Denominator}" },
        new() { Label = "DIVIDE — RESULT", Content = $"V = {state.Velocity}" },
    ];

    // drag n drop methods
    private void OnDropDistance(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        // This only acts while a drag is in progress and carries a value, so an ordinary mouse-up
        // in the field does nothing. The value is taken into v before EndDrag ends the drag, and
        // Formulate runs last so validation sees the new input.
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        {
            state.Distance = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// This works like OnDropDistance but writes the unsigned height. The landing select still
    /// decides its sign.
    /// </summary>
    private void OnDropDrop(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        {
            state.Drop = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// This works like OnDropDistance for the angle. The 90° and radicand checks in Formulate then
    /// apply to the dropped value.
    /// </summary>
    private void OnDropAngle(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        {
            state.AngleDegrees = v;
            dragService.EndDrag();
            Formulate();
        }
    }
}
