/*
 * Computes a circle's radius from a chord and middle ordinate, optionally adjusted by plus or
 * minus half a track or lane width, and builds the page by hand in a render tree. The calculator
 * state comes from the active tab, keyed by calculator type, so the inputs and results live in
 * that state object rather than in this component. Typing a value, changing a select or dropping a
 * dragged variable writes into the state and then calls Formulate, which recomputes Radius and
 * RadiusAdjusted. The next render reads those values. Save Variable packs the current result, its
 * inputs and a text copy of the steps into the saved-variables service.
 */
using Calculators;
using Calculators.Radius;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    [Route("/RadiusOfCircle")]
    public class RadiusOfCircle : ComponentBase
    {
        /// <summary>
        /// Holds the value being dragged; the OnDrop handlers read it and end the drag.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Produces the unadjusted radius in Formulate; the step display recomputes its
        /// intermediate values from the state on its own.
        /// </summary>
        private RadiusOfCircleCalc calc = new RadiusOfCircleCalc();
        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first render, so BuildRenderTree
        /// can read it without a null check.
        /// </summary>
        private RadiusOfCircleState state = null!;

        /// <summary>
        /// Uses the U+2212 minus glyph for display; AddVariable builds its name suffix with an
        /// ASCII hyphen instead.
        /// </summary>
        private string PlusOrMinusTW => state.TrackWidthIsPositive ? "+" : "−";
        private string PlusOrMinusLW => state.LaneWidthIsPositive ? "+" : "−";

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor can match elements between renders; each
        /// helper call sits inside its own region so that its internal numbers, which restart at 0,
        /// cannot clash with these.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Radius of Circle");
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");

            // The region gives RenderDecimalField its own sequence space, so the Chord and Middle
            // Ordinate fields can both use 0–15 internally.
            builder.OpenRegion(9);
            RenderDecimalField(builder, "Chord (ft)", "c", state.Chord, v => state.Chord = v, OnDropChord);
            builder.CloseRegion();

            builder.OpenRegion(10);
            RenderDecimalField(builder, "Middle Ordinate (ft)", "m", state.MiddleOrdinate, v => state.MiddleOrdinate = v, OnDropMiddleOrdinate);
            builder.CloseRegion();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "field");
            builder.AddMarkupContent(13, "<label class=\"calc-field-label\" for=\"roc-radius-adjustment-select\">Radius Adjustment</label>");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "calc-field-row");
            builder.OpenElement(16, "select");
            builder.AddAttribute(17, "id", "roc-radius-adjustment-select");
            // The option values "1", "2" and "3" are the only formula codes the rest of the
            // component tests for.
            builder.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFormulaChanged));
            // Each RenderOption call uses four sequence numbers (19–22, 23–26, 27–30), so the next
            // free number after these three is 31.
            RenderOption(builder, 19, "1", state.SelectedFormula == "1", "Non-Adjusted Radius");
            RenderOption(builder, 23, "2", state.SelectedFormula == "2", "R(adj) = R +/− 1/2(TW)");
            RenderOption(builder, 27, "3", state.SelectedFormula == "3", "R(adj) = R +/− 1/2(LW)");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The track-width inputs are rendered only for formula "2"; when hidden, their values
            // stay in the state and return when the formula is picked again.
            if (state.SelectedFormula == "2")
            {
                builder.OpenRegion(31);
                RenderDecimalField(builder, "Track Width (ft)", "TW", state.TrackWidth, v => state.TrackWidth = v, OnDropTrackWidth);
                builder.CloseRegion();
                builder.OpenRegion(32);
                RenderSignSelect(builder, "roc-track-width-sign-select", "Track Width Sign", state.TrackWidthIsPositive, OnTrackWidthSignChanged);
                builder.CloseRegion();
            }
            if (state.SelectedFormula == "3")
            {
                builder.OpenRegion(33);
                RenderDecimalField(builder, "Lane Width (ft)", "LW", state.LaneWidth, v => state.LaneWidth = v, OnDropLaneWidth);
                builder.CloseRegion();
                builder.OpenRegion(34);
                RenderSignSelect(builder, "roc-lane-width-sign-select", "Lane Width Sign", state.LaneWidthIsPositive, OnLaneWidthSignChanged);
                builder.CloseRegion();
            }
            builder.CloseElement();

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "col-lg-6");
            builder.AddMarkupContent(37, "<div class=\"calc-card-label\">Result</div>");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "calc-result-formula");
            builder.AddAttribute(40, "role", "status");
            builder.AddAttribute(41, "aria-live", "polite");
            builder.AddMarkupContent(42, "<div class=\"formula-line\">r = c² / ( 8 × m ) + m / 2</div>");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "formula-line result-line");
            // Formulate skips updating Radius when the middle ordinate is zero, so this line then
            // shows the last computed value.
            builder.AddContent(45, $"r = {state.Radius}");
            builder.CloseElement();
            if (state.SelectedFormula == "2")
            {
                builder.OpenRegion(46);
                RenderAdjustedResult(builder, PlusOrMinusTW, "TW");
                builder.CloseRegion();
            }
            if (state.SelectedFormula == "3")
            {
                builder.OpenRegion(47);
                RenderAdjustedResult(builder, PlusOrMinusLW, "LW");
                builder.CloseRegion();
            }
            builder.CloseElement();
            builder.OpenElement(48, "button");
            builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(50, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(53, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "pemdas-steps");

            builder.OpenRegion(56);
            // Step content is passed as a RenderFragment, which gets its own sequence numbering
            // starting at 0 inside the step box.
            RenderStep(builder, 1, "FORMULA", "formula-box",
                b => b.AddContent(0, "r = c² / ( 8 × m ) + m / 2"));
            builder.CloseRegion();

            builder.OpenRegion(57);
            // OrSymbol shows the letter for any input that is still zero; with c = 0 and m = 5
            // this renders "r = c² / ( 8 × 5 ) + 5 / 2".
            RenderStep(builder, 2, "SUBSTITUTE KNOWN VALUES", "formula-box",
                b => b.AddContent(0, $"r = {OrSymbol(state.Chord, "c")}² / ( 8 × {OrSymbol(state.MiddleOrdinate, "m")} ) + {OrSymbol(state.MiddleOrdinate, "m")} / 2"));
            builder.CloseRegion();

            builder.OpenRegion(58);
            // CSquared is derived live from the state; with c = 100 it shows 10000.
            RenderStep(builder, 3, "EVALUATE EXPONENT (c²)", "formula-box",
                b => b.AddContent(0, $"r = {CSquared} / ( 8 × {OrSymbol(state.MiddleOrdinate, "m")} ) + {OrSymbol(state.MiddleOrdinate, "m")} / 2"));
            builder.CloseRegion();

            builder.OpenRegion(59);
            // With c = 100 and m = 5, FirstFraction is 10000 / 40 = 250, and the next step then
            // shows m / 2 = 2.5.
            RenderStep(builder, 4, "EVALUATE FIRST FRACTION (c² / 8m)", "formula-box",
                b => b.AddContent(0, $"r = {FirstFraction} + {OrSymbol(state.MiddleOrdinate, "m")} / 2"));
            builder.CloseRegion();

            builder.OpenRegion(60);
            RenderStep(builder, 5, "EVALUATE SECOND FRACTION (m / 2)", "formula-box",
                b => b.AddContent(0, $"r = {FirstFraction} + {SecondFraction}"));
            builder.CloseRegion();

            builder.OpenRegion(61);
            RenderStep(builder, 6, "ADD — RESULT", "formula-box result",
                b => b.AddContent(0, $"r = {state.Radius}"));
            builder.CloseRegion();

            // A seventh step appears only when an adjustment formula is selected, and it reuses
            // number 7 for both adjustment kinds.
            if (state.SelectedFormula == "2")
            {
                builder.OpenRegion(62);
                RenderStep(builder, 7, "RADIUS ADJUSTED (TRACK WIDTH) — RESULT", "formula-box result", b =>
                {
                    b.AddMarkupContent(0, "R<sub>(adj)</sub>");
                    b.AddContent(1, $" = {state.Radius} {PlusOrMinusTW} ( 1 / 2 × {OrSymbol(state.TrackWidth, "TW")} ) = {state.RadiusAdjusted}");
                });
                builder.CloseRegion();
            }
            if (state.SelectedFormula == "3")
            {
                builder.OpenRegion(63);
                RenderStep(builder, 7, "RADIUS ADJUSTED (LANE WIDTH) — RESULT", "formula-box result", b =>
                {
                    b.AddMarkupContent(0, "R<sub>(adj)</sub>");
                    b.AddContent(1, $" = {state.Radius} {PlusOrMinusLW} ( 1 / 2 × {OrSymbol(state.LaneWidth, "LW")} ) = {state.RadiusAdjusted}");
                });
                builder.CloseRegion();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wires a DecimalInput two ways: ValueChanged writes through setValue and recalculates,
        /// and MouseUp sends a drop to onDrop, so releasing a dragged variable over the input fills
        /// it.
        /// </summary>
        private void RenderDecimalField(RenderTreeBuilder builder, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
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
            // setValue must run before Formulate so the recalculation sees the new input.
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
        /// The option values are the strings "true" and "false", which the sign handlers compare
        /// against "true".
        /// </summary>
        private void RenderSignSelect(RenderTreeBuilder builder, string id, string label, bool isPositive, Action<ChangeEventArgs> onChange)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "calc-field-label");
            builder.AddAttribute(4, "for", id);
            builder.AddContent(5, label);
            builder.CloseElement();
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "calc-field-row");
            builder.OpenElement(8, "select");
            builder.AddAttribute(9, "id", id);
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, onChange));
            RenderOption(builder, 11, "true", isPositive, "+");
            RenderOption(builder, 15, "false", !isPositive, "−");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Uses sequence through sequence + 3, so callers must space their starting numbers four
        /// apart; Blazor writes the boolean selected attribute only when it is true.
        /// </summary>
        private static void RenderOption(RenderTreeBuilder builder, int sequence, string value, bool selected, string text)
        {
            builder.OpenElement(sequence, "option");
            builder.AddAttribute(sequence + 1, "value", value);
            builder.AddAttribute(sequence + 2, "selected", selected);
            builder.AddContent(sequence + 3, text);
            builder.CloseElement();
        }

        /// <summary>
        /// Shows the symbolic adjustment line and then the computed RadiusAdjusted beneath it, as
        /// the result-panel counterpart of step 7.
        /// </summary>
        private void RenderAdjustedResult(RenderTreeBuilder builder, string plusOrMinus, string widthSymbol)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "formula-line");
            builder.AddMarkupContent(2, "R<sub>(adj)</sub>");
            builder.AddContent(3, $" = R {plusOrMinus} 1/2({widthSymbol})");
            builder.CloseElement();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "formula-line result-line");
            builder.AddMarkupContent(6, "R<sub>(adj)</sub>");
            builder.AddContent(7, $" = {state.RadiusAdjusted}");
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps one numbered step: a number badge, a label, and a box whose class lets the final
        /// steps be styled as results.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int number, string label, string boxClass, RenderFragment content)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "step-number");
            builder.AddContent(4, number);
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
        /// Treats zero as "not entered yet"; any other value is printed with the current culture's
        /// default decimal formatting.
        /// </summary>
        private static string OrSymbol(decimal value, string symbol) => value == 0m ? symbol : value.ToString();

        /// <summary>
        /// The formula divides by 8m, so a zero middle ordinate returns early and leaves Radius and
        /// RadiusAdjusted at their previous values.
        /// </summary>
        private void Formulate()
        {
            if (state.MiddleOrdinate == 0m)
                return;
            state.Radius = calc.Calculate(state.Chord, state.MiddleOrdinate);
            // With Radius 252.5, TrackWidth 4.7 and a positive sign, the sum before truncation is
            // 252.5 + 2.35 = 254.85; a negative sign gives 250.15. Formula "1" sets RadiusAdjusted
            // to 0.
            state.RadiusAdjusted = state.SelectedFormula switch
            {
                "2" => MathUtil.Truncate2(state.Radius + (state.TrackWidthIsPositive ? 1 : -1) * state.TrackWidth / 2m),
                "3" => MathUtil.Truncate2(state.Radius + (state.LaneWidthIsPositive ? 1 : -1) * state.LaneWidth / 2m),
                _   => 0m
            };
        }

        /// <summary>
        /// Without an active page, a fresh state is used that is not stored on any tab, so its
        /// inputs are lost when the component is recreated.
        /// </summary>
        protected override void OnInitialized()
            => state = TabManager.GetActivePage()?.GetOrCreateState<RadiusOfCircleState>(ECalcType.RADIUS_OF_CIRCLE.ToString())
                       ?? new RadiusOfCircleState();

        /// <summary>
        /// A null select value falls back to the unadjusted formula "1".
        /// </summary>
        private void OnFormulaChanged(ChangeEventArgs e) { state.SelectedFormula = e.Value?.ToString() ?? "1"; Formulate(); }
        /// <summary>
        /// Any value other than "true" counts as negative.
        /// </summary>
        private void OnTrackWidthSignChanged(ChangeEventArgs e) { state.TrackWidthIsPositive = e.Value?.ToString() == "true"; Formulate(); }
        private void OnLaneWidthSignChanged(ChangeEventArgs e) { state.LaneWidthIsPositive = e.Value?.ToString() == "true"; Formulate(); }

        /// <summary>
        /// Chooses the saved name, the value and the input set from the formula: adjusted formulas
        /// save RadiusAdjusted and add TW or LW to the inputs, while the default saves Radius with
        /// only c and m.
        /// </summary>
        private void AddVariable()
        {
            var tabTitle = TabManager.GetActivePage()?.Title ?? "Calculator";
            var (calculatorName, value, varInputs) = state.SelectedFormula switch
            {
                "2" => ($"{tabTitle} (Track Width Adjusted {(state.TrackWidthIsPositive ? "+" : "-")})", state.RadiusAdjusted, new Dictionary<string, string>
                {
                    ["c"] = state.Chord.ToString("G"), ["m"] = state.MiddleOrdinate.ToString("G"), ["TW"] = state.TrackWidth.ToString("G"),
                }),
                "3" => ($"{tabTitle} (Lane Width Adjusted {(state.LaneWidthIsPositive ? "+" : "-")})", state.RadiusAdjusted, new Dictionary<string, string>
                {
                    ["c"] = state.Chord.ToString("G"), ["m"] = state.MiddleOrdinate.ToString("G"), ["LW"] = state.LaneWidth.ToString("G"),
                }),
                _ => (tabTitle, state.Radius, new Dictionary<string, string> { ["c"] = state.Chord.ToString("G"), ["m"] = state.MiddleOrdinate.ToString("G") })
            };
            // The active tab's TabState may be null when no page is active; the steps are rebuilt
            // at save time from the current state.
            savedVariables.Add(calculatorName, "Radius", value, TabManager.GetActivePage()?.TabState, varInputs, BuildSteps());
        }

        /// <summary>
        /// Mirrors the on-screen steps as plain text, but it always substitutes the raw numbers
        /// instead of OrSymbol letters and writes R(adj) without the subscript markup.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            var steps = new List<FormulaStep>
            {
                new() { Label = "FORMULA",                               Content = "r = c² / ( 8 × m ) + m / 2" },
                new() { Label = "SUBSTITUTE KNOWN VALUES",               Content = $"r = {state.Chord}² / ( 8 × {state.MiddleOrdinate} ) + {state.MiddleOrdinate} / 2" },
                new() { Label = "EVALUATE EXPONENT (c²)",                Content = $"r = {CSquared} / ( 8 × {state.MiddleOrdinate} ) + {state.MiddleOrdinate} / 2" },
                new() { Label = "EVALUATE FIRST FRACTION (c² / 8m)",     Content = $"r = {FirstFraction} + {state.MiddleOrdinate} / 2" },
                new() { Label = "EVALUATE SECOND FRACTION (m / 2)",      Content = $"r = {FirstFraction} + {SecondFraction}" },
                new() { Label = "ADD — RESULT",                          Content = $"r = {state.Radius}" },
            };

            // As in the rendered view, the seventh step is added only for formula "2" or "3".
            if (state.SelectedFormula == "2")
                steps.Add(new FormulaStep { Label = "RADIUS ADJUSTED (TRACK WIDTH) — RESULT", Content = $"R(adj) = {state.Radius} {PlusOrMinusTW} ( 1 / 2 × {state.TrackWidth} ) = {state.RadiusAdjusted}" });
            else if (state.SelectedFormula == "3")
                steps.Add(new FormulaStep { Label = "RADIUS ADJUSTED (LANE WIDTH) — RESULT", Content = $"R(adj) = {state.Radius} {PlusOrMinusLW} ( 1 / 2 × {state.LaneWidth} ) = {state.RadiusAdjusted}" });

            return steps;
        }

        private decimal CSquared     => state.Chord * state.Chord;
        /// <summary>
        /// Returns 0 when m is zero, so the step view can still render before a middle ordinate has
        /// been entered.
        /// </summary>
        private decimal FirstFraction  => state.MiddleOrdinate != 0 ? CSquared / (8m * state.MiddleOrdinate) : 0m;
        private decimal SecondFraction => state.MiddleOrdinate / 2m;

        /// <summary>
        /// Each drop handler acts only while a drag is in progress and carries a value; ending the
        /// drag before recalculating means a later mouse-up on another field does nothing.
        /// </summary>
        private void OnDropChord(MouseEventArgs _)         { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Chord = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMiddleOrdinate(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.MiddleOrdinate = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropTrackWidth(MouseEventArgs _)    { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.TrackWidth = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropLaneWidth(MouseEventArgs _)     { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.LaneWidth = v; dragService.EndDrag(); Formulate(); } }
    }
}
