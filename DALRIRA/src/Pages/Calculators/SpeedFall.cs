/*
 * A Blazor page at /SpeedFall takes a horizontal distance, a vertical drop and a launch angle, and
 * shows a speed with a step-by-step working of s = 2.73 × d / (cos θ × √(h + d × tan θ)). The
 * inputs and the result live in a SpeedFallState taken from the active tab, so values are kept per
 * tab. Each typed edit or drag-drop writes one state field and then calls Formulate, which asks
 * the calculator for Speed. The working steps are not taken from the calculator: computed
 * properties rebuild the trig and radical values from state on every render, rounding at each
 * stage. Save Variable stores Speed with its inputs and a plain-text copy of the steps.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

[Route("/SpeedFall")]
public class SpeedFall : ComponentBase
{
    /// <summary>
    /// Holds a value dragged from elsewhere on the page; an input's mouse-up drops it into the
    /// matching state field through the OnDrop handlers.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Produces the final Speed in Formulate, while the properties under the trig helpers produce
    /// only the displayed intermediate values.
    /// </summary>
    private global::Calculators.Airborne.SpeedFallCalc calc = new();
    /// <summary>
    /// Assigned in OnInitialized before the first render, which BuildRenderTree needs because it
    /// reads state without a null check.
    /// </summary>
    private SpeedFallState state = default!;

    /// <summary>
    /// Raw HTML that is emitted with AddMarkupContent so the spans draw a radical; the result card
    /// and step 1 both use it.
    /// </summary>
    private const string FormulaMarkup =
        "s = 2.73 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × tan θ </span></span> )";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals, and the helper methods open a region so their inner
        // numbering can restart at 0 without clashing with these.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Airborne Speed (Fall)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        // ── Variables ──
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        InputField(builder, 9, "Horizontal Distance (ft)", "d", state.Distance, v => state.Distance = v, OnDropDistance);
        InputField(builder, 10, "Vertical Drop (ft)", "h", state.Drop, v => state.Drop = v, OnDropDrop);
        InputField(builder, 11, "Launch Angle (Degrees)", "θ", state.AngleDegrees, v => state.AngleDegrees = v, OnDropAngle);
        builder.CloseElement();

        // ── Result ──
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-lg-6");
        builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "calc-result-formula");
        builder.AddMarkupContent(17, $"<div class=\"formula-line\">{FormulaMarkup}</div>");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "formula-line result-line");
        builder.AddContent(20, "s = ");
        // Shows whatever Formulate last stored, so after an input whose radicand is not positive
        // this is still the earlier result.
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

        // ── Step-by-step ──
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(27, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "pemdas-steps");

        Step(builder, 30, 1, "FORMULA", b => b.AddMarkupContent(0, FormulaMarkup));

        Step(builder, 31, 2, "SUBSTITUTE", b =>
        {
            // Symbol shows the letter instead of a zero value, so an empty form reads like the
            // formula; an input deliberately set to 0 is also shown as its letter.
            b.AddContent(0, $"s = 2.73 × {Symbol(state.Distance, "d")} / ( cos {Symbol(state.AngleDegrees, "θ")}° × ");
            Radical(b, 1, $"{Symbol(state.Drop, "h")} + {Symbol(state.Distance, "d")} × tan {Symbol(state.AngleDegrees, "θ")}° ");
            b.AddContent(2, " )");
        });

        Step(builder, 32, 3, "EVALUATE TRIG VALUES (cos θ, tan θ)", b =>
            b.AddContent(0, $"cos {Symbol(state.AngleDegrees, "θ")}° = {CosTheta} \u00A0\u00A0 tan {Symbol(state.AngleDegrees, "θ")}° = {TanTheta}"));

        Step(builder, 33, 4, "MULTIPLY (d × tan θ)", b =>
        {
            b.AddContent(0, $"s = 2.73 × {Symbol(state.Distance, "d")} / ( {CosTheta} × ");
            Radical(b, 1, $"{Symbol(state.Drop, "h")} + {DTanTheta}");
            b.AddContent(2, " )");
        });

        Step(builder, 34, 5, "ADD INSIDE RADICAL (h + d × tan θ)", b =>
        {
            b.AddContent(0, $"s = 2.73 × {Symbol(state.Distance, "d")} / ( {CosTheta} × ");
            Radical(b, 1, $"{HplusDTan}");
            b.AddContent(2, " )");
        });

        Step(builder, 35, 6, "EVALUATE SQUARE ROOT", b =>
            b.AddContent(0, $"s = 2.73 × {Symbol(state.Distance, "d")} / ( {CosTheta} × {SqrtVal} )"));

        Step(builder, 36, 7, "MULTIPLY DENOMINATOR", b =>
            b.AddContent(0, $"s = 2.73 × {Symbol(state.Distance, "d")} / {Denominator}"));

        // The last step shows the calculator's Speed rather than dividing 2.73 × d by Denominator,
        // so its digits can differ from that rounded working.
        Step(builder, 37, 8, "DIVIDE", b => b.AddContent(0, $"s = {state.Speed}"), boxClass: "formula-box result");

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds one labelled input with its symbol; the value is read at render time, and edits flow
    /// back through setValue.
    /// </summary>
    private void InputField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // The state is written first so that Formulate sees the new value.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a render fragment in a numbered step; boxClass lets the final step use the result
    /// styling.
    /// </summary>
    private static void Step(RenderTreeBuilder builder, int sequence, int number, string label, RenderFragment content, string boxClass = "formula-box")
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
    /// Builds the same span structure as FormulaMarkup, but adds the content as text, so the
    /// substituted values are encoded rather than parsed as HTML.
    /// </summary>
    private static void Radical(RenderTreeBuilder builder, int sequence, string content)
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

    /// <summary>
    /// For example, Symbol(0, "d") gives "d" and Symbol(120, "d") gives "120".
    /// </summary>
    private static string Symbol(decimal value, string symbol) => value == 0 ? symbol : value.ToString();

    protected override void OnInitialized()
    {
        // State is keyed by the calculator type on the active page; with no active page a fresh
        // state is used that no tab holds.
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedFallState>(ECalcType.SpeedFall.ToString()) ?? new();
    }


    private void AddVariable()
    {
        // The entry is titled after the page, or "Calculator" without one; the angle is stored
        // under the key "a".
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator", "Speed",
            state.Speed, TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string> { { "d", state.Distance.ToString("G") }, { "h", state.Drop.ToString("G") }, { "a", state.AngleDegrees.ToString("G") } },
            BuildSteps()
        );
    }

    /// <summary>
    /// A plain-text copy of the rendered steps that uses √( … ) in place of spans and always prints
    /// raw values, without the letter substitution.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "s = 2.73 × d / ( cos θ × √( h + d × tan θ ) )" },
        new FormulaStep { Label = "SUBSTITUTE", Content = $"s = 2.73 × {state.Distance} / ( cos {state.AngleDegrees}° × √( {state.Drop} + {state.Distance} × tan {state.AngleDegrees}° ) )" },
        new FormulaStep { Label = "EVALUATE TRIG VALUES (cos θ, tan θ)", Content = $"cos {state.AngleDegrees}° = {CosTheta}  tan {state.AngleDegrees}° = {TanTheta}" },
        new FormulaStep { Label = "MULTIPLY (d × tan θ)", Content = $"s = 2.73 × {state.Distance} / ( {CosTheta} × √( {state.Drop} + {DTanTheta} ) )" },
        new FormulaStep { Label = "ADD INSIDE RADICAL (h + d × tan θ)", Content = $"s = 2.73 × {state.Distance} / ( {CosTheta} × √( {HplusDTan} ) )" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"s = 2.73 × {state.Distance} / ( {CosTheta} × {SqrtVal} )" },
        new FormulaStep { Label = "MULTIPLY DENOMINATOR", Content = $"s = 2.73 × {state.Distance} / {Denominator}" },
        new FormulaStep { Label = "DIVIDE — RESULT", Content = $"s = {state.Speed}" },
    };

    // ── Trig helpers ──
    private decimal CosTheta => Math.Round((decimal)Math.Cos((double)state.AngleDegrees * Math.PI / 180.0), 6);
    /// <summary>
    /// For example, with θ = 45°, CosTheta is 0.707107 and TanTheta rounds to 1.
    /// </summary>
    private decimal TanTheta => Math.Round((decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0), 6);
    /// <summary>
    /// With d = 100 and tan 1, this is 100.
    /// </summary>
    private decimal DTanTheta  => Math.Round(state.Distance * TanTheta, 4);
    /// <summary>
    /// With h = 44, this gives 144.
    /// </summary>
    private decimal HplusDTan  => Math.Round(state.Drop + DTanTheta, 4);
    /// <summary>
    /// √144 gives 12; a radicand of zero or less gives 0 so the display never takes a root of a
    /// negative.
    /// </summary>
    private decimal SqrtVal    => HplusDTan > 0 ? Math.Round((decimal)Math.Sqrt((double)HplusDTan), 6) : 0;
    /// <summary>
    /// 0.707107 × 12 gives 8.485284, so step 7 would read s = 2.73 × 100 / 8.485284.
    /// </summary>
    private decimal Denominator  => Math.Round(CosTheta * SqrtVal, 6);

    /// <summary>
    /// Checks the radicand in double before calling the calculator, and returns without touching
    /// Speed when it is zero or negative, e.g. h = 0, d = 10, θ = −10°.
    /// </summary>
    private void Formulate()
    {
        double _h = (double)state.Drop, _d = (double)state.Distance, _a = (double)state.AngleDegrees * Math.PI / 180.0;
        if (_h + _d * Math.Tan(_a) <= 0) return;
        state.Speed = calc.Calculate(state.Distance, state.Drop, state.AngleDegrees);
    }

    /// <summary>
    /// Acts only while a drag is active and the dragged value is a decimal, and ends the drag
    /// before recalculating; any other mouse-up on the input does nothing.
    /// </summary>
    private void OnDropDistance(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Distance = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropDrop    (MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Drop     = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropAngle   (MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.AngleDegrees = v; dragService.EndDrag(); Formulate(); } }
}
