/*
 * Renders a Blazor calculator page for ΔS2 = (w1 × ΔV1) / (w2 × 1.466), building its markup by
 * hand with RenderTreeBuilder. The three inputs live in a DeltaS2VState taken from the active tab
 * page. Each edit, typed into a DecimalInput or dropped from VariableDragService, writes one field
 * and then runs Formulate, which asks DeltaS2VCalc for DeltaS2. The step-by-step panel recomputes
 * its intermediate numbers from the same state on each render. Save Variable passes the result,
 * the inputs and a matching step list to SavedVariablesService.
 */
using System;
using System.Collections.Generic;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Calculators.ChangeVelocityScalar;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Pages.Calculators
{
    [Route("/DeltaS2V")]
    public class DeltaS2V : ComponentBase
    {
        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so the
        /// render code reads it without null checks.
        /// </summary>
        private DeltaS2VState state = default!;
        private DeltaS2VCalc calc = new DeltaS2VCalc();
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders.
        /// Each helper call sits in its own region because the helpers restart their numbering at
        /// 0, which would otherwise clash with the numbers around them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Delta-S Vehicle 2 (from Velocity)");
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
            builder.OpenRegion(9);
            RenderVariableField(builder, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
            builder.CloseRegion();
            builder.OpenRegion(10);
            RenderVariableField(builder, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
            builder.CloseRegion();
            builder.OpenRegion(11);
            RenderVariableField(builder, "CyneNia 1 (fps)", "ΔV1", state.CyneNia1, v => state.CyneNia1 = v, OnDropCyneNia1);
            builder.CloseRegion();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-lg-6");
            builder.AddMarkupContent(14, "<div class=\"calc-card-label\">Result</div>");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "calc-result-formula");
            builder.AddAttribute(17, "role", "status");
            builder.AddAttribute(18, "aria-live", "polite");
            builder.AddMarkupContent(19, "<div class=\"formula-line\">ΔS2 = ( w1 × ΔV1 ) / ( w2 × 1.466 )</div>");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "formula-line result-line");
            builder.AddContent(22, "ΔS2 = ");
            // Shows the last computed value. It stays unchanged while w2 is 0, because Formulate
            // returns early in that case.
            builder.AddContent(23, state.DeltaS2);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(24, "button");
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(26, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(29, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "pemdas-steps");
            builder.OpenRegion(32);
            RenderStep(builder, 1, "FORMULA", "ΔS2 = ( w1 × ΔV1 ) / ( w2 × 1.466 )");
            builder.CloseRegion();
            builder.OpenRegion(33);
            // Zero inputs appear as their symbols, so w1 = 0, ΔV1 = 12, w2 = 0 reads "( w1 × 12 )
            // / ( w2 × 1.466 )".
            RenderStep(builder, 2, "SUBSTITUTE KNOWN VALUES",
                $"ΔS2 = ( {ValueOrSymbol(state.W1, "w1")} × {ValueOrSymbol(state.CyneNia1, "ΔV1")} ) / ( {ValueOrSymbol(state.W2, "w2")} × 1.466 )");
            builder.CloseRegion();
            builder.OpenRegion(34);
            // Numerator and Denominator are recomputed from state on every render rather than
            // taken from calc, so they still update when w2 is 0 and DeltaS2 does not.
            RenderStep(builder, 3, "EVALUATE NUMERATOR (w1 × ΔV1)",
                $"ΔS2 = {Numerator} / ( {ValueOrSymbol(state.W2, "w2")} × 1.466 )");
            builder.CloseRegion();
            builder.OpenRegion(35);
            RenderStep(builder, 4, "EVALUATE DENOMINATOR (w2 × 1.466)", $"ΔS2 = {Numerator} / {Denominator}");
            builder.CloseRegion();
            builder.OpenRegion(36);
            RenderStep(builder, 5, "DIVIDE — RESULT", $"ΔS2 = {state.DeltaS2}", "formula-box result");
            builder.CloseRegion();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one labelled DecimalInput. setValue writes the field, and onDrop handles a MouseUp
        /// over the input. Both callbacks use this page as receiver, so the page re-renders after
        /// either handler runs.
        /// </summary>
        private void RenderVariableField(RenderTreeBuilder builder, string label, string symbol, decimal value,
            Action<decimal> setValue, Action<MouseEventArgs> onDrop)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "calc-field-label");
            builder.AddContent(4, label);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(7);
            builder.AddComponentParameter(8, "Value", value);
            // The field is written before Formulate runs because Formulate reads the new value
            // from state.
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
            builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(11, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(12, " ");
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "variable-symbol");
            builder.AddContent(15, symbol);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// boxClass lets the last step take the result styling instead of the default formula box.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int number, string label, string content, string boxClass = "formula-box")
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "step-number");
            builder.AddContent(4, number.ToString());
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "step-content");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "step-label");
            builder.AddContent(9, label);
            builder.CloseElement();
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", boxClass);
            builder.AddContent(12, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Zero is treated as not yet entered and shown as the symbol. Any other value uses
        /// decimal.ToString, which keeps trailing zeros, so 2.50 prints as 2.50.
        /// </summary>
        private static string ValueOrSymbol(decimal value, string symbol) => value == 0 ? symbol : value.ToString();

        private void Formulate()
        {
            // A zero w2 never reaches calc.Calculate, and DeltaS2 then keeps its previous value.
            if (state.W2 == 0) return;
            state.DeltaS2 = calc.Calculate(state.W1, state.W2, state.CyneNia1);
        }

        protected override void OnInitialized()
        {
            // Looks up state on the active page under the ECalcType name. When there is no active
            // page, or the lookup gives null, a new DeltaS2VState is used that no page holds.
            state = TabManager.GetActivePage()?
                .GetOrCreateState<DeltaS2VState>(
                    ECalcType.DELTA_S_2V.ToString())
                    ?? new DeltaS2VState();
        }

        private void AddVariable()
        {
            // The active page is asked for twice: once for the title, falling back to
            // "Calculator", and once for its TabState, which goes in as null when no page is
            // active. Inputs are stored with the "G" format, for example 3000 becomes "3000".
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Delta-S 2",
                state.DeltaS2,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["W_1"] = state.W1.ToString("G"),
                    ["ΔV_1"] = state.CyneNia1.ToString("G"),
                    ["W_2"] = state.W2.ToString("G"),
                },
                BuildSteps()
            );
        }

        /// <summary>
        /// Holds the same five steps as the render panel, but values are inserted directly, so
        /// zeros appear as 0 rather than as symbols.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label="FORMULA", Content="ΔS2 = ( w1 × ΔV1 ) / ( w2 × 1.466 )" },
            new() { Label="SUBSTITUTE KNOWN VALUES", Content=$"ΔS2 = ( {state.W1} × {state.CyneNia1} ) / ( {state.W2} × 1.466 )" },
            new() { Label="EVALUATE NUMERATOR (w1 × ΔV1)", Content=$"ΔS2 = {Numerator} / ( {state.W2} × 1.466 )" },
            new() { Label="EVALUATE DENOMINATOR (w2 × 1.466)", Content=$"ΔS2 = {Numerator} / {Denominator}" },
            new() { Label="DIVIDE — RESULT", Content=$"ΔS2 = {state.DeltaS2}" },
        };

        /// <summary>
        /// Example: w1 = 3000 and ΔV1 = 10 give 30000.
        /// </summary>
        private decimal Numerator => state.W1 * state.CyneNia1;
        /// <summary>
        /// The displayed formula rounds this factor to 1.466, but the full decimal is used here. So
        /// w2 = 3000 gives about 4400, not the 4398 that 3000 × 1.466 would give.
        /// </summary>
        private decimal Denominator => state.W2 * 1.4666666666666666666666666667m;

        /// <summary>
        /// A drop takes effect only while a drag is active and its value is a decimal. Otherwise
        /// nothing changes and the drag is left running. EndDrag runs before Formulate, and the W2
        /// and ΔV1 handlers below follow the same pattern.
        /// </summary>
        private void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.W1 = value; dragService.EndDrag(); Formulate(); } }
        private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.W2 = value; dragService.EndDrag(); Formulate(); } }
        private void OnDropCyneNia1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.CyneNia1 = value; dragService.EndDrag(); Formulate(); } }
    }
}
