/*
 * Computes an airborne velocity over level ground as V = 4.01 × d / √h from a horizontal distance
 * d and a vertical drop h, and renders the inputs, the result and a five-step worked breakdown.
 * Inputs live in a VelocityAirLevelState object taken from the active tab page when there is one.
 * Every edit, whether typed or dropped from a drag, writes to that state and then calls Formulate.
 * Formulate sets either errorMessage or Velocity, and BuildRenderTree reads both on the next
 * render. AddVariable saves the inputs, the result and a plain-text copy of the steps through
 * SavedVariablesService.
 */
using System;
using System.Collections.Generic;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators.Airborne;

namespace DALRIRA.Pages.Calculators
{
    [Route("/VelocityAirLevel")]
    public class VelocityAirLevel : ComponentBase
    {
        /// <summary>
        /// Shared drag state: the two drop handlers read its CurrentValue and end the drag. All
        /// three injected services are assigned by the framework before OnInitialized runs, which
        /// is why the null! initialisers are enough.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        [Inject] private ITabManager TabManager { get; set; } = null!;
        /// <summary>
        /// Performs the actual velocity computation. Formulate calls it only after ruling out a
        /// negative or zero drop.
        /// </summary>
        private VelocityAirLevelCalc calc = new();
        /// <summary>
        /// Assigned in OnInitialized, which runs before the first BuildRenderTree, so render code
        /// can use it without a null check.
        /// </summary>
        private VelocityAirLevelState state = null!;
        /// <summary>
        /// Null means the inputs are valid. A non-null value replaces the result with a banner and
        /// suppresses the step card.
        /// </summary>
        private string? errorMessage;

        /// <summary>
        /// Goes through double because decimal has no square root, so precision is limited to
        /// double's; for example, Drop 16 gives 4. It is evaluated only when Drop is not negative,
        /// because Math.Sqrt of a negative number returns NaN, and NaN cannot be converted to
        /// decimal.
        /// </summary>
        private decimal SqrtH => (decimal)Math.Sqrt((double)state.Drop);
        /// <summary>
        /// For example, Distance 100 gives 401.00; the step display shows this value divided by
        /// SqrtH.
        /// </summary>
        private decimal Numerator => 4.01m * state.Distance;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed per call site so Blazor's diffing can match frames
            // between renders. The conditional branches below keep distinct numbers and must not
            // be renumbered to share them.
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Airborne Velocity (Level Surface)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            // Inputs
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Horizontal Distance (ft)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.Distance);
            // Writing the state and recomputing inside the callback keeps the result and every
            // step line in step with each keystroke-level change.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Distance = v;
                Formulate();
            }));
            // A mouse-up over the input is how a value dragged from elsewhere is dropped into d.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
            builder.AddComponentParameter(19, "AriaLabel", "Horizontal Distance (ft)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">d</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "field");
            builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Vertical Drop (ft)</label>\r\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(28);
            builder.AddComponentParameter(29, "Value", state.Drop);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Drop = v;
                Formulate();
            }));
            builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDrop));
            builder.AddComponentParameter(32, "AriaLabel", "Vertical Drop (ft)");
            builder.CloseComponent();
            builder.AddContent(33, " ");
            builder.AddMarkupContent(34, "<span class=\"variable-symbol\">h</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n        ");

            // Result
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "col-lg-6");
            builder.AddMarkupContent(38, "<div class=\"calc-card-label\">Result</div>");
            // The error banner takes the place of both the result display and the Save Variable
            // button, so an invalid state cannot be saved.
            if (errorMessage != null)
            {
                builder.OpenComponent<CalcErrorBanner>(39);
                builder.AddComponentParameter(40, "Message", errorMessage);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "calc-result-formula");
                builder.AddAttribute(43, "role", "status");
                builder.AddAttribute(44, "aria-live", "polite");
                builder.AddMarkupContent(45, "<div class=\"formula-line\">V = 4.01 × d / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h </span></span></div>\r\n                    ");
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "formula-line result-line");
                builder.AddContent(48, "V = ");
                builder.AddContent(49, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(50, "\r\n                ");
                builder.OpenElement(51, "button");
                builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(53, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Returns only after all open elements are closed, so the tree stays balanced.
            // Skipping the step card also keeps SqrtH from being evaluated for a negative drop.
            if (errorMessage != null)
            {
                return;
            }

            // Step-by-step explanation
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(56, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n        ");
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "pemdas-steps");
            builder.AddMarkupContent(59, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">V = 4.01 × d / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h </span></span></div></div></div>\r\n            ");

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "pemdas-step");
            builder.AddMarkupContent(62, "<div class=\"step-number\">2</div>\r\n                ");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "step-content");
            builder.AddMarkupContent(65, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                    ");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "formula-box");
            builder.AddMarkupContent(68, "V = 4.01 × ");
            // A zero value shows the symbol instead of a number, so a blank form reads as the
            // formula; a genuine 0 entry is displayed the same way.
            builder.AddContent(69, state.Distance == 0 ? "d" : state.Distance.ToString());
            builder.AddContent(70, " / ");
            builder.OpenElement(71, "span");
            builder.AddAttribute(72, "class", "sqrt-wrapper");
            builder.AddMarkupContent(73, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(74, "span");
            builder.AddAttribute(75, "class", "sqrt-content");
            builder.AddContent(76, state.Drop == 0 ? "h" : state.Drop.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(77, "\r\n            ");

            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "pemdas-step");
            builder.AddMarkupContent(80, "<div class=\"step-number\">3</div>\r\n                ");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "step-content");
            builder.AddMarkupContent(83, "<div class=\"step-label\">EVALUATE SQUARE ROOT (√h)</div>\r\n                    ");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "formula-box");
            builder.AddMarkupContent(86, "V = 4.01 × ");
            builder.AddContent(87, state.Distance == 0 ? "d" : state.Distance.ToString());
            builder.AddContent(88, " / ");
            // When Drop is 0 this shows 0, matching the zero Velocity that Formulate sets for that
            // case.
            builder.AddContent(89, SqrtH);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(90, "\r\n            ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "pemdas-step");
            builder.AddMarkupContent(93, "<div class=\"step-number\">4</div>\r\n                ");
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "step-content");
            builder.AddMarkupContent(96, "<div class=\"step-label\">MULTIPLY NUMERATOR (4.01 × d)</div>\r\n                    ");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "formula-box");
            builder.AddContent(99, "V = ");
            // For example, with d = 100 and h = 16 this line reads V = 401.00 / 4.
            builder.AddContent(100, Numerator);
            builder.AddContent(101, " / ");
            builder.AddContent(102, SqrtH);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(103, "\r\n            ");

            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "pemdas-step");
            builder.AddMarkupContent(106, "<div class=\"step-number\">5</div>\r\n                ");
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "step-content");
            builder.AddMarkupContent(109, "<div class=\"step-label\">DIVIDE</div>\r\n                    ");
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "formula-box result");
            builder.AddContent(112, "V = ");
            // Shows the value Formulate last stored; BuildRenderTree itself never recomputes it.
            builder.AddContent(113, state.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void Formulate()
        {
            // Checked before the zero case. Velocity keeps its previous value here, but it is
            // hidden because the banner replaces the result.
            if (state.Drop < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }

            // A zero drop would make the divisor √h zero, so the calculation is skipped and
            // Velocity is reset to zero, as in a fresh state.
            if (state.Drop == 0)
            {
                errorMessage = null;
                state.Velocity = 0;
                return;
            }

            // Clearing the error on each valid pass lets the display recover as soon as a negative
            // drop is corrected.
            errorMessage = null;
            state.Velocity = calc.Calculate(state.Distance, state.Drop);
        }

        protected override void OnInitialized()
        {
            // The state is keyed by the enum name, so reopening the same tab reuses its inputs.
            // With no active page, a fresh state not tied to any tab is used. Formulate then runs
            // so restored inputs show their result or error on the first render.
            state = TabManager.GetActivePage()?
                        .GetOrCreateState<VelocityAirLevelState>(
                            DataProvider.ECalcType.VELOCITY_AIR_LEVEL.ToString()
                        )
                    ?? new VelocityAirLevelState();
            Formulate();
        }

        private void AddVariable()
        {
            // Values use the "G" general format. The "g" entry is a fixed string, not taken from
            // any input.
            var variables = new Dictionary<string, string>
            {
                { "d_h", state.Distance.ToString("G") },
                { "h", state.Drop.ToString("G") },
                { "g", "32.2" }
            };
            // Falls back to the title "Calculator" when there is no active page, in which case a
            // null TabState is passed. This method is reachable only through the button, which is
            // rendered only when errorMessage is null.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Airborne Velocity",
                state.Velocity,
                TabManager.GetActivePage()?.TabState,
                variables,
                BuildSteps()
            );
        }

        /// <summary>
        /// Builds a plain-text mirror of the rendered steps, with √( ) in place of the markup.
        /// Unlike the render, it always substitutes the numbers rather than the d and h symbols. It
        /// is called only from AddVariable, so SqrtH is never evaluated here for a negative drop.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA", Content = $"V = 4.01 × d / √( h )" },
            new() { Label = "SUBSTITUTE", Content = $"V = 4.01 × {state.Distance} / √( {state.Drop} )" },
            new() { Label = "EVALUATE SQUARE ROOT (√h)", Content = $"V = 4.01 × {state.Distance} / {SqrtH}" },
            new() { Label = "MULTIPLY NUMERATOR (4.01 × d)", Content = $"V = {Numerator} / {SqrtH}" },
            new() { Label = "DIVIDE — RESULT", Content = $"V = {state.Velocity}" },
        };

        /// <summary>
        /// A mouse-up with no drag in progress, or with a non-decimal payload, is ignored. Ending
        /// the drag before recomputing stops a later mouse-up from applying the same value again.
        /// </summary>
        private void OnDropDistance(MouseEventArgs a)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal value)
            {
                state.Distance = value;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same flow as OnDropDistance, but the dropped value goes to the vertical drop h, which
        /// Formulate then range-checks.
        /// </summary>
        private void OnDropDrop(MouseEventArgs a)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal value)
            {
                state.Drop = value;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
