/*
 * Renders a calculator page that solves vehicle 1's pre-impact speed V1 from two weights and three
 * speeds, for either a rear-end or a head-on collision. Each input edit, drag-and-drop or mode
 * switch writes into one state object and then calls Formulate, which passes the values to the
 * calculator object and stores its answer in state.V1. The render tree reads that state to show
 * the formula, the result and an eight-step breakdown, whose products and numerator are computed
 * locally with four-place rounding. SaveResult copies V1, the inputs and the same steps into the
 * saved-variables service.
 */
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
    /// Routable component built by hand in BuildRenderTree rather than from markup, so every
    /// element's sequence number is written out explicitly.
    /// </summary>
    [Route("/InlineMomentum")]
    public class InlineMomentum : ComponentBase
    {
        /// <summary>
        /// Supplies the value being dragged onto an input; the OnDrop handlers read and end the
        /// drag through it.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        /// <summary>
        /// Provides the active page, which both holds this calculator's state and supplies the
        /// title and tab state used when saving.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Replaced in OnInitialized with the active page's stored state, so a new instance here
        /// only survives when no page is active.
        /// </summary>
        private InlineMomentumState state = new();

        /// <summary>
        /// The global qualifier is needed because inside the DALRIRA.Pages.Calculators namespace a
        /// bare "Calculators" would resolve to that namespace instead of the root one.
        /// </summary>
        private global::Calculators.InLineMomentum.InlineMomentumCalc calc = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Inline Momentum");
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "field");
            builder.AddMarkupContent(11, "<label class=\"calc-field-label\">Collision Type</label>");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "cv-mode-toggle");
            builder.OpenElement(14, "button");
            // The active class marks whichever of the two buttons matches IsHeadOn; clicking
            // either sets the mode and recomputes at once.
            builder.AddAttribute(15, "class", "cv-mode-btn " + (!state.IsHeadOn ? "cv-mode-active" : ""));
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { state.IsHeadOn = false; Formulate(); }));
            builder.AddContent(17, "Rear End");
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n");
            builder.OpenElement(19, "button");
            builder.AddAttribute(20, "class", "cv-mode-btn " + (state.IsHeadOn ? "cv-mode-active" : ""));
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { state.IsHeadOn = true; Formulate(); }));
            builder.AddContent(22, "Head On");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Each call passes a distinct outer sequence number because RenderInput wraps its
            // content in a region that restarts numbering at zero.
            RenderInput(builder, 23, "Weight Veh 1 (lbs)", state.W1, v => state.W1 = v, OnDropW1, "w1");
            RenderInput(builder, 24, "Weight Veh 2 (lbs)", state.W2, v => state.W2 = v, OnDropW2, "w2");
            RenderInput(builder, 25, "Pre-Impact Speed Veh 2 (mph)", state.V2, v => state.V2 = v, OnDropV2, "V2");
            RenderInput(builder, 26, "Post-Impact Speed Veh 1 (mph)", state.V3, v => state.V3 = v, OnDropV3, "V3");
            RenderInput(builder, 27, "Post-Impact Speed Veh 2 (mph)", state.V4, v => state.V4 = v, OnDropV4, "V4");
            builder.CloseElement();

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "col-lg-6");
            builder.AddMarkupContent(30, "<div class=\"calc-card-label\">Result</div>");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "calc-result-formula");
            // The shown formula only flips the signs of the W2 terms: rear end adds W2×V4 and
            // subtracts W2×V2, head on does the reverse.
            if (state.IsHeadOn)
                builder.AddMarkupContent(33, "<div class=\"formula-line\">V1 = [ W1×V3 − W2×V4 + W2×V2 ] / W1</div>");
            else
                builder.AddMarkupContent(34, "<div class=\"formula-line\">V1 = [ W1×V3 + W2×V4 − W2×V2 ] / W1</div>");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "formula-line result-line");
            builder.AddContent(37, "V1 = ");
            // A zero W1 shows "?" because Formulate never recomputes V1 in that case, so state.V1
            // would hold an old result.
            builder.AddContent(38, state.W1 == 0 ? "?" : state.V1 + " mph");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(39, "button");
            builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveResult));
            builder.AddContent(41, "Save V1");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(44, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "pemdas-steps");
            RenderStep(builder, 47, 1, "MOMENTUM CONSERVATION", state.IsHeadOn
                ? "(W1)(V1) − (W2)(V2) = (W1)(V3) − (W2)(V4)"
                : "(W1)(V1) + (W2)(V2) = (W1)(V3) + (W2)(V4)");
            RenderStep(builder, 48, 2, "REARRANGE FOR V1", state.IsHeadOn
                ? "V1 = [ W1×V3 − W2×V4 + W2×V2 ] / W1"
                : "V1 = [ W1×V3 + W2×V4 − W2×V2 ] / W1");
            // Uses non-breaking spaces to keep the gaps between values visible, where BuildSteps
            // uses ordinary spaces.
            RenderStep(builder, 49, 3, "KNOWN VALUES",
                $"W1 = {state.W1} lbs \u00A0 W2 = {state.W2} lbs \u00A0 V2 = {state.V2} mph \u00A0 V3 = {state.V3} mph \u00A0 V4 = {state.V4} mph");
            RenderStep(builder, 50, 4, "W1 × V3", $"W1 × V3 = {state.W1} × {state.V3} = {W1V3}");
            RenderStep(builder, 51, 5, "W2 × V4", $"W2 × V4 = {state.W2} × {state.V4} = {W2V4}");
            RenderStep(builder, 52, 6, "W2 × V2", $"W2 × V2 = {state.W2} × {state.V2} = {W2V2}");
            // Example, W1=3000, W2=2000, V2=20, V3=25, V4=30: products 75000, 60000 and 40000 give
            // 95000 for rear end and 55000 for head on.
            RenderStep(builder, 53, 7, "NUMERATOR", state.IsHeadOn
                ? $"W1×V3 − W2×V4 + W2×V2 = {W1V3} − {W2V4} + {W2V2} = {Numerator}"
                : $"W1×V3 + W2×V4 − W2×V2 = {W1V3} + {W2V4} − {W2V2} = {Numerator}");
            // The quotient shown is state.V1 from the calculator object, not a division done here,
            // so it and the numerator above come from separate computations.
            RenderStep(builder, 54, 8, "SOLVE V1",
                $"V1 = {Numerator} / {state.W1} = {(state.W1 == 0 ? "?" : state.V1.ToString())} mph", "formula-box result");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region gives this helper its own sequence scope, so its fixed inner numbers 0 to 10
        /// stay stable for diffing however often it is called.
        /// </summary>
        private void RenderInput(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop, string symbol)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(5);
            builder.AddComponentParameter(6, "Value", value);
            // Creating the callback with this component as receiver makes Blazor re-render the
            // page after setValue and Formulate run.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
            builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.CloseComponent();
            builder.AddContent(9, " ");
            builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same region approach as RenderInput; boxClass lets the final step use a result style
        /// instead of the default box.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string content, string boxClass = "formula-box")
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "step-content");
            builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", boxClass);
            builder.AddContent(8, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        protected override void OnInitialized()
        {
            // The state is looked up by the calculator type name on the active page, so values
            // stay with that page rather than with this component instance; V1 is not recomputed
            // here.
            state = TabManager.GetActivePage()?.GetOrCreateState<InlineMomentumState>(ECalcType.INLINE_MOMENTUM.ToString()) ?? new();
        }

        private void SaveResult()
        {
            // With W1 at zero V1 is stale, so nothing is saved.
            if (state.W1 == 0) return;
            // Inputs are stored as strings with the "G" format next to the numeric V1, together
            // with the step list rebuilt from the current state.
            savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Inline Momentum", "V1", state.V1, TabManager.GetActivePage()?.TabState, new Dictionary<string, string> { { "W1", state.W1.ToString("G") }, { "W2", state.W2.ToString("G") }, { "V2", state.V2.ToString("G") }, { "V3", state.V3.ToString("G") }, { "V4", state.V4.ToString("G") } }, BuildSteps());
        }
        /// <summary>
        /// Acts only while a drag is active and its value is a decimal; the field is set, the drag
        /// ended, then V1 recomputed, and any other dragged value leaves the drag in place.
        /// </summary>
        void OnDropW1(MouseEventArgs c) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W1 = v; dragService.EndDrag(); Formulate(); } }
        void OnDropW2(MouseEventArgs c) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W2 = v; dragService.EndDrag(); Formulate(); } }
        void OnDropV2(MouseEventArgs c) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.V2 = v; dragService.EndDrag(); Formulate(); } }
        void OnDropV3(MouseEventArgs c) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.V3 = v; dragService.EndDrag(); Formulate(); } }
        void OnDropV4(MouseEventArgs c) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.V4 = v; dragService.EndDrag(); Formulate(); } }

        /// <summary>
        /// Each product is rounded to four decimal places before it is shown or combined.
        /// </summary>
        private decimal W1V3 => Math.Round(state.W1 * state.V3, 4);
        private decimal W2V4 => Math.Round(state.W2 * state.V4, 4);
        private decimal W2V2 => Math.Round(state.W2 * state.V2, 4);
        /// <summary>
        /// Rounds the sum of the already rounded products again to four places, matching the values
        /// printed in the steps.
        /// </summary>
        private decimal Numerator => state.IsHeadOn
            ? Math.Round(W1V3 - W2V4 + W2V2, 4)
            : Math.Round(W1V3 + W2V4 - W2V2, 4);
        /// <summary>
        /// Rebuilds the same eight steps as the rendered breakdown for saving; SOLVE V1 has no "?"
        /// branch because SaveResult returns before this when W1 is zero.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        => new()
        {
            new() { Label = "MOMENTUM CONSERVATION", Content = state.IsHeadOn
                ? "(W1)(V1) − (W2)(V2) = (W1)(V3) − (W2)(V4)"
                : "(W1)(V1) + (W2)(V2) = (W1)(V3) + (W2)(V4)" },
            new() { Label = "REARRANGE FOR V1", Content = state.IsHeadOn
                ? "V1 = [ W1×V3 − W2×V4 + W2×V2 ] / W1"
                : "V1 = [ W1×V3 + W2×V4 − W2×V2 ] / W1" },
            new() { Label = "KNOWN VALUES", Content = $"W1 = {state.W1} lbs   W2 = {state.W2} lbs   V2 = {state.V2} mph   V3 = {state.V3} mph   V4 = {state.V4} mph" },
            new() { Label = "W1 × V3", Content = $"W1 × V3 = {state.W1} × {state.V3} = {W1V3}" },
            new() { Label = "W2 × V4", Content = $"W2 × V4 = {state.W2} × {state.V4} = {W2V4}" },
            new() { Label = "W2 × V2", Content = $"W2 × V2 = {state.W2} × {state.V2} = {W2V2}" },
            new() { Label = "NUMERATOR", Content = state.IsHeadOn
                ? $"W1×V3 − W2×V4 + W2×V2 = {W1V3} − {W2V4} + {W2V2} = {Numerator}"
                : $"W1×V3 + W2×V4 − W2×V2 = {W1V3} + {W2V4} − {W2V2} = {Numerator}" },
            new() { Label = "SOLVE V1", Content = $"V1 = {Numerator} / {state.W1} = {state.V1} mph" },
        };

        private void Formulate()
        {
            // With W1 zero, V1 is left unchanged instead of being computed, which keeps a division
            // by W1 from being reached.
            if (state.W1 == 0) return;
            // The mode flag goes in with the five inputs, so the result follows whichever
            // collision type is selected.
            state.V1 = calc.Calculate(state.W1, state.W2, state.V2, state.V3, state.V4, state.IsHeadOn);
        }
    }
}
