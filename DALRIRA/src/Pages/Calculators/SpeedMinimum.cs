/*
 * Renders a Blazor page at /SpeedMinimum that takes a radius, a coefficient of friction and an
 * angle in degrees, computes a speed with SpeedMinimumCalc and shows the formula worked in seven
 * steps. Every edit writes to the SpeedMinimumState held in `state` and then calls Formulate, so
 * state.Speed is refreshed before the next render. An edit can be typed into a DecimalInput,
 * dropped from the drag service, or sent back from the linked friction tab. The step values come
 * from this page's own rounded properties, while the final speed comes from the calculator object.
 * Saving a variable copies the speed, the three inputs and the same steps into the saved-variables
 * service.
 */
namespace DALRIRA.Pages.Calculators
{
    using System;
    using System.Collections.Generic;

    using Microsoft.AspNetCore.Components;

    using DataProvider;
    using DataProvider.Models;
    using DataProvider.Services;

    using global::Calculators.Searle;

    /// <summary>
    /// The inputs and result are not kept in this class. They live in a state object fetched in
    /// OnInitialized, which always runs before the first render.
    /// </summary>
    [Route("/SpeedMinimum")]
    public class SpeedMinimum : ComponentBase
    {
        /// <summary>
        /// Lays out two cards: the inputs with the result, then the step-by-step list. The sequence
        /// numbers are fixed per position so the renderer can diff one render against the next.
        /// When elements are added or moved, each number must stay unique within this method and
        /// keep rising in source order, or updates may patch the wrong nodes.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "Minimum Speed (Searle)");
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
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(15);
            // Value is read from state on every render, so a value set by a drop or by the child
            // tab appears once this component re-renders.
            __builder.AddComponentParameter(16, "Value", state.Radius);
            // The callback is created with this component as receiver, so Blazor re-renders the
            // page after it runs. Formulate has to run inside it, or the result and steps would
            // show a speed computed from the old radius.
            __builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => {
                state.Radius = v;
                Formulate();
            }));
            // Releasing the mouse over the field completes a drag-and-drop of a saved value into
            // r. OnDropRadius ignores the event when nothing is being dragged.
            __builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropRadius));
            __builder.CloseComponent();
            __builder.AddContent(19, " ");
            __builder.AddMarkupContent(20, "<span class=\"variable-symbol\">r</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(21, "\r\n            ");
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "class", "field");
            __builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(27);
            __builder.AddComponentParameter(28, "Value", state.CoF);
            __builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => {
                state.CoF = v;
                Formulate();
            }));
            // Same drop pattern as the radius field, but it writes into f.
            __builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropCoF));
            __builder.CloseComponent();
            __builder.AddContent(31, " ");
            __builder.AddMarkupContent(32, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            __builder.OpenElement(33, "a");
            __builder.AddAttribute(34, "class", "btn");
            // Opens a linked CoFMain tab seeded with the current friction value. A result produced
            // there comes back through the callback built in AddChildTab and updates this field.
            __builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            __builder.AddContent(36, "Calculate Coefficient of Friction");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(37, "\r\n            ");
            __builder.OpenElement(38, "div");
            __builder.AddAttribute(39, "class", "field");
            __builder.AddMarkupContent(40, "<label class=\"calc-field-label\">Angle Degrees</label>\r\n                ");
            __builder.OpenElement(41, "div");
            __builder.AddAttribute(42, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(43);
            __builder.AddComponentParameter(44, "Value", state.AngleDegrees);
            __builder.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => {
                state.AngleDegrees = v;
                Formulate();
            }));
            // Same drop pattern again, writing into θ, which is kept in degrees.
            __builder.AddComponentParameter(46, "MouseUp", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropAngleDegrees));
            __builder.CloseComponent();
            __builder.AddContent(47, " ");
            __builder.AddMarkupContent(48, "<span class=\"variable-symbol\">θ</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(49, "\r\n        ");
            __builder.OpenElement(50, "div");
            __builder.AddAttribute(51, "class", "col-lg-6");
            __builder.AddMarkupContent(52, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            __builder.OpenElement(53, "div");
            __builder.AddAttribute(54, "class", "calc-result-formula");
            // The formula line is fixed markup; only the result line below depends on state.
            __builder.AddMarkupContent(55, "<div class=\"formula-line\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f - tan θ ) </span></span></div>\r\n                ");
            __builder.OpenElement(56, "div");
            __builder.AddAttribute(57, "class", "formula-line result-line");
            __builder.AddContent(58, "s = ");
            // Shows the value SpeedMinimumCalc returned in the last Formulate call. It is not
            // recomputed from the step properties.
            __builder.AddContent(59, state.Speed);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(60, "\r\n            ");
            __builder.OpenElement(61, "button");
            // Saves the current speed together with its inputs and steps; see AddVariable.
            __builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddVariable));
            __builder.AddContent(63, "Save Variable");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(64, "\r\n");
            __builder.OpenElement(65, "div");
            __builder.AddAttribute(66, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(67, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            __builder.OpenElement(68, "div");
            __builder.AddAttribute(69, "class", "pemdas-steps");
            // Steps one to seven mirror BuildSteps. A label or expression changed here should be
            // changed there too, or saved variables will record steps that differ from what the
            // page shows.
            __builder.AddMarkupContent(70, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f - tan θ ) </span></span></div></div></div>\r\n            ");
            __builder.OpenElement(71, "div");
            __builder.AddAttribute(72, "class", "pemdas-step");
            __builder.AddMarkupContent(73, "<div class=\"step-number\">2</div>\r\n                ");
            __builder.OpenElement(74, "div");
            __builder.AddAttribute(75, "class", "step-content");
            __builder.AddMarkupContent(76, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
            __builder.OpenElement(77, "div");
            __builder.AddAttribute(78, "class", "formula-box");
            __builder.AddMarkupContent(79, "s = 3.86 × ");
            __builder.OpenElement(80, "span");
            __builder.AddAttribute(81, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(82, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(83, "span");
            __builder.AddAttribute(84, "class", "sqrt-content");
            // Step two shows the raw inputs with the angle still in degrees. The conversion to
            // radians happens only inside TanTheta.
            __builder.AddContent(85, state.Radius);
            __builder.AddMarkupContent(86, " × ( ");
            __builder.AddContent(87, state.CoF);
            __builder.AddContent(88, " - tan( ");
            __builder.AddContent(89, state.AngleDegrees);
            __builder.AddMarkupContent(90, "° ) ) ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(91, "\r\n            ");
            __builder.OpenElement(92, "div");
            __builder.AddAttribute(93, "class", "pemdas-step");
            __builder.AddMarkupContent(94, "<div class=\"step-number\">3</div>\r\n                ");
            __builder.OpenElement(95, "div");
            __builder.AddAttribute(96, "class", "step-content");
            __builder.AddMarkupContent(97, "<div class=\"step-label\">EVALUATE tan( θ )</div>\r\n                    ");
            __builder.OpenElement(98, "div");
            __builder.AddAttribute(99, "class", "formula-box");
            __builder.AddMarkupContent(100, "s = 3.86 × ");
            __builder.OpenElement(101, "span");
            __builder.AddAttribute(102, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(103, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(104, "span");
            __builder.AddAttribute(105, "class", "sqrt-content");
            __builder.AddContent(106, state.Radius);
            __builder.AddMarkupContent(107, " × ( ");
            __builder.AddContent(108, state.CoF);
            __builder.AddContent(109, " - ");
            // TanTheta and the properties after it are evaluated afresh on every render, so the
            // steps always follow the current inputs without needing Formulate.
            __builder.AddContent(110, TanTheta);
            __builder.AddContent(111, " ) ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(112, "\r\n            ");
            __builder.OpenElement(113, "div");
            __builder.AddAttribute(114, "class", "pemdas-step");
            __builder.AddMarkupContent(115, "<div class=\"step-number\">4</div>\r\n                ");
            __builder.OpenElement(116, "div");
            __builder.AddAttribute(117, "class", "step-content");
            __builder.AddMarkupContent(118, "<div class=\"step-label\">EVALUATE ( f - tan θ )</div>\r\n                    ");
            __builder.OpenElement(119, "div");
            __builder.AddAttribute(120, "class", "formula-box");
            __builder.AddMarkupContent(121, "s = 3.86 × ");
            __builder.OpenElement(122, "span");
            __builder.AddAttribute(123, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(124, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(125, "span");
            __builder.AddAttribute(126, "class", "sqrt-content");
            __builder.AddContent(127, state.Radius);
            __builder.AddMarkupContent(128, " × ");
            __builder.AddContent(129, FMinusTan);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(130, "\r\n            ");
            __builder.OpenElement(131, "div");
            __builder.AddAttribute(132, "class", "pemdas-step");
            __builder.AddMarkupContent(133, "<div class=\"step-number\">5</div>\r\n                ");
            __builder.OpenElement(134, "div");
            __builder.AddAttribute(135, "class", "step-content");
            __builder.AddMarkupContent(136, "<div class=\"step-label\">MULTIPLY INSIDE RADICAL</div>\r\n                    ");
            __builder.OpenElement(137, "div");
            __builder.AddAttribute(138, "class", "formula-box");
            __builder.AddMarkupContent(139, "s = 3.86 × ");
            __builder.OpenElement(140, "span");
            __builder.AddAttribute(141, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(142, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(143, "span");
            __builder.AddAttribute(144, "class", "sqrt-content");
            __builder.AddContent(145, RadicalInner);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(146, "\r\n            ");
            __builder.OpenElement(147, "div");
            __builder.AddAttribute(148, "class", "pemdas-step");
            __builder.AddMarkupContent(149, "<div class=\"step-number\">6</div>\r\n                ");
            __builder.OpenElement(150, "div");
            __builder.AddAttribute(151, "class", "step-content");
            __builder.AddMarkupContent(152, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
            __builder.OpenElement(153, "div");
            __builder.AddAttribute(154, "class", "formula-box");
            __builder.AddMarkupContent(155, "s = 3.86 × ");
            // When RadicalInner is negative this shows 0, while step five above still shows the
            // negative number under the radical.
            __builder.AddContent(156, SqrtValue);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(157, "\r\n            ");
            __builder.OpenElement(158, "div");
            __builder.AddAttribute(159, "class", "pemdas-step");
            __builder.AddMarkupContent(160, "<div class=\"step-number\">7</div>\r\n                ");
            __builder.OpenElement(161, "div");
            __builder.AddAttribute(162, "class", "step-content");
            __builder.AddMarkupContent(163, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
            __builder.OpenElement(164, "div");
            __builder.AddAttribute(165, "class", "formula-box result");
            __builder.AddContent(166, "s = ");
            // The last step shows the stored result, the same value as the result line in the
            // inputs card.
            __builder.AddContent(167, state.Speed);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning disable 1998
        /// <summary>
        /// The only place the speed is recomputed; every input path calls it after writing its new
        /// value. The result is stored in state rather than returned, so it sits beside the inputs
        /// and is what AddVariable saves and what both result lines render.
        /// </summary>
        void Formulate()
        {
            state.Speed = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
        }
        /// <summary>
        /// The state comes from the active tab page under the key SPEED_MINIMUM. When there is no
        /// active page, a new SpeedMinimumState is used that only this component instance holds.
        /// This must run before BuildRenderTree, which dereferences state without a null check.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()?.GetOrCreateState<SpeedMinimumState>(ECalcType.SPEED_MINIMUM.ToString())
                   ?? new SpeedMinimumState();
        }
        /// <summary>
        /// Records the speed under the name "Speed", with the page title or "Calculator" when no
        /// page is active, plus the page's tab state. The inputs are stored as text under the
        /// symbol keys r, f and a using the "G" format. The step list is built at the moment of
        /// saving, so it reflects the values shown right now.
        /// </summary>
        private void AddVariable() =>
            savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Speed", state.Speed,
                               TabManager.GetActivePage()?.TabState,
                               new Dictionary<string, string>()
                               {
                                   ["r"] = state.Radius.ToString("G"),
                                   ["f"] = state.CoF.ToString("G"),
                                   ["a"] = state.AngleDegrees.ToString("G"),
                               },
                               BuildSteps());

        /// <summary>
        /// Applies a dragged value to the radius only when a drag is in progress and the drag
        /// service holds a non-null value. In any other case the mouse-up changes nothing.
        /// </summary>
        void OnDropRadius(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging)
                if (dragService.CurrentValue is { } v)
                {
                    state.Radius = v;
                    // The drag is ended only after a value was applied; a drag whose CurrentValue
                    // is null stays active.
                    dragService.EndDrag();
                    Formulate();
                }
        }
        /// <summary>
        /// Same rule as OnDropRadius, writing into the friction coefficient.
        /// </summary>
        void OnDropCoF(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging)
                if (dragService.CurrentValue is { } v)
                {
                    state.CoF = v;
                    dragService.EndDrag();
                    Formulate();
                }
        }
        /// <summary>
        /// Same rule as OnDropRadius, writing into the angle in degrees.
        /// </summary>
        void OnDropAngleDegrees(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging)
                if (dragService.CurrentValue is { } v)
                {
                    state.AngleDegrees = v;
                    dragService.EndDrag();
                    Formulate();
                }
        }

        /// <summary>
        /// Converts degrees to radians, takes the tangent in double precision and rounds to six
        /// places. For example, 10° gives 0.176327.
        /// </summary>
        decimal TanTheta => Math.Round((decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0), 6);
        /// <summary>
        /// Rounded to six places after the subtraction. With f = 0.7 and θ = 10°, this gives 0.7 −
        /// 0.176327 = 0.523673.
        /// </summary>
        decimal FMinusTan => Math.Round(state.CoF - TanTheta, 6);
        /// <summary>
        /// Rounded to four places, coarser than the neighbouring steps. Continuing the example with
        /// r = 300, 300 × 0.523673 = 157.1019, and the square root shown next is about 12.53403.
        /// With f = 0.1 instead, FMinusTan is −0.076327, so this value goes negative.
        /// </summary>
        decimal RadicalInner => Math.Round(state.Radius * FMinusTan, 4);
        /// <summary>
        /// When CoF is below tan θ, RadicalInner is negative and has no real square root, so
        /// SqrtValue shows 0 in that case.
        /// </summary>
        decimal SqrtValue => RadicalInner < 0 ? 0 : Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);

        /// <summary>
        /// Builds the step list stored with a saved variable. Each Content string uses the same
        /// properties the page renders, so it matches the step card at save time. Interpolated
        /// decimals follow the current culture's number formatting.
        /// </summary>
        List<FormulaStep> BuildSteps() =>
            new()
            {
                new()
                {
                    Label = "FORMULA",
                    Content = "s = 3.86 × √( r × ( f - tan θ ) )",
                },
                new()
                {
                    Label = "SUBSTITUTE KNOWN VALUES",
                    Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} - tan( {state.AngleDegrees}° ) ) )",
                },
                new()
                {
                    Label = "EVALUATE tan( θ )",
                    Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} - {TanTheta} ) )",
                },
                new()
                {
                    Label = "EVALUATE ( f - tan θ )",
                    Content = $"s = 3.86 × √( {state.Radius} × {FMinusTan} )",
                },
                new()
                {
                    Label = "MULTIPLY INSIDE RADICAL",
                    Content = $"s = 3.86 × √( {RadicalInner} )",
                },
                new()
                {
                    Label = "EVALUATE SQUARE ROOT",
                    Content = $"s = 3.86 × {SqrtValue}",
                },
                new()
                {
                    Label = "MULTIPLY",
                    Content = $"s = {state.Speed}",
                },
            };

        /// <summary>
        /// Opens TComponent in a new tab linked to the active page. The new component is passed the
        /// current friction coefficient and a callback that writes a changed value back here.
        /// </summary>
        void AddChildTab<TComponent>(string title) where TComponent : Microsoft.AspNetCore.Components.IComponent
        {
            // The fragment runs when the child tab renders, not when this method is called, so
            // state.CoF is read at that time.
            var content = (RenderFragment)(builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                // Created with this page as receiver: after the child reports a new value, the
                // page stores it, recomputes the speed and re-renders.
                builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.CoF = v;
                    Formulate();
                }));
                builder.CloseComponent();
            });

            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
        }

        /// <summary>
        /// Set by dependency injection before OnInitialized; default! only silences the nullable
        /// warning.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Each page instance has its own calculator, used only by Formulate.
        /// </summary>
        SpeedMinimumCalc calc = new();
        /// <summary>
        /// Assigned in OnInitialized, and it may be an object shared with the active tab page
        /// rather than one owned by this component.
        /// </summary>
        SpeedMinimumState state = default!;
    }
}
