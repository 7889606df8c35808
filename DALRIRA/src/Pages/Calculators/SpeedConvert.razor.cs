/*
 * Renders a Blazor page that turns a velocity in feet per second into miles per hour, with its
 * markup built by hand in BuildRenderTree. The velocity lives on a SpeedConvertState taken from
 * the active tab when the component initializes. Typing into the DecimalInput and dropping a
 * dragged variable both write state.Velocity and then call Formulate, which stores
 * calc.Calculate's output in state.Speed. Each render reads only from state, and the Save Variable
 * button sends the speed, the input and the step texts to SavedVariablesService.
 */
using Calculators.Conversions;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Derives straight from ComponentBase and overrides BuildRenderTree, so every element,
    /// attribute and text node is emitted by explicit builder calls instead of Razor markup.
    /// </summary>
    [Route("/SpeedConvert")]
    public class SpeedConvert : ComponentBase
    {
        /// <summary>
        /// Read only by OnDropVelocity, which takes the dragged value from it and ends the drag.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;

        /// <summary>
        /// Supplies the active page, which gives the per-tab state at startup and the title and tab
        /// state recorded when a variable is saved.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = default!;

        SpeedConvertCalc calc = new();
        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first render, so BuildRenderTree
        /// can read state without a null check.
        /// </summary>
        SpeedConvertState state = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Computed once per render and shown both in the result panel and in step 3, so a
            // velocity of 0 shows "?" in both places instead of a computed speed.
            string result = state.Velocity == 0m ? "?" : state.Speed.ToString();

            // Sequence numbers are fixed literals that rise through the method, which lets
            // Blazor's diff match each frame across renders; renumbering or reusing them changes
            // how updates are applied.
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Convert Velocity (fps) to Speed (mph)");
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
            // The callback is created with this component as receiver, so after it sets Velocity
            // and recomputes Speed the component re-renders with the new result.
            builder.AddComponentParameter(17, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { state.Velocity = v; Formulate(); }));
            // Mouse-up on the input doubles as the drop target for a variable dragged from
            // elsewhere.
            builder.AddComponentParameter(18, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropVelocity));
            builder.AddComponentParameter(19, "AriaLabel", "Velocity (fps)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">v</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n        ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-lg-6");
            builder.AddMarkupContent(25, "<div class=\"calc-card-label\">Result</div>\n            ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "calc-result-formula");
            builder.AddAttribute(28, "role", "status");
            builder.AddAttribute(29, "aria-live", "polite");
            builder.AddMarkupContent(30, "<div class=\"formula-line\">mph = ft/s ÷ 1.466</div>\n                ");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "formula-line result-line");
            builder.AddContent(33, "mph = ");
            builder.AddContent(34, result);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\n            ");
            builder.OpenElement(36, "button");
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(38, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\n");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "pemdas-steps");
            builder.AddMarkupContent(45, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">mph = ft/s ÷ 1.466</div></div></div>\n        ");

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "pemdas-step");
            builder.AddMarkupContent(48, "<div class=\"step-number\">2</div>\n            ");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "step-content");
            builder.AddMarkupContent(51, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "formula-box");
            builder.AddContent(54, "mph = ");
            // Shows the placeholder "V" while Velocity is 0, so an empty input reads "mph = V ÷
            // 1.466" rather than "mph = 0 ÷ 1.466".
            builder.AddContent(55, state.Velocity == 0m ? "V" : state.Velocity.ToString());
            builder.AddMarkupContent(56, " ÷ 1.466");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(57, "\n        ");

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "pemdas-step");
            builder.AddMarkupContent(60, "<div class=\"step-number\">3</div>\n            ");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "step-content");
            builder.AddMarkupContent(63, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "formula-box result");
            builder.AddContent(66, "mph = ");
            builder.AddContent(67, result);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void Formulate()
        {
            state.Speed = calc.Calculate(state.Velocity);
        }

        /// <summary>
        /// Records the speed under the active page's title, or "Calculator" when there is no active
        /// page, with the velocity kept under key "V" in general format.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                TabManager.GetActivePage()?.TabState,
                inputValues: new() { { "V", state.Velocity.ToString("G") } },
                steps: BuildSteps());
        }
        /// <summary>
        /// Mirrors the three rendered steps as plain text, but uses the raw values, so a Velocity
        /// of 0 appears as "0" and Speed as its stored number instead of "V" and "?".
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
    {
        new() { Label = "FORMULA", Content = "mph = ft/s ÷ 1.466" },
        new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"mph = {state.Velocity} ÷ 1.466" },
        new() { Label = "DIVIDE — RESULT", Content = $"mph = {state.Speed}" },
    };
        }

        protected override void OnInitialized()
        {
            // State is looked up on the active page under the enum name, so reopening the same tab
            // reuses its values; with no active page a fresh SpeedConvertState is used that
            // belongs to no tab.
            state = TabManager.GetActivePage()?.GetOrCreateState<SpeedConvertState>(ECalcType.SPEED_CONVERT.ToString())
                 ?? new SpeedConvertState();
        }

        private void OnDropVelocity(MouseEventArgs _)
        {
            // Mouse-up without an active drag is an ordinary click and leaves the value alone.
            if (!dragService.IsDragging) return;
            // Only a non-null dragged value is applied; the drag is ended before the recompute,
            // and a null value leaves the drag running.
            if (dragService.CurrentValue is { } v) { state.Velocity = v; dragService.EndDrag(); Formulate(); }
        }
    }
}
