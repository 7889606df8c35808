/*
 * Two Blazor calculator pages work out a time value. TimeD uses distance and a coefficient of
 * friction and displays t = 0.249 × √(d / f); TimeG uses velocity and friction with a fixed
 * gravity and displays t = V / (f × g). Each page takes its state object from the active tab page,
 * or makes a new one, and binds its inputs to that object. Every edit, drop of a dragged variable,
 * or change from the linked friction tab goes through Formulate, which recomputes the result
 * through the page's calculator before the page renders again. Saving sends the result, the
 * formatted inputs and the text steps from BuildSteps to SavedVariablesService.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Calculators.Time;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Page reachable at /TimeD that works out time from a distance in feet and a coefficient of
    /// friction, with a square-root step-by-step breakdown and an error state for a negative ratio.
    /// </summary>
    [Route("/TimeD")]
    public class TimeD : ComponentBase
    {
        /// <summary>
        /// Shared drag state; the drop handlers read its CurrentValue and end the drag once they
        /// have used it.
        /// </summary>
        [Inject]
        private VariableDragService dragService { get; set; } = null!;

        /// <summary>
        /// Receives the result, inputs and steps when the user presses Save Variable.
        /// </summary>
        [Inject]
        private SavedVariablesService savedVariables { get; set; } = null!;

        /// <summary>
        /// Supplies the active page, which stores this page's state and title, and opens the linked
        /// friction tab.
        /// </summary>
        [Inject]
        private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first render, so BuildRenderTree
        /// and the handlers can dereference it without a null check.
        /// </summary>
        private TimeDState state = null!;
        /// <summary>
        /// Null means no error; when set, the result panel shows CalcErrorBanner instead of the
        /// result and the step-by-step card is left out.
        /// </summary>
        private string? errorMessage;

        private TimeDCalc calc = new();

        /// <summary>
        /// The integer arguments are sequence numbers that Blazor's diff uses to match frames
        /// between renders, so each call site keeps its own fixed number, and the error and
        /// non-error branches use separate ranges (43–44 and 45–57).
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            #nullable disable
            __builder.OpenComponent<FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "Time from Distance and Friction");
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
            __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            // Distance input; the variable-drop class marks the row as a place where a dragged
            // saved variable can be dropped.
            __builder.OpenComponent<DecimalInput>(15);
            __builder.AddComponentParameter(16, "Value", state.Distance);
            // Writes the new distance and runs Formulate before Blazor re-renders this component,
            // so the error message and TimeD are current for that render.
            __builder.AddComponentParameter(17, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.Distance = v; Formulate(); }));
            // A mouse-up over the input acts as the drop of a dragged variable into the distance
            // field.
            __builder.AddComponentParameter(18, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDist));
            __builder.AddComponentParameter(19, "AriaLabel", "Distance (ft)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">d</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n            ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "field");
            __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(28);
            __builder.AddComponentParameter(29, "Value", state.CoF);
            __builder.AddComponentParameter(30, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.CoF = v; Formulate(); }));
            __builder.AddComponentParameter(31, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            __builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
            __builder.CloseComponent();
            __builder.AddContent(33, " ");
            __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            __builder.OpenElement(35, "a");
            __builder.AddAttribute(36, "class", "btn");
            // Opens a linked tab for the friction calculator whose result flows back into this
            // page's CoF.
            __builder.AddAttribute(37, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            __builder.AddContent(38, "Calculate Coefficient of Friction");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(39, "\r\n        ");
            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "class", "col-lg-6");
            __builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>");
            // When Formulate has flagged a negative ratio, only the banner is rendered in the
            // result column and no Save Variable button appears, so an invalid result can't be
            // saved from here.
            if (errorMessage != null)
            {
                __builder.OpenComponent<CalcErrorBanner>(43);
                __builder.AddComponentParameter(44, "Message", errorMessage);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(45, "div");
                __builder.AddAttribute(46, "class", "calc-result-formula");
                __builder.AddAttribute(47, "role", "status");
                __builder.AddAttribute(48, "aria-live", "polite");
                __builder.AddMarkupContent(49, "<div class=\"formula-line\"></div>\r\n                    ");
                __builder.OpenElement(50, "div");
                __builder.AddAttribute(51, "class", "formula-line result-line");
                __builder.AddContent(52, "t = ");
                // Formulate skips the calculation while either input is zero and leaves TimeD at
                // its earlier value, so "?" stands in for the result until both inputs are set.
                __builder.AddContent(53, state.Distance == 0 || state.CoF == 0 ? "?" : state.TimeD.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(54, "\r\n                ");
                __builder.OpenElement(55, "button");
                __builder.AddAttribute(56, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                __builder.AddContent(57, "Save Variable");
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The step-by-step card is rendered only without an error, which also keeps SqrtValue
            // from being evaluated for a negative ratio.
            if (errorMessage == null)
            {
                __builder.OpenElement(58, "div");
                __builder.AddAttribute(59, "class", "dark-card calc-step-card");
                __builder.AddMarkupContent(60, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
                __builder.OpenElement(61, "div");
                __builder.AddAttribute(62, "class", "pemdas-steps");
                // Step 1 is fixed markup showing the formula with symbols only.
                __builder.AddMarkupContent(63, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">t = 0.249 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> d / f </span></span></div></div></div>\r\n        ");
                __builder.OpenElement(64, "div");
                __builder.AddAttribute(65, "class", "pemdas-step");
                __builder.AddMarkupContent(66, "<div class=\"step-number\">2</div>\r\n            ");
                __builder.OpenElement(67, "div");
                __builder.AddAttribute(68, "class", "step-content");
                __builder.AddMarkupContent(69, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
                __builder.OpenElement(70, "div");
                __builder.AddAttribute(71, "class", "formula-box");
                __builder.AddMarkupContent(72, "t = 0.249 × ");
                __builder.OpenElement(73, "span");
                __builder.AddAttribute(74, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(75, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(76, "span");
                __builder.AddAttribute(77, "class", "sqrt-content");
                // Each input is replaced by its value on its own, so step 2 can show a mix such as
                // "100 / f" while friction is still zero.
                __builder.AddContent(78, state.Distance == 0 ? "d" : state.Distance.ToString());
                __builder.AddContent(79, " / ");
                __builder.AddContent(80, state.CoF == 0 ? "f" : state.CoF.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(81, "\r\n        ");
                __builder.OpenElement(82, "div");
                __builder.AddAttribute(83, "class", "pemdas-step");
                __builder.AddMarkupContent(84, "<div class=\"step-number\">3</div>\r\n            ");
                __builder.OpenElement(85, "div");
                __builder.AddAttribute(86, "class", "step-content");
                __builder.AddMarkupContent(87, "<div class=\"step-label\">DIVIDE INSIDE RADICAL (d / f)</div>\r\n                ");
                __builder.OpenElement(88, "div");
                __builder.AddAttribute(89, "class", "formula-box");
                __builder.AddMarkupContent(90, "t = 0.249 × ");
                __builder.OpenElement(91, "span");
                __builder.AddAttribute(92, "class", "sqrt-wrapper");
                __builder.AddMarkupContent(93, "<span class=\"sqrt-symbol\">√</span>");
                __builder.OpenElement(94, "span");
                __builder.AddAttribute(95, "class", "sqrt-content");
                // Shows d / f, for example d = 100 and f = 0.25 give 400.
                __builder.AddContent(96, state.Distance == 0 || state.CoF == 0 ? "?" : RadicalInner.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(97, "\r\n        ");
                __builder.OpenElement(98, "div");
                __builder.AddAttribute(99, "class", "pemdas-step");
                __builder.AddMarkupContent(100, "<div class=\"step-number\">4</div>\r\n            ");
                __builder.OpenElement(101, "div");
                __builder.AddAttribute(102, "class", "step-content");
                __builder.AddMarkupContent(103, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
                __builder.OpenElement(104, "div");
                __builder.AddAttribute(105, "class", "formula-box");
                __builder.AddMarkupContent(106, "t = 0.249 × ");
                // Shows the square root of the ratio, for example √400 = 20.
                __builder.AddContent(107, state.Distance == 0 || state.CoF == 0 ? "?" : SqrtValue.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(108, "\r\n        ");
                __builder.OpenElement(109, "div");
                __builder.AddAttribute(110, "class", "pemdas-step");
                __builder.AddMarkupContent(111, "<div class=\"step-number\">5</div>\r\n            ");
                __builder.OpenElement(112, "div");
                __builder.AddAttribute(113, "class", "step-content");
                __builder.AddMarkupContent(114, "<div class=\"step-label\">MULTIPLY — RESULT</div>\r\n                ");
                __builder.OpenElement(115, "div");
                __builder.AddAttribute(116, "class", "formula-box result");
                __builder.AddContent(117, "t = ");
                // Shows the calculator's result; with d = 100 and f = 0.25 the displayed formula
                // gives 0.249 × 20 = 4.98.
                __builder.AddContent(118, state.Distance == 0 || state.CoF == 0 ? "?" : state.TimeD.ToString());
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            #nullable restore
        }

        /// <summary>
        /// Validates the inputs, then computes TimeD. The checks run in this order so that
        /// Calculate is only reached with non-zero inputs and a non-negative ratio. A zero input
        /// clears any error and leaves TimeD unchanged, because the view shows "?" in that case. A
        /// negative ratio comes from exactly one negative input: d = 100 and f = -0.5 give -200, so
        /// the error is set and TimeD keeps its last value. Two negative inputs give a positive
        /// ratio and pass.
        /// </summary>
        private void Formulate()
        {
            if (state.Distance == 0 || state.CoF == 0)
            {
                errorMessage = null;
                return;
            }
            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }
            errorMessage = null;
            state.TimeD = calc.Calculate(state.Distance, state.CoF);
        }

        /// <summary>
        /// Reads the state stored on the active page under the TIME_D key, so values entered
        /// earlier on this tab come back. Without an active page a new state is used that lives
        /// only as long as this component. Formulate then runs once so the error message matches
        /// the restored inputs.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()?.GetOrCreateState<TimeDState>(ECalcType.TIME_D.ToString())
                    ?? new TimeDState();
            Formulate();
        }

        /// <summary>
        /// Saves nothing while either input is zero. Otherwise it records the page title (or
        /// "Calculator"), the name "Time", the current TimeD, the tab state, the inputs formatted
        /// with "G" under the symbols d and f, and the text steps.
        /// </summary>
        private void AddVariable()
        {
            if (state.Distance == 0 || state.CoF == 0)
                return;
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator", "Time",
                state.TimeD, TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["d"] = state.Distance.ToString("G"),
                    ["f"] = state.CoF.ToString("G")
                }, BuildSteps());
        }

        /// <summary>
        /// Builds a plain-text copy of the five rendered steps from the current state, so a saved
        /// variable keeps the working that produced it.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA",                          Content = "t = 0.249 × √( d / f )" },
            new() { Label = "SUBSTITUTE KNOWN VALUES",          Content = $"t = 0.249 × √( {state.Distance} / {state.CoF} )" },
            new() { Label = "DIVIDE INSIDE RADICAL (d / f)",    Content = $"t = 0.249 × √( {RadicalInner} )" },
            new() { Label = "EVALUATE SQUARE ROOT",             Content = $"t = 0.249 × {SqrtValue}" },
            new() { Label = "MULTIPLY — RESULT",                Content = $"t = {state.TimeD}" },
        };

        /// <summary>
        /// Opens TComponent in a new tab linked to the active page. The fragment passes the current
        /// CoF and a change callback bound to this component. The callback writes the new friction
        /// back into this page's state, runs Formulate, and re-renders this page. TComponent needs
        /// parameters with these two names for Blazor to accept them.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment content = builder =>
            {
                // state.CoF is read each time the fragment renders, not when the tab is created,
                // so the child tab sees the latest value.
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
                builder.CloseComponent();
            };
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
        }

        /// <summary>
        /// Runs on mouse-up over the distance input, but only while a drag holding a value is in
        /// progress. Ordinary clicks in the field therefore change nothing.
        /// </summary>
        private void OnDropDist(MouseEventArgs _) 
        { 
            if (dragService.IsDragging && dragService.CurrentValue.HasValue) 
            { 
                state.Distance = dragService.CurrentValue.Value; 
                // The drag is ended as soon as its value is taken, so a later mouse-up can't apply
                // the same value again.
                dragService.EndDrag(); 
                Formulate(); 
            } 
        }

        /// <summary>
        /// Same drop handling as OnDropDist, applied to the friction input.
        /// </summary>
        private void OnDropCoF(MouseEventArgs _) 
        { 
            if (dragService.IsDragging && dragService.CurrentValue.HasValue) 
            { 
                state.CoF = dragService.CurrentValue.Value; 
                dragService.EndDrag(); 
                Formulate(); 
            } 
        }

        /// <summary>
        /// Returns 0 when friction is zero instead of dividing, because decimal division by zero
        /// throws; BuildSteps and the view read this value.
        /// </summary>
        private decimal RadicalInner => state.CoF == 0 ? 0 : state.Distance / state.CoF;
        /// <summary>
        /// Computed through double with Math.Sqrt. A negative ratio would give NaN, which can't be
        /// converted to decimal, so this is read only when Formulate has not flagged an error.
        /// </summary>
        private decimal SqrtValue    => (decimal)Math.Sqrt((double)RadicalInner);
    }

    /// <summary>
    /// Page reachable at /TimeG that works out time from a velocity in feet per second and a
    /// coefficient of friction with a fixed gravity. It has no error state.
    /// </summary>
    [Route("/TimeG")]
    public class TimeG : ComponentBase
    {
        /// <summary>
        /// Shared drag state read by the two drop handlers below.
        /// </summary>
        [Inject]
        private VariableDragService dragService { get; set; } = null!;

        /// <summary>
        /// Receives the result, inputs and steps when the user presses Save Variable.
        /// </summary>
        [Inject]
        private SavedVariablesService savedVariables { get; set; } = null!;

        /// <summary>
        /// Supplies the active page for stored state and title, and opens the linked friction tab.
        /// </summary>
        [Inject]
        private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Assigned in OnInitialized before the first render, from the active page or new.
        /// </summary>
        private TimeGState state = null!;
        /// <summary>
        /// Gravity in feet per second squared, matching the fps velocity input. The render code and
        /// AddVariable also write 32.2 as their own literals, so all three must agree.
        /// </summary>
        private const decimal Gravity = 32.2m;

        /// <summary>
        /// Calculator that Formulate calls with velocity, friction and Gravity.
        /// </summary>
        private TimeGCalc calc = new();

        /// <summary>
        /// Renders inputs, result and a four-step breakdown. Unlike TimeD, the result and steps are
        /// always shown, with "?" or symbols standing in for zero inputs.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            #nullable disable
            __builder.OpenComponent<FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "Time from Velocity and Friction");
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
            __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Velocity (fps)</label>\r\n                ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(15);
            // Velocity input; the row is also a drop target for dragged saved variables.
            __builder.AddComponentParameter(16, "Value", state.Velocity);
            // Writes the new velocity and recomputes before this component re-renders.
            __builder.AddComponentParameter(17, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.Velocity = v; Formulate(); }));
            __builder.AddComponentParameter(18, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OnDropVelocity));
            __builder.AddComponentParameter(19, "AriaLabel", "Velocity (fps)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">v</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n            ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "field");
            __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DecimalInput>(28);
            __builder.AddComponentParameter(29, "Value", state.CoF);
            __builder.AddComponentParameter(30, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.CoF = v; Formulate(); }));
            __builder.AddComponentParameter(31, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            __builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
            __builder.CloseComponent();
            __builder.AddContent(33, " ");
            __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            __builder.OpenElement(35, "a");
            __builder.AddAttribute(36, "class", "btn");
            __builder.AddAttribute(37, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            __builder.AddContent(38, "Calculate Coefficient of Friction");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(39, "\r\n        ");
            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "class", "col-lg-6");
            __builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            __builder.OpenElement(43, "div");
            __builder.AddAttribute(44, "class", "calc-result-formula");
            __builder.AddAttribute(45, "role", "status");
            __builder.AddAttribute(46, "aria-live", "polite");
            // Fixed formula line shown above the computed result.
            __builder.AddMarkupContent(47, "<div class=\"formula-line\">t = V / ( f × g )</div>\r\n                ");
            __builder.OpenElement(48, "div");
            __builder.AddAttribute(49, "class", "formula-line result-line");
            __builder.AddContent(50, "t = ");
            // "?" while either input is zero, although Formulate still computes TimeG when only
            // velocity is zero.
            __builder.AddContent(51, state.Velocity == 0 || state.CoF == 0 ? "?" : state.TimeG.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(52, "\r\n            ");
            __builder.OpenElement(53, "button");
            __builder.AddAttribute(54, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            __builder.AddContent(55, "Save Variable");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(56, "\r\n");
            __builder.OpenElement(57, "div");
            __builder.AddAttribute(58, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(59, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            __builder.OpenElement(60, "div");
            __builder.AddAttribute(61, "class", "pemdas-steps");
            __builder.AddMarkupContent(62, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">t = V / ( f × g )</div></div></div>\r\n        ");
            __builder.OpenElement(63, "div");
            __builder.AddAttribute(64, "class", "pemdas-step");
            __builder.AddMarkupContent(65, "<div class=\"step-number\">2</div>\r\n            ");
            __builder.OpenElement(66, "div");
            __builder.AddAttribute(67, "class", "step-content");
            __builder.AddMarkupContent(68, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
            __builder.OpenElement(69, "div");
            __builder.AddAttribute(70, "class", "formula-box");
            __builder.AddContent(71, "t = ");
            // Step 2 substitutes each input on its own, leaving its symbol while that input is
            // zero.
            __builder.AddContent(72, state.Velocity == 0 ? "V" : state.Velocity.ToString());
            __builder.AddContent(73, " / ( ");
            __builder.AddContent(74, state.CoF == 0 ? "f" : state.CoF.ToString());
            __builder.AddMarkupContent(75, " × ");
            // Gravity is written here as a literal rather than read from the Gravity constant.
            __builder.AddContent(76, 32.2m);
            __builder.AddContent(77, " )");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(78, "\r\n        ");
            __builder.OpenElement(79, "div");
            __builder.AddAttribute(80, "class", "pemdas-step");
            __builder.AddMarkupContent(81, "<div class=\"step-number\">3</div>\r\n            ");
            __builder.OpenElement(82, "div");
            __builder.AddAttribute(83, "class", "step-content");
            __builder.AddMarkupContent(84, "<div class=\"step-label\">EVALUATE DENOMINATOR (f × g)</div>\r\n                ");
            __builder.OpenElement(85, "div");
            __builder.AddAttribute(86, "class", "formula-box");
            __builder.AddContent(87, "t = ");
            __builder.AddContent(88, state.Velocity == 0 ? "V" : state.Velocity.ToString());
            __builder.AddContent(89, " / ");
            // Shows f × g, for example f = 0.5 gives 0.5 × 32.2 = 16.1; "?" while friction is
            // zero.
            __builder.AddContent(90, state.CoF == 0 ? "?" : Denominator.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(91, "\r\n        ");
            __builder.OpenElement(92, "div");
            __builder.AddAttribute(93, "class", "pemdas-step");
            __builder.AddMarkupContent(94, "<div class=\"step-number\">4</div>\r\n            ");
            __builder.OpenElement(95, "div");
            __builder.AddAttribute(96, "class", "step-content");
            __builder.AddMarkupContent(97, "<div class=\"step-label\">DIVIDE — RESULT</div>\r\n                ");
            __builder.OpenElement(98, "div");
            __builder.AddAttribute(99, "class", "formula-box result");
            __builder.AddContent(100, "t = ");
            // Final result, for example V = 64.4 and f = 0.5 give 64.4 / 16.1 = 4 by the displayed
            // formula.
            __builder.AddContent(101, state.Velocity == 0 || state.CoF == 0 ? "?" : state.TimeG.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            #nullable restore
        }

        /// <summary>
        /// Only a zero friction stops the calculation, since f × g is the divisor. A zero or
        /// negative velocity, or a negative friction, is passed to Calculate unchanged.
        /// OnInitialized does not call this, so a restored state shows its stored TimeG until an
        /// input changes.
        /// </summary>
        private void Formulate()
        {
            if (state.CoF == 0)
                return;

            state.TimeG = calc.Calculate(state.Velocity, state.CoF, Gravity);
        }

        /// <summary>
        /// Reads the state stored on the active page under the TIME_G key, or uses a new one that
        /// isn't kept when there is no active page.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()?.GetOrCreateState<TimeGState>(ECalcType.TIME_G.ToString())
                    ?? new TimeGState();
        }

        /// <summary>
        /// Only a zero friction blocks saving, so a zero velocity is saved with whatever TimeG
        /// holds even though the page shows "?". The inputs go under V and f, and gravity as the
        /// fixed string "32.2".
        /// </summary>
        private void AddVariable()
        {
            if (state.CoF == 0)
                return;
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator", "Time",
                state.TimeG, TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["V"] = state.Velocity.ToString("G"),
                    ["f"] = state.CoF.ToString("G"),
                    ["g"] = "32.2"
                }, BuildSteps());
        }

        /// <summary>
        /// Plain-text copy of the four rendered steps, built from the current state for the saved
        /// variable.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA",                          Content = "t = V / ( f × g )" },
            new() { Label = "SUBSTITUTE KNOWN VALUES",          Content = $"t = {state.Velocity} / ( {state.CoF} × {Gravity} )" },
            new() { Label = "EVALUATE DENOMINATOR (f × g)",     Content = $"t = {state.Velocity} / {Denominator}" },
            new() { Label = "DIVIDE — RESULT",                  Content = $"t = {state.TimeG}" },
        };

        /// <summary>
        /// Opens TComponent in a linked tab. The tab's friction changes are written into this
        /// page's state and recomputed, and this page re-renders, in the same way as
        /// TimeD.AddChildTab.
        /// </summary>
        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment content = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
                builder.CloseComponent();
            };
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
        }

        /// <summary>
        /// Runs on mouse-up over the velocity input; it applies the dragged value only during a
        /// drag that holds a value, then ends the drag so the value isn't reused.
        /// </summary>
        private void OnDropVelocity(MouseEventArgs _) 
        { 
            if (dragService.IsDragging && dragService.CurrentValue.HasValue) 
            { 
                state.Velocity = dragService.CurrentValue.Value; 
                dragService.EndDrag(); 
                Formulate(); 
            } 
        }

        /// <summary>
        /// Same drop handling for the friction input.
        /// </summary>
        private void OnDropCoF(MouseEventArgs _) 
        { 
            if (dragService.IsDragging && dragService.CurrentValue.HasValue) 
            { 
                state.CoF = dragService.CurrentValue.Value; 
                dragService.EndDrag(); 
                Formulate(); 
            } 
        }

        /// <summary>
        /// f × g needs no zero guard because it only multiplies; a zero friction gives 0, which the
        /// view replaces with "?".
        /// </summary>
        private decimal Denominator => state.CoF * Gravity;
    }
}
