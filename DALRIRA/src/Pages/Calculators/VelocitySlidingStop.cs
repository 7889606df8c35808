/*
 * Renders a calculator page for the speed of a vehicle sliding to a stop, from a distance d in
 * feet and a friction coefficient f. Inputs arrive in three ways: typed entry, values dropped
 * through the drag service, or a linked Coefficient of Friction tab. Each path writes into the
 * state object and then calls Formulate, which stores the calculator's result back in that state.
 * The render tree reads its values from that state to show the formula with 64.4 × d × f, the
 * result and a four-step breakdown. Saving a variable sends the current inputs, steps and tab
 * state to the saved-variables service.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Formulas.KineticEnergyEquivalent;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Reachable at /VelocitySlidingStop; all markup is built by hand in BuildRenderTree rather than
/// from a Razor template.
/// </summary>
[Route("/VelocitySlidingStop")]
public class VelocitySlidingStop : ComponentBase
{
    // Value shown inside the radical in the step-by-step view.
    private decimal RadicalInner => Math.Round(64.4m * state.Distance * state.CoF, 4);

    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first render, so BuildRenderTree can
    /// read it without a null check. Every handler writes inputs here, and Formulate writes
    /// Velocity here.
    /// </summary>
    private VelocitySlidingStopState state;

    /// <summary>
    /// Holds the value being dragged from elsewhere; the drop handlers read it on mouse-up.
    /// </summary>
    [Inject]
    private VariableDragService dragService { get; set; }

    [Inject]
    private SavedVariablesService savedVariables { get; set; }

    /// <summary>
    /// One calculator instance, reused by every Formulate call.
    /// </summary>
    VelocitySlidingStopCalc calc = new VelocitySlidingStopCalc();
    [Inject]
    private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Each integer passed to the builder is a sequence number that Blazor uses to match nodes
    /// between renders. They are fixed literals in source order, so new markup needs unused literal
    /// numbers rather than values computed at run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddAttribute(1, "Title", "Velocity of Vehicle Sliding to a Stop");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        // Inputs and result card
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Inputs</div>\r\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddAttribute(16, "Value", state.Distance);
        // The value is assigned first and then recomputed, because Formulate reads state.Distance;
        // swapping the two lines would compute Velocity from the previous distance.
        builder.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Distance = v;
            Formulate();
        }));
        // Mouse-up on the input also serves as the drop target for a dragged variable, handled by
        // OnDropDistance.
        builder.AddAttribute(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
        builder.CloseComponent();
        builder.AddMarkupContent(19, "\r\n                    ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">d</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n            ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(27);
        builder.AddAttribute(28, "Value", state.CoF);
        builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.CoF = v;
            Formulate();
        }));
        builder.AddAttribute(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.CloseComponent();
        builder.AddMarkupContent(31, "\r\n                    ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">f</span>\r\n                    ");
        builder.OpenElement(33, "a");
        builder.AddAttribute(34, "class", "btn");
        // Opens the Coefficient of Friction calculator in a linked tab whose changes are wired
        // back into this page's CoF.
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(36, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n        ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-lg-6");
        builder.AddMarkupContent(40, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "calc-result-formula");
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "formula-line");
        builder.AddMarkupContent(45, "\r\n                    V = ");
        builder.OpenElement(46, "span");
        builder.AddAttribute(47, "class", "sqrt-wrapper");
        builder.AddMarkupContent(48, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(49, "span");
        builder.AddAttribute(50, "class", "sqrt-content");
        builder.AddMarkupContent(51, " 64.4 ×\r\n                    ");
        // Zero is treated as an empty field, so the symbol d is shown until a nonzero value is
        // entered; f below follows the same rule.
        builder.AddContent(52, state.Distance == 0 ? "d" : state.Distance.ToString());
        builder.AddMarkupContent(53, " × ");
        builder.AddContent(54, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(55, "\r\n                ");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "formula-line result-line");
        builder.AddMarkupContent(58, "\r\n                    V = ");
        // The result shows a dash while either input is zero, because the product under the
        // radical would then be zero.
        builder.AddContent(59, state.Distance == 0 || state.CoF == 0 ? "—" : state.Velocity.ToString());
        builder.AddMarkupContent(60, " ft/s\r\n                ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(61, "\r\n            ");
        builder.OpenElement(62, "button");
        builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(64, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(65, "\r\n\r\n\r\n");

        // Step-by-step card
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(68, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "pemdas-steps");
        // Step 1 is fixed markup; only steps 2 to 4 depend on the current state.
        builder.AddMarkupContent(71, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">V = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 64.4 × d × f </span></span></div></div></div>\r\n        ");

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "pemdas-step");
        builder.AddMarkupContent(74, "<div class=\"step-number\">2</div>\r\n            ");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "step-content");
        builder.AddMarkupContent(77, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "formula-box");
        builder.AddContent(80, "V = ");
        builder.OpenElement(81, "span");
        builder.AddAttribute(82, "class", "sqrt-wrapper");
        builder.AddMarkupContent(83, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(84, "span");
        builder.AddAttribute(85, "class", "sqrt-content");
        builder.AddMarkupContent(86, " 64.4 × ");
        builder.AddContent(87, state.Distance == 0 ? "d" : state.Distance.ToString());
        builder.AddMarkupContent(88, " × ");
        builder.AddContent(89, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\r\n        ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">3</div>\r\n            ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "V = ");
        builder.OpenElement(100, "span");
        builder.AddAttribute(101, "class", "sqrt-wrapper");
        builder.AddMarkupContent(102, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(103, "span");
        builder.AddAttribute(104, "class", "sqrt-content");
        // Example: d = 50 and f = 0.7 give 64.4 × 50 × 0.7 = 2254, shown after rounding to four
        // decimal places.
        builder.AddContent(105, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(106, "\r\n        ");

        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "pemdas-step");
        builder.AddMarkupContent(109, "<div class=\"step-number\">4</div>\r\n            ");
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "step-content");
        builder.AddMarkupContent(112, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                ");
        builder.OpenElement(113, "div");
        builder.AddAttribute(114, "class", "formula-box result");
        builder.AddContent(115, "V = ");
        // Shows the Velocity last stored by Formulate; unlike the result line, no placeholder is
        // substituted here.
        builder.AddContent(116, state.Velocity);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The state is looked up under the enum name VELOCITY_SLIDING_STOP. When there is no active
    /// page, the new state object is held only by this component.
    /// </summary>
    protected override void OnInitialized()
    {
        // Pull persisted inputs from the active tab's state dictionary (survives
        // navigation). Falls back to a fresh state if nothing's been stored yet.
        state = TabManager.GetActivePage()?.GetOrCreateState<VelocitySlidingStopState>(ECalcType.VELOCITY_SLIDING_STOP.ToString())
                ?? new VelocitySlidingStopState();
    }

    /// <summary>
    /// Saves the current Velocity under the variable name Velocity. The calculator name falls back
    /// to "Calculator", and the tab state to null, when no page is active.
    /// </summary>
    private void AddVariable()
    {
        // Snapshot the inputs that drove this calc so a saved-variable card can
        // rebuild the same inline phrase ("Distance = …, Coefficient of friction = …").
        var inputs = new Dictionary<string, string>
        {
            ["d"] = state.Distance.ToString("G"),
            ["f"] = state.CoF.ToString("G"),
        };

        // BuildSteps reads the state at call time, so the saved steps carry the values present at
        // the moment of saving.
        var steps = BuildSteps();
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Velocity",
            value: state.Velocity,
            tabState: TabManager.GetActivePage()?.TabState,
            inputValues: inputs,
            steps: steps);
    }

    /// <summary>
    /// A plain-text copy of the four rendered steps for the saved-variable card. Labels and order
    /// match the step-by-step card, so a change to one should be made in the other too.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "V = √( 64.4 × d × f )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = √( 64.4 × {state.Distance} × {state.CoF} )" },
        new FormulaStep { Label = "EVALUATE INSIDE THE RADICAL", Content = $"V = √( {RadicalInner} )" },
        new FormulaStep { Label = "TAKE THE SQUARE ROOT — RESULT", Content = $"V = {state.Velocity}" },
    };

    /// <summary>
    /// Velocity is written only here; typed input, drops and the linked tab each call this after
    /// changing an input.
    /// </summary>
    private void Formulate()
    {
        state.Velocity = calc.Calculate(state.Distance, state.CoF);
    }

    // CoF is composed from constituent inputs on the Coefficient of Friction
    // calculator. Push our current CoF into that page so it pre-fills, then open
    // it in a linked sub-tab; changes made there flow back into our CoF.
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        // The fragment reads state.CoF each time it renders, not once when the tab is created, so
        // the child tab pre-fills with the CoF current at render.
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                // Same assign-then-recompute order as the typed inputs, so Velocity follows CoF
                // edits made in the child tab.
                state.CoF = v;
                Formulate();
            }));
            builder.CloseComponent();
        };

        // Links the new tab to whichever page is active at the moment the button is clicked.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }

    /// <summary>
    /// Both guards are needed: a mouse-up without an active drag is an ordinary click in the field
    /// and must leave Distance unchanged, and a drag with no value has nothing to assign. EndDrag
    /// runs only after a successful drop, before the recompute.
    /// </summary>
    private void OnDropDistance(MouseEventArgs _)
    {
        if (!dragService.IsDragging) return;
        if (!dragService.CurrentValue.HasValue) return;
        state.Distance = dragService.CurrentValue.Value;
        dragService.EndDrag();
        Formulate();
    }

    /// <summary>
    /// Same drop sequence as OnDropDistance, applied to CoF.
    /// </summary>
    private void OnDropCoF(MouseEventArgs _)
    {
        if (!dragService.IsDragging) return;
        if (!dragService.CurrentValue.HasValue) return;
        state.CoF = dragService.CurrentValue.Value;
        dragService.EndDrag();
        Formulate();
    }
}
