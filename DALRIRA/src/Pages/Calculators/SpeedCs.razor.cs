/*
 * Renders a Blazor critical-speed calculator that computes s from a radius r and a friction
 * coefficient f, with the markup built by hand in BuildRenderTree. Inputs live on a SpeedCsState
 * taken from the active tab. Typing, dropping a dragged variable, or editing the coefficient in a
 * linked child tab all write the state and call Formulate. Formulate either sets errorMessage or
 * stores calc.Calculate's output in state.Speed. Rendering switches between an error banner and
 * the result plus a five-step breakdown depending on errorMessage, and Save Variable sends the
 * result, inputs and step texts to SavedVariablesService.
 */
using Calculators.CriticalSpeed;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Overrides BuildRenderTree directly instead of using Razor markup, so all structure comes
    /// from the builder calls below.
    /// </summary>
    [Route("/SpeedCs")]
    public class SpeedCs : ComponentBase
    {
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;

        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Holds the r and f values and the last computed Speed for this tab; assigned in
        /// OnInitialized before the first render.
        /// </summary>
        SpeedCsCalc calc = new();
        SpeedCsState state = default!;

        /// <summary>
        /// Null means the inputs can be shown normally; when set, the result panel shows the banner
        /// and the step card is left out entirely.
        /// </summary>
        private string? errorMessage = null;

        /// <summary>
        /// Sequence numbers are fixed literals, and each branch of the conditionals below uses its
        /// own range (43–44 against 45–57), so Blazor's diff can tell the error banner and the
        /// result markup apart when errorMessage changes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Critical Speed (Speed)");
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
            builder.AddComponentParameter(16, "Value", state.Radius);
            // Each input change writes its field and recomputes; because the callback's receiver
            // is this component, it re-renders afterwards.
            builder.AddComponentParameter(17, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { state.Radius = v; Formulate(); }));
            builder.AddComponentParameter(18, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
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
                EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
            builder.AddComponentParameter(31, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
            builder.CloseComponent();
            builder.AddContent(33, " ");
            builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(35, "a");
            builder.AddAttribute(36, "class", "btn");
            // Opens the coefficient calculator in a linked tab whose edits flow back into
            // state.CoF.
            builder.AddAttribute(37, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(38, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n        ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-lg-6");
            builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>");
            // The Save Variable button sits in the non-error branch, so a variable can only be
            // saved while the inputs give a non-negative radicand.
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
                // The top formula is static markup; only the result line below it depends on
                // state.
                builder.AddMarkupContent(49, "<div class=\"formula-line\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × f </span></span></div>\r\n                    ");
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "formula-line result-line");
                builder.AddContent(52, "s = ");
                builder.AddContent(53, state.Speed);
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

            // The step card is omitted while an error is shown, so SqrtValue is never evaluated
            // for a negative radicand during rendering.
            if (errorMessage == null)
            {
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "dark-card calc-step-card");
                builder.AddMarkupContent(60, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "pemdas-steps");
                builder.AddMarkupContent(63, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × f </span></span></div></div></div>\r\n            ");

                builder.OpenElement(64, "div");
                builder.AddAttribute(65, "class", "pemdas-step");
                builder.AddMarkupContent(66, "<div class=\"step-number\">2</div>\r\n                ");
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "step-content");
                builder.AddMarkupContent(69, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
                builder.OpenElement(70, "div");
                builder.AddAttribute(71, "class", "formula-box");
                builder.AddMarkupContent(72, "s = 3.86 × ");
                builder.OpenElement(73, "span");
                builder.AddAttribute(74, "class", "sqrt-wrapper");
                builder.AddMarkupContent(75, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(76, "span");
                builder.AddAttribute(77, "class", "sqrt-content");
                // Step 2 puts the raw inputs inside the radical, for example r = 100 and f = 0.64
                // show "√ 100 × 0.64".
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
                builder.AddMarkupContent(90, "s = 3.86 × ");
                builder.OpenElement(91, "span");
                builder.AddAttribute(92, "class", "sqrt-wrapper");
                builder.AddMarkupContent(93, "<span class=\"sqrt-symbol\">√</span>");
                builder.OpenElement(94, "span");
                builder.AddAttribute(95, "class", "sqrt-content");
                // Step 3 shows the product; with r = 100 and f = 0.64 RadicalInner is 64.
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
                builder.AddMarkupContent(106, "s = 3.86 × ");
                // Step 4 shows the square root; continuing the example √64 gives 8, so this line
                // reads "s = 3.86 × 8".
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
                builder.AddContent(117, "s = ");
                builder.AddContent(118, state.Speed);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Validates the inputs before computing, so calc.Calculate only runs when the radicand is
        /// non-negative.
        /// </summary>
        private void Formulate()
        {
            // With both inputs at 0 any error is cleared and Speed is left as it was, with no
            // calculation run.
            if (state.Radius == 0m && state.CoF == 0m) { errorMessage = null; return; }
            // A negative product, for example r = -10 and f = 0.5 giving -5, sets the message and
            // returns before computing, so Speed keeps its previous value while the banner shows.
            if (RadicalInner < 0m) { errorMessage = "Cannot take the square root of a negative number. Please check your inputs."; return; }
            errorMessage = null;
            state.Speed = calc.Calculate(state.Radius, state.CoF);
        }

        /// <summary>
        /// Fetches or creates this tab's state under the enum name, falling back to a standalone
        /// SpeedCsState when there is no active page.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()?.GetOrCreateState<SpeedCsState>(ECalcType.SPEED_CS.ToString())
                 ?? new SpeedCsState();
            // Runs Formulate once at startup so errorMessage and Speed match any values restored
            // from the tab state before the first render.
            Formulate();
        }

        private void AddVariable()
        {
            // The title falls back to "Calculator" without an active page; the inputs are stored
            // in general format under "R" and "f", together with a fixed value under "g".
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                TabManager.GetActivePage()?.TabState,
                inputValues: new() { { "R", state.Radius.ToString("G") }, { "f", state.CoF.ToString("G") }, { "g", "32.2" } },
                steps: BuildSteps());
        }

        private void OnDropRadius(MouseEventArgs _)
        {
            // A mouse-up outside a drag is an ordinary click on the input and is ignored.
            if (!dragService.IsDragging) return;
            // Only a non-null dragged value is applied; the drag is ended and then Formulate
            // validates and recomputes, while a null value leaves the drag running.
            if (dragService.CurrentValue is { } v) { state.Radius = v; dragService.EndDrag(); Formulate(); }
        }

        private void OnDropCoF(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            // Same flow as OnDropRadius, targeting the coefficient of friction.
            if (dragService.CurrentValue is { } v) { state.CoF = v; dragService.EndDrag(); Formulate(); }
        }

        /// <summary>
        /// Recomputed on every read from the current state, so the render, the validation in
        /// Formulate and BuildSteps always use the current inputs.
        /// </summary>
        private decimal RadicalInner => state.Radius * state.CoF;
        /// <summary>
        /// Goes through double for Math.Sqrt and casts back to decimal; a negative radicand would
        /// give NaN, which cannot be cast to decimal, which is why it is read only when Formulate
        /// leaves errorMessage null.
        /// </summary>
        private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

        /// <summary>
        /// Gives the same five steps as the rendered step card as plain text, evaluating
        /// RadicalInner and SqrtValue at save time.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
{
    new() { Label = "FORMULA",                   Content = "s = 3.86 × √( r × f )" },
    new() { Label = "SUBSTITUTE KNOWN VALUES",    Content = $"s = 3.86 × √( {state.Radius} × {state.CoF} )" },
    new() { Label = "EVALUATE INSIDE RADICAL",    Content = $"s = 3.86 × √( {RadicalInner} )" },
    new() { Label = "EVALUATE SQUARE ROOT",       Content = $"s = 3.86 × {SqrtValue}" },
    new() { Label = "MULTIPLY",                  Content = $"s = {state.Speed}" },
};

        /// <summary>
        /// Builds a render fragment for TComponent and registers it as a tab linked to the current
        /// page, passing the coefficient in and out through a value and changed-callback parameter
        /// pair.
        /// </summary>
        private void AddChildTab<TComponent>(string title)
    where TComponent : IComponent
        {
            // The fragment reads state.CoF each time it renders, so the child tab starts from this
            // page's current coefficient.
            RenderFragment child = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                // The receiver is this component, so a change made in the child tab updates this
                // page's state, reruns Formulate and re-renders this page.
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
                builder.CloseComponent();
            };

            // Passes the active page, which may be null, as the parent the new tab is linked to.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, child);
        }
    }
}
