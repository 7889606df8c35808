/*
 * Renders a calculator page that takes a radius, a coefficient of friction and an angle in
 * degrees, shows V = 5.67 × √(r × (f + tan θ)) and walks through it in seven steps. Input edits
 * and drag-drop handlers write into a per-tab VelocityMaximumState and then call Formulate, which
 * checks the inputs, sets or clears errorMessage and asks VelocityMaximumCalc for the velocity.
 * BuildRenderTree reads that state and errorMessage on each render, and the step values come from
 * the TanTheta, FPlusTan, RadicalInner and SqrtValue property chain. OnInitialized must bind state
 * before the first render, since the render code dereferences it. The result can be saved with its
 * steps, and a linked tab can compute the friction coefficient and push it back.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    [Route("/VelocityMaximum")]
    public class VelocityMaximum : ComponentBase
    {
        /// <summary>
        /// Fixed formula markup added raw with AddMarkupContent; it holds no input values, so
        /// nothing in it needs encoding. Radical rebuilds the same sqrt-wrapper structure as
        /// elements when values must go under the root.
        /// </summary>
        private const string RadicalFormulaMarkup =
            "V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + tan θ ) </span></span>";

        [Inject] private VariableDragService dragService { get; set; } = null!;

        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;

        [Inject] private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Only Calculate is used, from Formulate, and its result becomes state.Velocity.
        /// </summary>
        private global::Calculators.Searle.VelocityMaximumCalc calc = new();
        /// <summary>
        /// Per-tab inputs and last computed velocity, assigned in OnInitialized and null until
        /// then.
        /// </summary>
        private VelocityMaximumState state = null!;
        /// <summary>
        /// Null means no error; when set, the result panel shows a banner instead of the result and
        /// the whole step card is left out.
        /// </summary>
        private string errorMessage;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Maximum Velocity (Searle)");
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");

            // Each field sits in its own region because RenderVariableField reuses sequence
            // numbers 0 to 16 on every call; a region gives each call a separate numbering scope
            // so the renderer can diff them.
            builder.OpenRegion(9);
            RenderVariableField(builder, "Radius (ft)", "r", state.Radius,
                v => state.Radius = v, OnDropRadius, null);
            builder.CloseRegion();

            builder.OpenRegion(10);
            // Only the friction field gets an extra fragment, a link that opens CoFMain in a
            // linked tab; its sequence numbers restart at 0 because a RenderFragment builds its
            // own frame range.
            RenderVariableField(builder, "Coefficient of Friction (decimal)", "f", state.CoF,
                v => state.CoF = v, OnDropCoF, link =>
                {
                    link.OpenElement(0, "a");
                    link.AddAttribute(1, "class", "btn");
                    link.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                        () => AddChildTab<CoFMain>("Coefficient of Friction")));
                    link.AddContent(3, "Calculate Coefficient of Friction");
                    link.CloseElement();
                });
            builder.CloseRegion();

            builder.OpenRegion(11);
            RenderVariableField(builder, "Angle Degrees", "θ", state.AngleDegrees,
                v => state.AngleDegrees = v, OnDropAngleDegrees, null);
            builder.CloseRegion();

            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-lg-6");
            builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
            if (errorMessage != null)
            {
                builder.OpenComponent<CalcErrorBanner>(15);
                builder.AddComponentParameter(16, "Message", errorMessage);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "calc-result-formula");
                builder.AddAttribute(19, "role", "status");
                builder.AddAttribute(20, "aria-live", "polite");
                builder.AddMarkupContent(21, "<div class=\"formula-line\">" + RadicalFormulaMarkup + "</div>");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "formula-line result-line");
                builder.AddContent(24, "V = ");
                builder.AddContent(25, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(26, "button");
                builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(28, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Hiding the steps on error keeps SqrtValue from passing a negative radicand to
            // Math.Sqrt, whose NaN would throw when cast to decimal.
            if (errorMessage == null)
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "dark-card calc-step-card");
                builder.AddMarkupContent(31, "<div class=\"calc-card-label\">Step-by-Step</div>");
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "pemdas-steps");

                builder.OpenRegion(34);
                RenderStep(builder, 1, "FORMULA", "formula-box",
                    b => b.AddMarkupContent(0, RadicalFormulaMarkup));
                builder.CloseRegion();

                builder.OpenRegion(35);
                // Radical prefixes "V = 5.67 × " and puts these values under the root sign; they
                // go in through AddContent, so they are rendered as text, not markup.
                RenderStep(builder, 2, "SUBSTITUTE KNOWN VALUES", "formula-box", Radical(b =>
                {
                    b.AddContent(0, state.Radius);
                    b.AddContent(1, " × ( ");
                    b.AddContent(2, state.CoF);
                    b.AddContent(3, " + tan( ");
                    b.AddContent(4, state.AngleDegrees);
                    b.AddContent(5, "° ) ) ");
                }));
                builder.CloseRegion();

                builder.OpenRegion(36);
                RenderStep(builder, 3, "EVALUATE tan( θ )", "formula-box", Radical(b =>
                {
                    b.AddContent(0, state.Radius);
                    b.AddContent(1, " × ( ");
                    b.AddContent(2, state.CoF);
                    b.AddContent(3, " + ");
                    b.AddContent(4, TanTheta);
                    b.AddContent(5, " ) ");
                }));
                builder.CloseRegion();

                builder.OpenRegion(37);
                RenderStep(builder, 4, "EVALUATE ( f + tan θ )", "formula-box", Radical(b =>
                {
                    b.AddContent(0, state.Radius);
                    b.AddContent(1, " × ");
                    b.AddContent(2, FPlusTan);
                }));
                builder.CloseRegion();

                builder.OpenRegion(38);
                RenderStep(builder, 5, "MULTIPLY INSIDE RADICAL", "formula-box",
                    Radical(b => b.AddContent(0, RadicalInner)));
                builder.CloseRegion();

                builder.OpenRegion(39);
                RenderStep(builder, 6, "EVALUATE SQUARE ROOT", "formula-box", b =>
                {
                    b.AddContent(0, "V = 5.67 × ");
                    b.AddContent(1, SqrtValue);
                });
                builder.CloseRegion();

                builder.OpenRegion(40);
                RenderStep(builder, 7, "MULTIPLY", "formula-box result", b =>
                {
                    b.AddContent(0, "V = ");
                    b.AddContent(1, state.Velocity);
                });
                builder.CloseRegion();

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Renders one labelled input row. An edit arrives through ValueChanged: setValue writes it
        /// into state and Formulate rechecks, and because the callback is created with this as
        /// receiver Blazor re-renders this component afterwards. MouseUp on the input is the drop
        /// target for a dragged saved variable.
        /// </summary>
        private void RenderVariableField(RenderTreeBuilder builder, string label, string symbol, decimal value,
            Action<decimal> setValue, Action<MouseEventArgs> onDrop, RenderFragment? extra)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "calc-field-label");
            builder.AddContent(4, label);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(7);
            builder.AddComponentParameter(8, "Value", value);
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                setValue(v);
                Formulate();
            }));
            builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(11, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(12, " ");
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "variable-symbol");
            builder.AddContent(15, symbol);
            builder.CloseElement();
            // extra may be null, in which case nothing is rendered here.
            builder.AddContent(16, extra);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one numbered step: a number badge, a caption and a box whose CSS class the
        /// caller picks ("formula-box result" marks the final step). Callers wrap each call in a
        /// region since its sequence numbers restart at 0.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int number, string label, string boxClass, RenderFragment box)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "step-number");
            builder.AddContent(4, number);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "step-content");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "step-label");
            builder.AddContent(9, label);
            builder.CloseElement();
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", boxClass);
            builder.AddContent(12, box);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private static RenderFragment Radical(RenderFragment content) => b =>
        {
            b.AddContent(0, "V = 5.67 × ");
            b.OpenElement(1, "span");
            b.AddAttribute(2, "class", "sqrt-wrapper");
            b.AddMarkupContent(3, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(4, "span");
            b.AddAttribute(5, "class", "sqrt-content");
            b.AddContent(6, content);
            b.CloseElement();
            b.CloseElement();
        };

        /// <summary>
        /// Recomputes after any input change. All three inputs at zero count as the blank starting
        /// form: the error is cleared and Calculate is skipped, leaving Velocity as it was. A
        /// negative radicand, e.g. r = 10, f = 0, θ = −10 giving 10 × (−0.176) ≈ −1.76, sets the
        /// error and also leaves Velocity as it was. Otherwise the error is cleared and the new
        /// velocity stored.
        /// </summary>
        private void Formulate()
        {
            if (state.Radius == 0 && state.CoF == 0 && state.AngleDegrees == 0)
            {
                errorMessage = null;
                return;
            }

            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }

            errorMessage = null;
            state.Velocity = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
        }

        /// <summary>
        /// State comes from the active tab page keyed by the calc type name, so values come back
        /// when the page is shown again; with no active page a fresh state is used instead.
        /// Formulate then sets errorMessage for the loaded inputs before the first render.
        /// </summary>
        protected override void OnInitialized()
        {
            state = (TabManager.GetActivePage()?
                         .GetOrCreateState<VelocityMaximumState>(ECalcType.VELOCITY_MAXIMUM.ToString())
                     ?? new VelocityMaximumState());

            Formulate();
        }

        /// <summary>
        /// Saves the current velocity under the active page's title, or "Calculator" with no page,
        /// along with the page's TabState, the inputs as general-format strings under keys r, f and
        /// a, and the text of the seven steps. The button that calls this renders only without an
        /// error, so BuildSteps never sees a negative radicand here.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state.Velocity,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "r", state.Radius.ToString("G") },
                    { "f", state.CoF.ToString("G") },
                    { "a", state.AngleDegrees.ToString("G") }
                },
                BuildSteps());
        }

        /// <summary>
        /// Applies a dragged value only when a drag is active and carries a value; the drag is
        /// ended before recomputing. The other two drop handlers do the same for their own input.
        /// </summary>
        private void OnDropRadius(MouseEventArgs a)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val)
            {
                state.Radius = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropCoF(MouseEventArgs a)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropAngleDegrees(MouseEventArgs a)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val)
            {
                state.AngleDegrees = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Converts degrees to radians for Math.Tan, which works in double; θ = 30 gives about
        /// 0.577.
        /// </summary>
        private decimal TanTheta => (decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180);
        private decimal FPlusTan => state.CoF + TanTheta;
        /// <summary>
        /// Worked chain: r = 100, f = 0.2, θ = 0 gives TanTheta 0, FPlusTan 0.2, RadicalInner 20
        /// and SqrtValue ≈ 4.472. Formulate checks RadicalInner's sign to reject input before any
        /// root is taken.
        /// </summary>
        private decimal RadicalInner => state.Radius * FPlusTan;
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// Plain-text copy of the rendered steps for saving; each line is formatted from the
        /// current state and derived properties at call time, so it matches what is on screen.
        /// </summary>
        private List<FormulaStep> BuildSteps() =>
        [
            new FormulaStep { Label = "FORMULA", Content = "V = 5.67 × √( r × ( f + tan θ ) )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} + tan( {state.AngleDegrees}° ) ) )" },
            new FormulaStep { Label = "EVALUATE tan( θ )", Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} + {TanTheta} ) )" },
            new FormulaStep { Label = "EVALUATE ( f + tan θ )", Content = $"V = 5.67 × √( {state.Radius} × {FPlusTan} )" },
            new FormulaStep { Label = "MULTIPLY INSIDE RADICAL", Content = $"V = 5.67 × √( {RadicalInner} )" },
            new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"V = 5.67 × {SqrtValue}" },
            new FormulaStep { Label = "MULTIPLY", Content = $"V = {state.Velocity}" }
        ];

        #region Cool Function
        /// <summary>
        /// Opens TComponent in a tab linked to the active page, passing the current coefficient of
        /// friction. When that tab reports a new value, the callback writes it into this page's
        /// state and recomputes, and with this as receiver Blazor re-renders this calculator.
        /// </summary>
        private void AddChildTab<TComponent>(string title)
            where TComponent : IComponent
        {
            RenderFragment fragment = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // state.CoF is read each time the fragment renders, not once when the tab is
                // opened.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v =>
                    {
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };

            TabManager.AddLinkedTab(
                TabManager.GetActivePage(),
                title,
                fragment);
        }
        #endregion
    }
}
