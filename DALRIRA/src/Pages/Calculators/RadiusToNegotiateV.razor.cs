/*
 * Renders a calculator page for the radius r = V² / (32.2 × f), taking a velocity in feet per
 * second and a friction coefficient, and builds its markup directly with RenderTreeBuilder.
 * OnInitialized fetches one state object from the active tab page, and the render and every
 * handler share it. Typed edits, drag-and-drop drops and the linked coefficient tab each write an
 * input and then call Formulate, which asks the calculator for the radius unless the coefficient
 * is zero. The save button stores the radius with its inputs and a step list that mirrors the
 * on-page step card.
 */
using DataProvider;
using DataProvider.Services;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using global::Calculators.Motorcycle;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

[Route("/RadiusToNegotiateV")]
public class RadiusToNegotiateV : ComponentBase
{
    /// <summary>
    /// Filled by dependency injection before OnInitialized; the default! initializer only satisfies
    /// nullable analysis.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;
    /// <summary>
    /// Does the radius arithmetic itself; this component only computes the intermediate values for
    /// steps 3 and 4.
    /// </summary>
    private RadiusToNegotiateVCalc calc = new();
    /// <summary>
    /// Set in OnInitialized, which runs before the first render, so the render code uses it without
    /// null checks.
    /// </summary>
    private RadiusToNegotiateVState state = null!;

    /// <summary>
    /// Sequence numbers are per-call-site literals that rise in source order so Blazor's diff can
    /// match frames across renders; any added call needs a unique literal that keeps that order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Radius to Negotiate (Velocity)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        // Inputs and result card
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Velocity (fps)</label>\r\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Velocity);
        // Writes the typed velocity into the shared state and recomputes before the callback's
        // automatic re-render.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Velocity = v;
            Formulate();
        }));
        // Mouse-up on the input acts as the drop target for a value dragged in through
        // VariableDragService.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropVelocity));
        builder.AddComponentParameter(19, "AriaLabel", "Velocity (fps)");
        builder.CloseComponent();
        builder.AddContent(20, " ");
        builder.AddMarkupContent(21, "<span class=\"variable-symbol\">v</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n            ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "field");
        builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(28);
        builder.AddComponentParameter(29, "Value", state.CoF);
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.CoF = v;
            Formulate();
        }));
        builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
        builder.CloseComponent();
        builder.AddContent(33, " ");
        builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
        builder.OpenElement(35, "a");
        builder.AddAttribute(36, "class", "btn");
        // Opens the friction calculator in a linked tab whose result is written back into f (see
        // AddChildTab).
        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(38, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(39, "\r\n        ");

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-lg-6");
        builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "calc-result-formula");
        // The status role with polite aria-live lets screen readers announce each new radius
        // without interrupting.
        builder.AddAttribute(45, "role", "status");
        builder.AddAttribute(46, "aria-live", "polite");
        builder.AddMarkupContent(47, "<div class=\"formula-line\">r = V² / ( 32.2 × f )</div>\r\n                ");
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "formula-line result-line");
        builder.AddContent(50, "r = ");
        // Shows the last stored Radius; while f is zero no recalculation happens, so the previous
        // or initial value stays.
        builder.AddContent(51, state.Radius);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\r\n            ");
        builder.OpenElement(53, "button");
        builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(55, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(56, "\r\n");

        // Step-by-step card
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(59, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "pemdas-steps");
        builder.AddMarkupContent(62, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">r = V² / ( 32.2 × f )</div></div></div>\r\n        ");

        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "pemdas-step");
        builder.AddMarkupContent(65, "<div class=\"step-number\">2</div>\r\n            ");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "step-content");
        builder.AddMarkupContent(68, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "formula-box");
        builder.AddContent(71, "r = ");
        // A zero input is shown as its symbol letter, so an empty form reads as r = V² / ( 32.2 ×
        // f ) rather than a row of zeros.
        builder.AddContent(72, state.Velocity == 0 ? "V" : state.Velocity.ToString());
        builder.AddMarkupContent(73, "² / ( 32.2 × ");
        builder.AddContent(74, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.AddContent(75, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(76, "\r\n        ");

        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "pemdas-step");
        builder.AddMarkupContent(79, "<div class=\"step-number\">3</div>\r\n            ");
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "step-content");
        builder.AddMarkupContent(82, "<div class=\"step-label\">EVALUATE EXPONENT (V²)</div>\r\n                ");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "formula-box");
        builder.AddContent(85, "r = ");
        // Steps 3 and 4 come from the local properties and step 5 from the calculator; with V = 44
        // and f = 0.5 they show 1936 and 16.1, and the formula gives 1936 / 16.1, about 120.25.
        builder.AddContent(86, VelocitySquared);
        builder.AddMarkupContent(87, " / ( 32.2 × ");
        builder.AddContent(88, state.CoF);
        builder.AddContent(89, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\r\n        ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">4</div>\r\n            ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">EVALUATE DENOMINATOR (32.2 × f)</div>\r\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "r = ");
        builder.AddContent(100, VelocitySquared);
        builder.AddContent(101, " / ");
        builder.AddContent(102, Denominator322f);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(103, "\r\n        ");

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "pemdas-step");
        builder.AddMarkupContent(106, "<div class=\"step-number\">5</div>\r\n            ");
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "step-content");
        builder.AddMarkupContent(109, "<div class=\"step-label\">DIVIDE — RESULT</div>\r\n                ");
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "formula-box result");
        builder.AddContent(112, "r = ");
        builder.AddContent(113, state.Radius);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // State is requested from the active page under the enum name; with no active page or a
        // null result, a new local state is used that lasts only as long as this component.
        state = TabManager.GetActivePage()
            ?.GetOrCreateState<RadiusToNegotiateVState>(
                ECalcType.RADIUS_TO_NEGOTIATE_V.ToString())
            ?? new RadiusToNegotiateVState();
    }

    /// <summary>
    /// Saves the radius under the page title, or "Calculator" without an active page, along with
    /// the tab's state, the inputs formatted with "G" and the step list; g and e are always the
    /// fixed strings "32.2" and "0".
    /// </summary>
    private void AddVariable() => savedVariables.Add(
        TabManager.GetActivePage()?.Title ?? "Calculator",
        "Radius", state.Radius, TabManager.GetActivePage()?.TabState,
        new Dictionary<string, string>
        {
            ["V"] = state.Velocity.ToString("G"),
            ["f"] = state.CoF.ToString("G"),
            ["g"] = "32.2", ["e"] = "0"
        },
        BuildSteps());

    /// <summary>
    /// Repeats the five rendered steps as text, except that the substitution step prints a zero
    /// input as 0 instead of its symbol letter.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new List<FormulaStep> {
            new FormulaStep { Label = "FORMULA", Content = "r = V² / ( 32.2 × f )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"r = {state.Velocity}² / ( 32.2 × {state.CoF} )" },
            new FormulaStep { Label = "EVALUATE EXPONENT (V²)", Content = $"r = {VelocitySquared} / ( 32.2 × {state.CoF} )" },
            new FormulaStep { Label = "EVALUATE DENOMINATOR (32.2 × f)", Content = $"r = {VelocitySquared} / {Denominator322f}" },
            new FormulaStep { Label = "DIVIDE — RESULT", Content = $"r = {state.Radius}" },
        };

    /// <summary>
    /// Gives 0 for a zero velocity and otherwise V × V; for example 44 gives 1936.
    /// </summary>
    private decimal VelocitySquared => state.Velocity == 0 ? 0 : state.Velocity * state.Velocity;
    /// <summary>
    /// The m suffix keeps 32.2 exact as a decimal; f = 0.5 gives 16.1.
    /// </summary>
    private decimal Denominator322f => 32.2m * state.CoF;

    private void Formulate()
    {
        // A zero coefficient would make 32.2 × f zero, so the calculator is skipped and Radius
        // keeps its earlier value until f changes.
        if (state.CoF == 0)
            return;
        state.Radius = calc.Calculate(state.Velocity, state.CoF);
    }

    private void OnDropVelocity(MouseEventArgs _)
    {
        // Takes the dragged value only while a drag is active and the value is non-null, then ends
        // the drag and recalculates.
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        {
            state.Velocity = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropCoF(MouseEventArgs _)
    {
        // Same drop rule as the velocity input, applied to the coefficient.
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        {
            state.CoF = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        // The fragment reads state.CoF whenever the child tab renders it, and the changed callback
        // stores the child's coefficient here and recalculates, so both tabs share one f.
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.CoF = v;
                    Formulate();
                }));
            builder.CloseComponent();
        };
        // Links the new tab to the active page; when no page is active, that null is passed on
        // unchanged.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }
}
