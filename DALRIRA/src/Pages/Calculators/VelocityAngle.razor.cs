/*
 * A Blazor page at /VelocityAngle that computes V = 5.67 × √(r × tan θ) from a radius in feet and
 * an angle in degrees, then shows the result with a six-step breakdown. Inputs come either from
 * DecimalInput fields or from values dropped through the drag service. Each change writes into the
 * shared state object and calls Formulate, which either sets an error or stores a new Velocity
 * from the Searle calculator. The render tree shows either the error banner or the result and step
 * cards. Saving sends the velocity, the inputs and a plain-text copy of the steps to the
 * saved-variables service.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using ECalcType = DataProvider.ECalcType;
using VelocityAngleState = DataProvider.Models.VelocityAngleState;

namespace DALRIRA.Pages.Calculators
{
    [Route("/VelocityAngle")]
    public class VelocityAngle : ComponentBase
    {
        /// <summary>
        /// Static markup for the symbolic radical, shared by the result formula line and step 1;
        /// RenderRadical builds the same span structure around substituted content.
        /// </summary>
        private const string RadicalMarkup = "<span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × tan θ </span></span>";
        /// <summary>
        /// Whitespace markup placed between step regions so each step sits on its own line in the
        /// output HTML.
        /// </summary>
        private const string StepSeparator = "\r\n                ";

        /// <summary>
        /// Assigned only in OnInitialized, from the active tab page when one exists;
        /// BuildRenderTree and every handler depend on it being set by then.
        /// </summary>
        private VelocityAngleState state;
        /// <summary>
        /// Null means the result, the Save button and the step card are rendered; any message hides
        /// all three and shows the banner instead.
        /// </summary>
        private string? errorMessage;
        /// <summary>
        /// Only Velocity comes from this calculator; the tangent, radicand and square root shown in
        /// the steps are computed locally by the properties at the end of the class.
        /// </summary>
        private readonly global::Calculators.Searle.VelocityAngleCalc calc = new();

        [Inject] private VariableDragService dragService { get; set; } = null!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        [Inject] ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        /// the helper methods wrap their output in regions so their inner numbering can restart at
        /// 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Velocity from Angle (Searle)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");
            // The setter lambdas write straight into state, so edits persist in the tab's state
            // object rather than in component fields.
            RenderVariableField(builder, 10, "Radius (ft)", "r", state.Radius, v => state.Radius = v, OnDropRadius);
            builder.AddMarkupContent(11, "\r\n            ");
            RenderVariableField(builder, 12, "Angle Degrees", "θ", state.AngleDegrees, v => state.AngleDegrees = v, OnDropAngleDegrees);
            builder.CloseElement();

            builder.AddMarkupContent(13, "\r\n        ");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-lg-6");
            builder.AddMarkupContent(16, "<div class=\"calc-card-label\">Result</div>");
            if (errorMessage != null)
            {
                builder.OpenComponent<CalcErrorBanner>(17);
                builder.AddComponentParameter(18, "Message", errorMessage);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "calc-result-formula");
                builder.AddAttribute(21, "role", "status");
                builder.AddAttribute(22, "aria-live", "polite");
                builder.AddMarkupContent(23, "<div class=\"formula-line\">V = 5.67 × " + RadicalMarkup + "</div>\r\n                    ");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "formula-line result-line");
                builder.AddContent(26, "V = ");
                // Shows the Velocity stored by the last successful Formulate; when both inputs are
                // zero, Formulate returns early and this keeps its previous value.
                builder.AddContent(27, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(28, "\r\n                ");
                builder.OpenElement(29, "button");
                builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(31, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Same condition as the result branch, so the steps are never shown next to an error
            // banner.
            if (errorMessage == null)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "dark-card calc-step-card");
                builder.AddMarkupContent(34, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n        ");
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "pemdas-steps");

                // Each step body is its own RenderFragment, so its sequence numbers start again at
                // 0 independently of the outer builder.
                RenderStep(builder, 37, 1, "FORMULA", "formula-box",
                    b => b.AddMarkupContent(0, "V = 5.67 × " + RadicalMarkup));
                builder.AddMarkupContent(38, StepSeparator);
                RenderStep(builder, 39, 2, "SUBSTITUTE KNOWN VALUES", "formula-box",
                    b => RenderRadical(b, inner =>
                    {
                        inner.AddContent(0, state.Radius);
                        inner.AddMarkupContent(1, " × tan( ");
                        inner.AddContent(2, state.AngleDegrees);
                        inner.AddMarkupContent(3, "° ) ");
                    }));
                builder.AddMarkupContent(40, StepSeparator);
                // TanTheta passes through double before being shown, so 45° displays as
                // 0.9999999999999999 rather than exactly 1.
                RenderStep(builder, 41, 3, "EVALUATE tan( θ )", "formula-box",
                    b => RenderRadical(b, inner =>
                    {
                        inner.AddContent(0, state.Radius);
                        inner.AddMarkupContent(1, " × ");
                        inner.AddContent(2, TanTheta);
                    }));
                builder.AddMarkupContent(42, StepSeparator);
                RenderStep(builder, 43, 4, "MULTIPLY INSIDE RADICAL", "formula-box",
                    b => RenderRadical(b, inner => inner.AddContent(0, RadicalInner)));
                builder.AddMarkupContent(44, StepSeparator);
                RenderStep(builder, 45, 5, "EVALUATE SQUARE ROOT", "formula-box",
                    b =>
                    {
                        b.AddMarkupContent(0, "V = 5.67 × ");
                        b.AddContent(1, SqrtValue);
                    });
                builder.AddMarkupContent(46, StepSeparator);
                RenderStep(builder, 47, 6, "MULTIPLY", "formula-box result",
                    b =>
                    {
                        b.AddContent(0, "V = ");
                        b.AddContent(1, state.Velocity);
                    });

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// ValueChanged calls the setter before Formulate because Formulate reads the new value
        /// from state; reversing them would compute with the old input.
        /// </summary>
        private void RenderVariableField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n                ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(5);
            builder.AddComponentParameter(6, "Value", value);
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                setValue(v);
                Formulate();
            }));
            builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(9, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(10, " ");
            builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps a step body in the number, label and box layout; boxClass lets the last step add
        /// the "result" styling.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, RenderFragment box)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>\r\n                    ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "step-content");
            builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>\r\n                        ");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", boxClass);
            builder.AddContent(8, box);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Writes the "V = 5.67 × " prefix and the √ symbol, then renders the caller's fragment
        /// inside the sqrt-content span.
        /// </summary>
        private static void RenderRadical(RenderTreeBuilder builder, RenderFragment inner)
        {
            builder.AddMarkupContent(0, "V = 5.67 × ");
            builder.OpenElement(1, "span");
            builder.AddAttribute(2, "class", "sqrt-wrapper");
            builder.AddMarkupContent(3, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "sqrt-content");
            builder.AddContent(6, inner);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Recomputes Velocity only when the inputs are non-blank and the radicand is non-negative;
        /// otherwise Velocity keeps its last value.
        /// </summary>
        private void Formulate()
        {
            // Both inputs at zero are treated as an empty form: the error is cleared, but Velocity
            // is not recalculated. A zero radius alone still falls through and is computed.
            if (state.Radius == 0 && state.AngleDegrees == 0)
            {
                errorMessage = null;
                return;
            }
            // Example: r = 100 and θ = 120° give tan ≈ −1.732 and a radicand of about −173.2, so
            // the error is set and the steps are hidden.
            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }
            errorMessage = null;
            state.Velocity = calc.Calculate(state.Radius, state.AngleDegrees);
        }

        protected override void OnInitialized()
        {
            // The state is keyed by the calculator type name on the active page; with no active
            // page, a fresh state object is used instead.
            state = TabManager.GetActivePage()?.GetOrCreateState<VelocityAngleState>(ECalcType.VELOCITY_ANGLE.ToString()) ?? new VelocityAngleState();
            // Runs once so the error flag and Velocity match whatever values the restored state
            // already holds.
            Formulate();
        }

        private void AddVariable()
        {
            // The inputs are stored under the keys "r" and "a", formatted with "G". The steps are
            // built as a snapshot at save time, and the page title falls back to "Calculator".
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state.Velocity,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "r", state.Radius.ToString("G") },
                    { "a", state.AngleDegrees.ToString("G") }
                },
                BuildSteps()
            );
        }

        private void OnDropRadius(MouseEventArgs a)
        {
            // A mouse-up only counts as a drop while a drag is active and carrying a value, so
            // ordinary clicks on the field do nothing here.
            if (dragService.IsDragging && dragService.CurrentValue.HasValue)
            {
                state.Radius = dragService.CurrentValue.Value;
                // The drag is ended before recalculating, so the value is consumed once by this
                // field.
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropAngleDegrees(MouseEventArgs a)
        {
            if (dragService.IsDragging && dragService.CurrentValue.HasValue)
            {
                state.AngleDegrees = dragService.CurrentValue.Value;
                dragService.EndDrag(); Formulate();
            }
        }

        /// <summary>
        /// Converts degrees to radians before calling Math.Tan; for example, 30° becomes π/6 and
        /// gives about 0.57735.
        /// </summary>
        private decimal TanTheta => (decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0);
        /// <summary>
        /// Example: r = 100 and θ = 45° give a radicand of about 100, so the steps show a square
        /// root of about 10, which implies V ≈ 56.7 by the displayed formula.
        /// </summary>
        private decimal RadicalInner => state.Radius * TanTheta;
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// A plain-text copy of the six rendered steps, using parentheses in place of the radical
        /// markup; values are read at call time from state and the derived properties.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new() { Label = "FORMULA", Content = "V = 5.67 × √( r × tan θ )" },
                new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = 5.67 × √( {state.Radius} × tan( {state.AngleDegrees}° ) )" },
                new() { Label = "EVALUATE tan( θ )", Content = $"V = 5.67 × √( {state.Radius} × {TanTheta} )" },
                new() { Label = "MULTIPLY INSIDE RADICAL", Content = $"V = 5.67 × √( {RadicalInner} )" },
                new() { Label = "EVALUATE SQUARE ROOT", Content = $"V = 5.67 × {SqrtValue}" },
                new() { Label = "MULTIPLY", Content = $"V = {state.Velocity}" }
            };
        }
    }
}
