/*
 * Renders a calculator page for the distance formula d = 0.5 × a × t², with the inputs a and t and
 * a four-step worked solution. Each input can be typed into a DecimalInput or set by dropping a
 * dragged value from VariableDragService, and both paths store the value in the shared state
 * object and call Formulate. The state object comes from the active tab, so its values are kept
 * per tab rather than per component instance. The Save Variable button passes the result, its
 * inputs and the same steps as text to SavedVariablesService.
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
/// Blazor maps the "/DistanceT" address to this component.
/// </summary>
[Route("/DistanceT")]
public class DistanceT : ComponentBase
{
    /// <summary>
    /// Holds the value being dragged between calculators; the drop handlers read from it and end
    /// the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; }
    [Inject] private SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Gives the active tab, which owns this page's state object and supplies the title and tab
    /// state used when saving.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; }

    DistanceTCalc calc = new DistanceTCalc();
    /// <summary>
    /// Stays null until OnInitialized runs, and BuildRenderTree reads it directly, so it must be
    /// assigned before the first render.
    /// </summary>
    DistanceTState state;

    /// <summary>
    /// The sequence numbers are fixed constants so Blazor's diffing can match each frame between
    /// renders; a new frame needs a new unique number, and renumbering existing ones makes the
    /// renderer treat them as different content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Distance from Acceleration and Time");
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
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Acceleration / Deceleration Rate (fps²)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.ADRate);
        // Typing a value writes it straight into the tab state and recomputes Distance right away,
        // so the result and every step follow each edit.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v) =>
        {
            state.ADRate = v;
            Formulate();
        }));
        // Releasing the mouse over the input is how a dragged value gets dropped here; OnDropAD
        // ignores the event unless a drag is active.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAD));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">a</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\n            ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Time (sec)</label>\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(27);
        builder.AddComponentParameter(28, "Value", state.Time);
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v) =>
        {
            state.Time = v;
            Formulate();
        }));
        builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropTime));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">t</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(33, "\n        ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "col-lg-6");
        builder.AddMarkupContent(36, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "calc-result-formula");
        builder.AddMarkupContent(39, "<div class=\"formula-line\">d = 0.5 × a × t²</div>\n                ");
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "formula-line result-line");
        builder.AddContent(42, "d = ");
        // Shows "?" while either input is still 0, even if state.Distance holds a value from
        // before.
        builder.AddContent(43, state.ADRate == 0 || state.Time == 0 ? "?" : state.Distance.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(44, "\n            ");
        builder.OpenElement(45, "button");
        builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(47, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\n");

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(51, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "pemdas-steps");
        builder.AddMarkupContent(54, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">d = 0.5 × a × t²</div></div></div>\n        ");

        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "pemdas-step");
        builder.AddMarkupContent(57, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "step-content");
        builder.AddMarkupContent(60, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "formula-box");
        builder.AddMarkupContent(63, "d = 0.5 × ");
        // Step 2 shows the letter a or t in place of an input that is still 0, so a partly filled
        // form keeps its symbols.
        builder.AddContent(64, state.ADRate == 0 ? "a" : state.ADRate.ToString());
        builder.AddMarkupContent(65, " × ");
        builder.AddContent(66, state.Time == 0 ? "t" : state.Time.ToString());
        builder.AddMarkupContent(67, "²");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(68, "\n        ");

        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "pemdas-step");
        builder.AddMarkupContent(71, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "step-content");
        builder.AddMarkupContent(74, "<div class=\"step-label\">EVALUATE EXPONENT (t²)</div>\n                ");
        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "formula-box");
        builder.AddMarkupContent(77, "d = 0.5 × ");
        builder.AddContent(78, state.ADRate == 0 ? "a" : state.ADRate.ToString());
        builder.AddMarkupContent(79, " × ");
        // Step 3 has no placeholder: with t at 0, TimeSquared gives 0, so it prints 0 rather than
        // t².
        builder.AddContent(80, TimeSquared);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(81, "\n        ");

        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "pemdas-step");
        builder.AddMarkupContent(84, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "step-content");
        builder.AddMarkupContent(87, "<div class=\"step-label\">MULTIPLY — RESULT</div>\n                ");
        builder.OpenElement(88, "div");
        builder.AddAttribute(89, "class", "formula-box result");
        builder.AddContent(90, "d = ");
        // Uses the same zero test as the result line above, so both show "?" together.
        builder.AddContent(91, state.ADRate == 0 || state.Time == 0 ? "?" : state.Distance.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The only place Distance is recomputed. It runs after an edit or a drop, not in
    /// OnInitialized, so a restored tab shows the Distance saved in its state until an input
    /// changes.
    /// </summary>
    private void Formulate()
    {
        state.Distance = calc.Calculate(state.ADRate, state.Time);
    }

    protected override void OnInitialized()
    {
        // GetOrCreateState is keyed by the calculator-type name, so returning to the same tab
        // brings back the earlier inputs; with no active page, a fresh state is used and nothing
        // is kept.
        state = TabManager.GetActivePage()?.GetOrCreateState<DistanceTState>(ECalcType.DISTANCE_T.ToString())
               ?? new DistanceTState();
    }

    private void AddVariable()
    {
        // Saves under the tab title, or "Calculator" when no tab is active. Unlike the page, which
        // shows "?", this saves state.Distance as it stands even when an input is 0.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Distance",
            state.Distance,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "a", state.ADRate.ToString("G") },
                { "t", state.Time.ToString("G") },
            },
            BuildSteps());
    }

    /// <summary>
    /// Builds the same four steps the page renders, but always prints the numbers: with a = 0 step
    /// 2 reads "d = 0.5 × 0 × 3²" instead of using the letter a.
    /// </summary>
    List<FormulaStep> BuildSteps()
    {
        return new List<FormulaStep>
        {
            new FormulaStep { Label = "FORMULA", Content = "d = 0.5 × a × t²" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
                              Content = $"d = 0.5 × {state.ADRate} × {state.Time}²" },
            new FormulaStep { Label = "EVALUATE EXPONENT (t²)",
                              Content = $"d = 0.5 × {state.ADRate} × {TimeSquared}" },
            new FormulaStep { Label = "MULTIPLY — RESULT",
                              Content = $"d = {state.Distance}" },
        };
    }

    /// <summary>
    /// Acts only when a drag is in progress. Otherwise the mouse-up was an ordinary click on the
    /// input and nothing changes.
    /// </summary>
    void OnDropAD(MouseEventArgs c)
    {
        if (dragService.IsDragging)
        {
            // The type test accepts only a boxed decimal. Any other value leaves the input as it
            // was and the drag running.
            if (dragService.CurrentValue is decimal dropped)
            {
                state.ADRate = dropped;
                // The drag ends before Formulate, so the value is used only once, even if
                // Formulate throws.
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    /// <summary>
    /// Works the same way as OnDropAD, but for the time input.
    /// </summary>
    void OnDropTime(MouseEventArgs c)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue is decimal dropped)
            {
                state.Time = dropped;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    /// <summary>
    /// Rounds t² to four places with decimal Math.Round's default round-half-to-even: t = 1.23456
    /// gives 1.5241383936, shown as 1.5241. The zero case returns 0 directly.
    /// </summary>
    decimal TimeSquared => state.Time == 0 ? 0 : Math.Round(state.Time * state.Time, 4);
}
