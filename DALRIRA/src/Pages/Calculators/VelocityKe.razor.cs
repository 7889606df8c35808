/*
 * A Blazor page that computes velocity from kinetic energy and weight with V = √(64.4 × KE / w),
 * building its markup by hand with RenderTreeBuilder. The inputs and result live in a
 * VelocityKeState taken from the active tab, so values persist with that tab. Each typed edit or
 * drag-and-drop into an input writes the state and then calls Formulate. Formulate validates the
 * inputs and either sets errorMessage or recomputes VelocityKe through VelocityKeCalc.
 * BuildRenderTree reads errorMessage to choose between an error banner and the result plus
 * step-by-step card, and AddVariable saves the result with its inputs and a text copy of the
 * steps.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using global::Calculators.KineticEnergyWork;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    [Route("/VelocityKe")]
    public class VelocityKe : ComponentBase
    {
        /// <summary>
        /// The injected services are assigned by dependency injection before OnInitialized, so the
        /// null! initialisers only silence nullable warnings.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        [Inject] private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Stays null until OnInitialized assigns it, and BuildRenderTree dereferences it, so
        /// nothing may render or call Formulate before initialisation.
        /// </summary>
        VelocityKeState state = null!;
        private VelocityKeCalc calc = new();
        /// <summary>
        /// A null value means no error. Any other value swaps the result column for a banner and
        /// suppresses the whole step-by-step card.
        /// </summary>
        private string? errorMessage;

        /// <summary>
        /// The sequence numbers are fixed literals that Blazor's diffing uses to match frames
        /// between renders. They must stay constant for each source position, even across the
        /// conditional branches and the early return below.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Velocity with KE and Weight");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            // Inputs column
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Kinetic Energy (ft-lbs)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.KineticEnergy);
            // The callback is created with this as its receiver, so the component re-renders after
            // the state is written and Formulate has updated errorMessage and VelocityKe.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.KineticEnergy = v;
                Formulate();
            }));
            // A mouse-up over the input completes a drag from VariableDragService, and OnDropKE
            // copies the dragged value into KE.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropKE));
            builder.AddComponentParameter(19, "AriaLabel", "Kinetic Energy (ft-lbs)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">KE</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "field");
            builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Weight (lbs)</label>\r\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(28);
            builder.AddComponentParameter(29, "Value", state.Weight);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Weight = v;
                Formulate();
            }));
            // Same drop handling as the KE field, but the dragged value is written to Weight.
            builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropWeight));
            builder.AddComponentParameter(32, "AriaLabel", "Weight (lbs)");
            builder.CloseComponent();
            builder.AddContent(33, " ");
            builder.AddMarkupContent(34, "<span class=\"variable-symbol\">W</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n        ");

            // Result column
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "col-lg-6");
            builder.AddMarkupContent(38, "<div class=\"calc-card-label\">Result</div>");
            // The banner and the result share one column, so only one of them is ever shown.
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
                builder.AddMarkupContent(45, "<div class=\"formula-line\"></div>\r\n                    ");
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "formula-line result-line");
                builder.AddContent(48, "V = ");
                // When both inputs are zero, Formulate returns before recomputing, so this shows
                // whatever VelocityKe the state already held.
                builder.AddContent(49, state.VelocityKe);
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

            // Returning here leaves out the step card entirely when there is an error, so none of
            // the step values below are computed for invalid input.
            if (errorMessage != null)
                return;

            // Step-by-step card
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(56, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "pemdas-steps");
            builder.AddMarkupContent(59, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">V = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 64.4 × KE / w </span></span></div></div></div>\r\n        ");

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "pemdas-step");
            builder.AddMarkupContent(62, "<div class=\"step-number\">2</div>\r\n            ");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "step-content");
            builder.AddMarkupContent(65, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "formula-box");
            builder.AddContent(68, "V = ");
            builder.OpenElement(69, "span");
            builder.AddAttribute(70, "class", "sqrt-wrapper");
            builder.AddMarkupContent(71, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(72, "span");
            builder.AddAttribute(73, "class", "sqrt-content");
            builder.AddMarkupContent(74, " 64.4 × ");
            // A zero input shows its symbol instead of 0, so an untouched field reads as the
            // formula. For example, KE = 0 shows "KE" and KE = 100 shows "100".
            builder.AddContent(75, state.KineticEnergy == 0m ? "KE" : state.KineticEnergy.ToString());
            builder.AddContent(76, " / ");
            builder.AddContent(77, state.Weight == 0m ? "w" : state.Weight.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(78, "\r\n        ");

            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "pemdas-step");
            builder.AddMarkupContent(81, "<div class=\"step-number\">3</div>\r\n            ");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "step-content");
            builder.AddMarkupContent(84, "<div class=\"step-label\">EVALUATE NUMERATOR (64.4 × KE)</div>\r\n                ");
            builder.OpenElement(85, "div");
            builder.AddAttribute(86, "class", "formula-box");
            builder.AddContent(87, "V = ");
            builder.OpenElement(88, "span");
            builder.AddAttribute(89, "class", "sqrt-wrapper");
            builder.AddMarkupContent(90, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(91, "span");
            builder.AddAttribute(92, "class", "sqrt-content");
            builder.AddContent(93, Numerator644KE);
            builder.AddContent(94, " / ");
            // Weight is shown raw here. The only way to reach this point with a zero weight is
            // when both inputs are zero, and then it prints 0.
            builder.AddContent(95, state.Weight);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(96, "\r\n        ");

            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "pemdas-step");
            builder.AddMarkupContent(99, "<div class=\"step-number\">4</div>\r\n            ");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "step-content");
            builder.AddMarkupContent(102, "<div class=\"step-label\">EVALUATE INSIDE RADICAL (÷ w)</div>\r\n                ");
            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "formula-box");
            builder.AddContent(105, "V = ");
            builder.OpenElement(106, "span");
            builder.AddAttribute(107, "class", "sqrt-wrapper");
            builder.AddMarkupContent(108, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(109, "span");
            builder.AddAttribute(110, "class", "sqrt-content");
            // With KE = 100 and W = 10, the numerator is 6440.0, so this shows 644.
            builder.AddContent(111, RadicalInner);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(112, "\r\n        ");

            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "pemdas-step");
            builder.AddMarkupContent(115, "<div class=\"step-number\">5</div>\r\n            ");
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "step-content");
            builder.AddMarkupContent(118, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                ");
            builder.OpenElement(119, "div");
            builder.AddAttribute(120, "class", "formula-box result");
            builder.AddContent(121, "V = ");
            builder.AddContent(122, state.VelocityKe);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The state is keyed by the VELOCITY_KE calculator name on the active page, so reopening
        /// the tab restores the same inputs. With no active page, a fresh state tied to no tab is
        /// used. Formulate then runs so errorMessage matches the restored inputs before the first
        /// render.
        /// </summary>
        protected override void OnInitialized()
        {
            state = this.TabManager.GetActivePage()?.GetOrCreateState<VelocityKeState>(ECalcType.VELOCITY_KE.ToString())
                    ?? new VelocityKeState();
            Formulate();
        }

        /// <summary>
        /// The title falls back to "Calculator" when there is no active page, and TabState may be
        /// null in that case. Inputs are stored as "G"-formatted strings under the keys "Ke" and
        /// "W", alongside the steps built by BuildSteps.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                this.TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state.VelocityKe,
                this.TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "Ke", state.KineticEnergy.ToString("G") },
                    { "W", state.Weight.ToString("G") },
                },
                BuildSteps()
            );
        }

        /// <summary>
        /// This mirrors the five rendered steps as plain text, so label or wording changes must be
        /// made in both places. Unlike the rendered step 2, it prints zero inputs as 0 rather than
        /// as their symbols.
        /// </summary>
        private List<FormulaStep> BuildSteps() =>
        [
            new() { Label = "FORMULA",                         Content = "V = √( 64.4 × KE / w )" },
            new() { Label = "SUBSTITUTE KNOWN VALUES",         Content = $"V = √( 64.4 × {state.KineticEnergy} / {state.Weight} )" },
            new() { Label = "EVALUATE NUMERATOR (64.4 × KE)",  Content = $"V = √( {Numerator644KE} / {state.Weight} )" },
            new() { Label = "EVALUATE INSIDE RADICAL (÷ w)",   Content = $"V = √( {RadicalInner} )" },
            new() { Label = "TAKE THE SQUARE ROOT — RESULT",   Content = $"V = {state.VelocityKe}" },
        ];

        /// <summary>
        /// The drop only acts while a drag is in progress and carries a value. A mouse-up during a
        /// drag with no value leaves the drag open, because EndDrag is called only after a value is
        /// applied.
        /// </summary>
        private void OnDropKE(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is { } v) { state.KineticEnergy = v; dragService.EndDrag(); Formulate(); }
            }
        }

        /// <summary>
        /// Same flow as OnDropKE, but the dropped value is written to Weight.
        /// </summary>
        private void OnDropWeight(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is { } v) { state.Weight = v; dragService.EndDrag(); Formulate(); }
            }
        }

        /// <summary>
        /// For example, KE = 50 gives 64.4m × 50 = 3220.0 as a decimal.
        /// </summary>
        private decimal Numerator644KE => 64.4m * state.KineticEnergy;

        /// <summary>
        /// The zero-weight guard matters because the both-zero case still renders the step card.
        /// Without it, that render would throw DivideByZeroException from the decimal division.
        /// </summary>
        private decimal RadicalInner =>
            state.Weight != 0m
                ? Numerator644KE / state.Weight
                : 0m;

        /// <summary>
        /// The checks run in order. Both inputs zero clears the error without recomputing, so a
        /// blank form shows no banner. A zero Weight is checked before RadicalInner is read. A
        /// negative radicand is rejected before VelocityKeCalc is called.
        /// </summary>
        private void Formulate()
        {
            if (state.KineticEnergy == 0m && state.Weight == 0m)
            {
                errorMessage = null;
                return;
            }

            if (state.Weight == 0m)
            {
                errorMessage = "Cannot divide by a zero Weight. Please check your inputs.";
                return;
            }

            // This happens when exactly one input is negative. For example, KE = -100 and W = 10
            // give -644 and the error.
            if (RadicalInner < 0m)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }

            errorMessage = null;
            // VelocityKe is only written here, so every error path leaves the previous result in
            // the state. Calculate receives the raw inputs, not RadicalInner.
            state.VelocityKe = calc.Calculate(state.KineticEnergy, state.Weight);
        }
    }
}
