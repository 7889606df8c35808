/*
 * Renders a calculator page that takes a radius, a coefficient of friction and a superelevation,
 * then shows a speed and a numbered breakdown of how it was reached. Inputs live in a per-tab
 * state object, so values persist with the active tab. Each edit, drop or linked-tab change writes
 * to that state and then calls Formulate. Formulate either sets an error or recomputes the speed.
 * The render tree then shows either an error banner or the formula, the result, a save button and
 * the steps, all built from the same helper properties.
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

[Route("/SpeedSe")]
public class SpeedSe : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so rendering
    /// never sees it unset.
    /// </summary>
    private SpeedSeState state = null!;
    /// <summary>
    /// When non-null, the result area shows only the banner and the whole step-by-step card is
    /// skipped.
    /// </summary>
    private string? errorMessage = null;
    private global::Calculators.CriticalSpeed.SpeedSeCalc calc = new();

    /// <summary>
    /// Raw HTML inserted with AddMarkupContent, so it must stay well-formed markup.
    /// </summary>
    private const string FormulaMarkup = "s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span>";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Critical Speed with Superelevation (Speed)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Only the friction field gets a link button, because linkCoF is true only on this call.
        RenderVariableField(builder, 9, "Radius (ft)", "r", state.Radius, v => state.Radius = v, OnDropRadius, false);
        RenderVariableField(builder, 10, "Coefficient of Friction (decimal)", "f", state.CoF, v => state.CoF = v, OnDropCoF, true);
        RenderVariableField(builder, 11, "Superelevation (decimal)", "e", state.Superelevation, v => state.Superelevation = v, OnDropSuperelevation, false);
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-lg-6");
        builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
        if (errorMessage != null)
        {
            builder.OpenComponent<CalcErrorBanner>(15);
            builder.AddComponentParameter(16, "Message", errorMessage);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "calc-result-formula");
            // role status with aria-live polite makes screen readers announce the new speed
            // whenever inputs change.
            builder.AddAttribute(19, "role", "status");
            builder.AddAttribute(20, "aria-live", "polite");
            builder.AddMarkupContent(21, $"<div class=\"formula-line\">{FormulaMarkup}</div>");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "formula-line result-line");
            builder.AddContent(24, "s = ");
            builder.AddContent(25, state.Speed);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(28, "Save Variable");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        if (errorMessage == null)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(31, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "pemdas-steps");
            RenderStep(builder, 34, 1, "FORMULA", "formula-box", b => b.AddMarkupContent(0, FormulaMarkup));
            // Radical adds the leading "s = 3.86 ×" and the root sign, so these strings hold only
            // what goes under the root.
            RenderStep(builder, 35, 2, "SUBSTITUTE KNOWN VALUES", "formula-box",
                Radical($"{state.Radius} × ( {state.CoF} + {state.Superelevation} ) / ( 1 - {state.CoF} × {state.Superelevation} ) "));
            RenderStep(builder, 36, 3, "EVALUATE NUMERATOR TERM ( f + e )", "formula-box",
                Radical($"{state.Radius} × {FPlusE} / ( 1 - {state.CoF} × {state.Superelevation} ) "));
            RenderStep(builder, 37, 4, "EVALUATE DENOMINATOR TERM", "formula-box",
                Text($"f × e = {state.CoF} × {state.Superelevation} = {FTimesE} \u00A0→\u00A0 1 - {FTimesE} = {OneMinusFE}"));
            RenderStep(builder, 38, 5, "EVALUATE INSIDE RADICAL", "formula-box",
                Radical($"{state.Radius} × {FPlusE} / {OneMinusFE} = {RadicalInner}"));
            RenderStep(builder, 39, 6, "EVALUATE SQUARE ROOT", "formula-box", Text($"s = 3.86 × {SqrtValue}"));
            RenderStep(builder, 40, 7, "MULTIPLY", "formula-box result", Text($"s = {state.Speed}"));
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    protected override void OnInitialized()
    {
        // The state comes from the active page, keyed by the calculator type name. If there is no
        // active page, a fresh state is used that no tab keeps.
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedSeState>(ECalcType.SPEED_SE.ToString()) ?? new SpeedSeState();
        // Runs once here so a restored tab shows its result or error without waiting for an edit.
        Formulate();
    }

    private void Formulate()
    {
        // All three inputs at zero count as an untouched form. The error is cleared, but Speed is
        // left as it was rather than recomputed.
        if (state.Radius == 0 && state.CoF == 0 && state.Superelevation == 0) { errorMessage = null; return; }
        // For example, f = 0.5 and e = 2 give f × e = 1 and 1 - 1 = 0. This is caught here before
        // RadicalInner would divide.
        if (OneMinusFE == 0) { errorMessage = "Cannot divide by zero. Please check your Coefficient of Friction and Superelevation values."; return; }
        // This check follows the zero check, because RadicalInner is only a real quotient once the
        // divisor is known to be non-zero.
        if (RadicalInner < 0) { errorMessage = "Cannot take the square root of a negative number. Please check your inputs."; return; }
        errorMessage = null;
        state.Speed = calc.Calculate(state.Radius, state.CoF, state.Superelevation);
    }

    /// <summary>
    /// Saves the speed under the active tab's title, or "Calculator" if there is none. It stores
    /// the inputs as text in "G" format, a fixed "g" of 32.2, and the plain-text steps from
    /// BuildSteps.
    /// </summary>
    private void AddVariable() => savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Speed", state.Speed, TabManager.GetActivePage()?.TabState,
        new Dictionary<string, string> { { "R", state.Radius.ToString("G") }, { "f", state.CoF.ToString("G") }, { "e", state.Superelevation.ToString("G") }, { "g", "32.2" } },
        BuildSteps());

    /// <summary>
    /// A drop only counts while a drag is active and the dragged value is a decimal. EndDrag runs
    /// before Formulate, so the drag is finished even though the value is already stored.
    /// </summary>
    private void OnDropRadius(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.Radius = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropCoF(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.CoF = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropSuperelevation(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.Superelevation = value; dragService.EndDrag(); Formulate(); } }

    /// <summary>
    /// Worked example with r = 500, f = 0.15 and e = 0.06. FPlusE is 0.21, FTimesE is 0.009,
    /// OneMinusFE is 0.991, RadicalInner is 105 / 0.991 ≈ 105.95, and SqrtValue ≈ 10.29.
    /// </summary>
    private decimal FPlusE => state.CoF + state.Superelevation;
    private decimal FTimesE => state.CoF * state.Superelevation;
    private decimal OneMinusFE => 1 - FTimesE;
    /// <summary>
    /// Returning 0 for a zero divisor avoids the DivideByZeroException that decimal division
    /// throws.
    /// </summary>
    private decimal RadicalInner => OneMinusFE == 0 ? 0 : state.Radius * FPlusE / OneMinusFE;
    /// <summary>
    /// Math.Sqrt works on double, so the value goes through double and back, and the displayed root
    /// carries double precision.
    /// </summary>
    private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

    /// <summary>
    /// Mirrors the seven rendered steps as plain text with a written √( ), so a saved variable
    /// keeps its working. Changes to the rendered steps need the same change here.
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new() { Label = "FORMULA", Content = "s = 3.86 × √( r × ( f + e ) / ( 1 - f × e ) )" },
        new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} + {state.Superelevation} ) / ( 1 - {state.CoF} × {state.Superelevation} ) )" },
        new() { Label = "EVALUATE NUMERATOR TERM ( f + e )", Content = $"s = 3.86 × √( {state.Radius} × {FPlusE} / ( 1 - {state.CoF} × {state.Superelevation} ) )" },
        new() { Label = "EVALUATE DENOMINATOR TERM", Content = $"f × e = {state.CoF} × {state.Superelevation} = {FTimesE}  →  1 - {FTimesE} = {OneMinusFE}" },
        new() { Label = "EVALUATE INSIDE RADICAL", Content = $"s = 3.86 × √( {state.Radius} × {FPlusE} / {OneMinusFE} = {RadicalInner} )" },
        new() { Label = "EVALUATE SQUARE ROOT", Content = $"s = 3.86 × {SqrtValue}" },
        new() { Label = "MULTIPLY", Content = $"s = {state.Speed}" },
    ];

    /// <summary>
    /// Opens a linked tab that hosts TComponent, seeded with the current friction value. The
    /// child's change callback writes the value back into this state and recomputes, so the two
    /// tabs stay in step.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment frag = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.CoF = v; Formulate(); }));
            builder.CloseComponent();
        };
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, frag);
    }

    private void RenderVariableField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value,
        Action<decimal> setValue, Action<MouseEventArgs> onDrop, bool linkCoF)
    {
        // A region gives each field its own sequence space, so the inner numbers starting at 0 can
        // repeat across the three calls without clashing.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // setValue must run before Formulate, because Formulate reads the new value from state.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) => { setValue(v); Formulate(); }));
        // The drop is wired to the input's MouseUp, so releasing a dragged value over the field
        // assigns it.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.AddComponentParameter(9, "AriaLabel", label);
        builder.CloseComponent();
        builder.AddContent(10, " ");
        builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
        if (linkCoF)
        {
            builder.OpenElement(12, "a");
            builder.AddAttribute(13, "class", "btn");
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(15, "Calculate Coefficient of Friction");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps one numbered step, again in its own region. The caller supplies the content as a
    /// RenderFragment, so each step can use either Radical or Text.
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
    /// The inside string goes in with AddContent, so it is encoded as text rather than parsed as
    /// markup.
    /// </summary>
    private static RenderFragment Radical(string inside) => builder =>
    {
        builder.AddMarkupContent(0, "s = 3.86 × ");
        builder.OpenElement(1, "span");
        builder.AddAttribute(2, "class", "sqrt-wrapper");
        builder.AddMarkupContent(3, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "sqrt-content");
        builder.AddContent(6, inside);
        builder.CloseElement();
        builder.CloseElement();
    };

    private static RenderFragment Text(string text) => builder => builder.AddContent(0, text);
}
