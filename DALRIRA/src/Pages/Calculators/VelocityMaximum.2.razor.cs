/*
 * Renders a calculator for V = 5.67 × √(r × (f + tan θ)), with three decimal inputs, a result
 * panel and a seven-step worked solution. The inputs and result live in a state object taken from
 * the active tab page. Any change to an input writes that state and then calls Formulate, which
 * recomputes Velocity through the calc object. A change can come from typing, from a value dropped
 * through the drag service, or from a linked friction tab. The step view recomputes tan θ, the
 * sum, the product and the root locally with rounding, while its last line shows the stored
 * Velocity. Saving records the velocity, its inputs and a text copy of the steps.
 */
using Calculators.Searle;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

[Route("/VelocityMaximum")]
public class VelocityMaximum : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Set in OnInitialized before the first render. Every handler, step property and render method
    /// reads or writes through it.
    /// </summary>
    private VelocityMaximumState state;
    /// <summary>
    /// Only Calculate is called on it, always with the three inputs read from state.
    /// </summary>
    private VelocityMaximumCalc calc = new();

    /// <summary>
    /// Raw markup shared by the result panel and step 1. It uses the same sqrt-wrapper and
    /// sqrt-content classes that Radical builds for steps 2 to 5, so all the radicals look alike.
    /// </summary>
    private const string FormulaMarkup =
        "V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + tan θ ) </span></span>";

    protected override void OnInitialized()
    {
        // State is requested from the active page under this calculator's type name. With no
        // active page, a fresh state is used that belongs to no page.
        state = TabManager.GetActivePage()?.GetOrCreateState<VelocityMaximumState>(
            ECalcType.VELOCITY_MAXIMUM.ToString()) ?? new VelocityMaximumState();
    }

    private void AddVariable()
    {
        // The page title falls back to "Calculator" when no page is active. Inputs are stored as
        // "G"-formatted strings under the symbols r, f and a. BuildSteps captures the step text as
        // it stands at the moment of saving.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Velocity",
            state.Velocity,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "r", state.Radius.ToString("G") },
                { "f", state.CoF.ToString("G") },
                { "a", state.AngleDegrees.ToString("G") }
            },
            BuildSteps());
    }

    private void Formulate()
    {
        // The single place Velocity is written. Every input path calls it after setting its field,
        // so the result never lags the inputs.
        state.Velocity = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
    }

    void OnDropRadius(MouseEventArgs c)
    {
        // A drop is accepted only while a drag is active and its payload is a decimal. Any other
        // payload is ignored and the drag is left running.
        if (dragService.IsDragging && dragService.CurrentValue is decimal droppedValue)
        {
            state.Radius = droppedValue;
            // The drag ends before recalculation, so the service no longer reports a drag once the
            // field holds the dropped value.
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropCoF(MouseEventArgs c)
    {
        // Same acceptance rule as OnDropRadius, writing the friction coefficient instead.
        if (dragService.IsDragging && dragService.CurrentValue is decimal droppedValue)
        {
            state.CoF = droppedValue;
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropAngleDegrees(MouseEventArgs c)
    {
        // Same acceptance rule as OnDropRadius; the dropped value is taken as degrees.
        if (dragService.IsDragging && dragService.CurrentValue is decimal droppedValue)
        {
            state.AngleDegrees = droppedValue;
            dragService.EndDrag();
            Formulate();
        }
    }

    // ── Intermediate step helpers ─────────────────────────────────────────────

    private decimal TanTheta =>
        Math.Round((decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0), 6);

    /// <summary>
    /// Builds on the already rounded TanTheta, so each displayed step follows from the previous
    /// one. Example with r = 200, f = 0.15, θ = 10°: tan θ = 0.176327, so f + tan θ = 0.326327.
    /// </summary>
    private decimal FPlusTan =>
        Math.Round(state.CoF + TanTheta, 6);

    /// <summary>
    /// Rounded to four places. Continuing the example, 200 × 0.326327 = 65.2654, and its root shows
    /// as about 8.0787. A negative bank angle with low friction can make this value negative.
    /// </summary>
    private decimal RadicalInner =>
        Math.Round(state.Radius * FPlusTan, 4);

    /// <summary>
    /// A negative inner value, such as a steep negative bank with low friction, has no real root
    /// and is shown as 0. Example: √236.2467 ≈ 15.370319.
    /// </summary>
    private decimal SqrtValue =>
        RadicalInner < 0 ? 0m : Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);

    // ── Step log ──────────────────────────────────────────────────────────────

    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA",
            Content = "V = 5.67 × √( r × ( f + tan θ ) )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
            Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} + tan( {state.AngleDegrees}° ) ) )" },
        new FormulaStep { Label = "EVALUATE tan( θ )",
            Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} + {TanTheta} ) )" },
        new FormulaStep { Label = "EVALUATE ( f + tan θ )",
            Content = $"V = 5.67 × √( {state.Radius} × {FPlusTan} )" },
        new FormulaStep { Label = "MULTIPLY INSIDE RADICAL",
            Content = $"V = 5.67 × √( {RadicalInner} )" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT",
            Content = $"V = 5.67 × {SqrtValue}" },
        new FormulaStep { Label = "MULTIPLY",
            Content = $"V = {state.Velocity}" },
    };

    /// <summary>
    /// Opens TComponent in a new tab linked to the current page and wires it to this calculator's
    /// friction coefficient. Only the CoFMain link calls it.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            // The fragment reads state.CoF whenever it renders, not once when the tab is created,
            // so the child sees the current value.
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            // Edits made in the child tab write back into this page's state and recompute the
            // velocity.
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
            builder.CloseComponent();
        };
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }

    // ── Layout ────────────────────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Maximum Velocity (Searle)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each region starts a fresh sequence scope. That lets every BuildInputField call reuse
        // sequence numbers 0 to 15 without clashing during render diffing.
        builder.OpenRegion(9);
        BuildInputField(builder, "Radius (ft)", "r", state.Radius, v => state.Radius = v, OnDropRadius, null);
        builder.CloseRegion();
        builder.OpenRegion(10);
        // Only the friction field receives an extra fragment, a link that opens a friction
        // calculator tab.
        BuildInputField(builder, "Coefficient of Friction (decimal)", "f", state.CoF, v => state.CoF = v, OnDropCoF, BuildCoFLink);
        builder.CloseRegion();
        builder.OpenRegion(11);
        BuildInputField(builder, "Angle Degrees", "θ", state.AngleDegrees, v => state.AngleDegrees = v, OnDropAngleDegrees, null);
        builder.CloseRegion();
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "col-lg-6");
        builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "calc-result-formula");
        builder.AddMarkupContent(17, "<div class=\"formula-line\">" + FormulaMarkup + "</div>");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "formula-line result-line");
        builder.AddContent(20, "V = ");
        // Shows the stored Velocity from Formulate rather than a value recomputed during render.
        builder.AddContent(21, state.Velocity);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(22, "button");
        // Saving uses the values and steps at the moment of the click.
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

        builder.OpenRegion(30);
        // Step numbers and labels match BuildSteps, so the saved log and the on-screen steps stay
        // in the same order.
        BuildStep(builder, 1, "FORMULA", "formula-box", b => b.AddMarkupContent(0, FormulaMarkup));
        builder.CloseRegion();

        builder.OpenRegion(31);
        BuildStep(builder, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", b =>
        {
            b.AddContent(0, "V = 5.67 × ");
            // Radical wraps the inner expression in the same square-root markup that FormulaMarkup
            // uses.
            b.AddContent(1, Radical(r =>
            {
                r.AddContent(0, state.Radius);
                r.AddContent(1, " × ( ");
                r.AddContent(2, state.CoF);
                r.AddContent(3, " + tan( ");
                r.AddContent(4, state.AngleDegrees);
                r.AddContent(5, "° ) ) ");
            }));
        });
        builder.CloseRegion();

        builder.OpenRegion(32);
        BuildStep(builder, 3, "EVALUATE tan( θ )", "formula-box", b =>
        {
            b.AddContent(0, "V = 5.67 × ");
            b.AddContent(1, Radical(r =>
            {
                r.AddContent(0, state.Radius);
                r.AddContent(1, " × ( ");
                r.AddContent(2, state.CoF);
                r.AddContent(3, " + ");
                // The first place a rounded intermediate appears. The steps that follow chain from
                // these rounded values.
                r.AddContent(4, TanTheta);
                r.AddContent(5, " ) ");
            }));
        });
        builder.CloseRegion();

        builder.OpenRegion(33);
        BuildStep(builder, 4, "EVALUATE ( f + tan θ )", "formula-box", b =>
        {
            b.AddContent(0, "V = 5.67 × ");
            b.AddContent(1, Radical(r =>
            {
                r.AddContent(0, state.Radius);
                r.AddContent(1, " × ");
                r.AddContent(2, FPlusTan);
            }));
        });
        builder.CloseRegion();

        builder.OpenRegion(34);
        BuildStep(builder, 5, "MULTIPLY INSIDE RADICAL", "formula-box", b =>
        {
            b.AddContent(0, "V = 5.67 × ");
            b.AddContent(1, Radical(r => r.AddContent(0, RadicalInner)));
        });
        builder.CloseRegion();

        builder.OpenRegion(35);
        BuildStep(builder, 6, "EVALUATE SQUARE ROOT", "formula-box", b =>
        {
            b.AddContent(0, "V = 5.67 × ");
            b.AddContent(1, SqrtValue);
        });
        builder.CloseRegion();

        builder.OpenRegion(36);
        BuildStep(builder, 7, "MULTIPLY", "formula-box result", b =>
        {
            b.AddContent(0, "V = ");
            // The final step shows the result from calc instead of multiplying SqrtValue here, so
            // this line reflects calc's own arithmetic.
            b.AddContent(1, state.Velocity);
        });
        builder.CloseRegion();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers restart at 0 here, so each call relies on the caller to wrap it in its own
    /// region.
    /// </summary>
    private void BuildInputField(RenderTreeBuilder builder, string label, string symbol, decimal value,
        Action<decimal> setValue, Action<MouseEventArgs> onDrop, RenderFragment? extra)
    {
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
        // A typed value is passed to setValue, which writes the matching state field, and then the
        // result is recalculated.
        builder.AddComponentParameter(9, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // Releasing the mouse over the input is treated as the drop target for a dragged saved
        // variable.
        builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(11, " ");
        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "variable-symbol");
        builder.AddContent(14, symbol);
        builder.CloseElement();
        // Sequence 15 is emitted only when an extra fragment is given. The two other fields pass
        // null and render no link.
        if (extra != null)
        {
            builder.AddContent(15, extra);
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildCoFLink(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "class", "btn");
        // Clicking the link adds the child tab. It does not navigate away, and this page's state
        // is unchanged until the child sends a value back.
        builder.AddAttribute(2, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(3, "Calculate Coefficient of Friction");
        builder.CloseElement();
    }

    /// <summary>
    /// Returns a fragment instead of writing directly, so it can be nested inside a step's formula
    /// content with its own sequence numbers.
    /// </summary>
    private static RenderFragment Radical(RenderFragment content) => builder =>
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "sqrt-wrapper");
        builder.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "sqrt-content");
        builder.AddContent(5, content);
        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>
    /// Lays out one step as a number badge beside a label and a formula box. boxClass lets the
    /// final step add the "result" class, while all other steps pass plain "formula-box".
    /// </summary>
    private static void BuildStep(RenderTreeBuilder builder, int number, string label, string boxClass, RenderFragment formula)
    {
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
        builder.AddContent(12, formula);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
