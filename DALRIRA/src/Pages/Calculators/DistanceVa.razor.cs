/*
 * Renders a distance calculator for initial velocity V₀, time t and rate a, showing d = V₀t + 0.5
 * × a × t² with its evaluation steps and a button to save the result. Typed input, dropped drag
 * values and the three ValueChanged callbacks all write into the per-tab DistanceVaState and then
 * call Formulate. Formulate always recomputes state.Distance through the DistanceVaCalc, with no
 * input check. The result line and both step lists read these stored values, and OnInitialized
 * must assign state before any of them run.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The address is built from the class name, so renaming the class moves the page.
/// </summary>
[Route("/" + nameof(DistanceVa))]
public class DistanceVa : ComponentBase
{
    /// <summary>
    /// Supplies the value being dragged to the three drop handlers and is told when a drop ends the
    /// drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// Performs the distance calculation from V₀, t and a; the component only displays and saves
    /// what it returns.
    /// </summary>
    private global::Calculators.Distance.DistanceVaCalc calc = new();
    /// <summary>
    /// Null until OnInitialized runs; every computed property below dereferences it.
    /// </summary>
    private DistanceVaState state = null!;

    /// <summary>
    /// The t² term for step 3; for t = 3 it yields 9.
    /// </summary>
    private decimal TimeSquared =>
        state.Time == 0 ? 0M : state.Time * state.Time;

    /// <summary>
    /// The V₀t term for step 3; with V₀ = 20 and t = 3 it gives 60, so step 3 reads "d = 60 + 0.5 ×
    /// 4 × 9" when a = 4.
    /// </summary>
    private decimal V0t =>
        state.InitialVelocity * state.Time;

    /// <summary>
    /// Only a zero t turns the result into "?". A zero V₀ or a still shows the computed Distance,
    /// since d can be non-zero with either of them at zero.
    /// </summary>
    private string ResultText =>
        state.Time == 0 ? "?" : state.Distance.ToString();

    /// <summary>
    /// A hand-built render tree; each sequence number is a fixed literal that Blazor's diff uses to
    /// pair elements across renders, so numbers must stay unique and constant.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Distance from Velocity, Acceleration and Time");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n\n");

        // Inputs and result card
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Initial Velocity (fps)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.InitialVelocity);
        // Stores V₀ and recomputes. The EventCallback's receiver is this, so the page re-renders
        // with the new result afterwards.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.InitialVelocity = v;
            Formulate();
        }));
        // Mouse-up on the field acts as the drop target for a dragged saved variable.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropV0));
        builder.AddComponentParameter(19, "AriaLabel", "Initial Velocity (fps)");
        builder.CloseComponent();
        builder.AddContent(20, " ");
        builder.AddMarkupContent(21, "<span class=\"variable-symbol\">V₀</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\n            ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "field");
        builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Time (sec)</label>\n                ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(28);
        builder.AddComponentParameter(29, "Value", state.Time);
        // Changing t recomputes as well; t = 0 is accepted here and is only masked at display
        // time.
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Time = v;
            Formulate();
        }));
        builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropTime));
        builder.AddComponentParameter(32, "AriaLabel", "Time (sec)");
        builder.CloseComponent();
        builder.AddContent(33, " ");
        builder.AddMarkupContent(34, "<span class=\"variable-symbol\">t</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(35, "\n            ");

        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "field");
        builder.AddMarkupContent(38, "<label class=\"calc-field-label\">Acceleration / Deceleration Rate (fps²)</label>\n                ");
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(41);
        builder.AddComponentParameter(42, "Value", state.ADRate);
        // A negative rate is passed through unchanged, so deceleration is entered as a negative a.
        builder.AddComponentParameter(43, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.ADRate = v;
            Formulate();
        }));
        builder.AddComponentParameter(44, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAD));
        builder.AddComponentParameter(45, "AriaLabel", "Acceleration / Deceleration Rate (fps²)");
        builder.CloseComponent();
        builder.AddContent(46, " ");
        builder.AddMarkupContent(47, "<span class=\"variable-symbol\">a</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n        ");

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "col-lg-6");
        builder.AddMarkupContent(51, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "calc-result-formula");
        builder.AddAttribute(54, "role", "status");
        builder.AddAttribute(55, "aria-live", "polite");
        // Static formula text; it is separate from the calc, so a change to the calc's formula
        // needs this and the step strings changed too.
        builder.AddMarkupContent(56, "<div class=\"formula-line\">d = V₀t + 0.5 × a × t²</div>\n                ");
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "formula-line result-line");
        builder.AddContent(59, "d = ");
        builder.AddContent(60, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(61, "\n            ");
        builder.OpenElement(62, "button");
        builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(64, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(65, "\n");

        // Step-by-step card
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(68, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "pemdas-steps");
        // Step 1 is constant markup with no state in it, so it is added as a single block.
        builder.AddMarkupContent(71, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">d = V₀t + 0.5 × a × t²</div></div></div>\n        ");

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "pemdas-step");
        builder.AddMarkupContent(74, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "step-content");
        builder.AddMarkupContent(77, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "formula-box");
        builder.AddContent(80, "d = ");
        // Zero inputs are shown as their symbols, as if not yet entered; t is written twice, once
        // per term of the formula.
        builder.AddContent(81, state.InitialVelocity == 0 ? "V₀" : state.InitialVelocity.ToString());
        builder.AddMarkupContent(82, " × ");
        builder.AddContent(83, state.Time == 0 ? "t" : state.Time.ToString());
        builder.AddMarkupContent(84, " + 0.5 × ");
        builder.AddContent(85, state.ADRate == 0 ? "a" : state.ADRate.ToString());
        builder.AddMarkupContent(86, " × ");
        builder.AddContent(87, state.Time == 0 ? "t" : state.Time.ToString());
        builder.AddMarkupContent(88, "²");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(89, "\n        ");

        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "pemdas-step");
        builder.AddMarkupContent(92, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "step-content");
        builder.AddMarkupContent(95, "<div class=\"step-label\">EVALUATE EXPONENT AND FIRST TERM</div>\n                ");
        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "formula-box");
        builder.AddContent(98, "d = ");
        // Unlike step 2, V₀t and t² appear as plain numbers even when zero, while a still falls
        // back to its letter.
        builder.AddContent(99, V0t);
        builder.AddMarkupContent(100, " + 0.5 × ");
        builder.AddContent(101, state.ADRate == 0 ? "a" : state.ADRate.ToString());
        builder.AddMarkupContent(102, " × ");
        builder.AddContent(103, TimeSquared);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(104, "\n        ");

        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "pemdas-step");
        builder.AddMarkupContent(107, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(108, "div");
        builder.AddAttribute(109, "class", "step-content");
        builder.AddMarkupContent(110, "<div class=\"step-label\">ADD — RESULT</div>\n                ");
        builder.OpenElement(111, "div");
        builder.AddAttribute(112, "class", "formula-box result");
        builder.AddContent(113, "d = ");
        // Same "?" rule as the result card, so both result displays stay in step.
        builder.AddContent(114, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Runs on every input change with no guard, so Distance always reflects the current inputs,
    /// including t = 0.
    /// </summary>
    private void Formulate()
    {
        state.Distance = calc.Calculate(state.InitialVelocity, state.Time, state.ADRate);
    }

    protected override void OnInitialized()
    {
        // Looks up this tab's state by its calculator key so inputs survive switching tabs; with
        // no active page, a new unattached state is used.
        state = TabManager.GetActivePage()?
            .GetOrCreateState<DistanceVaState>(ECalcType.DISTANCE_VA.ToString())
            ?? new DistanceVaState();
    }

    // --- Save Variable ---
    private void AddVariable()
    {
        // Saves even when t is zero, when the page shows "?". The inputs are recorded in "G"
        // format under V_o, t and a, and the steps are built at this moment.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Distance",
            state.Distance,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "V_o",  state.InitialVelocity.ToString("G") },
                { "t",    state.Time.ToString("G") },
                { "a",    state.ADRate.ToString("G") },
            },
            BuildSteps()
        );
    }

    /// <summary>
    /// Text copy of steps 1 to 4 from the step card, always with raw numbers, so zero inputs appear
    /// as 0 instead of their symbols.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "d = V₀t + 0.5 × a × t²" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"d = {state.InitialVelocity} × {state.Time} + 0.5 × {state.ADRate} × {state.Time}²" },
        new FormulaStep { Label = "EVALUATE EXPONENT AND FIRST TERM", Content = $"d = {V0t} + 0.5 × {state.ADRate} × {TimeSquared}" },
        new FormulaStep { Label = "ADD — RESULT", Content = $"d = {state.Distance}" },
    };

    /// <summary>
    /// Drop only applies during an active drag. A payload that is not a decimal is ignored and
    /// leaves the drag running.
    /// </summary>
    private void OnDropV0(MouseEventArgs _)
    {
        if (!dragService.IsDragging) return;
        if (dragService.CurrentValue is decimal v)
        {
            state.InitialVelocity = v;
            // The drag ends before recomputing, so the same value cannot be dropped twice by a
            // later mouse-up.
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same drop rule applied to t; a dropped zero is stored and makes the result show "?".
    /// </summary>
    private void OnDropTime(MouseEventArgs _)
    {
        if (!dragService.IsDragging) return;
        if (dragService.CurrentValue is decimal v)
        {
            state.Time = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same drop rule for a; a dropped value keeps its sign.
    /// </summary>
    private void OnDropAD(MouseEventArgs _)
    {
        if (!dragService.IsDragging) return;
        if (dragService.CurrentValue is decimal v)
        {
            state.ADRate = v;
            dragService.EndDrag();
            Formulate();
        }
    }
}
