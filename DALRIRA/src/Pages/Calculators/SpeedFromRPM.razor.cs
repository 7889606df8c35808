/*
 * Renders a Blazor page that computes speed from engine RPM, tire diameter, gear ratio and axle
 * ratio, building its markup by hand with RenderTreeBuilder. Inputs live in a SpeedFromRPMState
 * object taken from the active tab in OnInitialized, so the values stay with that tab. Each typed
 * edit or drag-drop writes one field and then calls Formulate, which stores the calculator's
 * result in state.Speed. The result panel and the five step boxes are derived from the state on
 * every render. AddVariable saves the current speed, its inputs and its steps through the
 * saved-variables service.
 */
using Calculators.Motorcycle;
using DataProvider;
using DataProvider.Models;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    [Route("/SpeedFromRPM")]
    public class SpeedFromRPM : ComponentBase
    {
        /// <summary>
        /// Shared drag state: the drop handlers read CurrentValue from it only while IsDragging is
        /// set, then call EndDrag.
        /// </summary>
        [Inject] private DataProvider.Services.VariableDragService dragService { get; set; } = null!;
        [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = null!;
        [Inject] private ITabManager TabManager { get; set; } = null!;
        private SpeedFromRPMCalc calc = new();
        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first render, so BuildRenderTree
        /// can read it without a null check.
        /// </summary>
        private SpeedFromRPMState state = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Speed from RPM");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
            // Each field takes one outer sequence number and opens its own region, so the numbers
            // 0–11 used inside RenderField repeat across the four fields without clashing. The odd
            // numbers in between go to the whitespace markup.
            RenderField(builder, 10, "RPM (rpm)", "n", state.RPM, v => state.RPM = v, OnDropRPM);
            builder.AddMarkupContent(11, "\r\n    ");
            RenderField(builder, 12, "Tire Diameter (inches)", "d", state.TireDiameterInches, v => state.TireDiameterInches = v, OnDropTireDiameter);
            builder.AddMarkupContent(13, "\r\n    ");
            RenderField(builder, 14, "Gear Ratio (ratio)", "g", state.GearRatio, v => state.GearRatio = v, OnDropGearRatio);
            builder.AddMarkupContent(15, "\r\n    ");
            RenderField(builder, 16, "Axle Ratio (ratio)", "a", state.AxleRatio, v => state.AxleRatio = v, OnDropAxleRatio);
            builder.CloseElement();

            builder.AddMarkupContent(17, "\r\n        ");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-lg-6");
            builder.AddMarkupContent(20, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "calc-result-formula");
            builder.AddAttribute(23, "role", "status");
            builder.AddAttribute(24, "aria-live", "polite");
            builder.AddMarkupContent(25, "<div class=\"formula-line\">s = ( π × RPM × D ) / ( gear × axle × 1056 )</div>\r\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "formula-line result-line");
            builder.AddContent(28, "s = ");
            builder.AddContent(29, ResultText);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(30, "\r\n            ");
            builder.OpenElement(31, "button");
            // The callback is bound to this component, so Blazor re-renders it after AddVariable
            // returns.
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(33, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(34, "\r\n");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(37, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "pemdas-steps");
            RenderStep(builder, 40, 1, "FORMULA", "formula-box", "s = ( π × RPM × D ) / ( gear × axle × 1056 )");
            builder.AddMarkupContent(41, "\r\n        ");
            // Values are shown with decimal's default ToString, so trailing zeros and culture
            // formatting follow the entered values.
            RenderStep(builder, 42, 2, "SUBSTITUTE", "formula-box", $"s = ( π × {state.RPM} × {state.TireDiameterInches} ) / ( {state.GearRatio} × {state.AxleRatio} × 1056 )");
            builder.AddMarkupContent(43, "\r\n        ");
            // Numerator and Denominator are recomputed from the inputs on each render, separately
            // from state.Speed, which comes from the calculator.
            RenderStep(builder, 44, 3, "EVALUATE NUMERATOR (π × RPM × D)", "formula-box", $"s = {Numerator} / ( {state.GearRatio} × {state.AxleRatio} × 1056 )");
            builder.AddMarkupContent(45, "\r\n        ");
            RenderStep(builder, 46, 4, "EVALUATE DENOMINATOR (gear × axle × 1056)", "formula-box", $"s = {Numerator} / {Denominator}");
            builder.AddMarkupContent(47, "\r\n        ");
            // Uses ResultText rather than state.Speed, so this box shows "?" exactly when the
            // result panel does.
            RenderStep(builder, 48, 5, "DIVIDE — RESULT", "formula-box result", $"s = {ResultText}");
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
        {
            // The region gives this field a fresh sequence space, so the caller's sequence number
            // identifies the whole field during diffing.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n            ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(5);
            builder.AddComponentParameter(6, "Value", value);
            // The setter runs before Formulate, so the calculation sees the new value. Bound to
            // this component, the callback also triggers a re-render.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
            // The input's MouseUp acts as the drop target for a dragged saved variable; onDrop
            // ignores it when no drag is active.
            builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(9, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(10, " ");
            builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, string content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>\r\n            ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "step-content");
            builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>\r\n                ");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", boxClass);
            builder.AddContent(8, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shows "?" whenever any input is zero. Formulate still runs when RPM or diameter is zero
        /// (giving 0), and it sets Speed to 0 without calculating when gear or axle is zero.
        /// This check hides both of those values.
        /// </summary>
        private string ResultText =>
            state.RPM == 0 || state.TireDiameterInches == 0 || state.GearRatio == 0 || state.AxleRatio == 0
                ? "?"
                : state.Speed.ToString();

        private void Formulate()
        {
            // A zero gear or axle ratio makes the divisor zero. The method sets Speed to 0 and
            // returns before calling the calculator.
            if (state.GearRatio == 0 || state.AxleRatio == 0) { state.Speed = 0; return; }
            // Reached only when both ratios are non-zero; RPM or diameter may still be zero, which
            // ResultText hides as "?".
            state.Speed = calc.Calculate(state.RPM, state.TireDiameterInches, state.GearRatio, state.AxleRatio);
        }

        protected override void OnInitialized()
        {
            // State is keyed by the name of ECalcType.SPEED_TO_RPM. When there is no active page,
            // or it returns null, a fresh state is used that is not stored with any tab.
            state = TabManager.GetActivePage()?.GetOrCreateState<SpeedFromRPMState>(
                Enum.GetName(typeof(ECalcType), ECalcType.SPEED_TO_RPM)!)
                ?? new();
        }

        private void AddVariable()
        {
            // Saves state.Speed as it stands, which is 0 when either ratio is zero. Inputs are
            // stored under the keys RPM, td, gr and ar in "G" format, and the title falls back to
            // "Calculator" when no page is active.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["RPM"] = state.RPM.ToString("G"),
                    ["td"] = state.TireDiameterInches.ToString("G"),
                    ["gr"] = state.GearRatio.ToString("G"),
                    ["ar"] = state.AxleRatio.ToString("G")
                },
                steps: BuildSteps());
        }

        /// <summary>
        /// Unlike the rendered step 5, the last step here uses state.Speed directly, so a saved
        /// record shows the number even where the page shows "?".
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA", Content = "s = ( π × RPM × D ) / ( gear × axle × 1056 )" },
            new FormulaStep { Label = "SUBSTITUTE", Content = $"s = ( π × {state.RPM} × {state.TireDiameterInches} ) / ( {state.GearRatio} × {state.AxleRatio} × 1056 )" },
            new FormulaStep { Label = "EVALUATE NUMERATOR (π × RPM × D)", Content = $"s = {Numerator} / ( {state.GearRatio} × {state.AxleRatio} × 1056 )" },
            new FormulaStep { Label = "EVALUATE DENOMINATOR (gear × axle × 1056)", Content = $"s = {Numerator} / {Denominator}" },
            new FormulaStep { Label = "DIVIDE — RESULT", Content = $"s = {state.Speed}" }
        };

        /// <summary>
        /// Computed in double because Math.PI is a double, then cast back. For example, RPM 3000
        /// and D 25 give π × 75000 ≈ 235619.45. A double beyond decimal's range makes the cast
        /// throw OverflowException.
        /// </summary>
        private decimal Numerator => (decimal)(Math.PI * (double)state.RPM * (double)state.TireDiameterInches);
        /// <summary>
        /// Pure decimal arithmetic; for example, gear 1 and axle 3 give 1 × 3 × 1056 = 3168. Either
        /// ratio at zero gives 0 here.
        /// </summary>
        private decimal Denominator => state.GearRatio * state.AxleRatio * 1056;

        /// <summary>
        /// Each drop handler follows the same order: copy the dragged value into one field, end the
        /// drag so a later mouse-up does nothing, then recompute. A drag with a null CurrentValue
        /// is left running and changes nothing.
        /// </summary>
        private void OnDropRPM(MouseEventArgs _)
        { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.RPM = v; dragService.EndDrag(); Formulate(); } }

        private void OnDropTireDiameter(MouseEventArgs _)
        { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.TireDiameterInches = v; dragService.EndDrag(); Formulate(); } }

        private void OnDropGearRatio(MouseEventArgs _)
        { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.GearRatio = v; dragService.EndDrag(); Formulate(); } }

        private void OnDropAxleRatio(MouseEventArgs _)
        { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.AxleRatio = v; dragService.EndDrag(); Formulate(); } }
    }
}
