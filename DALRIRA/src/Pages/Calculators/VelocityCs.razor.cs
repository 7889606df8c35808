/*
 * Renders a Blazor calculator page that finds critical-speed velocity from a radius and a
 * coefficient of friction, building its markup by hand in BuildRenderTree. Inputs arrive by
 * typing, by dropping a dragged value onto a field, or from a linked friction tab. Each path
 * writes into the shared state object and then calls Formulate, which checks the inputs and stores
 * either a new velocity or an error message. Rendering reads that state and error to choose
 * between the result with a step-by-step breakdown and an error banner. OnInitialized must run
 * first, since rendering dereferences the state it loads.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Calculators.CriticalSpeed;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Reachable at /VelocityCs; the class derives straight from ComponentBase, so all of its
    /// markup comes from BuildRenderTree.
    /// </summary>
    [Route("/VelocityCs")]
    public class VelocityCs : ComponentBase
    {
        // Injected services
        [Inject] private VariableDragService dragService { get; set; } = default!;
        /// <summary>
        /// Receives the velocity, inputs and steps when the user presses Save Variable.
        /// </summary>
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        /// <summary>
        /// Supplies the active tab page, which holds this calculator's state and parents any linked
        /// child tab.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Produces the stored velocity, while the intermediate step values shown on the page come
        /// from RadicalInner and SqrtValue, which are computed separately from state.
        /// </summary>
        private VelocityCsCalc calc = new VelocityCsCalc();

        // State
        private VelocityCsState state = default!;
        /// <summary>
        /// Null means the inputs are usable. Any text here swaps the result column for an error
        /// banner and drops the step card and the Save Variable button, while Velocity keeps its
        /// last value.
        /// </summary>
        private string? errorMessage;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, unique within this method, so the renderer can
            // diff frames between renders; the error branch (43–44) and the result branch (45–57)
            // use separate ranges so switching between them replaces the right frames.
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Critical Speed (Velocity)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");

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
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.Radius);
            // Typing writes the new radius into the shared state before Formulate runs, so the
            // calculation and every displayed step see the same value.
            builder.AddComponentParameter(17, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.Radius = v;
                    Formulate();
                }));
            // A drop is detected as a mouse-up over the input, not as a drag-and-drop event;
            // OnDropRadius decides whether a drag is really in progress.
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
            builder.AddComponentParameter(30, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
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
            // Opens the friction calculator as a linked tab that can push a computed coefficient
            // back into this page.
            builder.AddAttribute(37, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(38, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n        ");

            // Result column
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-lg-6");
            builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>");
            // In the error branch only the banner is shown, so no velocity and no save button are
            // offered while the inputs are invalid.
            if (errorMessage != null)
            {
                builder.OpenComponent<CalcErrorBanner>(43);
                builder.AddComponentParameter(44, "Message", errorMessage);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "calc-result-formula");
                builder.AddAttribute(47, "role", "status");
                builder.AddAttribute(48, "aria-live", "polite");
                builder.AddMarkupContent(49, "<div class=\"formula-line\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × f </span></span></div>\r\n                    ");
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "formula-line result-line");
                builder.AddContent(52, "V = ");
                // Shows the last value Formulate stored; while both inputs are still zero nothing
                // has been computed, so this is whatever the loaded or new state holds.
                builder.AddContent(53, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(54, "\r\n                ");
                builder.OpenElement(55, "button");
                builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(57, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Step-by-step card
            if (errorMessage == null)
            {
                // The step card appears only alongside a valid result, which also keeps SqrtValue
                // from being evaluated on a negative product.
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "dark-card calc-step-card");
                builder.AddMarkupContent(60, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "pemdas-steps");
                builder.AddMarkupContent(63, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × f </span></span></div></div></div>\r\n            ");

                builder.OpenElement(64, "div");
                builder.AddAttribute(65, "class", "pemdas-step");
                builder.AddMarkupContent(66, "<div class=\"step-number\">2</div>\r\n                ");
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "step-content");
                builder.AddMarkupContent(69, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
                builder.OpenElement(70, "div");
                builder.AddAttribute(71, "class", "formula-box");
                builder.AddMarkupContent(72, "V = 5.67 × ");
                builder.OpenElement(73, "span");
                builder.AddAttribute(74, "class", "sqrt-wrapper");
                builder.AddMarkupContent(75, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(76, "span");
                builder.AddAttribute(77, "class", "sqrt-content");
                builder.AddContent(78, state.Radius);
                builder.AddMarkupContent(79, " × ");
                builder.AddContent(80, state.CoF);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(81, "\r\n            ");

                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", "pemdas-step");
                builder.AddMarkupContent(84, "<div class=\"step-number\">3</div>\r\n                ");
                builder.OpenElement(85, "div");
                builder.AddAttribute(86, "class", "step-content");
                builder.AddMarkupContent(87, "<div class=\"step-label\">EVALUATE INSIDE RADICAL</div>\r\n                    ");
                builder.OpenElement(88, "div");
                builder.AddAttribute(89, "class", "formula-box");
                builder.AddMarkupContent(90, "V = 5.67 × ");
                builder.OpenElement(91, "span");
                builder.AddAttribute(92, "class", "sqrt-wrapper");
                builder.AddMarkupContent(93, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(94, "span");
                builder.AddAttribute(95, "class", "sqrt-content");
                // For r = 100 and f = 0.5 this shows 50.0, because decimal multiplication keeps
                // the combined scale of its operands.
                builder.AddContent(96, RadicalInner);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(97, "\r\n            ");

                builder.OpenElement(98, "div");
                builder.AddAttribute(99, "class", "pemdas-step");
                builder.AddMarkupContent(100, "<div class=\"step-number\">4</div>\r\n                ");
                builder.OpenElement(101, "div");
                builder.AddAttribute(102, "class", "step-content");
                builder.AddMarkupContent(103, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
                builder.OpenElement(104, "div");
                builder.AddAttribute(105, "class", "formula-box");
                builder.AddMarkupContent(106, "V = 5.67 × ");
                // Continuing that example, √50 is computed in double and shown as about 7.0710678,
                // with double's precision, not decimal's.
                builder.AddContent(107, SqrtValue);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(108, "\r\n            ");

                builder.OpenElement(109, "div");
                builder.AddAttribute(110, "class", "pemdas-step");
                builder.AddMarkupContent(111, "<div class=\"step-number\">5</div>\r\n                ");
                builder.OpenElement(112, "div");
                builder.AddAttribute(113, "class", "step-content");
                builder.AddMarkupContent(114, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
                builder.OpenElement(115, "div");
                builder.AddAttribute(116, "class", "formula-box result");
                builder.AddContent(117, "V = ");
                // The final step repeats the velocity stored by Formulate, not a product computed
                // from SqrtValue.
                builder.AddContent(118, state.Velocity);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Checks the inputs and refreshes Velocity and errorMessage; every input path calls it
        /// after changing state. Only the case where both inputs are zero skips the calculation:
        /// with just one input at zero the product is 0 and the calculator is still called.
        /// </summary>
        private void Formulate()
        {
            // Skip calculation when the variables have not been set yet.
            if (state.Radius == 0m && state.CoF == 0m) { errorMessage = null; return; }

            // A negative product means one input is negative and the other positive; stopping here
            // keeps the step card from taking a square root of it.
            if (RadicalInner < 0m)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }
            // Cleared before computing so that an earlier error disappears once the inputs become
            // valid.
            errorMessage = null;
            state.Velocity = calc.Calculate(state.Radius, state.CoF);
        }

        protected override void OnInitialized()
        {
            // Takes the state held by the active tab page under the VELOCITY_CS key when a page
            // exists; with no active page a fresh VelocityCsState is used, and no page holds it.
            state = TabManager.GetActivePage()?.GetOrCreateState<VelocityCsState>(ECalcType.VELOCITY_CS.ToString())
                    ?? new VelocityCsState();
            // Runs before the first render so that a restored state shows its current velocity or
            // error at once.
            Formulate();
        }

        private void AddVariable()
        {
            // Saves the velocity with the page title ("Calculator" when there is no active page),
            // the tab's state, the inputs formatted with "G" so each decimal keeps its own digits,
            // and the five steps from BuildSteps. The button that calls this is rendered only when
            // there is no error.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                variableName: "Velocity",
                value: state.Velocity,
                tabState: TabManager.GetActivePage()?.TabState,
                inputValues: new Dictionary<string, string>
                {
                    { "R", state.Radius.ToString("G") },
                    { "f", state.CoF.ToString("G") },
                    { "g", "64.4" }
                },
                steps: BuildSteps()
            );
        }

        private void OnDropRadius(MouseEventArgs _)
        {
            // Only a drag in progress that carries a decimal is accepted; any other drop leaves
            // the drag active and changes nothing.
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    state.Radius = val;
                    // The drag is ended before recalculating, so the drag service is released even
                    // when the new value leads to an error.
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        private void OnDropCoF(MouseEventArgs _)
        {
            if (dragService.IsDragging)
            {
                if (dragService.CurrentValue is decimal val)
                {
                    // Same drop handling as for the radius, applied to the coefficient of
                    // friction.
                    state.CoF = val;
                    dragService.EndDrag();
                    Formulate();
                }
            }
        }

        // Expanded-step helpers — evaluates the inner product (r × f) for display.
        private decimal RadicalInner => state.Radius * state.CoF;

        /// <summary>
        /// Goes through double because decimal has no square root. A negative product would give
        /// NaN and the decimal cast would throw, so this is read only from the step card and from
        /// BuildSteps, both of which are reached only while errorMessage is null.
        /// </summary>
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// Builds text forms of the same five steps the step card renders, to store with a saved
        /// variable; the values are interpolated with the current culture's number formatting.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new FormulaStep { Label = "FORMULA",                   Content = "V = 5.67 × √( r × f )" },
                new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",   Content = $"V = 5.67 × √( {state.Radius} × {state.CoF} )" },
                new FormulaStep { Label = "EVALUATE INSIDE RADICAL",   Content = $"V = 5.67 × √( {RadicalInner} )" },
                new FormulaStep { Label = "EVALUATE SQUARE ROOT",      Content = $"V = 5.67 × {SqrtValue}" },
                new FormulaStep { Label = "MULTIPLY",                  Content = $"V = {state.Velocity}" }
            };
        }

        /// <summary>
        /// Hosts TComponent in a new tab linked to the active page and binds its
        /// CoefficientOfFriction parameter two ways to this page's state.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment childContent = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // state.CoF is read each time the child fragment renders, not when the tab is
                // created, so the child starts from the current coefficient.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v =>
                    {
                        // The callback belongs to this component, so a coefficient set in the
                        // child tab updates the shared state, recalculates here and re-renders
                        // this page.
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };

            // The tab is linked to the active page; when there is none, null is passed and the tab
            // manager decides what happens.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
        }
    }
}
