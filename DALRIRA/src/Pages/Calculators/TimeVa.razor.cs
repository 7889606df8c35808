/*
 * Renders a Blazor calculator page that takes ΔV (stored as state.CyneNia) and an acceleration
 * rate (state.ADRate), gets TimeVa from TimeVaCalc, and shows the inputs, the result and a
 * three-step substitution view. Values live in a TimeVaState taken from the active tab page under
 * the TIME_VA key, or in a fresh instance when there is no active page. Typing into an input and
 * dropping a dragged variable on it both write to state and then call Formulate. Save Variable
 * passes the result, the raw inputs and the steps to SavedVariablesService.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Calculators.Time;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    [Route("/TimeVa")]
    public class TimeVa : ComponentBase
    {
        /// <summary>
        /// The framework assigns injected properties before OnInitialized runs; the null!
        /// initializers only silence nullable warnings.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        [Inject] private ITabManager TabManager { get; set; } = null!;
        private TimeVaCalc calc = new TimeVaCalc();
        /// <summary>
        /// Left unassigned here and set in OnInitialized, which Blazor runs before the first
        /// BuildRenderTree, so rendering always sees a state object.
        /// </summary>
        private TimeVaState state;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Computed once so the result line and step 3 show the same text. It shows "?"
            // whenever ADRate is zero, because Formulate skips the calculation for a zero rate and
            // TimeVa may still hold an earlier or default value.
            string resultText = state.ADRate == decimal.Zero ? "?" : state.TimeVa.ToString();

            // The sequence numbers are fixed literals per call site, and the render-tree diff
            // matches on them. New elements need their own unique constants rather than numbers
            // computed at run time.
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Time from CyneNia and Acceleration");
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
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Change in Velocity ΔV (fps)</label>\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.CyneNia);
            // The callback is bound to this component, so after it updates state and recomputes,
            // Blazor re-renders the component and the new result appears.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.CyneNia = v;
                Formulate();
            }));
            // MouseUp on the input serves as the drop target for a variable dragged through
            // VariableDragService.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCyneNia));
            builder.CloseComponent();
            builder.AddContent(19, " ");
            builder.AddMarkupContent(20, "<span class=\"variable-symbol\">ΔV</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n            ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "field");
            builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Acceleration / Deceleration Rate (fps²)</label>\n                ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(27);
            builder.AddComponentParameter(28, "Value", state.ADRate);
            builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.ADRate = v;
                Formulate();
            }));
            builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAD));
            builder.CloseComponent();
            builder.AddContent(31, " ");
            builder.AddMarkupContent(32, "<span class=\"variable-symbol\">a</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(33, "\n        ");

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-lg-6");
            builder.AddMarkupContent(36, "<div class=\"calc-card-label\">Result</div>\n            ");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "calc-result-formula");
            builder.AddMarkupContent(39, "<div class=\"formula-line\">t = ΔV / a</div>\n                ");
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "formula-line result-line");
            builder.AddContent(42, "t = ");
            builder.AddContent(43, resultText);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(44, "\n            ");
            builder.OpenElement(45, "button");
            // Saving goes through AddVariable, which does nothing while ADRate is zero.
            builder.AddAttribute<MouseEventArgs>(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(47, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(48, "\n");

            // Step-by-step card
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(51, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "pemdas-steps");
            builder.AddMarkupContent(54, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">t = ΔV / a</div></div></div>\n        ");

            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "pemdas-step");
            builder.AddMarkupContent(57, "<div class=\"step-number\">2</div>\n            ");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "step-content");
            builder.AddMarkupContent(60, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "formula-box");
            builder.AddContent(63, "t = ");
            // A zero input shows its symbol instead of a number. For example, ΔV = 0 with a = 2
            // renders "t = ΔV / 2".
            builder.AddContent(64, state.CyneNia == decimal.Zero ? "ΔV" : state.CyneNia.ToString());
            builder.AddContent(65, " / ");
            builder.AddContent(66, state.ADRate == decimal.Zero ? "a" : state.ADRate.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(67, "\n        ");

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "pemdas-step");
            builder.AddMarkupContent(70, "<div class=\"step-number\">3</div>\n            ");
            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "step-content");
            builder.AddMarkupContent(73, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "formula-box result");
            builder.AddContent(76, "t = ");
            builder.AddContent(77, resultText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void Formulate()
        {
            // Skipping a zero rate leaves TimeVa unchanged rather than calling the calculator. The
            // "?" display and the guard in AddVariable cover that case.
            if (state.ADRate == decimal.Zero) return;
            state.TimeVa = calc.Calculate(state.CyneNia, state.ADRate);
        }

        protected override void OnInitialized()
        {
            // If there is no active page, the null-conditional chain falls back to a new
            // TimeVaState. That instance is held only by this component.
            state = TabManager.GetActivePage()?.GetOrCreateState<TimeVaState>(ECalcType.TIME_VA.ToString()) ?? new TimeVaState();
        }

        private void AddVariable()
        {
            // Same zero-rate guard as Formulate, so a TimeVa value that was never computed for the
            // current inputs is not saved.
            if (state.ADRate == decimal.Zero) return;
            // Inputs are stored as "G"-formatted strings under the keys "cyneNia" and "a". The tab
            // title is the calculator name, and "Calculator" is used when no page is active.
            savedVariables.Add(
                calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
                variableName: "Time",
                value: state.TimeVa,
                tabState: TabManager.GetActivePage()?.TabState,
                inputValues: new Dictionary<string, string>
                {
                    { "cyneNia", state.CyneNia.ToString("G") },
                    { "a", state.ADRate.ToString("G") }
                },
                steps: BuildSteps()
            );
        }

        private System.Collections.Generic.List<FormulaStep> BuildSteps()
        {
            // Uses the same labels as the rendered steps, but the interpolation prints values as
            // plain numbers. A zero ΔV is therefore saved as "0", not shown as "ΔV".
            return new System.Collections.Generic.List<FormulaStep>
            {
                new FormulaStep { Label = "FORMULA", Content = "t = ΔV / a" },
                new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"t = {state.CyneNia} / {state.ADRate}" },
                new FormulaStep { Label = "DIVIDE — RESULT", Content = $"t = {state.TimeVa}" }
            };
        }

        private void OnDropCyneNia(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            // The value is taken only while a drag is active and it holds a decimal. Only then is
            // the drag ended and the result recomputed; any other payload leaves the drag running
            // and state untouched.
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            { state.CyneNia = val; dragService.EndDrag(); Formulate(); }
        }

        private void OnDropAD(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            // Same drop handling as OnDropCyneNia, but it writes ADRate. Dropping a zero rate
            // leaves TimeVa unchanged.
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            { state.ADRate = val; dragService.EndDrag(); Formulate(); }
        }
    }
}
