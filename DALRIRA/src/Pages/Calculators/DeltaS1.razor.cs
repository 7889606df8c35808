/*
 * Renders a calculator page that takes a coefficient of friction f and a distance d in feet and
 * shows ΔS1 alongside a four-step worked solution of √(30 × f × d). Inputs arrive from typing into
 * the decimal fields, from dropping a dragged saved value onto a field, or from a linked child tab
 * that calculates friction. Every input path writes into the shared state object and then calls
 * Formulate, which stores the calculator's result back on that state. The state object comes from
 * the active tab page, so OnInitialized must run before the first render. The result can be saved,
 * with its inputs and step texts, to the saved variables service.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;

using DALRIRA.Shared;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Page component with a hand-written render tree. The input values and the result live on a
    /// state object rather than on fields of the component.
    /// </summary>
    [Route("/DeltaS1")]
    public class DeltaS1 : ComponentBase
    {
        /// <summary>
        /// Holds the value being dragged and whether a drag is in progress. The two drop handlers
        /// read it and end the drag.
        /// </summary>
        [Inject]
        private VariableDragService dragService { get; set; } = default!;

        [Inject]
        private SavedVariablesService savedVariables { get; set; } = default!;

        [Inject]
        private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// One calculator instance per component. Formulate is its only caller.
        /// </summary>
        private global::Calculators.ChangeVelocityScalar.DeltaS1Calc calc = new global::Calculators.ChangeVelocityScalar.DeltaS1Calc();

        //State Keys
        private DeltaS1State state;

        /// <summary>
        /// Sequence numbers must be unique constant literals that increase through the method,
        /// because Blazor uses them to diff renders. Any element added here needs its own new
        /// number rather than a renumbered or computed one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Delta-S Vehicle 1");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            // Inputs and result card
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            // Variables column
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            // Coefficient of friction field
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            // The shown value is read from state on each render. Edits reach state only through
            // ValueChanged, which also recomputes the result.
            builder.AddComponentParameter(16, "Value", state.CoF);
            builder.AddComponentParameter(17, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, value => { state.CoF = value; Formulate(); }));
            // Releasing the mouse over the field acts as the drop target for a dragged saved
            // variable. OnDropCoF ignores the event unless a decimal is being dragged.
            builder.AddComponentParameter(18, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.CloseComponent();
            builder.AddContent(19, " ");
            builder.AddMarkupContent(20, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(21, "a");
            builder.AddAttribute(22, "class", "btn");
            // Opens the friction calculator as a linked tab whose result flows back into f. See
            // AddChildTab.
            builder.AddAttribute(23, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(24, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n            ");

            // Distance field
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "field");
            builder.AddMarkupContent(28, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(31);
            builder.AddComponentParameter(32, "Value", state.Distance);
            builder.AddComponentParameter(33, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, value => { state.Distance = value; Formulate(); }));
            builder.AddComponentParameter(34, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
            builder.CloseComponent();
            builder.AddContent(35, " ");
            builder.AddMarkupContent(36, "<span class=\"variable-symbol\">d</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(37, "\r\n        ");

            // Result column
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "col-lg-6");
            builder.AddMarkupContent(40, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "calc-result-formula");
            builder.AddMarkupContent(43, "<div class=\"formula-line\"></div>\r\n                ");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "formula-line result-line");
            builder.AddMarkupContent(46, "ΔS1 = ");
            // Shows the value stored by the last Formulate call, or whatever the state already
            // held if no input has changed yet.
            builder.AddContent(47, state.DeltaS1);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(48, "\r\n            ");
            builder.OpenElement(49, "button");
            // Saves the current result with its inputs and step texts. Values typed later do not
            // change what has already been saved.
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(51, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n");

            // Step-by-step card
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "pemdas-steps");
            // Step 1 is static markup showing the symbolic formula. Only steps 2 to 4 depend on
            // state.
            builder.AddMarkupContent(58, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">ΔS1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × f × d </span></span></div></div></div>\r\n        ");

            // Step 2: substitute known values
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "pemdas-step");
            builder.AddMarkupContent(61, "<div class=\"step-number\">2</div>\r\n            ");
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "step-content");
            builder.AddMarkupContent(64, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "formula-box");
            builder.AddMarkupContent(67, "ΔS1 = ");
            builder.OpenElement(68, "span");
            builder.AddAttribute(69, "class", "sqrt-wrapper");
            builder.AddMarkupContent(70, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(71, "span");
            builder.AddAttribute(72, "class", "sqrt-content");
            builder.AddMarkupContent(73, " 30 × ");
            // A zero input is shown as its symbol, so an untouched field reads "f" instead of "0".
            // A value the user genuinely entered as 0 is displayed the same way.
            builder.AddContent(74, state.CoF == 0m ? "f" : state.CoF.ToString());
            builder.AddMarkupContent(75, " × ");
            builder.AddContent(76, state.Distance == 0m ? "d" : state.Distance.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(77, "\r\n        ");

            // Step 3: evaluate inside the radical
            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "pemdas-step");
            builder.AddMarkupContent(80, "<div class=\"step-number\">3</div>\r\n            ");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "step-content");
            builder.AddMarkupContent(83, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                ");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "formula-box");
            builder.AddMarkupContent(86, "ΔS1 = ");
            builder.OpenElement(87, "span");
            builder.AddAttribute(88, "class", "sqrt-wrapper");
            builder.AddMarkupContent(89, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(90, "span");
            builder.AddAttribute(91, "class", "sqrt-content");
            // Shows the product under the radical rounded to four places. The step-4 result comes
            // from the calculator, not from taking the root of this rounded value.
            builder.AddContent(92, RadicalInner);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(93, "\r\n        ");

            // Step 4: result
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "pemdas-step");
            builder.AddMarkupContent(96, "<div class=\"step-number\">4</div>\r\n            ");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "step-content");
            builder.AddMarkupContent(99, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                ");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "formula-box result");
            builder.AddMarkupContent(102, "ΔS1 = ");
            builder.AddContent(103, state.DeltaS1);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Recomputes ΔS1 from the current f and d and stores it on state. Render and save both
        /// read state.DeltaS1, so every input path must call this after writing an input or the
        /// displayed result goes stale.
        /// </summary>
        private void Formulate()
        {
            state.DeltaS1 = calc.Calculate(state.CoF, state.Distance);
        }

        /// <summary>
        /// Asks the active tab page for the state kept under this calculator type's key, so
        /// reopening the tab shows earlier values. With no active page, a fresh state is used that
        /// no page holds on to.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()
                              ?.GetOrCreateState<DeltaS1State>(ECalcType.DELTA_S1.ToString())
                    ?? new DeltaS1State();
        }

        /// <summary>
        /// The tab title falls back to "Calculator", and the tab state may be null when no page is
        /// active. Inputs are stored under their formula symbols using the "G" format, for example
        /// 0.75 becomes "0.75".
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Delta-S 1",
                state.DeltaS1,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "f", state.CoF.ToString("G") },
                    { "d", state.Distance.ToString("G") },
                },
                BuildSteps()
            );
        }

        /// <summary>
        /// Builds plain-text copies of the rendered steps for saving. Unlike step 2 on screen, zero
        /// inputs appear here as 0 rather than as their symbols.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA",                               Content = $"ΔS1 = √( 30 × f × d )"},
            new() { Label = "SUBSTITUTE KNOWN VALUES",               Content = $"ΔS1 = √( 30 × {state.CoF} × {state.Distance} )"},
            new() { Label = "EVALUATE INSIDE THE RADICAL",           Content = $"ΔS1 = √( {RadicalInner} )"},
            new() { Label = "TAKE THE SQUARE ROOT — RESULT",         Content = $"ΔS1 = {state.DeltaS1}"},
        };

        private void OnDropCoF(MouseEventArgs _)
        {
            // Does nothing unless a drag is active and its value is a decimal. The drag is ended
            // before recomputing, so each dragged value is applied at most once.
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropDistance(MouseEventArgs _)
        {
            // Same drop rule as OnDropCoF, applied to the distance input.
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.Distance = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Decimal product rounded to four places, for example f = 0.3333 and d = 1.111 give 9.999
        /// × 1.111 = 11.108889, shown as 11.1089.
        /// </summary>
        private decimal RadicalInner =>
            Math.Round(30m * state.CoF * state.Distance, 4);

        /// <summary>
        /// Opens a tab linked to the active page that hosts TComponent. The child receives the
        /// current friction and reports changes back through a callback bound to this component.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment content = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // Blazor matches these names to the child's parameter properties, so TComponent
                // must declare CoefficientOfFriction and CoefficientOfFrictionChanged. The value
                // is read from state each time the fragment renders.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                // Creating the callback with this as the receiver makes this component re-render
                // after the child reports a value. The new f and the recomputed ΔS1 then appear
                // here.
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this,
                    value => { state.CoF = value; Formulate(); }));
                builder.CloseComponent();
            };

            // The active page is passed as the parent of the new tab.
            TabManager.AddLinkedTab(TabManager.GetActivePage()!, title, content);
        }

    }
}
