/*
 * Shows a calculator page that takes a radius, a friction coefficient and an angle in degrees, and
 * displays a speed result with a seven-step worked breakdown. The inputs live in a state object
 * taken from the active tab page when the component starts, so each tab keeps its own values. An
 * input can change by typing, by dropping a dragged saved variable, or by a value sent back from a
 * linked friction-coefficient tab. Each of these paths writes into that state and then calls
 * Formulate, which either sets an error message or asks the calculator object for a new speed. The
 * render tree then shows either the error banner or the result, the save button and the steps, and
 * the intermediate step values are recomputed from the state each time they are read.
 */
using System;
using System.Collections.Generic;
using DALRIRA.Shared;
using DataProvider;
using DataProvider.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using DataProvider.Services;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// The page is reachable at this route. Its values come from the active tab's state rather than
    /// from route or query parameters.
    /// </summary>
    [Route("/SpeedMaximum")]
    public class SpeedMaximum : ComponentBase
    {
        /// <summary>
        /// Shared drag service; the three drop handlers read its current value and end the drag.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        /// <summary>
        /// Store that AddVariable writes the computed speed into, together with its inputs and
        /// steps.
        /// </summary>
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        /// <summary>
        /// Tab manager that supplies the active page (for state, title and tab state) and opens
        /// linked child tabs.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Each component instance creates its own calculator object; only Formulate uses it, to
        /// produce state.Speed.
        /// </summary>
        readonly global::Calculators.Searle.SpeedMaximumCalc calc = new global::Calculators.Searle.SpeedMaximumCalc();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Sequence numbers in this method are fixed per call site, so Blazor can diff frames
            // between renders. They must stay unique and unchanged when editing the markup.
            __builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", (object)"Maximum Speed (Searle)");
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
            // Value is read from the shared state on every render. ValueChanged writes the typed
            // number back into state and recomputes, and because the callback's receiver is this
            // component, Blazor re-renders it afterwards.
            __builder.AddComponentParameter(16, "Value", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(state.Radius));
            __builder.AddComponentParameter(17, "ValueChanged", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<decimal>>(EventCallback.Factory.Create<decimal>((object)this, (Action<decimal>)((decimal v) => { state.Radius = v; Formulate(); }))));
            // A mouse-up on the input acts as the drop target for a dragged saved variable;
            // OnDropRadius ignores it unless a decimal is being dragged.
            __builder.AddComponentParameter(18, "MouseUp", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>((object)this, new Action<MouseEventArgs>(OnDropRadius))));
            __builder.AddComponentParameter(19, "AriaLabel", (object)"Radius (ft)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">r</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n            ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "field");
            __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(28);
            __builder.AddComponentParameter(29, "Value", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(state.CoF));
            // Same two-way pattern as the radius input: the write to state.CoF comes before
            // Formulate, so the recomputation sees the new value.
            __builder.AddComponentParameter(30, "ValueChanged", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<decimal>>(EventCallback.Factory.Create<decimal>((object)this, (Action<decimal>)((decimal v) => { state.CoF = v; Formulate(); }))));
            __builder.AddComponentParameter(31, "MouseUp", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>((object)this, new Action<MouseEventArgs>(OnDropCoF))));
            __builder.AddComponentParameter(32, "AriaLabel", (object)"Coefficient of Friction (decimal)");
            __builder.CloseComponent();
            __builder.AddContent(33, " ");
            __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            __builder.OpenElement(35, "a");
            __builder.AddAttribute(36, "class", "btn");
            // Opens a linked tab hosting the friction-coefficient calculator, which can push its
            // result back into state.CoF (see AddChildTab).
            __builder.AddAttribute<MouseEventArgs>(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object)this, (Action)(() => AddChildTab<CoFMain>("Coefficient of Friction"))));
            __builder.AddContent(38, "Calculate Coefficient of Friction");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(39, "\r\n            ");
            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "class", "field");
            __builder.AddMarkupContent(42, "<label class=\"calc-field-label\">Angle Degrees</label>\r\n                ");
            __builder.OpenElement(43, "div");
            __builder.AddAttribute(44, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(45);
            __builder.AddComponentParameter(46, "Value", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>(state.AngleDegrees));
            // Angle input follows the same pattern; the value is in degrees and is converted to
            // radians only inside TanTheta.
            __builder.AddComponentParameter(47, "ValueChanged", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<decimal>>(EventCallback.Factory.Create<decimal>((object)this, (Action<decimal>)((decimal v) => { state.AngleDegrees = v; Formulate(); }))));
            __builder.AddComponentParameter(48, "MouseUp", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<MouseEventArgs>>(EventCallback.Factory.Create<MouseEventArgs>((object)this, new Action<MouseEventArgs>(OnDropAngleDegrees))));
            __builder.AddComponentParameter(49, "AriaLabel", (object)"Angle Degrees");
            __builder.CloseComponent();
            __builder.AddContent(50, " ");
            __builder.AddMarkupContent(51, "<span class=\"variable-symbol\">θ</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(52, "\r\n        ");
            __builder.OpenElement(53, "div");
            __builder.AddAttribute(54, "class", "col-lg-6");
            __builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Result</div>");
            // When Formulate has set an error, the banner replaces both the result and the Save
            // Variable button, so a speed cannot be saved in that state.
            if (errorMessage is not null)
            {
                __builder.OpenComponent<DALRIRA.Shared.CalcErrorBanner>(56);
                __builder.AddComponentParameter(57, "Message", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(errorMessage));
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(58, "div");
                __builder.AddAttribute(59, "class", "calc-result-formula");
                __builder.AddAttribute(60, "role", "status");
                __builder.AddAttribute(61, "aria-live", "polite");
                // Static display of the formula; the constant shown here is text only, and the
                // result line below comes from state.Speed, not from this markup.
                __builder.AddMarkupContent(62, "<div class=\"formula-line\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + tan θ ) </span></span></div>\r\n                    ");
                __builder.OpenElement(63, "div");
                __builder.AddAttribute(64, "class", "formula-line result-line");
                __builder.AddContent(65, "s = ");
                // Shows state.Speed as last set by Formulate. When all inputs are zero, Formulate
                // does not update it, so an earlier value can still be displayed.
                __builder.AddContent(66, state.Speed);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(67, "\r\n                ");
                __builder.OpenElement(68, "button");
                // AddVariable is bound as a parameterless action; the mouse event arguments are
                // not needed.
                __builder.AddAttribute<MouseEventArgs>(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object)this, new Action(AddVariable)));
                __builder.AddContent(70, "Save Variable");
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The step card is hidden for the same error condition as the result, so the step
            // properties are not shown for a negative radicand.
            if (errorMessage is null)
            {
                __builder.OpenElement(71, "div");
                __builder.AddAttribute(72, "class", "dark-card calc-step-card");
                __builder.AddMarkupContent(73, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
                __builder.OpenElement(74, "div");
                __builder.AddAttribute(75, "class", "pemdas-steps");
                __builder.AddMarkupContent(76, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + tan θ ) </span></span></div></div></div>\r\n            ");
                __builder.OpenElement(77, "div");
                __builder.AddAttribute(78, "class", "pemdas-step");
                __builder.AddMarkupContent(79, "<div class=\"step-number\">2</div>\r\n                ");
                __builder.OpenElement(80, "div");
                __builder.AddAttribute(81, "class", "step-content");
                __builder.AddMarkupContent(82, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
                __builder.OpenElement(83, "div");
                __builder.AddAttribute(84, "class", "formula-box");
                __builder.AddMarkupContent(85, "s = 3.86 × ");
                __builder.OpenElement(86, "span");
                __builder.AddAttribute(87, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(88, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(89, "span");
                __builder.AddAttribute(90, "class", "sqrt-content");
                // Step 2 substitutes the raw inputs exactly as stored in state, angle still in
                // degrees.
                __builder.AddContent(91, state.Radius);
                __builder.AddMarkupContent(92, " × ( ");
                __builder.AddContent(93, state.CoF);
                __builder.AddContent(94, " + tan( ");
                __builder.AddContent(95, state.AngleDegrees);
                __builder.AddMarkupContent(96, "° ) ) ");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(97, "\r\n            ");
                __builder.OpenElement(98, "div");
                __builder.AddAttribute(99, "class", "pemdas-step");
                __builder.AddMarkupContent(100, "<div class=\"step-number\">3</div>\r\n                ");
                __builder.OpenElement(101, "div");
                __builder.AddAttribute(102, "class", "step-content");
                __builder.AddMarkupContent(103, "<div class=\"step-label\">EVALUATE tan( θ )</div>\r\n                    ");
                __builder.OpenElement(104, "div");
                __builder.AddAttribute(105, "class", "formula-box");
                __builder.AddMarkupContent(106, "s = 3.86 × ");
                __builder.OpenElement(107, "span");
                __builder.AddAttribute(108, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(109, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(110, "span");
                __builder.AddAttribute(111, "class", "sqrt-content");
                __builder.AddContent(112, state.Radius);
                __builder.AddMarkupContent(113, " × ( ");
                __builder.AddContent(114, state.CoF);
                __builder.AddContent(115, " + ");
                // TanTheta is evaluated here, and again through FPlusTan and RadicalInner in later
                // steps, because each property recomputes on every read.
                __builder.AddContent(116, TanTheta);
                __builder.AddContent(117, " ) ");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(118, "\r\n            ");
                __builder.OpenElement(119, "div");
                __builder.AddAttribute(120, "class", "pemdas-step");
                __builder.AddMarkupContent(121, "<div class=\"step-number\">4</div>\r\n                ");
                __builder.OpenElement(122, "div");
                __builder.AddAttribute(123, "class", "step-content");
                __builder.AddMarkupContent(124, "<div class=\"step-label\">EVALUATE ( f + tan θ )</div>\r\n                    ");
                __builder.OpenElement(125, "div");
                __builder.AddAttribute(126, "class", "formula-box");
                __builder.AddMarkupContent(127, "s = 3.86 × ");
                __builder.OpenElement(128, "span");
                __builder.AddAttribute(129, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(130, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(131, "span");
                __builder.AddAttribute(132, "class", "sqrt-content");
                __builder.AddContent(133, state.Radius);
                __builder.AddMarkupContent(134, " × ");
                // For example, r = 100, f = 0.5, θ = 0 shows "100 × 0.5" here, and step 5 then
                // shows 50.
                __builder.AddContent(135, FPlusTan);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(136, "\r\n            ");
                __builder.OpenElement(137, "div");
                __builder.AddAttribute(138, "class", "pemdas-step");
                __builder.AddMarkupContent(139, "<div class=\"step-number\">5</div>\r\n                ");
                __builder.OpenElement(140, "div");
                __builder.AddAttribute(141, "class", "step-content");
                __builder.AddMarkupContent(142, "<div class=\"step-label\">MULTIPLY INSIDE RADICAL</div>\r\n                    ");
                __builder.OpenElement(143, "div");
                __builder.AddAttribute(144, "class", "formula-box");
                __builder.AddMarkupContent(145, "s = 3.86 × ");
                __builder.OpenElement(146, "span");
                __builder.AddAttribute(147, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(148, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(149, "span");
                __builder.AddAttribute(150, "class", "sqrt-content");
                __builder.AddContent(151, RadicalInner);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(152, "\r\n            ");
                __builder.OpenElement(153, "div");
                __builder.AddAttribute(154, "class", "pemdas-step");
                __builder.AddMarkupContent(155, "<div class=\"step-number\">6</div>\r\n                ");
                __builder.OpenElement(156, "div");
                __builder.AddAttribute(157, "class", "step-content");
                __builder.AddMarkupContent(158, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
                __builder.OpenElement(159, "div");
                __builder.AddAttribute(160, "class", "formula-box");
                __builder.AddMarkupContent(161, "s = 3.86 × ");
                // SqrtValue goes through double, so the displayed root carries double precision:
                // for a radicand of 50 it is about 7.0711.
                __builder.AddContent(162, SqrtValue);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(163, "\r\n            ");
                __builder.OpenElement(164, "div");
                __builder.AddAttribute(165, "class", "pemdas-step");
                __builder.AddMarkupContent(166, "<div class=\"step-number\">7</div>\r\n                ");
                __builder.OpenElement(167, "div");
                __builder.AddAttribute(168, "class", "step-content");
                __builder.AddMarkupContent(169, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
                __builder.OpenElement(170, "div");
                __builder.AddAttribute(171, "class", "formula-box result");
                __builder.AddContent(172, "s = ");
                // The final step repeats state.Speed from the calculator object rather than
                // multiplying SqrtValue by the constant locally.
                __builder.AddContent(173, state.Speed);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        /// <summary>
        /// Null until OnInitialized assigns it, and the render tree dereferences it, so it must be
        /// set before the first render. It is usually the same object the tab page holds, which
        /// shares edits with that tab.
        /// </summary>
        private SpeedMaximumState state = default!;
        /// <summary>
        /// Degrees are converted to radians for Math.Tan. For example, 45° gives about 1 and −30°
        /// gives about −0.5774.
        /// </summary>
        private decimal TanTheta => (decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180);
        private decimal FPlusTan => state.CoF + TanTheta;
        /// <summary>
        /// Sign of this product decides whether Formulate reports an error. For example, r = 100, f
        /// = 0.2, θ = −30° gives 100 × (0.2 − 0.5774) ≈ −37.74, which is negative.
        /// </summary>
        private decimal RadicalInner => state.Radius * FPlusTan;
        /// <summary>
        /// Only rendered when RadicalInner is not negative, because the error branch hides every
        /// step that reads it.
        /// </summary>
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// Null means the result and steps are shown; any text switches the page to the error
        /// banner.
        /// </summary>
        private string? errorMessage;

        /// <summary>
        /// Central recompute called after every input change and once at initialization. It keeps
        /// errorMessage consistent with the current inputs and updates Speed only when the radicand
        /// is valid.
        /// </summary>
        private void Formulate()
        {
            // An all-zero form counts as untouched: the error is cleared, but Speed is left as it
            // was rather than recomputed.
            if (state.Radius == 0 && state.CoF == 0 && state.AngleDegrees == 0)
            {
                errorMessage = null;
                return;
            }
            // Checked before calling the calculator, so the calculator never receives inputs whose
            // radicand is negative. A radicand of exactly zero passes.
            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }
            errorMessage = null;
            // Error is cleared before Speed is assigned, so a successful recompute always shows
            // the result branch.
            state.Speed = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
        }

        protected override void OnInitialized()
        {
            // State is looked up on the active page under the calculator-type name, so reopening
            // this calculator in the same tab reuses its values. With no active page, a fresh
            // state is used that only this component holds.
            state = TabManager.GetActivePage()?
                .GetOrCreateState<SpeedMaximumState>(ECalcType.SPEED_MAXIMUM.ToString())
                ?? new SpeedMaximumState();
            // Runs once before the first render, so restored inputs show the correct error or
            // speed immediately.
            Formulate();
        }

        /// <summary>
        /// Saves the current speed under the active page's title, or "Calculator" when there is
        /// none. The inputs are stored under the same symbols shown next to the fields, and the
        /// step list matches the step card.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed", state.Speed,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["r"]     = state.Radius.ToString("G"),
                    ["f"]     = state.CoF.ToString("G"),
                    ["a"]     = state.AngleDegrees.ToString("G")
                },
                BuildSteps());
        }

        /// <summary>
        /// Each drop handler acts only while a drag is active and the dragged value is a decimal.
        /// Otherwise nothing changes and the drag is left running. On success the drag ends before
        /// the recompute.
        /// </summary>
        private void OnDropRadius(MouseEventArgs a)    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Radius       = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropCoF(MouseEventArgs a)       { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.CoF           = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropAngleDegrees(MouseEventArgs a) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.AngleDegrees = v; dragService.EndDrag(); Formulate(); } }

        /// <summary>
        /// Builds text versions of the seven rendered steps from the same properties, so a saved
        /// variable records the same intermediate values the page showed when it was saved.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA",            Content = "s = 3.86 × √( r × ( f + tan θ ) )" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} + tan( {state.AngleDegrees}° ) ) )" },
            new FormulaStep { Label = "EVALUATE tan( θ )",  Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} + {TanTheta} ) )" },
            new FormulaStep { Label = "EVALUATE ( f + tan θ )", Content = $"s = 3.86 × √( {state.Radius} × {FPlusTan} )" },
            new FormulaStep { Label = "MULTIPLY INSIDE RADICAL", Content = $"s = 3.86 × √( {RadicalInner} )" },
            new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"s = 3.86 × {SqrtValue}" },
            new FormulaStep { Label = "MULTIPLY",           Content = $"s = {state.Speed}" },
        };

        /// <summary>
        /// The child content is a fragment, so state.CoF is read when the linked tab renders it,
        /// not when this method runs.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment content = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // The parameter pair follows the Value/ValueChanged naming convention, so the
                // child component can bind to it two ways.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
                builder.CloseComponent();
            };
            // The null-forgiving operator assumes an active page exists. Unlike OnInitialized,
            // there is no fallback here.
            TabManager.AddLinkedTab(TabManager.GetActivePage()!, title, content);
        }
    }
}
