/*
 * A routed Blazor page computes a time from an initial speed, a final speed and a friction
 * coefficient, using the formula it displays, t = 0.0455 × (S1 − S2) / f. It builds its inputs
 * card, result card and step-by-step card by hand in BuildRenderTree. Every input path writes a
 * field of a TimeSState object and then calls Formulate, which stores the new result in TimeS.
 * These paths are typing, dropping a dragged value, and the linked coefficient tab. OnInitialized
 * gets that state object from the active tab before the first render. AddVariable saves the result
 * together with its inputs and the step texts from BuildSteps.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

[Route("/TimeS")]
public class TimeS : ComponentBase
{
    /// <summary>
    /// Supplies the value being dragged; the three drop handlers read IsDragging and CurrentValue
    /// and end the drag after taking a decimal.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// One calculator instance per component; Formulate hands it the three inputs and stores
    /// whatever it returns.
    /// </summary>
    private global::Calculators.Time.TimeSCalc calc = new();
    /// <summary>
    /// Stays unassigned until OnInitialized runs, which Blazor does before the first render, so
    /// BuildRenderTree can dereference it without a null check.
    /// </summary>
    private TimeSState state = default!;

    /// <summary>
    /// Each sequence number is a fixed constant tied to its call site, and Blazor diffs renders by
    /// these numbers. When adding elements, give them new unique numbers rather than renumbering by
    /// position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Time from Speed Change and Friction");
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
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Initial Speed (mph)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        // The input shows state.Speed1 one way; the ValueChanged callback writes the new value
        // back and recomputes, so state stays the single source of the number.
        builder.AddComponentParameter(16, "Value", state.Speed1);
        builder.AddComponentParameter(17, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Speed1 = v;
                Formulate();
            }));
        // MouseUp over the input acts as the drop target for a dragged saved value.
        builder.AddComponentParameter(18, "MouseUp",
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSpeed1));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">S1</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\n            ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Final Speed (mph)</label>\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(27);
        builder.AddComponentParameter(28, "Value", state.Speed2);
        builder.AddComponentParameter(29, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Speed2 = v;
                Formulate();
            }));
        builder.AddComponentParameter(30, "MouseUp",
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSpeed2));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">S2</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(33, "\n            ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "field");
        builder.AddMarkupContent(36, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n                ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(39);
        builder.AddComponentParameter(40, "Value", state.CoF);
        builder.AddComponentParameter(41, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.CoF = v;
                Formulate();
            }));
        builder.AddComponentParameter(42, "MouseUp",
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.CloseComponent();
        builder.AddContent(43, " ");
        builder.AddMarkupContent(44, "<span class=\"variable-symbol\">f</span>\n                    ");
        builder.OpenElement(45, "a");
        builder.AddAttribute(46, "class", "btn");
        // Opens a CoF calculator tab whose result flows back into this page's coefficient through
        // the callback built in AddChildTab.
        builder.AddAttribute(47, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this,
                () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(48, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\n        ");

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "col-lg-6");
        builder.AddMarkupContent(52, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "calc-result-formula");
        builder.AddMarkupContent(55, "<div class=\"formula-line\">t = 0.0455 × ( S1 - S2 ) / f</div>\n                ");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "formula-line result-line");
        builder.AddContent(58, "t = ");
        // A zero S1 or f shows "?" instead of the stored TimeS (see
        // Formulate). A zero S2 is allowed, since stopping completely is a valid end speed.
        builder.AddContent(59, state.Speed1 == 0 || state.CoF == 0 ? "?" : state.TimeS.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(60, "\n            ");
        builder.OpenElement(61, "button");
        builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(63, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(64, "\n");

        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(67, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "pemdas-steps");
        builder.AddMarkupContent(70, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">t = 0.0455 × ( S1 - S2 ) / f</div></div></div>\n        ");

        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "pemdas-step");
        builder.AddMarkupContent(73, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "step-content");
        builder.AddMarkupContent(76, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "formula-box");
        builder.AddMarkupContent(79, "t = 0.0455 × ( ");
        // A zero input shows its symbol instead of a number. With S1 = 30, S2 = 0 and f = 0.7 the
        // line reads "t = 0.0455 × ( 30 - S2 ) / 0.7", even though the 0 is used in the
        // calculation.
        builder.AddContent(80, state.Speed1 == 0 ? "S1" : state.Speed1.ToString());
        builder.AddContent(81, " - ");
        builder.AddContent(82, state.Speed2 == 0 ? "S2" : state.Speed2.ToString());
        builder.AddContent(83, " ) / ");
        builder.AddContent(84, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(85, "\n        ");

        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "pemdas-step");
        builder.AddMarkupContent(88, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", "step-content");
        builder.AddMarkupContent(91, "<div class=\"step-label\">EVALUATE PARENTHESES (S1 - S2)</div>\n                ");
        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "formula-box");
        builder.AddMarkupContent(94, "t = 0.0455 × ");
        // Only S1 is checked here. A zero S2 still yields DeltaS: S1 = 30 and S2 = 0 give 30, and
        // S1 = 30 and S2 = 10 give 20.
        builder.AddContent(95, state.Speed1 == 0 ? "?" : DeltaS.ToString());
        builder.AddContent(96, " / ");
        builder.AddContent(97, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(98, "\n        ");

        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "pemdas-step");
        builder.AddMarkupContent(101, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "step-content");
        builder.AddMarkupContent(104, "<div class=\"step-label\">MULTIPLY — RESULT</div>\n                ");
        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "formula-box result");
        builder.AddContent(107, "t = ");
        // Uses the same guard as the result line in the Result card, so both places show "?"
        // together.
        builder.AddContent(108, state.Speed1 == 0 || state.CoF == 0 ? "?" : state.TimeS.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The state is keyed by the TimeS calculator type's name on the active page. With no active
    /// page a fresh TimeSState is used, attached to no tab.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<TimeSState>(ECalcType.TimeS.ToString())
                ?? new TimeSState();
    }

    private void Formulate()
    {
        // A zero coefficient would divide by zero. TimeS is then cleared to zero, so no old
        // result stays in state until f is set again.
        if (state.CoF == 0) { state.TimeS = 0; return; }

        // Arguments go in the order S1, S2, f. A zero S1 still computes and stores a value here;
        // only the rendering shows "?" for it. By the displayed formula, S1 = 30, S2 = 0 and f =
        // 0.7 give 0.0455 × 30 / 0.7 = 1.95.
        state.TimeS = calc.Calculate(
            state.Speed1,
            state.Speed2,
            state.CoF
        );
    }

    private void AddVariable()
    {
        // The source name falls back to "Calculator" and tabState to null when there is no active
        // page. The value saved is the stored TimeS, which is 0 whenever f is 0.
        savedVariables.Add(
            sourceName: TabManager.GetActivePage()?.Title ?? "Calculator",
            name: "Time",
            value: state.TimeS,
            tabState: TabManager.GetActivePage()?.TabState,
            inputVariables: new Dictionary<string, string>
            {
                { "S_1", state.Speed1.ToString("G") },
                { "S_2", state.Speed2.ToString("G") },
                { "f", state.CoF.ToString("G") },
            },
            steps: BuildSteps()
        );
    }
    /// <summary>
    /// Mirrors the four on-screen steps but substitutes the raw values without placeholders. A zero
    /// S1, S2 or f therefore appears as 0 here where the page would show a symbol or "?".
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new() { Label = "FORMULA", Content = "t = 0.0455 × ( S1 - S2 ) / f" },
        new()
        {
            Label = "SUBSTITUTE KNOWN VALUES",
            Content =
                $"t = 0.0455 × ( {state.Speed1} - {state.Speed2} ) / {state.CoF}"
        },
        new()
        {
            Label = "EVALUATE PARENTHESES (S1 - S2)",
            Content =
                $"t = 0.0455 × {DeltaS} / {state.CoF}"
        },
        new()
        {
            Label = "MULTIPLY — RESULT",
            Content =
                $"t = {state.TimeS}"
        },
    };
    /// <summary>
    /// Any TComponent must accept parameters named CoefficientOfFriction and
    /// CoefficientOfFrictionChanged, because both are passed by name.
    /// </summary>
    private void AddChildTab<TComponent>(string title)
        where TComponent : IComponent
    {
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));

            // The child receives the coefficient's value at the time the fragment renders, not a
            // live binding; updates flow back only through the callback below.
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.CoF = v;
                    Formulate();
                })
            );

            builder.CloseComponent();
        };

        // The new tab is linked to whichever page is active at click time, normally the page
        // hosting this calculator.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }

    private void OnDropSpeed1(MouseEventArgs _)
    {
        // Only a decimal payload is taken. With no drag in progress, or with any other type, state
        // is left untouched and the drag is not ended. EndDrag runs before Formulate, so the drag
        // is over even if the calculation throws.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Speed1 = val;
            dragService.EndDrag();
            Formulate();
        }
    }
    private void OnDropSpeed2(MouseEventArgs _)
    {
        // Same rule as OnDropSpeed1, applied to the final speed.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Speed2 = val;
            dragService.EndDrag();
            Formulate();
        }
    }
    private void OnDropCoF(MouseEventArgs _)
    {
        // Same rule as OnDropSpeed1, applied to the coefficient. A dropped 0 makes Formulate clear
        // TimeS.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.CoF = val;
            dragService.EndDrag();
            Formulate();
        }
    }
    /// <summary>
    /// Rounds to four places with decimal's default midpoint-to-even rule, so 30.12345 − 10 gives
    /// 20.1234. It feeds only the step-3 display and BuildSteps, never TimeS.
    /// </summary>
    private decimal DeltaS => Math.Round(state.Speed1 - state.Speed2, 4);
}
