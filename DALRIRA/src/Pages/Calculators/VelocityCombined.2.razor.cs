/*
 * A Blazor page routed at /VelocityCombined that computes a combined velocity from an original
 * velocity, a distance and a coefficient of friction, then shows the result with a six-step worked
 * breakdown. Input arrives three ways: typing into a DecimalInput, dropping a dragged value on a
 * field, or a linked child tab writing back the friction value. Each path stores the value in the
 * shared state object and calls Formulate, which asks the calc object for the result. The step
 * lines are recomputed on every render from the derived properties at the bottom. Save Variable
 * passes the result, the inputs and text copies of the steps to the saved-variables service.
 */
using DataProvider.Models;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    [Route("/VelocityCombined")]
    public class VelocityCombined : ComponentBase
    {
        /// <summary>
        /// Holds the value currently being dragged; the three drop handlers read CurrentValue from
        /// it and end the drag once it is consumed.
        /// </summary>
        [Inject] private DataProvider.Services.VariableDragService dragService { get; set; } = null!;
        [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = null!;
        [Inject] private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Performs the actual velocity calculation; the page only hands it the three inputs and
        /// stores what it returns.
        /// </summary>
        private global::Calculators.CombinedSpeed.VelocityCombinedCalc calc =
            new global::Calculators.CombinedSpeed.VelocityCombinedCalc();
        /// <summary>
        /// Null until OnInitialized runs. It comes from the active page through GetOrCreateState,
        /// keyed by the calc type name, and is a new standalone object when there is no active
        /// page.
        /// </summary>
        private VelocityCombinedState state = null!;

        /// <summary>
        /// The render tree is written by hand, so each sequence number must stay a fixed constant
        /// tied to its source position for Blazor's diffing. New elements need numbers not used
        /// elsewhere in this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Combined Velocity");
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
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Velocity Original (fps)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            // Value shows the stored state; the ValueChanged callback below writes back into
            // state, giving a manual two-way binding.
            builder.AddComponentParameter(16, "Value", state.VelocityOriginal);
            // Created with this component as receiver, so Blazor re-renders the page after the
            // callback, and the new result and steps appear without an explicit StateHasChanged.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.VelocityOriginal = v;
                Formulate();
            }));
            // MouseUp makes the input a drop target: releasing the mouse over it while a drag is
            // active copies the dragged value in.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropVO));
            builder.CloseComponent();
            builder.AddContent(19, " ");
            builder.AddMarkupContent(20, "<span class=\"variable-symbol\">vo</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n            ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "field");
            builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(27);
            builder.AddComponentParameter(28, "Value", state.Distance);
            builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.Distance = v;
                Formulate();
            }));
            builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDist));
            builder.CloseComponent();
            builder.AddContent(31, " ");
            builder.AddMarkupContent(32, "<span class=\"variable-symbol\">d</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n            ");

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "field");
            builder.AddMarkupContent(36, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(39);
            builder.AddComponentParameter(40, "Value", state.CoF);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.CoF = v;
                Formulate();
            }));
            builder.AddComponentParameter(42, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.CloseComponent();
            builder.AddContent(43, " ");
            builder.AddMarkupContent(44, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(45, "a");
            builder.AddAttribute(46, "class", "btn");
            // Opens a linked tab with the friction calculator, whose output flows back into
            // state.CoF (see AddChildTab).
            builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(48, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(49, "\r\n        ");

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col-lg-6");
            builder.AddMarkupContent(52, "<div class=\"calc-card-label\">Result</div> \r\n            ");
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "calc-result-formula");
            builder.AddMarkupContent(55, "<div class=\"formula-line\"></div>\r\n                ");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "formula-line result-line");
            builder.AddContent(58, "V = ");
            // Shows the stored result, which changes only when Formulate runs, not the live
            // derived properties.
            builder.AddContent(59, state.VelocityCombined);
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
            builder.AddMarkupContent(70, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">V = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> V₀² + 64.4 × d × f </span></span></div></div></div>\r\n        ");

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "pemdas-step");
            builder.AddMarkupContent(73, "<div class=\"step-number\">2</div>\r\n            ");
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "step-content");
            builder.AddMarkupContent(76, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "formula-box");
            builder.AddContent(79, "V = ");
            builder.OpenElement(80, "span");
            builder.AddAttribute(81, "class", "sqrt-wrapper");
            builder.AddMarkupContent(82, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(83, "span");
            builder.AddAttribute(84, "class", "sqrt-content");
            // Zero is treated as "not entered" and shows the symbol. For example, with vo = 0 this
            // reads "V₀" even though VOSquared in step 3 shows 0.
            builder.AddContent(85, state.VelocityOriginal == 0m ? "V₀" : state.VelocityOriginal.ToString());
            builder.AddMarkupContent(86, "² + 64.4 × ");
            builder.AddContent(87, state.Distance == 0m ? "d" : state.Distance.ToString());
            builder.AddMarkupContent(88, " × ");
            builder.AddContent(89, state.CoF == 0m ? "f" : state.CoF.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(90, "\r\n        ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "pemdas-step");
            builder.AddMarkupContent(93, "<div class=\"step-number\">3</div>\r\n            ");
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "step-content");
            builder.AddMarkupContent(96, "<div class=\"step-label\">EVALUATE EXPONENT (V₀²)</div>\r\n                ");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "formula-box");
            builder.AddContent(99, "V = ");
            builder.OpenElement(100, "span");
            builder.AddAttribute(101, "class", "sqrt-wrapper");
            builder.AddMarkupContent(102, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(103, "span");
            builder.AddAttribute(104, "class", "sqrt-content");
            // From here on the squared term is always numeric, while d and f still fall back to
            // their symbols when zero.
            builder.AddContent(105, VOSquared);
            builder.AddMarkupContent(106, " + 64.4 × ");
            builder.AddContent(107, state.Distance == 0m ? "d" : state.Distance.ToString());
            builder.AddMarkupContent(108, " × ");
            builder.AddContent(109, state.CoF == 0m ? "f" : state.CoF.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(110, "\r\n        ");

            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "pemdas-step");
            builder.AddMarkupContent(113, "<div class=\"step-number\">4</div>\r\n            ");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "step-content");
            builder.AddMarkupContent(116, "<div class=\"step-label\">MULTIPLY (64.4 × d × f)</div>\r\n                ");
            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "formula-box");
            builder.AddContent(119, "V = ");
            builder.OpenElement(120, "span");
            builder.AddAttribute(121, "class", "sqrt-wrapper");
            builder.AddMarkupContent(122, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(123, "span");
            builder.AddAttribute(124, "class", "sqrt-content");
            builder.AddContent(125, VOSquared);
            builder.AddContent(126, " + ");
            // Step 4 shows only numbers: with d = 50 and f = 0.7 this reads "900 + 2254.0" when vo
            // = 30.
            builder.AddContent(127, Product644df);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(128, "\r\n        ");

            builder.OpenElement(129, "div");
            builder.AddAttribute(130, "class", "pemdas-step");
            builder.AddMarkupContent(131, "<div class=\"step-number\">5</div>\r\n            ");
            builder.OpenElement(132, "div");
            builder.AddAttribute(133, "class", "step-content");
            builder.AddMarkupContent(134, "<div class=\"step-label\">ADD INSIDE RADICAL</div>\r\n                ");
            builder.OpenElement(135, "div");
            builder.AddAttribute(136, "class", "formula-box");
            builder.AddContent(137, "V = ");
            builder.OpenElement(138, "span");
            builder.AddAttribute(139, "class", "sqrt-wrapper");
            builder.AddMarkupContent(140, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(141, "span");
            builder.AddAttribute(142, "class", "sqrt-content");
            // The sum of the two already-rounded parts, shown without the square root applied.
            builder.AddContent(143, RadicalInner);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(144, "\r\n        ");

            builder.OpenElement(145, "div");
            builder.AddAttribute(146, "class", "pemdas-step");
            builder.AddMarkupContent(147, "<div class=\"step-number\">6</div>\r\n            ");
            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "step-content");
            builder.AddMarkupContent(150, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                ");
            builder.OpenElement(151, "div");
            builder.AddAttribute(152, "class", "formula-box result");
            builder.AddContent(153, "V = ");
            // The final step repeats the stored result rather than taking a square root here, so
            // it matches the Result card.
            builder.AddContent(154, state.VelocityCombined);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The only place the result is recomputed. The step properties are derived live from
        /// state, but VelocityCombined is stored. An input path that skips this call would show new
        /// steps next to a stale result.
        /// </summary>
        private void Formulate()
        {
            state.VelocityCombined = calc.Calculate(state.VelocityOriginal, state.Distance, state.CoF);
        }

        /// <summary>
        /// Runs before the first render, so state is non-null by the time BuildRenderTree reads it.
        /// </summary>
        protected override void OnInitialized()
        {
            // The state key is the enum name, so revisiting the same page reuses its stored inputs
            // instead of starting blank.
            state = TabManager.GetActivePage()
                            ?.GetOrCreateState<VelocityCombinedState>(DataProvider.ECalcType.VELOCITY_COMBINED.ToString())
                    ?? new VelocityCombinedState();
        }

        /// <summary>
        /// Saves the current stored result under the fixed name "Velocity". The calculator name
        /// falls back to "Calculator" when there is no active page, and tabState is then null.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
                variableName: "Velocity",
                value: state.VelocityCombined,
                tabState: TabManager.GetActivePage()?.TabState,
                inputValues: new()
                {
                    ["V_o"] = state.VelocityOriginal.ToString("G"),
                    ["d"] = state.Distance.ToString("G"),
                    ["f"] = state.CoF.ToString("G"),
                },
                steps: BuildSteps()
            );
        }

        /// <summary>
        /// Builds plain-text copies of the six rendered steps for saving. Unlike the render, it
        /// always substitutes the raw numbers, including zeros, instead of symbols. A change to a
        /// step's wording or order must be made here and in BuildRenderTree to keep the two
        /// matching.
        /// </summary>
        private List<DataProvider.Models.FormulaStep> BuildSteps()
        {
            return new()
            {
                new()
                {
                    Label = "FORMULA",
                    Content = "V = √( V₀² + 64.4 × d × f )",
                },
                new()
                {
                    Label = "SUBSTITUTE KNOWN VALUES",
                    Content = $"V = √( {state.VelocityOriginal}² + 64.4 × {state.Distance} × {state.CoF} )",
                },
                new()
                {
                    Label = "EVALUATE EXPONENT (V₀²)",
                    Content = $"V = √( {VOSquared} + 64.4 × {state.Distance} × {state.CoF} )",
                },
                new()
                {
                    Label = "MULTIPLY (64.4 × d × f)",
                    Content = $"V = √( {VOSquared} + {Product644df} )",
                },
                new()
                {
                    Label = "ADD INSIDE RADICAL",
                    Content = $"V = √( {RadicalInner} )",
                },
                new()
                {
                    Label = "TAKE THE SQUARE ROOT — RESULT",
                    Content = $"V = {state.VelocityCombined}",
                },
            };
        }

        /// <summary>
        /// Rounded to 4 decimal places with Math.Round's default banker's rounding for decimal. For
        /// example, vo = 30 gives 900.
        /// </summary>
        private decimal VOSquared => Math.Round(state.VelocityOriginal * state.VelocityOriginal, 4);
        /// <summary>
        /// new decimal(64.4) converts the double constant to decimal before multiplying; the
        /// product is then rounded to 4 places. For example, d = 50 and f = 0.7 gives 2254.0.
        /// </summary>
        private decimal Product644df => Math.Round(new decimal(64.4) * state.Distance * state.CoF, 4);
        /// <summary>
        /// Adds the two rounded parts without rounding again: 900 + 2254.0 = 3154.0 for the example
        /// above.
        /// </summary>
        private decimal RadicalInner => VOSquared + Product644df;

        /// <summary>
        /// Opens TComponent in a new tab linked to the active page, passing the current friction
        /// value in and a callback to receive updates. Parameters are passed by name, so TComponent
        /// must declare CoefficientOfFriction and CoefficientOfFrictionChanged; otherwise Blazor
        /// throws when the fragment renders.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            // The fragment is built lazily and runs when the new tab renders it, so it reads
            // state.CoF at that time rather than when the button was clicked.
            RenderFragment initialContent = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction",
                    state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, (decimal v) =>
                    {
                        // Closes over this page's state, so a value produced in the child tab
                        // updates this calculator and recomputes its result.
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };

            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, initialContent);
        }

        /// <summary>
        /// Acts only while a drag is active and the dragged value is a decimal. Any other value
        /// type is ignored and the drag is left running. OnDropDist and OnDropCoF follow the same
        /// pattern for their own fields.
        /// </summary>
        private void OnDropVO(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal c)
            {
                state.VelocityOriginal = c;
                // The drag is ended before recomputing, so the value is consumed by exactly this
                // drop target.
                dragService.EndDrag();
                Formulate();
            }
        }
        private void OnDropDist(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal c)
            {
                state.Distance = c;
                // As in OnDropVO: store the value, end the drag, then recompute so the result
                // matches the new distance.
                dragService.EndDrag();
                Formulate();
            }
        }
        private void OnDropCoF(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal c)
            {
                state.CoF = c;
                // As in OnDropVO, but for the friction value; this is the same field the linked
                // child tab writes to.
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
