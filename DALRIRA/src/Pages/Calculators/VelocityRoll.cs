/*
 * A Blazor page computes a velocity from a radius and a propensity-to-roll ratio and shows the
 * result with a five-step breakdown. Each input change, whether typed or dropped from a dragged
 * saved variable, writes into the shared state object and then calls Formulate. Formulate either
 * sets an error message or asks VelocityRollCalc for the velocity. The render tree reads that
 * state: it shows an error banner in place of the result and steps, or the result, a save button
 * and the steps. The state comes from the active tab, so values survive switching tabs; the save
 * button stores the velocity, its inputs and the steps as a reusable variable.
 */
using Calculators.SwerveToAvoid;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Reachable at /VelocityRoll. OnInitialized must assign state before the first render, because
    /// BuildRenderTree reads it unguarded.
    /// </summary>
    [Route("/VelocityRoll")]
    public class VelocityRoll : ComponentBase
    {
        /// <summary>
        /// Holds the value being dragged from elsewhere on the page. The two drop handlers read it
        /// and end the drag when they accept a decimal.
        /// </summary>
        [Inject] VariableDragService dragService { get; set; }
        [Inject] SavedVariablesService savedVariables { get; set; }
        /// <summary>
        /// Gives access to the active tab page, which supplies both the persisted state object and
        /// the title and tab state that are stored with a saved variable.
        /// </summary>
        [Inject] ITabManager TabManager { get; set; }
        private VelocityRollCalc calc = new();
        /// <summary>
        /// Holds Radius, PropensityToRoll and Velocity. It may be the tab's own stored object, so
        /// changes made here persist with that tab.
        /// </summary>
        private VelocityRollState state;
        /// <summary>
        /// When non-null, the result area shows this message instead of the velocity, and the
        /// step-by-step card and Save button are not rendered.
        /// </summary>
        private string? errorMessage;

        /// <summary>
        /// Rendering runs in two blocks: the inputs-and-result card, then the optional step card.
        /// Every dynamic value comes from state, RadicalInner or SqrtValue, so Formulate must have
        /// run after each input change for the displayed steps and result to match.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", (object)"Velocity to Roll (from Propensity)");
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\r\n\r\n");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "row g-4");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "col-lg-6");
            __builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "field");
            __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(15);
            __builder.AddComponentParameter(16, "Value", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(state.Radius));
            // A typed value updates Radius and recalculates at once, so the result and steps
            // follow each keystroke the input reports.
            __builder.AddComponentParameter(17, "ValueChanged", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<decimal>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, (System.Action<decimal>)((decimal v) => { state.Radius = v; Formulate(); }))));
            // Releasing the mouse over this input counts as a drop target for a dragged variable.
            // OnDropRadius ignores releases when no decimal is being dragged.
            __builder.AddComponentParameter(18, "MouseUp", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, (System.Action<MouseEventArgs>)(OnDropRadius))));
            __builder.AddComponentParameter(19, "AriaLabel", (object)"Radius (ft)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">r</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n            ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "field");
            __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Propensity to Roll (ratio)</label>\r\n                ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(28);
            __builder.AddComponentParameter(29, "Value", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(state.PropensityToRoll));
            // Same pattern as the radius input, but writes PropensityToRoll.
            __builder.AddComponentParameter(30, "ValueChanged", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<decimal>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, (System.Action<decimal>)((decimal v) => { state.PropensityToRoll = v; Formulate(); }))));
            __builder.AddComponentParameter(31, "MouseUp", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, (System.Action<MouseEventArgs>)(OnDropPropensityToRoll))));
            __builder.AddComponentParameter(32, "AriaLabel", (object)"Propensity to Roll (ratio)");
            __builder.CloseComponent();
            __builder.AddContent(33, " ");
            __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">p</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(35, "\r\n        ");
            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "col-lg-6");
            __builder.AddMarkupContent(38, "<div class=\"calc-card-label\">Result</div>");
            // Branches on the message Formulate left behind. A negative product inside the radical
            // is the only case that sets it.
            if (errorMessage != null)
            {
                __builder.OpenComponent<CalcErrorBanner>(39);
                __builder.AddComponentParameter(40, "Message", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(errorMessage));
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(41, "div");
                __builder.AddAttribute(42, "class", "calc-result-formula");
                __builder.AddAttribute(43, "role", "status");
                __builder.AddAttribute(44, "aria-live", "polite");
                // The formula line is static markup. Only the line below it carries the computed
                // velocity.
                __builder.AddMarkupContent(45, "<div class=\"formula-line\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × PTR </span></span></div>\r\n                    ");
                __builder.OpenElement(46, "div");
                __builder.AddAttribute(47, "class", "formula-line result-line");
                __builder.AddContent(48, "V = ");
                __builder.AddContent(49, state.Velocity);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(50, "\r\n                ");
                __builder.OpenElement(51, "button");
                // The button exists only in the non-error branch, so a velocity that is paired
                // with an error is never saved through it.
                __builder.AddAttribute(52, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                __builder.AddContent(53, "Save Variable");
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            // Checks the error a second time so that the whole step card disappears along with the
            // result when the inputs are invalid.
            if (errorMessage == null)
            {
                __builder.OpenElement(54, "div");
                __builder.AddAttribute(55, "class", "dark-card calc-step-card");
                __builder.AddMarkupContent(56, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
                __builder.OpenElement(57, "div");
                __builder.AddAttribute(58, "class", "pemdas-steps");
                __builder.AddMarkupContent(59, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × PTR </span></span></div></div></div>\r\n        ");
                __builder.OpenElement(60, "div");
                __builder.AddAttribute(61, "class", "pemdas-step");
                __builder.AddMarkupContent(62, "<div class=\"step-number\">2</div>\r\n            ");
                __builder.OpenElement(63, "div");
                __builder.AddAttribute(64, "class", "step-content");
                __builder.AddMarkupContent(65, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
                __builder.OpenElement(66, "div");
                __builder.AddAttribute(67, "class", "formula-box");
                __builder.AddMarkupContent(68, "V = 5.67 × ");
                __builder.OpenElement(69, "span");
                __builder.AddAttribute(70, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(71, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(72, "span");
                __builder.AddAttribute(73, "class", "sqrt-content");
                // Shows the raw inputs. For r = 50 and PTR = 0.8 this step reads 50 × 0.8.
                __builder.AddContent(74, state.Radius);
                __builder.AddMarkupContent(75, " × ");
                __builder.AddContent(76, state.PropensityToRoll);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(77, "\r\n        ");
                __builder.OpenElement(78, "div");
                __builder.AddAttribute(79, "class", "pemdas-step");
                __builder.AddMarkupContent(80, "<div class=\"step-number\">3</div>\r\n            ");
                __builder.OpenElement(81, "div");
                __builder.AddAttribute(82, "class", "step-content");
                __builder.AddMarkupContent(83, "<div class=\"step-label\">EVALUATE INSIDE RADICAL</div>\r\n                ");
                __builder.OpenElement(84, "div");
                __builder.AddAttribute(85, "class", "formula-box");
                __builder.AddMarkupContent(86, "V = 5.67 × ");
                __builder.OpenElement(87, "span");
                __builder.AddAttribute(88, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(89, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(90, "span");
                __builder.AddAttribute(91, "class", "sqrt-content");
                // Continuing the example, RadicalInner gives 40 here.
                __builder.AddContent(92, RadicalInner);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(93, "\r\n        ");
                __builder.OpenElement(94, "div");
                __builder.AddAttribute(95, "class", "pemdas-step");
                __builder.AddMarkupContent(96, "<div class=\"step-number\">4</div>\r\n            ");
                __builder.OpenElement(97, "div");
                __builder.AddAttribute(98, "class", "step-content");
                __builder.AddMarkupContent(99, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
                __builder.OpenElement(100, "div");
                __builder.AddAttribute(101, "class", "formula-box");
                __builder.AddMarkupContent(102, "V = 5.67 × ");
                // Continuing the example, SqrtValue is about 6.3246. It is computed on its own for
                // display and not taken from the calculator.
                __builder.AddContent(103, SqrtValue);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(104, "\r\n        ");
                __builder.OpenElement(105, "div");
                __builder.AddAttribute(106, "class", "pemdas-step");
                __builder.AddMarkupContent(107, "<div class=\"step-number\">5</div>\r\n            ");
                __builder.OpenElement(108, "div");
                __builder.AddAttribute(109, "class", "step-content");
                __builder.AddMarkupContent(110, "<div class=\"step-label\">MULTIPLY</div>\r\n                ");
                __builder.OpenElement(111, "div");
                __builder.AddAttribute(112, "class", "formula-box result");
                __builder.AddContent(113, "V = ");
                __builder.AddContent(114, state.Velocity);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        /// <summary>
        /// Recalculates Velocity from the current state. Every input path calls it, and so does
        /// OnInitialized.
        /// </summary>
        private void Formulate()
        {
            // Cleared first so that a corrected input removes an earlier error before the checks
            // run.
            errorMessage = null;
            // When both inputs are zero it returns without calling the calculator, so Velocity
            // keeps whatever value it already held. This holds on a fresh state and after both
            // fields are cleared. If only one input is zero, the check does not apply:
            // RadicalInner is 0 and the calculation proceeds.
            if (state.Radius==0 && state.PropensityToRoll==0) { return; }
            // The product is negative only when exactly one input is negative, for example r = 50
            // and PTR = -0.2 gives -10. Velocity is then left at its previous value.
            if (RadicalInner<0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }
            // The actual velocity comes from VelocityRollCalc. The step display computes its own
            // intermediate values from the same inputs.
            state.Velocity = calc.Calculate(state.Radius, state.PropensityToRoll);

        }

        /// <summary>
        /// Runs once, when the component is created.
        /// </summary>
        protected override void OnInitialized()
        {
            // Reuses the state stored on the active tab under the VELOCITY_ROLL name, so reopening
            // the tab restores its inputs. With no active page, a new state is used and is not
            // attached to any tab.
            state = TabManager.GetActivePage()?.GetOrCreateState<VelocityRollState>(ECalcType.VELOCITY_ROLL.ToString())
                ?? new VelocityRollState();
            // Recalculating immediately lets restored inputs show their result or their error on
            // the first render.
            Formulate();
        }

        /// <summary>
        /// Stores the current velocity as a saved variable named "Velocity" under the active page's
        /// title, or "Calculator" when there is no page. The tab state, the inputs and the formula
        /// steps go with it.
        /// </summary>
        private void AddVariable()
        {
            // Built from the current state, so the saved steps match what the page showed at the
            // moment of the click.
            var steps = BuildSteps();
            
            // The input dictionary formats values with "G", which gives the shortest general
            // decimal form, for example 0.80m becomes 0.80. It records "g" as a fixed string
            // alongside R and PTR.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state.Velocity,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["R"] = state.Radius.ToString("G"),
                    ["PTR"] = state.PropensityToRoll.ToString("G"),
                    ["g"] = "32.2"
                },
                steps);
        }

        /// <summary>
        /// Builds the text version of the same five steps rendered in the step card, using plain
        /// "√( … )" in place of the markup wrapper.
        /// </summary>
        private List<FormulaStep> BuildSteps() =>
        [
            new FormulaStep { Label = "FORMULA",       Content = "V = 5.67 × √( r × PTR )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = 5.67 × √( {state.Radius} × {state.PropensityToRoll} )" },
            new FormulaStep { Label = "EVALUATE INSIDE RADICAL", Content = $"V = 5.67 × √( {RadicalInner} )" },
            new FormulaStep { Label = "EVALUATE SQUARE ROOT",  Content = $"V = 5.67 × {SqrtValue}" },
            new FormulaStep { Label = "MULTIPLY — RESULT",     Content = $"V = {state.Velocity}" },
        ];
        /// <summary>
        /// Accepts a dropped value only while a drag is active and the dragged value is a decimal.
        /// Any other release is ignored and leaves the drag running.
        /// </summary>
        private void OnDropRadius(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.Radius = val;
                // Ends the drag before recalculating, so a later mouse-up on the other field does
                // not apply the same value again.
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Mirror of OnDropRadius for the propensity field.
        /// </summary>
        private void OnDropPropensityToRoll(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.PropensityToRoll = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        // --- Step-by-step inner/outer values ---

        private decimal RadicalInner => state.Radius * state.PropensityToRoll;
        /// <summary>
        /// Goes through double because Math.Sqrt has no decimal overload, so the displayed root
        /// carries double precision. A negative RadicalInner would give NaN, but those inputs never
        /// reach rendering because they set errorMessage.
        /// </summary>
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);
    }
}
