/*
 * Renders a minimum-velocity calculator whose three decimal inputs (radius, coefficient of
 * friction, angle in degrees) live in a VelocityMinimumState object set up in OnInitialized, which
 * must run before the first render reads it. Every path that changes an input writes the new value
 * into that state and then calls Formulate, which stores the calculator's answer in
 * state.Velocity. These paths are typing into a field, dropping a dragged variable onto it, or a
 * linked coefficient-of-friction tab reporting back. The page shows the formula, the result and a
 * seven-step breakdown whose intermediate numbers come from the TanTheta, FMinusTan, RadicalInner
 * and SqrtValue properties here, not from the calculator. Save Variable passes the result, the
 * inputs and a text copy of the same steps from BuildSteps to the saved-variables service.
 */
using DALRIRA.Shared;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// The component has no template markup; everything it shows is emitted by BuildRenderTree
    /// below.
    /// </summary>
    [Route("/VelocityMinimum")]
    public class VelocityMinimum : ComponentBase
    {

        /// <summary>
        /// Shared drag state: the drop handlers read its current value and end the drag once they
        /// have used it.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        /// <summary>
        /// Receives the result, inputs and steps when Save Variable is clicked.
        /// </summary>
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        /// <summary>
        /// Supplies the active page, which holds this calculator's state and owns any linked child
        /// tabs.
        /// </summary>
        [Inject] ITabManager TabManager { get; set; } = null!;

        #region State

        /// <summary>
        /// Produces the velocity from radius, friction and angle; only Formulate calls it, and its
        /// result is the V that is displayed and saved.
        /// </summary>
        private global::Calculators.Searle.VelocityMinimumCalc calc = new global::Calculators.Searle.VelocityMinimumCalc();
        /// <summary>
        /// Assigned in OnInitialized before any render; null! only silences the nullable warning,
        /// so reading it earlier would throw a NullReferenceException.
        /// </summary>
        private VelocityMinimumState state = null!;

        #endregion
        #region Markup

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers come from one running counter. The tree has no branches or loops,
            // so each render gives every frame the same number, which Blazor's diffing depends on;
            // a conditional block added here would shift every number after it between renders.
            int seq = 0;

            builder.OpenComponent<FormulaHeading>(seq++);
            builder.AddComponentParameter(seq++, "Title", "Minimum Velocity (Searle)");
            builder.CloseComponent();
            builder.AddMarkupContent(seq++, "\r\n\r\n");

            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "dark-card calc-inputs-card");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "row g-4");

            // Variables column
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "col-lg-6");
            builder.AddMarkupContent(seq++, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            // Radius
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "field");
            builder.AddMarkupContent(seq++, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(seq++);
            // Value plus ValueChanged form a two-way binding: the box shows state.Radius, and each
            // edit writes it back and recomputes. Passing this as the callback receiver makes the
            // component re-render afterwards, so the result and steps refresh.
            builder.AddComponentParameter(seq++, "Value", state.Radius);
            builder.AddComponentParameter(seq++, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.Radius = v;
                    Formulate();
                }));
            // Lets a variable dragged from elsewhere be dropped onto this field; OnDropRadius
            // decides whether the mouse-up counts as a drop.
            builder.AddComponentParameter(seq++, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
            builder.CloseComponent();
            builder.AddContent(seq++, " ");
            builder.AddMarkupContent(seq++, "<span class=\"variable-symbol\">r</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Coefficient of friction
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "field");
            builder.AddMarkupContent(seq++, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(seq++);
            // Same binding pattern as the radius field, writing state.CoF.
            builder.AddComponentParameter(seq++, "Value", state.CoF);
            builder.AddComponentParameter(seq++, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.CoF = v;
                    Formulate();
                }));
            builder.AddComponentParameter(seq++, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.CloseComponent();
            builder.AddContent(seq++, " ");
            builder.AddMarkupContent(seq++, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(seq++, "a");
            builder.AddAttribute(seq++, "class", "btn");
            // Opens a linked tab for working out the coefficient of friction; AddChildTab wires
            // that tab's answer back into f.
            builder.AddAttribute(seq++, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(seq++, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Angle
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "field");
            builder.AddMarkupContent(seq++, "<label class=\"calc-field-label\">Angle Degrees</label>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(seq++);
            // Same binding pattern, writing state.AngleDegrees; the value is treated as degrees
            // and converted to radians only in TanTheta.
            builder.AddComponentParameter(seq++, "Value", state.AngleDegrees);
            builder.AddComponentParameter(seq++, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.AngleDegrees = v;
                    Formulate();
                }));
            builder.AddComponentParameter(seq++, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAngleDegrees));
            builder.CloseComponent();
            builder.AddContent(seq++, " ");
            builder.AddMarkupContent(seq++, "<span class=\"variable-symbol\">θ</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n        ");

            // Result column
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "col-lg-6");
            builder.AddMarkupContent(seq++, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "calc-result-formula");
            // Static formula text; it is not generated from the calculator, so it describes the
            // breakdown below rather than calc.Calculate itself.
            builder.AddMarkupContent(seq++, "<div class=\"formula-line\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f - tan θ ) </span></span></div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-line result-line");
            builder.AddContent(seq++, "V = ");
            // Shows the calculator's stored result, which is only updated by Formulate.
            builder.AddContent(seq++, state.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");
            builder.OpenElement(seq++, "button");
            // Saves the current result together with its inputs and steps.
            builder.AddAttribute(seq++, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(seq++, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n");

            // Step-by-step card
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(seq++, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-steps");

            // Step 1
            builder.AddMarkupContent(seq++, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f - tan θ ) </span></span></div></div></div>\r\n            ");

            // Step 2
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-step");
            builder.AddMarkupContent(seq++, "<div class=\"step-number\">2</div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "step-content");
            builder.AddMarkupContent(seq++, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-box");
            builder.AddMarkupContent(seq++, "V = 5.67 × ");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-wrapper");
            builder.AddMarkupContent(seq++, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-content");
            // Step 2 shows the raw inputs exactly as entered, with the angle still in degrees.
            builder.AddContent(seq++, state.Radius);
            builder.AddMarkupContent(seq++, " × ( ");
            builder.AddContent(seq++, state.CoF);
            builder.AddContent(seq++, " - tan( ");
            builder.AddContent(seq++, state.AngleDegrees);
            builder.AddMarkupContent(seq++, "° ) ) ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Step 3
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-step");
            builder.AddMarkupContent(seq++, "<div class=\"step-number\">3</div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "step-content");
            builder.AddMarkupContent(seq++, "<div class=\"step-label\">EVALUATE tan( θ )</div>\r\n                    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-box");
            builder.AddMarkupContent(seq++, "V = 5.67 × ");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-wrapper");
            builder.AddMarkupContent(seq++, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-content");
            builder.AddContent(seq++, state.Radius);
            builder.AddMarkupContent(seq++, " × ( ");
            builder.AddContent(seq++, state.CoF);
            builder.AddContent(seq++, " - ");
            // Rounded to six decimals, so steps 3 and 4 show a tidy value rather than the full
            // double result.
            builder.AddContent(seq++, TanTheta);
            builder.AddContent(seq++, " ) ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Step 4
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-step");
            builder.AddMarkupContent(seq++, "<div class=\"step-number\">4</div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "step-content");
            builder.AddMarkupContent(seq++, "<div class=\"step-label\">EVALUATE ( f - tan θ )</div>\r\n                    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-box");
            builder.AddMarkupContent(seq++, "V = 5.67 × ");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-wrapper");
            builder.AddMarkupContent(seq++, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-content");
            builder.AddContent(seq++, state.Radius);
            builder.AddMarkupContent(seq++, " × ");
            // Shows f minus tan θ already rounded to six decimals, the same value RadicalInner
            // multiplies.
            builder.AddContent(seq++, FMinusTan);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Step 5
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-step");
            builder.AddMarkupContent(seq++, "<div class=\"step-number\">5</div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "step-content");
            builder.AddMarkupContent(seq++, "<div class=\"step-label\">MULTIPLY INSIDE RADICAL</div>\r\n                    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-box");
            builder.AddMarkupContent(seq++, "V = 5.67 × ");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-wrapper");
            builder.AddMarkupContent(seq++, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(seq++, "span");
            builder.AddAttribute(seq++, "class", "sqrt-content");
            // Rounded to four decimals before the square root, so step 6 works from the value
            // shown here.
            builder.AddContent(seq++, RadicalInner);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Step 6
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-step");
            builder.AddMarkupContent(seq++, "<div class=\"step-number\">6</div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "step-content");
            builder.AddMarkupContent(seq++, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-box");
            builder.AddMarkupContent(seq++, "V = 5.67 × ");
            // A negative radicand is shown as 0 here instead of a square root.
            builder.AddContent(seq++, SqrtValue);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(seq++, "\r\n            ");

            // Step 7
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "pemdas-step");
            builder.AddMarkupContent(seq++, "<div class=\"step-number\">7</div>\r\n                ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "step-content");
            builder.AddMarkupContent(seq++, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
            builder.OpenElement(seq++, "div");
            builder.AddAttribute(seq++, "class", "formula-box result");
            builder.AddContent(seq++, "V = ");
            // Step 7 repeats state.Velocity from the calculator; it is not computed as 5.67 times
            // the SqrtValue shown in step 6.
            builder.AddContent(seq++, state.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion
        #region Lifecycle Methods

        /// <summary>
        /// Central recompute point: every handler that changes an input calls this after writing
        /// the state, so the result always reflects the latest values.
        /// </summary>
        private void Formulate()
        {
            state.Velocity =
                calc.Calculate(
                state.Radius,
                state.CoF,
                state.AngleDegrees
                );
        }

        protected override void OnInitialized()
        {
            // Asks the active page for a state object keyed by the calculator type name, so
            // reopening the page can bring back earlier inputs. With no active page a fresh state
            // is used, and those values then live only as long as this component instance.
            state = TabManager.GetActivePage()?.GetOrCreateState<VelocityMinimumState>(
                ECalcType.VELOCITY_MINIMUM.ToString()) ?? new();
        }

        #endregion
        #region Event Handlers

        private void AddVariable()
        {
            // The entry is labelled with the active page's title, or "Calculator" when there is no
            // active page. Inputs are stored as text in "G" format under short keys, and the steps
            // are a snapshot taken at click time.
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
                BuildSteps()
            );
        }

        private void OnDropRadius(MouseEventArgs c)
        {
            // Only a mouse-up during an active drag whose value is a decimal counts as a drop; any
            // other mouse-up leaves the field and the drag untouched.
            if (dragService.IsDragging && dragService.CurrentValue is decimal value)
            {
                state.Radius = value;
                // The drag is ended only after its value has been taken, so one dragged variable
                // fills one field.
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropCoF(MouseEventArgs c)
        {
            // Same drop rule as OnDropRadius, applied to the coefficient of friction.
            if (dragService.IsDragging && dragService.CurrentValue is decimal value)
            {
                state.CoF = value;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropAngleDegrees(MouseEventArgs c)
        {
            // Same drop rule, applied to the angle; the dropped number is taken as degrees.
            if (dragService.IsDragging && dragService.CurrentValue is decimal value)
            {
                state.AngleDegrees = value;
                dragService.EndDrag();
                Formulate();
            }
        }

        #endregion
        #region Steps for Formula

        /// <summary>
        /// Converts degrees to radians before Math.Tan and rounds to six places. For example, 45°
        /// gives π/4, whose tangent as a double is just under 1, and rounding turns it into
        /// 1.000000.
        /// </summary>
        private decimal TanTheta => Math.Round(
					(decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0), 6);
				/// <summary>
				/// For example, f = 0.7 and θ = 0 give tan θ = 0 and a result of 0.7; with θ = 45°
				/// it is 0.7 − 1.000000 = −0.3.
				/// </summary>
				private decimal FMinusTan => Math.Round(state.CoF - TanTheta, 6);
				/// <summary>
				/// Built from the rounded FMinusTan, then rounded to four places; r = 100 with 0.7
				/// gives 70.0, and with −0.3 gives −30.0.
				/// </summary>
				private decimal RadicalInner => Math.Round(state.Radius * FMinusTan, 4);
				/// <summary>
				/// A negative radicand gives 0 instead of calling Math.Sqrt, which would return NaN
				/// and then fail in the decimal cast. For example, 70.0 gives 8.366600, and −30.0
				/// gives 0.
				/// </summary>
				private decimal SqrtValue => RadicalInner < 0 ? 0m : Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);

        /// <summary>
        /// Text copy of the seven rendered steps, built from the same properties and state, so
        /// saved steps match what the page shows at the moment of saving.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA", Content = "V = 5.67 × √( r × ( f - tan θ ) )" },
            new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} - tan( {state.AngleDegrees}° ) ) )" },
            new() { Label = "EVALUATE tan( θ )", Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} - {TanTheta} ) )" },
            new() { Label = "EVALUATE ( f - tan θ )", Content = $"V = 5.67 × √( {state.Radius} × {FMinusTan} )" },
            new() { Label = "MULTIPLY INSIDE RADICAL", Content = $"V = 5.67 × √( {RadicalInner} )" },
            new() { Label = "EVALUATE SQUARE ROOT", Content = $"V = 5.67 × {SqrtValue}" },
            new() { Label = "MULTIPLY", Content = $"V = {state.Velocity}" }
        };

        #endregion
        #region Child Tabs

        /// <summary>
        /// Builds a fragment that hosts TComponent and opens it as a tab linked to the current
        /// page, passing f in and taking the child's answer back out.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment childContent = builder =>
            {
                int seq = 0;
                builder.OpenComponent(seq++, typeof(TComponent));
                // Read when the fragment renders, not when the tab is created, so the child
                // receives the current f at each render.
                builder.AddAttribute(seq++, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(seq++, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v =>
                    {
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };
            // The child tab is linked to whichever page is active at click time.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
        }

        #endregion
    }
}
