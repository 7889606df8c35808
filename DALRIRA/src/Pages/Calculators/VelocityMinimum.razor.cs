/*
 * A Blazor page that computes a minimum velocity from a radius, a coefficient of friction and an
 * angle in degrees, and shows the result beside a worked step-by-step breakdown of V = 5.67 × √( r
 * × ( f - tan θ ) ). Inputs live in a VelocityMinimumState that OnInitialized takes from the
 * active tab page, so a tab keeps its values. Typing into a DecimalInput, dropping a dragged value
 * from VariableDragService, or a change coming back from the linked friction tab each writes one
 * field and then calls Formulate. Formulate either sets errorMessage or stores
 * VelocityMinimumCalc's result. BuildRenderTree reads errorMessage to choose between an error
 * banner and the result and step cards, which use the derived properties TanTheta through
 * SqrtValue.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Calculators.Searle;

namespace DALRIRA.Pages.Calculators
{
    [Route("/VelocityMinimum")]
    public class VelocityMinimum : ComponentBase
    {
        /// <summary>
        /// Shared drag state: the drop handlers read its current value and end the drag once they
        /// use it.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Only Calculate is called on this instance, so it holds no per-input state of its own
        /// here.
        /// </summary>
        private VelocityMinimumCalc calc = new VelocityMinimumCalc();
        /// <summary>
        /// Null until OnInitialized assigns it; Blazor runs OnInitialized before the first render,
        /// which BuildRenderTree depends on.
        /// </summary>
        private VelocityMinimumState state = default!;
        /// <summary>
        /// Non-null means the last Formulate call rejected the inputs; it swaps the result card for
        /// a banner and hides the whole step card.
        /// </summary>
        private string? errorMessage;

        /// <summary>
        /// Sequence numbers are fixed literals that the renderer uses to diff successive renders,
        /// so each must stay unique and tied to its position; new content needs fresh numbers
        /// rather than reused or shifted ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Minimum Velocity (Searle)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            // Two-way binding by hand: Value pushes the stored radius in, and ValueChanged writes
            // the edit back and recomputes; an EventCallback created with this as receiver
            // re-renders this page afterwards.
            builder.AddComponentParameter(16, "Value", state.Radius);
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.Radius = v;
                Formulate();
            }));
            // Releasing the mouse over the input counts as a drop target for a dragged saved
            // value.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
            builder.AddComponentParameter(19, "AriaLabel", "Radius (ft)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">r</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "field");
            builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(28);
            builder.AddComponentParameter(29, "Value", state.CoF);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.CoF = v;
                Formulate();
            }));
            builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
            builder.CloseComponent();
            builder.AddContent(33, " ");
            builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(35, "a");
            builder.AddAttribute(36, "class", "btn");
            // Opens a CoFMain tab linked to this one; a value chosen there flows back into
            // state.CoF through the callback built in AddChildTab.
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(38, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n            ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "field");
            builder.AddMarkupContent(42, "<label class=\"calc-field-label\">Angle Degrees</label>\r\n                ");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(45);
            builder.AddComponentParameter(46, "Value", state.AngleDegrees);
            builder.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.AngleDegrees = v;
                Formulate();
            }));
            builder.AddComponentParameter(48, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAngleDegrees));
            builder.AddComponentParameter(49, "AriaLabel", "Angle Degrees");
            builder.CloseComponent();
            builder.AddContent(50, " ");
            builder.AddMarkupContent(51, "<span class=\"variable-symbol\">θ</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n        ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "col-lg-6");
            builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Result</div>");
            // Only one of the banner or the result block and its Save button is rendered, so a
            // rejected input can never be saved.
            if (errorMessage != null)
            {
                builder.OpenComponent<CalcErrorBanner>(56);
                builder.AddComponentParameter(57, "Message", errorMessage);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "calc-result-formula");
                builder.AddAttribute(60, "role", "status");
                builder.AddAttribute(61, "aria-live", "polite");
                // Static markup repeating the formula; only the line below it carries live data.
                builder.AddMarkupContent(62, "<div class=\"formula-line\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f - tan θ ) </span></span></div>\r\n                    ");
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "formula-line result-line");
                builder.AddContent(65, "V = ");
                // In the all-zero case Formulate skips the calculation, so this shows whatever
                // Velocity the state already held.
                builder.AddContent(66, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(67, "\r\n                ");
                builder.OpenElement(68, "button");
                builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(70, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The step card follows the same switch as the result card; with errorMessage null,
            // RadicalInner was non-negative, or every input was zero, when Formulate last ran.
            if (errorMessage == null)
            {
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "dark-card calc-step-card");
                builder.AddMarkupContent(73, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
                builder.OpenElement(74, "div");
                builder.AddAttribute(75, "class", "pemdas-steps");
                builder.AddMarkupContent(76, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f - tan θ ) </span></span></div></div></div>\r\n            ");

                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "pemdas-step");
                builder.AddMarkupContent(79, "<div class=\"step-number\">2</div>\r\n                ");
                builder.OpenElement(80, "div");
                builder.AddAttribute(81, "class", "step-content");
                builder.AddMarkupContent(82, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
                builder.OpenElement(83, "div");
                builder.AddAttribute(84, "class", "formula-box");
                builder.AddMarkupContent(85, "V = 5.67 × ");
                builder.OpenElement(86, "span");
                builder.AddAttribute(87, "class", "sqrt-wrapper");
                builder.AddMarkupContent(88, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(89, "span");
                builder.AddAttribute(90, "class", "sqrt-content");
                // Raw inputs are inserted as plain decimals, so step 2 shows exactly what the user
                // entered.
                builder.AddContent(91, state.Radius);
                builder.AddMarkupContent(92, " × ( ");
                builder.AddContent(93, state.CoF);
                builder.AddContent(94, " - tan( ");
                builder.AddContent(95, state.AngleDegrees);
                builder.AddMarkupContent(96, "° ) ) ");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(97, "\r\n            ");

                builder.OpenElement(98, "div");
                builder.AddAttribute(99, "class", "pemdas-step");
                builder.AddMarkupContent(100, "<div class=\"step-number\">3</div>\r\n                ");
                builder.OpenElement(101, "div");
                builder.AddAttribute(102, "class", "step-content");
                builder.AddMarkupContent(103, "<div class=\"step-label\">EVALUATE tan( θ )</div>\r\n                    ");
                builder.OpenElement(104, "div");
                builder.AddAttribute(105, "class", "formula-box");
                builder.AddMarkupContent(106, "V = 5.67 × ");
                builder.OpenElement(107, "span");
                builder.AddAttribute(108, "class", "sqrt-wrapper");
                builder.AddMarkupContent(109, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(110, "span");
                builder.AddAttribute(111, "class", "sqrt-content");
                builder.AddContent(112, state.Radius);
                builder.AddMarkupContent(113, " × ( ");
                builder.AddContent(114, state.CoF);
                builder.AddContent(115, " - ");
                // TanTheta is recomputed on every render from the current angle rather than
                // cached.
                builder.AddContent(116, TanTheta);
                builder.AddContent(117, " ) ");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(118, "\r\n            ");

                builder.OpenElement(119, "div");
                builder.AddAttribute(120, "class", "pemdas-step");
                builder.AddMarkupContent(121, "<div class=\"step-number\">4</div>\r\n                ");
                builder.OpenElement(122, "div");
                builder.AddAttribute(123, "class", "step-content");
                builder.AddMarkupContent(124, "<div class=\"step-label\">EVALUATE ( f - tan θ )</div>\r\n                    ");
                builder.OpenElement(125, "div");
                builder.AddAttribute(126, "class", "formula-box");
                builder.AddMarkupContent(127, "V = 5.67 × ");
                builder.OpenElement(128, "span");
                builder.AddAttribute(129, "class", "sqrt-wrapper");
                builder.AddMarkupContent(130, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(131, "span");
                builder.AddAttribute(132, "class", "sqrt-content");
                builder.AddContent(133, state.Radius);
                builder.AddMarkupContent(134, " × ");
                // FMinusTan already includes the subtraction, so this step drops the inner
                // parentheses and shows r × (single number).
                builder.AddContent(135, FMinusTan);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(136, "\r\n            ");

                builder.OpenElement(137, "div");
                builder.AddAttribute(138, "class", "pemdas-step");
                builder.AddMarkupContent(139, "<div class=\"step-number\">5</div>\r\n                ");
                builder.OpenElement(140, "div");
                builder.AddAttribute(141, "class", "step-content");
                builder.AddMarkupContent(142, "<div class=\"step-label\">MULTIPLY INSIDE RADICAL</div>\r\n                    ");
                builder.OpenElement(143, "div");
                builder.AddAttribute(144, "class", "formula-box");
                builder.AddMarkupContent(145, "V = 5.67 × ");
                builder.OpenElement(146, "span");
                builder.AddAttribute(147, "class", "sqrt-wrapper");
                builder.AddMarkupContent(148, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(149, "span");
                builder.AddAttribute(150, "class", "sqrt-content");
                // Step 5 collapses r × (f - tan θ) to one number, the same value Formulate tested
                // for being negative.
                builder.AddContent(151, RadicalInner);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(152, "\r\n            ");

                builder.OpenElement(153, "div");
                builder.AddAttribute(154, "class", "pemdas-step");
                builder.AddMarkupContent(155, "<div class=\"step-number\">6</div>\r\n                ");
                builder.OpenElement(156, "div");
                builder.AddAttribute(157, "class", "step-content");
                builder.AddMarkupContent(158, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
                builder.OpenElement(159, "div");
                builder.AddAttribute(160, "class", "formula-box");
                builder.AddMarkupContent(161, "V = 5.67 × ");
                // Step 6 keeps the 5.67 factor visible and replaces the radical with its evaluated
                // root.
                builder.AddContent(162, SqrtValue);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(163, "\r\n            ");

                builder.OpenElement(164, "div");
                builder.AddAttribute(165, "class", "pemdas-step");
                builder.AddMarkupContent(166, "<div class=\"step-number\">7</div>\r\n                ");
                builder.OpenElement(167, "div");
                builder.AddAttribute(168, "class", "step-content");
                builder.AddMarkupContent(169, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
                builder.OpenElement(170, "div");
                builder.AddAttribute(171, "class", "formula-box result");
                builder.AddContent(172, "V = ");
                // The final step shows the stored Velocity from VelocityMinimumCalc, not 5.67 ×
                // SqrtValue computed on this page.
                builder.AddContent(173, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The order of checks matters: all-zero inputs count as an untouched form and clear the
        /// error without calling Calculate; the negative-radicand test must come before Calculate
        /// so a bad input never reaches it. Example: r = 100, f = 0.3, θ = 30° gives tan ≈ 0.5774,
        /// f - tan ≈ -0.2774 and a radicand of ≈ -27.74, which sets the error. With r = 100, f =
        /// 0.5, θ = 0, the radicand is 50 and the steps show √50 ≈ 7.071.
        /// </summary>
        private void Formulate()
        {
            if (state.Radius == 0 && state.CoF == 0 && state.AngleDegrees == 0)
            {
                errorMessage = null;
                return;
            }

            // A radicand of exactly zero passes, so f equal to tan θ is accepted.
            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }

            errorMessage = null;
            state.Velocity = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
        }

        /// <summary>
        /// The state is keyed by the VELOCITY_MINIMUM calculator type on the active page, so
        /// reopening the tab restores earlier inputs; with no active page a fresh state is used
        /// that no page holds. Formulate runs once so errorMessage and Velocity match any restored
        /// inputs before the first render.
        /// </summary>
        protected override void OnInitialized()
        {
            state = this.TabManager.GetActivePage()
                ?.GetOrCreateState<VelocityMinimumState>(ECalcType.VELOCITY_MINIMUM.ToString())
                ?? new VelocityMinimumState();
            Formulate();
        }

        /// <summary>
        /// Saves the result under the active page's title, or "Calculator" when there is none,
        /// together with that page's tab state. The inputs go in keyed r, f and a, formatted with
        /// G, and BuildSteps supplies the same steps as text. GetActivePage is called twice, once
        /// for the title and once for the tab state.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                this.TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state.Velocity,
                this.TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "r", $"{state.Radius:G}" },
                    { "f", $"{state.CoF:G}" },
                    { "a", $"{state.AngleDegrees:G}" }
                },
                BuildSteps()
            );
        }

        /// <summary>
        /// Acts only while a drag is in progress and carries a value; a drag without a value is
        /// left running, and EndDrag is called only after the value has been applied. The friction
        /// and angle handlers below follow the same pattern for their own fields.
        /// </summary>
        private void OnDropRadius(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                var val = dragService.CurrentValue;
                if (val.HasValue)
                {
                    state.Radius = val.Value;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        /// <summary>
        /// Same drop rule as OnDropRadius, but it writes the coefficient of friction.
        /// </summary>
        private void OnDropCoF(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                var val = dragService.CurrentValue;
                if (val.HasValue)
                {
                    state.CoF = val.Value;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        /// <summary>
        /// Same drop rule as OnDropRadius, but it writes the angle, which TanTheta reads as
        /// degrees.
        /// </summary>
        private void OnDropAngleDegrees(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                var val = dragService.CurrentValue;
                if (val.HasValue)
                {
                    state.AngleDegrees = val.Value;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        /// <summary>
        /// Converts degrees to radians and goes through double for Math.Tan, then back to decimal.
        /// For example 45° becomes π/4 and gives a value of about 1, not an exact decimal 1.
        /// </summary>
        private decimal TanTheta => (decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0);
        /// <summary>
        /// These properties form a chain: each reads the one above, so a change to any input field
        /// shows up in all of them on the next read.
        /// </summary>
        private decimal FMinusTan => state.CoF - TanTheta;
        /// <summary>
        /// Formulate tests this value for being negative; it is zero whenever the radius is zero.
        /// </summary>
        private decimal RadicalInner => state.Radius * FMinusTan;
        /// <summary>
        /// Only reached through rendering or BuildSteps after Formulate has cleared the error, so
        /// RadicalInner is non-negative at that point under normal flow.
        /// </summary>
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// Mirrors the seven rendered steps as plain strings for the saved variable. Decimals here
        /// use default formatting, unlike the G format AddVariable uses for the input map.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new FormulaStep { Label = "FORMULA", Content = "V = 5.67 × √( r × ( f - tan θ ) )" },
                new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} - tan( {state.AngleDegrees}° ) ) )" },
                new FormulaStep { Label = "EVALUATE tan( θ )", Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} - {TanTheta} ) )" },
                new FormulaStep { Label = "EVALUATE ( f - tan θ )", Content = $"V = 5.67 × √( {state.Radius} × {FMinusTan} )" },
                new FormulaStep { Label = "MULTIPLY INSIDE RADICAL", Content = $"V = 5.67 × √( {RadicalInner} )" },
                new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"V = 5.67 × {SqrtValue}" },
                new FormulaStep { Label = "MULTIPLY", Content = $"V = {state.Velocity}" }
            };
        }

        /// <summary>
        /// TComponent must accept CoefficientOfFriction and CoefficientOfFrictionChanged
        /// parameters, since the fragment sets both by name.
        /// </summary>
        private void AddChildTab<TComponent>(string title)
            where TComponent : Microsoft.AspNetCore.Components.IComponent
        {
            // The fragment captures this page's state and reads state.CoF each time the child tab
            // renders, not once when the tab is created.
            RenderFragment child = (RenderTreeBuilder builder) =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                // The callback's receiver is this page, so a change made in the child tab updates
                // CoF, recomputes, and re-renders this page.
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, (decimal v) =>
                    {
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };
            // The new tab is linked to whichever page is active when the button is clicked.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, child);
        }
    }
}
