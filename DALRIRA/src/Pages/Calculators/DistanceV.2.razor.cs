/*
 * Renders a calculator page for stopping distance from velocity, d = V² / (64.4 × f), with the
 * inputs V and f and a five-step worked solution. Values arrive by typing into DecimalInput, by
 * dropping a dragged value from VariableDragService, or, for f, from a linked Coefficient of
 * Friction tab that this page opens. Every path writes to the shared tab state and calls
 * Formulate, which sets Distance to 0 when f is 0. Save Variable passes the result, the inputs
 * including the 64.4 constant, and the steps as text to SavedVariablesService.
 */
using Calculators.Distance;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Blazor maps the "/DistanceV" address to this component.
/// </summary>
[Route("/DistanceV")]
public class DistanceV : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; }
    [Inject] private SavedVariablesService savedVariables { get; set; }
    [Inject] private ITabManager TabManager { get; set; }

    DistanceVCalc calc = new DistanceVCalc();
    /// <summary>
    /// Null until OnInitialized assigns it from the active tab; every render and handler reads it
    /// without a null check.
    /// </summary>
    DistanceVState state;

    /// <summary>
    /// The sequence numbers are fixed constants for Blazor's diffing; added frames need new unique
    /// numbers, not renumbered ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Distance to Stop from Velocity");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Velocity (fps)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Velocity);
        // Each edit writes the value into the tab state and recomputes, so the result and all
        // steps follow the input.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v) =>
        {
            state.Velocity = v;
            Formulate();
        }));
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropVelocity));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">V</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\n            ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(27);
        builder.AddComponentParameter(28, "Value", state.CoF);
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v) =>
        {
            state.CoF = v;
            Formulate();
        }));
        builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">f</span>\n                    ");
        builder.OpenElement(33, "a");
        builder.AddAttribute(34, "class", "btn");
        // Opens a separate tab for CoFMain whose result flows back into f through AddChildTab's
        // callback.
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(36, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\n        ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-lg-6");
        builder.AddMarkupContent(40, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "calc-result-formula");
        builder.AddMarkupContent(43, "<div class=\"formula-line\">d = V² / ( 64.4 × f )</div>\n                ");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "formula-line result-line");
        builder.AddContent(46, "d = ");
        // Shows "?" while V or f is 0; with f at 0, Formulate has also set Distance to 0.
        builder.AddContent(47, state.Velocity == 0 || state.CoF == 0 ? "?" : state.Distance.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n            ");
        builder.OpenElement(49, "button");
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(51, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\n");

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "pemdas-steps");
        builder.AddMarkupContent(58, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">d = V² / ( 64.4 × f )</div></div></div>\n        ");

        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "pemdas-step");
        builder.AddMarkupContent(61, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "step-content");
        builder.AddMarkupContent(64, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "formula-box");
        builder.AddContent(67, "d = ");
        builder.AddContent(68, state.Velocity == 0 ? "V" : state.Velocity.ToString());
        builder.AddMarkupContent(69, "² / ( 64.4 × ");
        // Step 2 shows the letters V and f in place of inputs that are still 0.
        builder.AddContent(70, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.AddContent(71, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(72, "\n        ");

        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "pemdas-step");
        builder.AddMarkupContent(75, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "step-content");
        builder.AddMarkupContent(78, "<div class=\"step-label\">EVALUATE EXPONENT (V²)</div>\n                ");
        builder.OpenElement(79, "div");
        builder.AddAttribute(80, "class", "formula-box");
        builder.AddContent(81, "d = ");
        builder.AddContent(82, VelocitySquared);
        builder.AddMarkupContent(83, " / ( 64.4 × ");
        // Step 3 prints f as a raw number with no placeholder, so an empty f shows as 0 here while
        // step 2 shows f.
        builder.AddContent(84, state.CoF);
        builder.AddContent(85, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(86, "\n        ");

        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "pemdas-step");
        builder.AddMarkupContent(89, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "step-content");
        builder.AddMarkupContent(92, "<div class=\"step-label\">EVALUATE DENOMINATOR (64.4 × f)</div>\n                ");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "formula-box");
        builder.AddContent(95, "d = ");
        builder.AddContent(96, VelocitySquared);
        builder.AddContent(97, " / ");
        // Step 4 shows the product from Denominator644f, which has no zero guard: with f at 0 it
        // reads "/ 0".
        builder.AddContent(98, Denominator644f);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(99, "\n        ");

        builder.OpenElement(100, "div");
        builder.AddAttribute(101, "class", "pemdas-step");
        builder.AddMarkupContent(102, "<div class=\"step-number\">5</div>\n            ");
        builder.OpenElement(103, "div");
        builder.AddAttribute(104, "class", "step-content");
        builder.AddMarkupContent(105, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
        builder.OpenElement(106, "div");
        builder.AddAttribute(107, "class", "formula-box result");
        builder.AddContent(108, "d = ");
        // Uses the same zero test as the result line, so both show "?" together.
        builder.AddContent(109, state.Velocity == 0 || state.CoF == 0 ? "?" : state.Distance.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// With f at zero the calculation is skipped, so no division by zero happens and Distance is
    /// reset to 0. The page then shows "?".
    /// </summary>
    private void Formulate()
    {
        if (state.CoF == 0) { state.Distance = 0; return; }
        // Only f is guarded before this call. A zero V still reaches Calculate, though the page
        // shows "?" for it anyway.
        state.Distance = calc.Calculate(state.Velocity, state.CoF);
    }

    protected override void OnInitialized()
    {
        // State is kept per tab under the calculator-type name, so reopening the tab brings back
        // V, f and Distance; with no active tab, a new unsaved state is used.
        state = TabManager.GetActivePage()?.GetOrCreateState<DistanceVState>(ECalcType.DISTANCE_V.ToString())
               ?? new DistanceVState();
    }

    private void AddVariable()
    {
        // Saves state.Distance as it is, so a zero f is saved as Distance 0, not as "?". The "g"
        // entry records the constant 64.4 next to the two inputs.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Distance",
            state.Distance,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "V", state.Velocity.ToString("G") },
                { "g", "64.4" },
                { "f", state.CoF.ToString("G") },
            },
            BuildSteps());
    }

    /// <summary>
    /// These steps always print the numbers, so with f = 0 they show a zero denominator and a
    /// zero Distance.
    /// </summary>
    List<FormulaStep> BuildSteps()
    {
        return new List<FormulaStep>
        {
            new FormulaStep { Label = "FORMULA", Content = "d = V² / ( 64.4 × f )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
                              Content = $"d = {state.Velocity}² / ( 64.4 × {state.CoF} )" },
            new FormulaStep { Label = "EVALUATE EXPONENT (V²)",
                              Content = $"d = {VelocitySquared} / ( 64.4 × {state.CoF} )" },
            new FormulaStep { Label = "EVALUATE DENOMINATOR (64.4 × f)",
                              Content = $"d = {VelocitySquared} / {Denominator644f}" },
            new FormulaStep { Label = "DIVIDE — RESULT",
                              Content = $"d = {state.Distance}" },
        };
    }

    /// <summary>
    /// Opens a tab that renders TComponent and connects its friction value to this page's f in both
    /// directions. The constraint only ensures TComponent is a component; the component must accept
    /// the two named parameters, or rendering fails.
    /// </summary>
    void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment body = (builder) =>
        {
            // Builds the component by its runtime type, so one method can serve any component that
            // takes these parameters.
            builder.OpenComponent(0, typeof(TComponent));

            // This runs each time the fragment renders, not when it is created, so the child tab
            // gets the current f and not the value from when it opened.
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, (v) =>
                {
                    state.CoF = v;
                    Formulate();
                }));

            builder.CloseComponent();
        };
        // Passes the active page as the tab to link to; the new tab's content is the fragment
        // above, which stays tied to this component and its state.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, body);
    }

    /// <summary>
    /// Same logic as OnDropCoF: act only during a drag that carries a decimal, end the drag, then
    /// recompute.
    /// </summary>
    void OnDropVelocity(MouseEventArgs c)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal dropped)
            {
                state.Velocity = dropped;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    void OnDropCoF(MouseEventArgs c)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal dropped)
            {
                // Dropping a 0 into f is accepted; Formulate then sets Distance to 0 and the page
                // shows "?".
                state.CoF = dropped;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    /// <summary>
    /// V² rounded to four places with round-half-to-even: V = 30 gives 900; V = 1.23456 gives
    /// 1.5241.
    /// </summary>
    decimal VelocitySquared => state.Velocity == 0 ? 0 : Math.Round(state.Velocity * state.Velocity, 4);
    /// <summary>
    /// 64.4 × f, rounded to four places: f = 0.75 gives 48.300, and f = 0 gives 0, shown as such in
    /// step 4 and in the saved steps.
    /// </summary>
    decimal Denominator644f => Math.Round(64.4m * state.CoF, 4);
}
