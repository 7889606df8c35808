/*
 * Renders a Blazor calculator page for the distance formula d = 16.1 × f × t², with a friction
 * input, a time input, a result panel and a four-step breakdown. Inputs live in a DistanceATState
 * object taken from the active tab page, so values stay with that tab. Every way of changing an
 * input writes to that state and then calls Formulate to recompute Distance: typing in a field,
 * dropping a dragged variable on it, or editing in the linked friction tab. The Save Variable
 * button stores the current result, both inputs and the steps through SavedVariablesService.
 */
namespace DALRIRA.Pages.Calculators;

using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using global::Calculators.Distance;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALRIRA.Shared;


[Route("/DistanceAT")]
public class DistanceAT : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// A new calculator object is created for each component instance. Only Formulate uses it.
    /// </summary>
    private DistanceATCalc calc = new();
    /// <summary>
    /// This stays unset until OnInitialized assigns it. BuildRenderTree and every handler read it
    /// without a null check, so they depend on Blazor running OnInitialized before the first
    /// render.
    /// </summary>
    private DistanceATState state = default!;

    /// <summary>
    /// When time is zero this returns 0.0000m, so step 3 shows four decimal places. Otherwise the
    /// square is rounded to 4 places. For example, t = 1.23456 squares to 1.5241383936 and displays
    /// as 1.5241.
    /// </summary>
    private decimal TimeSquared => state.Time == 0 ? 0.0000m : Math.Round(state.Time * state.Time, 4);

    /// <summary>
    /// The sequence numbers passed to the builder are fixed per source position, and Blazor's
    /// diffing matches frames by them. Any new frame needs its own number, kept in increasing
    /// order, and no number may be reused.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Distance from Friction and Time");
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
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.CoF);
        // The value is written to state before Formulate runs, so the recomputation uses the new
        // value.
        builder.AddComponentParameter(17, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
        // A mouse-up on this input is treated as a possible drop target for a dragged saved
        // variable. See OnDropCoF.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">f</span>\n                    ");
        builder.OpenElement(21, "a");
        builder.AddAttribute(22, "class", "btn");
        // Opens a CoFMain tab linked to this page. Its result flows back into state.CoF through
        // AddChildTab.
        builder.AddAttribute(23, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(24, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(25, "\n            ");

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "field");
        builder.AddMarkupContent(28, "<label class=\"calc-field-label\">Time (sec)</label>\n                ");
        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(31);
        builder.AddComponentParameter(32, "Value", state.Time);
        builder.AddComponentParameter(33, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v => { state.Time = v; Formulate(); }));
        builder.AddComponentParameter(34, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropTime));
        builder.CloseComponent();
        builder.AddContent(35, " ");
        builder.AddMarkupContent(36, "<span class=\"variable-symbol\">t</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\n        ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-lg-6");
        builder.AddMarkupContent(40, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "calc-result-formula");
        builder.AddMarkupContent(43, "<div class=\"formula-line\">d = 16.1 × f × t²</div>\n                ");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "formula-line result-line");
        builder.AddContent(46, "d = ");
        // If either input is zero, "?" is shown instead of the stored Distance, whatever value
        // that field holds.
        builder.AddContent(47, state.CoF == 0 || state.Time == 0 ? "?" : state.Distance.ToString());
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
        builder.AddMarkupContent(58, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">d = 16.1 × f × t²</div></div></div>\n        ");

        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "pemdas-step");
        builder.AddMarkupContent(61, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "step-content");
        builder.AddMarkupContent(64, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "formula-box");
        builder.AddMarkupContent(67, "d = 16.1 × ");
        // A zero input is shown as its symbol, so an unset field reads "f" instead of "0".
        builder.AddContent(68, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.AddMarkupContent(69, " × ");
        builder.AddContent(70, state.Time == 0 ? "t" : state.Time.ToString());
        builder.AddMarkupContent(71, "²");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(72, "\n        ");

        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "pemdas-step");
        builder.AddMarkupContent(75, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "step-content");
        builder.AddMarkupContent(78, "<div class=\"step-label\">EVALUATE EXPONENT (t²)</div>\n                ");
        builder.OpenElement(79, "div");
        builder.AddAttribute(80, "class", "formula-box");
        builder.AddMarkupContent(81, "d = 16.1 × ");
        builder.AddContent(82, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.AddMarkupContent(83, " × ");
        // Unlike the friction value beside it, this has no symbol fallback, so zero time shows
        // 0.0000.
        builder.AddContent(84, TimeSquared);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(85, "\n        ");

        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "pemdas-step");
        builder.AddMarkupContent(88, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(89, "div");
        builder.AddAttribute(90, "class", "step-content");
        builder.AddMarkupContent(91, "<div class=\"step-label\">MULTIPLY — RESULT</div>\n                ");
        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "formula-box result");
        builder.AddContent(94, "d = ");
        // This uses the same zero test as the result panel above, so the two always agree.
        builder.AddContent(95, state.CoF == 0 || state.Time == 0 ? "?" : state.Distance.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Every path that changes CoF or Time calls this immediately afterwards, which keeps Distance
    /// in step with the inputs.
    /// </summary>
    private void Formulate() => state.Distance = calc.Calculate(state.CoF, state.Time);

    protected override void OnInitialized()
    {
        // State is fetched or created on the active page under the DISTANCE_AT key, so reopening
        // the tab restores the earlier inputs. If there is no active page, a fresh state object is
        // used, and it is not kept anywhere else.
        state = TabManager.GetActivePage()?
            .GetOrCreateState<DistanceATState>(ECalcType.DISTANCE_AT.ToString())
            ?? new DistanceATState();
    }

    private void AddVariable()
    {
        // The raw Distance is saved even when an input is zero, where the page itself shows "?".
        // The page title falls back to "Calculator", and inputs are stored as "G"-formatted
        // strings under their formula symbols.
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Distance",
            value: state.Distance,
            tabState: TabManager.GetActivePage()?.TabState,
            inputValues: new Dictionary<string, string>
            {
                ["f"] = state.CoF.ToString("G"),
                ["t"] = state.Time.ToString("G"),
            },
            steps: BuildSteps());
    }

    /// <summary>
    /// These steps match the rendered ones, except that raw values are interpolated, so a zero
    /// input appears as 0 rather than as f or t.
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new FormulaStep { Label = "FORMULA",            Content = "d = 16.1 × f × t²" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",  Content = $"d = 16.1 × {state.CoF} × {state.Time}²" },
        new FormulaStep { Label = "EVALUATE EXPONENT (t²)",   Content = $"d = 16.1 × {state.CoF} × {TimeSquared}" },
        new FormulaStep { Label = "MULTIPLY — RESULT",        Content = $"d = {state.Distance}" },
    ];

    /// <summary>
    /// The type is generic, but the parameter names come from CoFMain, so TComponent must accept
    /// those two parameters. The callback writes the child's result back into this page's state and
    /// recomputes.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent =>
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, builder =>
        {
            builder.OpenComponent<TComponent>(0);
            builder.AddAttribute(1, nameof(CoFMain.CoefficientOfFriction), state.CoF);
            builder.AddAttribute(2, nameof(CoFMain.CoefficientOfFrictionChanged),
                EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
            builder.CloseComponent();
        });

    private void OnDropCoF(MouseEventArgs _)
    {
        // Only a mouse-up during an active drag with a non-null value counts as a drop. Any other
        // mouse-up is ignored. The drag is ended before recomputing.
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        { state.CoF = v; dragService.EndDrag(); Formulate(); }
    }

    private void OnDropTime(MouseEventArgs _)
    {
        // Same drop rule as OnDropCoF, applied to the time input.
        if (dragService.IsDragging && dragService.CurrentValue is { } v)
        { state.Time = v; dragService.EndDrag(); Formulate(); }
    }
}
