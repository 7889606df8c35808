/*
 * Renders a minimum-speed calculator page by building its Blazor render tree by hand. The page has
 * three decimal inputs (radius, friction coefficient, angle in degrees), a result panel and a
 * seven-step worked breakdown. Every path that changes an input ends in Formulate, which either
 * sets an error message or recomputes Speed: typing, dropping a dragged variable, or a value
 * pushed back from a linked friction tab. The on-screen steps and the steps saved with a variable
 * are both built from the same computed properties, so they show the same intermediate numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;
using DALRIRA.Shared;
using DataProvider.Services;
using Calculators.Searle;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    [Route("/SpeedMinimum")]
    public class SpeedMinimum : ComponentBase
    {
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// One calculator instance per component; Formulate delegates the final speed to it.
        /// </summary>
        private SpeedMinimumCalc calc = new SpeedMinimumCalc();
        /// <summary>
        /// Assigned in OnInitialized, which runs before the first BuildRenderTree, so rendering can
        /// read it without null checks.
        /// </summary>
        private DataProvider.Models.SpeedMinimumState state = default!;
        /// <summary>
        /// Null means valid or untouched inputs; when set, the result panel, save button and step
        /// card are all replaced or hidden.
        /// </summary>
        private string? errorMessage;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Minimum Speed (Searle)");
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
            // 9, 10 and 11 are region sequence numbers, because RenderField opens a region, so
            // each field's inner sequences can restart at 0 without clashing.
            RenderField(builder, 9, "Radius (ft)", state.Radius, v => state.Radius = v, OnDropRadius, "r");
            RenderField(builder, 10, "Coefficient of Friction (decimal)", state.CoF, v => state.CoF = v, OnDropCoF, "f",
                b =>
                {
                    b.OpenElement(0, "a");
                    b.AddAttribute(1, "class", "btn");
                    // Opens a linked tab for the friction calculator; the value chosen there comes
                    // back through the callback set up in AddChildTab.
                    b.AddAttribute<MouseEventArgs>(2, "onclick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
                    b.AddContent(3, "Calculate Coefficient of Friction");
                    b.CloseElement();
                });
            RenderField(builder, 11, "Angle Degrees", state.AngleDegrees, v => state.AngleDegrees = v, OnDropAngleDegrees, "θ");
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-lg-6");
            builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
            // On error the save button is not rendered, so a Speed left over from earlier inputs
            // cannot be saved alongside inputs that produce a negative radical.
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
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "formula-line");
                builder.AddContent(23, SqrtFormula(" r × ( f - tan θ ) "));
                builder.CloseElement();
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "formula-line result-line");
                builder.AddContent(26, "s = ");
                // Shows Speed as last stored. When all three inputs are zero, Formulate skips the
                // calculation, so this keeps whatever value the state already held.
                builder.AddContent(27, state.Speed);
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(28, "button");
                builder.AddAttribute<MouseEventArgs>(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(30, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // The step card is hidden on error because SqrtValue would take the root of a negative
            // number, giving NaN, and casting NaN to decimal throws OverflowException.
            if (errorMessage == null)
            {
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "dark-card calc-step-card");
                builder.AddMarkupContent(33, "<div class=\"calc-card-label\">Step-by-Step</div>");
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "pemdas-steps");
                RenderStep(builder, 36, 1, "FORMULA", SqrtFormula(" r × ( f - tan θ ) "));
                RenderStep(builder, 37, 2, "SUBSTITUTE KNOWN VALUES",
                    SqrtFormula($"{state.Radius} × ( {state.CoF} - tan( {state.AngleDegrees}° ) ) "));
                RenderStep(builder, 38, 3, "EVALUATE tan( θ )",
                    SqrtFormula($"{state.Radius} × ( {state.CoF} - {TanTheta} ) "));
                RenderStep(builder, 39, 4, "EVALUATE ( f - tan θ )",
                    SqrtFormula($"{state.Radius} × {FMinusTan}"));
                RenderStep(builder, 40, 5, "MULTIPLY INSIDE RADICAL",
                    SqrtFormula($"{RadicalInner}"));
                RenderStep(builder, 41, 6, "EVALUATE SQUARE ROOT",
                    b => b.AddContent(0, $"s = 3.86 × {SqrtValue}"));
                RenderStep(builder, 42, 7, "MULTIPLY",
                    b => b.AddContent(0, $"s = {state.Speed}"), "formula-box result");
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Each input is two-way: ValueChanged runs the setter and then Formulate, and MouseUp
        /// routes to the field's drop handler so a dragged variable can be released onto the input.
        /// </summary>
        private void RenderField(RenderTreeBuilder builder, int sequence, string label, decimal value,
            Action<decimal> setValue, Action<MouseEventArgs> onDrop, string symbol, RenderFragment? extra = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(5);
            builder.AddComponentParameter(6, "Value", value);
            builder.AddComponentParameter(7, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
            builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(9, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(10, " ");
            builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
            // Only the friction field passes extra content, which is its button for opening the
            // friction calculator.
            if (extra != null)
            {
                builder.AddContent(12, " ");
                builder.AddContent(13, extra);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns a fragment rather than rendering directly, so the same formula shape serves both
        /// the result panel and the first five steps. The inner expression goes inside the
        /// sqrt-content span.
        /// </summary>
        private static RenderFragment SqrtFormula(string inner) => b =>
        {
            b.AddContent(0, "s = 3.86 × ");
            b.OpenElement(1, "span");
            b.AddAttribute(2, "class", "sqrt-wrapper");
            b.AddMarkupContent(3, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(4, "span");
            b.AddAttribute(5, "class", "sqrt-content");
            b.AddContent(6, inner);
            b.CloseElement();
            b.CloseElement();
        };

        /// <summary>
        /// boxClass lets the final step use "formula-box result" while the other steps keep the
        /// default box.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label,
            RenderFragment box, string boxClass = "formula-box")
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "step-content");
            builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", boxClass);
            builder.AddContent(8, box);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns early without touching Speed in both guarded cases, so only valid, non-blank
        /// inputs update the result.
        /// </summary>
        private void Formulate()
        {
            // An all-zero form is treated as untouched, not as an error, so a fresh page opens
            // without a red banner.
            if (state.Radius == 0 && state.CoF == 0 && state.AngleDegrees == 0) { errorMessage = null; return; }
            // For example, r=100, f=0.1, θ=10° gives tan θ≈0.1763, f − tan θ≈−0.0763 and
            // inner≈−7.63, so the error is set.
            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }
            errorMessage = null;
            state.Speed = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
        }

        /// <summary>
        /// State must be resolved before Formulate runs. It is fetched from the active tab page
        /// under the calculator-type key, or created fresh when there is no active page.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.SpeedMinimumState>(DataProvider.ECalcType.SPEED_MINIMUM.ToString())
                    ?? new DataProvider.Models.SpeedMinimumState();
            Formulate();
        }

        /// <summary>
        /// Stores Speed under the page title, or "Calculator" when there is no active page, with
        /// the tab state. Inputs are keyed r, f and a, so the angle is saved under "a", not θ. The
        /// same step list shown on screen is saved in text form.
        /// </summary>
        private void AddVariable() =>
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["r"] = state.Radius.ToString("G"),
                    ["f"] = state.CoF.ToString("G"),
                    ["a"] = state.AngleDegrees.ToString("G"),
                },
                BuildSteps()
            );

        /// <summary>
        /// Mouse-ups without an active drag carrying a value are ignored. The drag is ended before
        /// recalculating so the value is consumed only once.
        /// </summary>
        private void OnDropRadius(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue.HasValue)
            {
                state.Radius = dragService.CurrentValue.Value;
                dragService.EndDrag();
                Formulate();
            }
        }
        private void OnDropCoF(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue.HasValue)
            {
                state.CoF = dragService.CurrentValue.Value;
                dragService.EndDrag();
                Formulate();
            }
        }
        private void OnDropAngleDegrees(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue.HasValue)
            {
                state.AngleDegrees = dragService.CurrentValue.Value;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Converts degrees to radians in double because Math.Tan has no decimal overload, then
        /// casts back. Like the properties below, it is recomputed on every read.
        /// </summary>
        private decimal TanTheta => (decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0);
        private decimal FMinusTan => state.CoF - TanTheta;
        private decimal RadicalInner => state.Radius * FMinusTan;
        /// <summary>
        /// Read only while rendering steps or saving, and both happen only when there is no error,
        /// so RadicalInner is non-negative here.
        /// </summary>
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// Builds the same seven steps as the step card, written with parentheses instead of the
        /// radical span so they can be stored as plain strings.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA",
              Content = $"s = 3.86 × √( r × ( f - tan θ ) )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
              Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} - tan( {state.AngleDegrees}° ) ) )" },
            new FormulaStep { Label = "EVALUATE tan( θ )",
              Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} - {TanTheta} ) )" },
            new FormulaStep { Label = "EVALUATE ( f - tan θ )",
              Content = $"s = 3.86 × √( {state.Radius} × {FMinusTan} )" },
            new FormulaStep { Label = "MULTIPLY INSIDE RADICAL",
              Content = $"s = 3.86 × √( {RadicalInner} )" },
            new FormulaStep { Label = "EVALUATE SQUARE ROOT",
              Content = $"s = 3.86 × {SqrtValue}" },
            new FormulaStep { Label = "MULTIPLY",
              Content = $"s = {state.Speed}" },
        };


        /// <summary>
        /// The child tab receives the current coefficient. Its change callback writes back into
        /// this page's state and reruns Formulate, so a friction result computed in the linked tab
        /// updates this result.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment fragment = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
                builder.CloseComponent();
            };
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, fragment);
        }
    }
}
