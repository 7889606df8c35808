/*
 * Renders a Blazor calculator page for airborne fall velocity. Three decimal inputs (horizontal
 * distance d, vertical drop h and launch angle θ) feed a result line and an eight-step worked
 * breakdown of V = 4.01 × d / (cos θ × √(h + d × tan θ)). Typed edits and drag-drop releases both
 * write into a VelocityFallState and call Formulate, which stores the velocity returned by
 * VelocityFallCalc. The render tree then reads that stored velocity together with a chain of
 * rounded derived properties that supply the intermediate step values. OnInitialized must bind
 * state before the first render, because the tree reads it unconditionally, and Save Variable
 * passes the velocity, inputs and a text copy of the steps to SavedVariablesService.
 */
using Calculators.Airborne;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using static System.Math;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Reachable at /VelocityFall. The class is not partial and overrides BuildRenderTree, so all
    /// of its markup is built in this file.
    /// </summary>
    [Route("/VelocityFall")]
    public class VelocityFall : ComponentBase
    {
        /// <summary>
        /// Shared drag state. The three MouseUp handlers read IsDragging and CurrentValue from it,
        /// and they end the drag once a value has been dropped into a field.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; }
        /// <summary>
        /// Receives the snapshot that AddVariable builds when Save Variable is clicked.
        /// </summary>
        [Inject] private SavedVariablesService savedVariables { get; set; }
        /// <summary>
        /// Supplies the active page, which provides the state object, the title and the tab state
        /// used when saving.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; }

        /// <summary>
        /// Each component instance has its own calculator, and Formulate delegates the velocity
        /// calculation to it.
        /// </summary>
        private VelocityFallCalc calc = new();
        /// <summary>
        /// Null until OnInitialized runs. It holds d, h, θ and the last computed velocity, and it
        /// comes from the active tab page when there is one.
        /// </summary>
        private VelocityFallState state;

        /// <summary>
        /// Converts degrees to radians, casts the double result to decimal and rounds it to six
        /// places. These rounded values, not the ones Formulate uses, are what the step display
        /// shows. At 0° cos is 1 and tan is 0, and at 60° cos rounds to 0.5.
        /// </summary>
        private decimal CosTheta => Round((decimal)Cos((double)state.AngleDegrees * PI / 180), 6);
        private decimal TanTheta => Round((decimal)Tan((double)state.AngleDegrees * PI / 180), 6);

        /// <summary>
        /// Computes d × tan θ to four places from the already rounded TanTheta. With θ = 0 it is 0,
        /// so the radicand reduces to h.
        /// </summary>
        private decimal DTanTheta => Round(state.Distance * TanTheta, 4);
        private decimal HplusDTan => Round(state.Drop + DTanTheta, 4);
        /// <summary>
        /// Takes the square root only when the radicand is positive; otherwise this step shows 0.
        /// Example: d = 10, h = 16, θ = 0 gives HplusDTan 16, SqrtVal 4 and then Denominator 1 × 4
        /// = 4. With θ = -30°, d = 10 and h = 2, tan is -0.577350, DTanTheta is -5.7735 and
        /// HplusDTan is -3.7735, so SqrtVal and Denominator are both 0.
        /// </summary>
        private decimal SqrtVal => HplusDTan > decimal.Zero ? Round((decimal)Sqrt((double)HplusDTan), 6) : decimal.Zero;
        /// <summary>
        /// At 90° the cosine rounds to 0, so Denominator is 0 there as well.
        /// </summary>
        private decimal Denominator => Round(CosTheta * SqrtVal, 6);

        /// <summary>
        /// The sequence numbers are fixed literals tied to each source position, which Blazor's
        /// diffing relies on. When adding or moving nodes, keep them unique and increasing within
        /// this method. Every Open call has a matching Close, and the nesting mirrors the HTML:
        /// heading, inputs card, then step card.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Shows the variable's letter in place of a value that is exactly zero, so an
            // untouched input reads as its symbol. A deliberately entered 0 is displayed as the
            // letter too.
            string Show(decimal value, string symbol) => value == decimal.Zero ? symbol : value.ToString();

            // This raw HTML is used twice, in the result column and as step 1, so it goes through
            // AddMarkupContent. The radicand is wrapped in sqrt-wrapper and sqrt-content spans for
            // styling.
            const string radicalFormula = "V = 4.01 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × tan θ </span></span> )";

            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Airborne Velocity (Fall)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");

            // The inputs card has two columns: the left holds the three fields, and the right
            // holds the result and the save button.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Horizontal Distance (ft)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            // Each DecimalInput accepts a value two ways. ValueChanged writes the typed value into
            // state and recomputes, while MouseUp lets a dragged value be dropped onto the field.
            // The three fields differ only in the state member and drop handler they use.
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.Distance);
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.Distance = v; Formulate(); }));
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
            builder.CloseComponent();
            builder.AddContent(19, " ");
            builder.AddMarkupContent(20, "<span class=\"variable-symbol\">d</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n            ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "field");
            builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Vertical Drop (ft)</label>\r\n                ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(27);
            builder.AddComponentParameter(28, "Value", state.Drop);
            builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.Drop = v; Formulate(); }));
            builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDrop));
            builder.CloseComponent();
            builder.AddContent(31, " ");
            builder.AddMarkupContent(32, "<span class=\"variable-symbol\">h</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n            ");

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "field");
            builder.AddMarkupContent(36, "<label class=\"calc-field-label\">Launch Angle (Degrees)</label>\r\n                ");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(39);
            builder.AddComponentParameter(40, "Value", state.AngleDegrees);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.AngleDegrees = v; Formulate(); }));
            builder.AddComponentParameter(42, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAngle));
            builder.CloseComponent();
            builder.AddContent(43, " ");
            builder.AddMarkupContent(44, "<span class=\"variable-symbol\">θ</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(45, "\r\n        ");

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "col-lg-6");
            builder.AddMarkupContent(48, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "calc-result-formula");
            builder.AddMarkupContent(51, "<div class=\"formula-line\">" + radicalFormula + "</div>\r\n                ");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "formula-line result-line");
            builder.AddContent(54, "V = ");
            // Shows the stored velocity rather than a value recomputed here, so it changes only
            // after Formulate runs.
            builder.AddContent(55, state.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(56, "\r\n            ");
            builder.OpenElement(57, "button");
            // AddVariable records whatever velocity is current, including the default value left
            // behind by Formulate's reset.
            builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(59, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\r\n");

            // The step card has eight pemdas-step blocks, each repeating the formula with one more
            // part evaluated. BuildSteps produces the same sequence as plain text.
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(63, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "pemdas-steps");

            // Step 1 is static markup, and its formula text does not depend on state.
            builder.AddMarkupContent(66, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">" + radicalFormula + "</div></div></div>\r\n        ");

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "pemdas-step");
            builder.AddMarkupContent(69, "<div class=\"step-number\">2</div>\r\n            ");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "step-content");
            builder.AddMarkupContent(72, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                ");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "formula-box");
            builder.AddMarkupContent(75, "V = 4.01 × ");
            // Step 2 substitutes the raw inputs, falling back to symbols for zeros through Show.
            // The values go through AddContent, so they are text-encoded rather than treated as
            // markup.
            builder.AddContent(76, Show(state.Distance, "d"));
            builder.AddContent(77, " / ( cos ");
            builder.AddContent(78, Show(state.AngleDegrees, "θ"));
            builder.AddMarkupContent(79, "° × ");
            builder.OpenElement(80, "span");
            builder.AddAttribute(81, "class", "sqrt-wrapper");
            builder.AddMarkupContent(82, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(83, "span");
            builder.AddAttribute(84, "class", "sqrt-content");
            builder.AddContent(85, Show(state.Drop, "h"));
            builder.AddContent(86, " + ");
            builder.AddContent(87, Show(state.Distance, "d"));
            builder.AddMarkupContent(88, " × tan ");
            builder.AddContent(89, Show(state.AngleDegrees, "θ"));
            builder.AddMarkupContent(90, "° ");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(91, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(92, "\r\n        ");

            builder.OpenElement(93, "div");
            builder.AddAttribute(94, "class", "pemdas-step");
            builder.AddMarkupContent(95, "<div class=\"step-number\">3</div>\r\n            ");
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "step-content");
            builder.AddMarkupContent(98, "<div class=\"step-label\">EVALUATE TRIG VALUES (cos θ, tan θ)</div>\r\n                ");
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "formula-box");
            builder.AddContent(101, "cos ");
            builder.AddContent(102, Show(state.AngleDegrees, "θ"));
            builder.AddMarkupContent(103, "° = ");
            // Step 3 shows the rounded trig values from CosTheta and TanTheta, with non-breaking
            // spaces keeping the two results apart.
            builder.AddContent(104, CosTheta);
            builder.AddContent(105, " \u00A0\u00A0 tan ");
            builder.AddContent(106, Show(state.AngleDegrees, "θ"));
            builder.AddMarkupContent(107, "° = ");
            builder.AddContent(108, TanTheta);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(109, "\r\n        ");

            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "pemdas-step");
            builder.AddMarkupContent(112, "<div class=\"step-number\">4</div>\r\n            ");
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "step-content");
            builder.AddMarkupContent(115, "<div class=\"step-label\">MULTIPLY (d × tan θ)</div>\r\n                ");
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "formula-box");
            builder.AddMarkupContent(118, "V = 4.01 × ");
            builder.AddContent(119, Show(state.Distance, "d"));
            builder.AddContent(120, " / ( ");
            builder.AddContent(121, CosTheta);
            builder.AddMarkupContent(122, " × ");
            builder.OpenElement(123, "span");
            builder.AddAttribute(124, "class", "sqrt-wrapper");
            builder.AddMarkupContent(125, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(126, "span");
            builder.AddAttribute(127, "class", "sqrt-content");
            builder.AddContent(128, Show(state.Drop, "h"));
            builder.AddContent(129, " + ");
            // From step 4 on, cos θ and the products appear as numbers, while d and h still pass
            // through Show, so a zero d or h still appears as its letter.
            builder.AddContent(130, DTanTheta);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(131, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(132, "\r\n        ");

            builder.OpenElement(133, "div");
            builder.AddAttribute(134, "class", "pemdas-step");
            builder.AddMarkupContent(135, "<div class=\"step-number\">5</div>\r\n            ");
            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "step-content");
            builder.AddMarkupContent(138, "<div class=\"step-label\">ADD INSIDE RADICAL (h + d × tan θ)</div>\r\n                ");
            builder.OpenElement(139, "div");
            builder.AddAttribute(140, "class", "formula-box");
            builder.AddMarkupContent(141, "V = 4.01 × ");
            builder.AddContent(142, Show(state.Distance, "d"));
            builder.AddContent(143, " / ( ");
            builder.AddContent(144, CosTheta);
            builder.AddMarkupContent(145, " × ");
            builder.OpenElement(146, "span");
            builder.AddAttribute(147, "class", "sqrt-wrapper");
            builder.AddMarkupContent(148, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(149, "span");
            builder.AddAttribute(150, "class", "sqrt-content");
            // Step 5 can show a zero or negative radicand; in that case step 6 shows SqrtVal as 0.
            builder.AddContent(151, HplusDTan);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(152, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(153, "\r\n        ");

            builder.OpenElement(154, "div");
            builder.AddAttribute(155, "class", "pemdas-step");
            builder.AddMarkupContent(156, "<div class=\"step-number\">6</div>\r\n            ");
            builder.OpenElement(157, "div");
            builder.AddAttribute(158, "class", "step-content");
            builder.AddMarkupContent(159, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
            builder.OpenElement(160, "div");
            builder.AddAttribute(161, "class", "formula-box");
            builder.AddMarkupContent(162, "V = 4.01 × ");
            builder.AddContent(163, Show(state.Distance, "d"));
            builder.AddContent(164, " / ( ");
            builder.AddContent(165, CosTheta);
            builder.AddMarkupContent(166, " × ");
            builder.AddContent(167, SqrtVal);
            builder.AddContent(168, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(169, "\r\n        ");

            builder.OpenElement(170, "div");
            builder.AddAttribute(171, "class", "pemdas-step");
            builder.AddMarkupContent(172, "<div class=\"step-number\">7</div>\r\n            ");
            builder.OpenElement(173, "div");
            builder.AddAttribute(174, "class", "step-content");
            builder.AddMarkupContent(175, "<div class=\"step-label\">MULTIPLY DENOMINATOR</div>\r\n                ");
            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "formula-box");
            builder.AddMarkupContent(178, "V = 4.01 × ");
            builder.AddContent(179, Show(state.Distance, "d"));
            builder.AddContent(180, " / ");
            // Step 7 shows the six-place product of the rounded cosine and the rounded square
            // root.
            builder.AddContent(181, Denominator);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(182, "\r\n        ");

            builder.OpenElement(183, "div");
            builder.AddAttribute(184, "class", "pemdas-step");
            builder.AddMarkupContent(185, "<div class=\"step-number\">8</div>\r\n            ");
            builder.OpenElement(186, "div");
            builder.AddAttribute(187, "class", "step-content");
            builder.AddMarkupContent(188, "<div class=\"step-label\">DIVIDE</div>\r\n                ");
            builder.OpenElement(189, "div");
            builder.AddAttribute(190, "class", "formula-box result");
            builder.AddContent(191, "V = ");
            // Step 8 repeats the velocity stored by Formulate rather than dividing by the
            // Denominator displayed in step 7.
            builder.AddContent(192, state.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Recomputes state.Velocity after an input changes. It is called by the three ValueChanged
        /// callbacks and the three drop handlers, and not at initialization, so a state taken from
        /// the page keeps the velocity it already held.
        /// </summary>
        private void Formulate()
        {
            double Hh = (double)state.Drop;
            double D = (double)state.Distance;
            // Converts degrees to radians, so 30 becomes about 0.5236.
            double th = (double)state.AngleDegrees * PI / 180;
            // Computes the radicand in unrounded double, separately from the rounded HplusDTan
            // used for display.
            double inside = Hh + D * Tan(th);
            // When h + d × tan θ is zero or negative, state.Velocity is reset before returning, so
            // the result line and the saved variable do not keep showing the last valid velocity.
            if (inside <= 0) { state.Velocity = default; return; }

            // Reached only with a positive radicand. The velocity comes from VelocityFallCalc
            // using the original decimal inputs.
            state.Velocity = calc.Calculate(state.Distance, state.Drop, state.AngleDegrees);
        }

        /// <summary>
        /// Runs before the first render, so state is set by the time BuildRenderTree reads it.
        /// </summary>
        protected override void OnInitialized()
        {
            // Takes the VelocityFallState that the active page keeps under the CoVelocityFall key.
            // When there is no active page, or the lookup yields null, a new state is used that
            // exists only in this field.
            state = TabManager.GetActivePage()?.GetOrCreateState<VelocityFallState>(ECalcType.CoVelocityFall.ToString())
                    ?? new VelocityFallState();
        }

        /// <summary>
        /// Saves the current result as a variable named Velocity, together with its inputs and
        /// steps.
        /// </summary>
        private void AddVariable()
        {
            // The title falls back to "Calculator" when no page is active, and the tab state is
            // then null. Inputs are recorded under the keys d, h and a (the angle), using the
            // general "G" format of the current culture.
            savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Velocity",
                state.Velocity, TabManager.GetActivePage()?.TabState, new Dictionary<string, string>
                {
                    { "d", state.Distance.ToString("G") },
                    { "h", state.Drop.ToString("G") },
                    { "a", state.AngleDegrees.ToString("G") }
                }, BuildSteps());
        }

        /// <summary>
        /// Builds a plain-text version of the step card for saving. ×, θ, √ and ° are written as
        /// Unicode escapes, the radicand sits in parentheses instead of spans, and zero inputs
        /// appear as numbers because Show is not used. It reads the same rounded properties as the
        /// render, so the saved steps match what the page shows.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new FormulaStep { Label = "FORMULA", Content = "V = 4.01 \u00d7 d / ( cos \u03b8 \u00d7 \u221a( h + d \u00d7 tan \u03b8 ) )" },
                new FormulaStep { Label = "SUBSTITUTE", Content = $"V = 4.01 \u00d7 {state.Distance} / ( cos {state.AngleDegrees}\u00b0 \u00d7 \u221a( {state.Drop} + {state.Distance} \u00d7 tan {state.AngleDegrees}\u00b0 ) )" },
                new FormulaStep { Label = "EVALUATE TRIG VALUES (cos \u03b8, tan \u03b8)", Content = $"cos {state.AngleDegrees}\u00b0 = {CosTheta}  tan {state.AngleDegrees}\u00b0 = {TanTheta}" },
                new FormulaStep { Label = "MULTIPLY (d \u00d7 tan \u03b8)", Content = $"V = 4.01 \u00d7 {state.Distance} / ( {CosTheta} \u00d7 \u221a( {state.Drop} + {DTanTheta} ) )" },
                new FormulaStep { Label = "ADD INSIDE RADICAL (h + d \u00d7 tan \u03b8)", Content = $"V = 4.01 \u00d7 {state.Distance} / ( {CosTheta} \u00d7 \u221a( {HplusDTan} ) )" },
                new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"V = 4.01 \u00d7 {state.Distance} / ( {CosTheta} \u00d7 {SqrtVal} )" },
                new FormulaStep { Label = "MULTIPLY DENOMINATOR", Content = $"V = 4.01 \u00d7 {state.Distance} / {Denominator}" },
                new FormulaStep { Label = "DIVIDE — RESULT", Content = $"V = {state.Velocity}" },
            };
        }

        /// <summary>
        /// Drop target for the distance field. It acts only when a drag is in progress and carries
        /// a value; otherwise the mouse-up is ignored. The pattern captures the value before
        /// EndDrag is called, and Formulate then recomputes with it.
        /// </summary>
        private void OnDropDistance(MouseEventArgs c)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val) { state.Distance = val; dragService.EndDrag(); Formulate(); }
        }
        /// <summary>
        /// Works the same way as OnDropDistance, but for the vertical drop h.
        /// </summary>
        private void OnDropDrop(MouseEventArgs c)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val) { state.Drop = val; dragService.EndDrag(); Formulate(); }
        }
        /// <summary>
        /// Works the same way for the launch angle, taking the dropped number as degrees.
        /// </summary>
        private void OnDropAngle(MouseEventArgs c)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val) { state.AngleDegrees = val; dragService.EndDrag(); Formulate(); }
        }
    }
}
