/*
 * Renders a calculator for critical speed with superelevation. Three decimal inputs (radius,
 * coefficient of friction, superelevation) feed a single formula result and a seven-step worked
 * breakdown, all built by hand in the render tree. Each way of changing an input writes into the
 * shared state object and then calls Formulate. These are typing a value, dropping a dragged saved
 * variable, or the linked coefficient-of-friction tab reporting a new value. Formulate asks
 * SpeedSeCalc for the speed, while the intermediate step values are derived on each render by the
 * rounding properties near the end. OnInitialized must assign the state before the first render,
 * and Save Variable sends the speed, the inputs and the same steps as text to
 * SavedVariablesService.
 */
namespace DALRIRA.Pages.Calculators
{
    using System;
    using System.Collections.Generic;
    using global::Calculators.CriticalSpeed;
    using DataProvider;
    using DataProvider.Models;
    using DataProvider.Services;
    using DALRIRA.Shared;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;

    [Route("/SpeedSe")]
    public class SpeedSe : ComponentBase
    {
        /// <summary>
        /// Only its Calculate(radius, f, e) is used, and only from Formulate, so the stored speed
        /// changes only through that method.
        /// </summary>
        private SpeedSeCalc calc = new SpeedSeCalc();

        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so every
        /// dereference in rendering and in the handlers assumes that has already happened.
        /// </summary>
        private SpeedSeState state = null!;
        /// <summary>
        /// Holds the value currently being dragged from the saved-variables list; the three drop
        /// handlers read it and end the drag.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        /// <summary>
        /// Supplies the active tab page, which owns this calculator's state, names saved variables,
        /// and is the parent for the linked coefficient-of-friction tab.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// The sequence numbers are fixed literals that rise through the method, which Blazor's
        /// diff relies on to match nodes between renders. A new node needs its own unused number
        /// rather than a shifted renumbering. CloseElement and CloseComponent take no number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Critical Speed with Superelevation (Speed)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");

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
            builder.AddComponentParameter(16, "Value", this.state.Radius);
            // Because the callback is created with this component as receiver, Blazor re-renders
            // it after the handler runs, so Formulate must update Speed inside the lambda for the
            // new result to show.
            builder.AddComponentParameter(17, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { this.state.Radius = v; Formulate(); }));
            // The input doubles as a drop target: releasing the mouse over it while a saved
            // variable is being dragged copies that variable into the radius.
            builder.AddComponentParameter(18, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
            builder.CloseComponent();
            builder.AddContent(19, " ");
            builder.AddMarkupContent(20, "<span class=\"variable-symbol\">r</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n            ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "field");
            builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(27);
            builder.AddComponentParameter(28, "Value", this.state.CoF);
            builder.AddComponentParameter(29, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { this.state.CoF = v; Formulate(); }));
            builder.AddComponentParameter(30, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.CloseComponent();
            builder.AddContent(31, " ");
            builder.AddMarkupContent(32, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(33, "a");
            builder.AddAttribute(34, "class", "btn");
            // Opens CoFMain in a linked tab wired to this field through AddChildTab, so a value
            // computed there flows back into CoF and the speed.
            builder.AddAttribute(35, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(36, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(37, "\r\n            ");

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "field");
            builder.AddMarkupContent(40, "<label class=\"calc-field-label\">Superelevation (decimal)</label>\r\n                ");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(43);
            builder.AddComponentParameter(44, "Value", this.state.Superelevation);
            builder.AddComponentParameter(45, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { this.state.Superelevation = v; Formulate(); }));
            builder.AddComponentParameter(46, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSuperelevation));
            builder.CloseComponent();
            builder.AddContent(47, " ");
            builder.AddMarkupContent(48, "<span class=\"variable-symbol\">e</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(49, "\r\n        ");

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col-lg-6");
            builder.AddMarkupContent(52, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "calc-result-formula");
            // The static formula; 3.86 is the multiplier used by every step string in both the
            // markup and BuildSteps.
            builder.AddMarkupContent(55, "<div class=\"formula-line\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span></div>\r\n                ");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "formula-line result-line");
            builder.AddContent(58, "s = ");
            // Shows the stored result from SpeedSeCalc rather than recomputing it, so until an
            // input changes it shows whatever the state already held.
            builder.AddContent(59, this.state.Speed);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\r\n            ");
            builder.OpenElement(61, "button");
            builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(63, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(64, "\r\n");

            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(67, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "pemdas-steps");
            builder.AddMarkupContent(70, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span></div></div></div>\r\n            ");

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "pemdas-step");
            builder.AddMarkupContent(73, "<div class=\"step-number\">2</div>\r\n                ");
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "step-content");
            builder.AddMarkupContent(76, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "formula-box");
            builder.AddMarkupContent(79, "s = 3.86 × ");
            builder.OpenElement(80, "span");
            builder.AddAttribute(81, "class", "sqrt-wrapper");
            builder.AddMarkupContent(82, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(83, "span");
            builder.AddAttribute(84, "class", "sqrt-content");
            // Step 2 prints the raw inputs exactly as entered, with no rounding; the later steps
            // use the six-decimal properties.
            builder.AddContent(85, this.state.Radius);
            builder.AddMarkupContent(86, " × ( ");
            builder.AddContent(87, this.state.CoF);
            builder.AddContent(88, " + ");
            builder.AddContent(89, this.state.Superelevation);
            builder.AddContent(90, " ) / ( 1 - ");
            builder.AddContent(91, this.state.CoF);
            builder.AddMarkupContent(92, " × ");
            builder.AddContent(93, this.state.Superelevation);
            builder.AddContent(94, " ) ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(95, "\r\n            ");

            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "pemdas-step");
            builder.AddMarkupContent(98, "<div class=\"step-number\">3</div>\r\n                ");
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "step-content");
            builder.AddMarkupContent(101, "<div class=\"step-label\">EVALUATE NUMERATOR TERM ( f + e )</div>\r\n                    ");
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "formula-box");
            builder.AddMarkupContent(104, "s = 3.86 × ");
            builder.OpenElement(105, "span");
            builder.AddAttribute(106, "class", "sqrt-wrapper");
            builder.AddMarkupContent(107, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(108, "span");
            builder.AddAttribute(109, "class", "sqrt-content");
            builder.AddContent(110, this.state.Radius);
            builder.AddMarkupContent(111, " × ");
            // From step 3 on, f + e appears already rounded to six places by FPlusE.
            builder.AddContent(112, this.FPlusE);
            builder.AddContent(113, " / ( 1 - ");
            builder.AddContent(114, this.state.CoF);
            builder.AddMarkupContent(115, " × ");
            builder.AddContent(116, this.state.Superelevation);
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
            builder.AddMarkupContent(124, "<div class=\"step-label\">EVALUATE DENOMINATOR TERM</div>\r\n                    ");
            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "class", "formula-box");
            builder.AddMarkupContent(127, "f × e = ");
            builder.AddContent(128, this.state.CoF);
            builder.AddMarkupContent(129, " × ");
            builder.AddContent(130, this.state.Superelevation);
            builder.AddContent(131, " = ");
            // Step 4 shows the product and the denominator separately; OneMinusFE is computed from
            // the rounded FTimesE, so both numbers on this line agree.
            builder.AddContent(132, this.FTimesE);
            builder.AddMarkupContent(133, " &nbsp;→&nbsp; 1 - ");
            builder.AddContent(134, this.FTimesE);
            builder.AddContent(135, " = ");
            builder.AddContent(136, this.OneMinusFE);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(137, "\r\n            ");

            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "pemdas-step");
            builder.AddMarkupContent(140, "<div class=\"step-number\">5</div>\r\n                ");
            builder.OpenElement(141, "div");
            builder.AddAttribute(142, "class", "step-content");
            builder.AddMarkupContent(143, "<div class=\"step-label\">EVALUATE INSIDE RADICAL</div>\r\n                    ");
            builder.OpenElement(144, "div");
            builder.AddAttribute(145, "class", "formula-box");
            builder.AddMarkupContent(146, "s = 3.86 × ");
            builder.OpenElement(147, "span");
            builder.AddAttribute(148, "class", "sqrt-wrapper");
            builder.AddMarkupContent(149, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(150, "span");
            builder.AddAttribute(151, "class", "sqrt-content");
            builder.AddContent(152, this.state.Radius);
            builder.AddMarkupContent(153, " × ");
            builder.AddContent(154, this.FPlusE);
            builder.AddContent(155, " / ");
            builder.AddContent(156, this.OneMinusFE);
            builder.AddContent(157, " = ");
            // RadicalInner shows 0 when the denominator rounds to zero, instead of dividing by it.
            builder.AddContent(158, this.RadicalInner);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(159, "\r\n            ");

            builder.OpenElement(160, "div");
            builder.AddAttribute(161, "class", "pemdas-step");
            builder.AddMarkupContent(162, "<div class=\"step-number\">6</div>\r\n                ");
            builder.OpenElement(163, "div");
            builder.AddAttribute(164, "class", "step-content");
            builder.AddMarkupContent(165, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
            builder.OpenElement(166, "div");
            builder.AddAttribute(167, "class", "formula-box");
            builder.AddMarkupContent(168, "s = 3.86 × ");
            // The root of the rounded RadicalInner, not of an exact value, so it can differ in the
            // last digits from what SpeedSeCalc used.
            builder.AddContent(169, this.SqrtValue);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(170, "\r\n            ");

            builder.OpenElement(171, "div");
            builder.AddAttribute(172, "class", "pemdas-step");
            builder.AddMarkupContent(173, "<div class=\"step-number\">7</div>\r\n                ");
            builder.OpenElement(174, "div");
            builder.AddAttribute(175, "class", "step-content");
            builder.AddMarkupContent(176, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
            builder.OpenElement(177, "div");
            builder.AddAttribute(178, "class", "formula-box result");
            builder.AddContent(179, "s = ");
            // The final step shows the calculator's result, not 3.86 × SqrtValue computed here, so
            // steps 6 and 7 come from independent computations.
            builder.AddContent(180, this.state.Speed);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The only place Speed is written. It triggers no re-render itself; every caller runs
        /// inside an EventCallback whose completion re-renders the component.
        /// </summary>
        private void Formulate()
        {
            this.state.Speed = this.calc.Calculate(
                this.state.Radius,
                this.state.CoF,
                this.state.Superelevation);
        }
        /// <summary>
        /// State is keyed by the SPEED_SE enum name on the active page, so the inputs and result
        /// live with the page. When no page is active, a fresh state belongs to no page and is not
        /// shared with anything.
        /// </summary>
        protected override void OnInitialized()
        {
            this.state = TabManager.GetActivePage()?
                .GetOrCreateState<SpeedSeState>(ECalcType.SPEED_SE.ToString())
                ?? new SpeedSeState();
        }
        /// <summary>
        /// Records the current speed under the label "Speed". The page title falls back to
        /// "Calculator" when no page is active, and in that case a null TabState is passed.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                 this.TabManager.GetActivePage()?.Title ?? "Calculator",
                 "Speed",
                 this.state.Speed,
                 this.TabManager.GetActivePage()?.TabState,
                 new Dictionary<string, string>
                 {
                     { "R", this.state.Radius.ToString("G") },
                     { "f", this.state.CoF.ToString("G") },
                     { "e", this.state.Superelevation.ToString("G") },
                     { "g", "32.2" }
                 },
                 BuildSteps());
        }

        /// <summary>
        /// A mouse-up with nothing dragged, or with a dragged value that is not a decimal, is
        /// ignored and leaves any drag running. A decimal is stored first, then the drag is ended,
        /// then the speed recomputed.
        /// </summary>
        private void OnDropRadius(MouseEventArgs _)
        {
            if (!dragService.IsDragging || dragService.CurrentValue is not decimal v)
                return;
            this.state.Radius = v;
            this.dragService.EndDrag();
            Formulate();
        }

        /// <summary>
        /// Same drop rule as the radius, applied to the coefficient of friction.
        /// </summary>
        private void OnDropCoF(MouseEventArgs _)
        {
            if (!dragService.IsDragging || dragService.CurrentValue is not decimal v)
                return;
            this.state.CoF = v;
            this.dragService.EndDrag();
            Formulate();
        }

        /// <summary>
        /// Same drop rule as the radius, applied to the superelevation.
        /// </summary>
        private void OnDropSuperelevation(MouseEventArgs _)
        {
            if (!dragService.IsDragging || dragService.CurrentValue is not decimal v)
                return;
            this.state.Superelevation = v;
            this.dragService.EndDrag();
            Formulate();
        }

        /// <summary>
        /// The derived step values are recomputed on each access and rounded at every stage. For
        /// example, f = 0.3, e = 0.06 and r = 500 give FPlusE 0.36, FTimesE 0.018 and OneMinusFE
        /// 0.982. RadicalInner is then 180 / 0.982 rounded to four places, 183.2994, and SqrtValue
        /// is about 13.5388.
        /// </summary>
        private decimal FPlusE => Math.Round(this.state.CoF + this.state.Superelevation, 6);
        private decimal FTimesE => Math.Round(this.state.CoF * this.state.Superelevation, 6);
        private decimal OneMinusFE => Math.Round(1m - this.FTimesE, 6);
        /// <summary>
        /// When f × e rounds to exactly 1, for example f = 0.5 and e = 2, this returns 0 rather
        /// than dividing by zero, and the square-root step then shows 0.
        /// </summary>
        private decimal RadicalInner => this.OneMinusFE == 0 ? 0 : Math.Round(this.state.Radius * this.FPlusE / this.OneMinusFE, 4);
        /// <summary>
        /// Math.Sqrt works on double, so the value goes through double and back to decimal before
        /// being rounded to six places.
        /// </summary>
        private decimal SqrtValue => Math.Round((decimal)Math.Sqrt((double)this.RadicalInner), 6);

        /// <summary>
        /// Mirrors the seven rendered steps as plain text for saving, reading the same state and
        /// properties, so a change to one step layout usually needs the same change here.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA",                            Content = $"s = 3.86 × √( r × ( f + e ) / ( 1 - f × e ) )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",             Content = $"s = 3.86 × √( {this.state.Radius} × ( {this.state.CoF} + {this.state.Superelevation} ) / ( 1 - {this.state.CoF} × {this.state.Superelevation} ) )" },
            new FormulaStep { Label = "EVALUATE NUMERATOR TERM ( f + e )",  Content = $"s = 3.86 × √( {this.state.Radius} × {this.FPlusE} / ( 1 - {this.state.CoF} × {this.state.Superelevation} ) )" },
            new FormulaStep { Label = "EVALUATE DENOMINATOR TERM",           Content = $"f × e = {this.state.CoF} × {this.state.Superelevation} = {this.FTimesE}  →  1 - {this.FTimesE} = {this.OneMinusFE}" },
            new FormulaStep { Label = "EVALUATE INSIDE RADICAL",             Content = $"s = 3.86 × √( {this.state.Radius} × {this.FPlusE} / {this.OneMinusFE} = {this.RadicalInner} )" },
            new FormulaStep { Label = "EVALUATE SQUARE ROOT",                Content = $"s = 3.86 × {this.SqrtValue}" },
            new FormulaStep { Label = "MULTIPLY",                            Content = $"s = {this.state.Speed}" },
        };
        /// <summary>
        /// Hosts TComponent in a new tab linked to the active page, passing CoF and a matching
        /// Changed callback as a two-way binding pair. Each named attribute must be a parameter of
        /// TComponent, otherwise Blazor throws when the child renders. It is only used with CoFMain
        /// here.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment child = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", this.state.CoF);
                // The child reports a new coefficient here, and that value replaces this
                // calculator's CoF and recomputes the speed, just as typing into the field would.
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { this.state.CoF = v; Formulate(); }));
                builder.CloseComponent();
            };
            // The parent passed is whatever page is active at click time, which is the page owning
            // this calculator's state when one exists.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, child);
        }
    }
}
