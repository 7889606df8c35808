/*
 * Blazor page that takes eight inputs (two weights, two post-impact speeds with departure angles,
 * and the first vehicle's pre-impact speed and approach angle) and shows a speed S2 for the second
 * vehicle. Edits and drag-and-drop values are written into a per-tab state object, and each one
 * triggers Formulate, which asks the calculator for S2. The step-by-step panel recomputes its
 * intermediate momentum figures separately through chained properties on every render. AddVariable
 * stores S2 together with its inputs and a plain-text copy of those steps.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators
{
    [Route("/ThreeSixtyMomentumS2")]
    public class ThreeSixtyMomentumS2 : ComponentBase
    {
        /// <summary>
        /// Read by the eight drop handlers: a value is only taken while a drag is active, and the
        /// drag is ended once it is applied.
        /// </summary>
        [Inject]
        private DataProvider.Services.VariableDragService dragService { get; set; } = default!;
        [Inject]
        private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = default!;
        /// <summary>
        /// Supplies the tab-scoped state in OnInitialized, plus the title and TabState stored with
        /// a saved variable.
        /// </summary>
        [Inject]
        private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Holds all inputs and S2. It is assigned in OnInitialized, which Blazor runs before the
        /// first BuildRenderTree, so rendering never sees it unset.
        /// </summary>
        private ThreeSixtyMomentumS2State state;
        private global::Calculators._360Momentum.ThreeSixtyMomentumS2Calc calc = new();

        /// <summary>
        /// The render tree is written by hand. Each call site keeps a fixed sequence number so
        /// Blazor can diff between renders. Fields and steps open their own regions, so the numbers
        /// inside them restart at 0 without clashing with 0–65 here.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "360 Momentum - Vehicle 2 Speed");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
            // Each field gets the current state value, a setter that writes back into the same
            // state property, and the drop handler for that property.
            RenderField(builder, 10, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
            builder.AddMarkupContent(11, "\r\n    ");
            RenderField(builder, 12, "Weight 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
            builder.AddMarkupContent(13, "\r\n    ");
            RenderField(builder, 14, "Post-Impact Speed 1 (mph)", "sf1", state.Sf1, v => state.Sf1 = v, OnDropSf1);
            builder.AddMarkupContent(15, "\r\n    ");
            RenderField(builder, 16, "Departure Angle 1 (deg)", "θd1", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg);
            builder.AddMarkupContent(17, "\r\n    ");
            RenderField(builder, 18, "Post-Impact Speed 2 (mph)", "sf2", state.Sf2, v => state.Sf2 = v, OnDropSf2);
            builder.AddMarkupContent(19, "\r\n    ");
            RenderField(builder, 20, "Departure Angle 2 (deg)", "θd2", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg);
            builder.AddMarkupContent(21, "\r\n    ");
            RenderField(builder, 22, "Pre-Impact Speed 1 (mph)", "s1", state.S1, v => state.S1 = v, OnDropS1);
            builder.AddMarkupContent(23, "\r\n    ");
            RenderField(builder, 24, "Approach Angle 1 (deg)", "θa1", state.App1Deg, v => state.App1Deg = v, OnDropApp1Deg);
            // Closes the inputs column; the result column opens as a sibling inside the same "row
            // g-4" div.
            builder.CloseElement();

            builder.AddMarkupContent(25, "\r\n        ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-lg-6");
            builder.AddMarkupContent(28, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "calc-result-formula");
            // role "status" with aria-live "polite" makes screen readers announce the result line
            // when S2 changes.
            builder.AddAttribute(31, "role", "status");
            builder.AddAttribute(32, "aria-live", "polite");
            builder.AddMarkupContent(33, "<div class=\"formula-line\">S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2</div>\r\n                ");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "formula-line result-line");
            builder.AddContent(36, "S2 = ");
            // Uses ResultText, not state.S2, so a zero weight shows "?" instead of a number.
            builder.AddContent(37, ResultText);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(38, "\r\n            ");
            builder.OpenElement(39, "button");
            // Creating the callback with this as receiver makes the component re-render after the
            // click.
            builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(41, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            // Closes the "row g-4" div and then the outer inputs card.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(42, "\r\n");

            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(45, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "pemdas-steps");
            // Step 1 is fixed markup. Steps 2–10 go through RenderStep with numbers 49–65, which
            // are the region sequence numbers and differ from the step numbers.
            builder.AddMarkupContent(48, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2</div></div></div>\r\n        ");
            // Values here use default decimal formatting, whereas AddVariable stores the inputs
            // with "G".
            RenderStep(builder, 49, 2, "SUBSTITUTE KNOWN VALUES", "formula-box",
                b => b.AddContent(0, $"w1={state.W1}, w2={state.W2}, sf1={state.Sf1}, dep1={state.Dep1Deg}°, sf2={state.Sf2}, dep2={state.Dep2Deg}°, S1={state.S1}, app1={state.App1Deg}°"));
            builder.AddMarkupContent(50, "\r\n        ");
            RenderStep(builder, 51, 3, "COMPUTE TOTAL Px", "formula-box",
                b => b.AddContent(0, $"Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = {TotalPx}"));
            builder.AddMarkupContent(52, "\r\n        ");
            RenderStep(builder, 53, 4, "COMPUTE TOTAL Py", "formula-box",
                b => b.AddContent(0, $"Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = {TotalPy}"));
            builder.AddMarkupContent(54, "\r\n        ");
            RenderStep(builder, 55, 5, "COMPUTE P1x", "formula-box",
                b => b.AddContent(0, $"P1x = w1×S1×sin(app1) = {P1x_val}"));
            builder.AddMarkupContent(56, "\r\n        ");
            RenderStep(builder, 57, 6, "COMPUTE P1y", "formula-box",
                b => b.AddContent(0, $"P1y = w1×S1×cos(app1) = {P1y_val}"));
            builder.AddMarkupContent(58, "\r\n        ");
            RenderStep(builder, 59, 7, "SUBTRACT KNOWN MOMENTUM", "formula-box",
                b => b.AddContent(0, $"P2x = Px − P1x = {P2x_val} \u00A0|\u00A0 P2y = Py − P1y = {P2y_val}"));
            builder.AddMarkupContent(60, "\r\n        ");
            RenderStep(builder, 61, 8, "EVALUATE EXPONENTS", "formula-box",
                b => b.AddContent(0, $"P2x² = {P2xSq} \u00A0|\u00A0 P2y² = {P2ySq}"));
            builder.AddMarkupContent(62, "\r\n        ");
            // The square-root sign is built from elements rather than markup, so the two squared
            // values pass through AddContent as text.
            RenderStep(builder, 63, 9, "SUM AND TAKE SQUARE ROOT", "formula-box", b =>
            {
                b.OpenElement(0, "span");
                b.AddAttribute(1, "class", "sqrt-wrapper");
                b.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
                b.OpenElement(3, "span");
                b.AddAttribute(4, "class", "sqrt-content");
                b.AddContent(5, $"{P2xSq} + {P2ySq}");
                b.CloseElement();
                b.CloseElement();
                b.AddContent(6, $" = {SqrtVal}");
            });
            builder.AddMarkupContent(64, "\r\n        ");
            // The "formula-box result" class gives the last step a different style from the other
            // steps.
            RenderStep(builder, 65, 10, "DIVIDE BY w2 — RESULT", "formula-box result",
                b => b.AddContent(0, $"S2 = {ResultText}"));
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Every field is wrapped in a region keyed by the caller's number, so the inner sequence
        /// numbers 0–11 can be reused by all eight fields.
        /// </summary>
        private void RenderField(RenderTreeBuilder builder, int region, string label, string symbol,
            decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
        {
            builder.OpenRegion(region);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n            ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(5);
            builder.AddComponentParameter(6, "Value", value);
            // The setter runs before Formulate, so the calculator always sees the newly typed
            // value; receiver this triggers the re-render that shows the new S2.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
            // A mouse-up on the input doubles as the drop target for a dragged variable.
            builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(9, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(10, " ");
            builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Static because it touches no state; the caller's fragment supplies the step content.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int region, int number, string label,
            string boxClass, RenderFragment content)
        {
            builder.OpenRegion(region);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>\r\n            ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "step-content");
            builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>\r\n                ");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", boxClass);
            // AddContent with a RenderFragment nests the fragment in its own region, which is why
            // the lambdas start their sequence numbers at 0.
            builder.AddContent(8, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Either weight being zero yields "?". Otherwise it shows whatever S2 was last stored,
        /// which may have been restored with the tab state rather than computed in this session.
        /// </summary>
        private string ResultText => state.W1 == 0m || state.W2 == 0m ? "?" : state.S2.ToString();

        /// <summary>
        /// The only place S2 is assigned. Arguments pass in pairs (weights, vehicle-1 departure,
        /// vehicle-2 departure, vehicle-1 approach) and must keep the order Calculate expects.
        /// </summary>
        private void Formulate()
        {
            state.S2 = calc.Calculate(
                state.W1, state.W2,
                state.Sf1, state.Dep1Deg,
                state.Sf2, state.Dep2Deg,
                state.S1, state.App1Deg);
        }

        protected override void OnInitialized()
        {
            // State is keyed by the ThreeSixtyMomentumS2 enum name on the active page, so
            // reopening the tab restores the inputs. With no active page, a fresh state lives only
            // as long as this component.
            state = this.TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumS2State>(nameof(ECalcType.ThreeSixtyMomentumS2)) ?? new();
        }

        /// <summary>
        /// Saves S2 under the label "Speed", along with the inputs keyed w1…app1 and the step list.
        /// It is stored even when ResultText would show "?".
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                this.TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.S2,
                this.TabManager.GetActivePage()?.TabState,
                new()
                {
                    { "w1",   state.W1.ToString("G") },
                    { "w2",   state.W2.ToString("G") },
                    { "sf1",  state.Sf1.ToString("G") },
                    { "dep1", state.Dep1Deg.ToString("G") },
                    { "sf2",  state.Sf2.ToString("G") },
                    { "dep2", state.Dep2Deg.ToString("G") },
                    { "s1",   state.S1.ToString("G") },
                    { "app1", state.App1Deg.ToString("G") },
                },
                BuildSteps());
        }

        /// <summary>
        /// Plain-text mirror of the rendered steps for the saved variable. The last step uses
        /// state.S2 directly, so it has no "?" placeholder.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA",
                Content = "S2 = √( (Px − P1x)² + (Py − P1y)² ) / w2" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
                Content = $"w1={state.W1}, w2={state.W2}, sf1={state.Sf1}, dep1={state.Dep1Deg}°, sf2={state.Sf2}, dep2={state.Dep2Deg}°, S1={state.S1}, app1={state.App1Deg}°" },
            new FormulaStep { Label = "COMPUTE TOTAL Px",
                Content = $"Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2) = {TotalPx}" },
            new FormulaStep { Label = "COMPUTE TOTAL Py",
                Content = $"Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2) = {TotalPy}" },
            new FormulaStep { Label = "COMPUTE P1x",
                Content = $"P1x = w1×S1×sin(app1) = {P1x_val}" },
            new FormulaStep { Label = "COMPUTE P1y",
                Content = $"P1y = w1×S1×cos(app1) = {P1y_val}" },
            new FormulaStep { Label = "SUBTRACT KNOWN MOMENTUM",
                Content = $"P2x = Px − P1x = {P2x_val}  |  P2y = Py − P1y = {P2y_val}" },
            new FormulaStep { Label = "EVALUATE EXPONENTS",
                Content = $"P2x² = {P2xSq}  |  P2y² = {P2ySq}" },
            new FormulaStep { Label = "SUM AND TAKE SQUARE ROOT",
                Content = $"√( {P2xSq} + {P2ySq} ) = {SqrtVal}" },
            new FormulaStep { Label = "DIVIDE BY w2 — RESULT",
                Content = $"S2 = {state.S2}" },
        };

        /// <summary>
        /// Each drop handler follows this pattern: it ignores mouse-ups when no drag is active. If
        /// CurrentValue is null the drag is left running; otherwise the value is applied, the drag
        /// is ended and S2 is recalculated.
        /// </summary>
        private void OnDropW1(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.W1 = v; dragService.EndDrag(); Formulate(); }
        }

private void OnDropW2(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.W2 = v; dragService.EndDrag(); Formulate(); }
        }

private void OnDropSf1(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.Sf1 = v; dragService.EndDrag(); Formulate(); }
        }

private void OnDropDep1Deg(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.Dep1Deg = v; dragService.EndDrag(); Formulate(); }
        }

private void OnDropSf2(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.Sf2 = v; dragService.EndDrag(); Formulate(); }
        }

private void OnDropDep2Deg(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.Dep2Deg = v; dragService.EndDrag(); Formulate(); }
        }

private void OnDropS1(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.S1 = v; dragService.EndDrag(); Formulate(); }
        }

/// <summary>
/// Last of the eight handlers; it differs only in writing App1Deg.
/// </summary>
private void OnDropApp1Deg(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is { } v) { state.App1Deg = v; dragService.EndDrag(); Formulate(); }
        }

        // ── computed display ───────────────────────────────────────────────

        private decimal TotalPx => global::Calculators.MathUtil.Truncate2((decimal)(
            (double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180) +
            (double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)));
        /// <summary>
        /// TotalPx and TotalPy convert degrees to radians with ×π/180, using sine for x and cosine
        /// for y, so angles are measured from the y axis. Example: w1=3000, sf1=20, dep1=0 and
        /// w2=2000, sf2=30, dep2=0 give Px=0 and Py=60000+60000=120000.
        /// </summary>
        private decimal TotalPy => global::Calculators.MathUtil.Truncate2((decimal)(
            (double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180) +
            (double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)));
        /// <summary>
        /// With S1=10 and app1=0 in that example, P1x is 0 and P1y is 3000×10=30000. Casting an
        /// out-of-range double back to decimal throws OverflowException.
        /// </summary>
        private decimal P1x_val => global::Calculators.MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.S1 * Math.Sin((double)state.App1Deg * Math.PI / 180)));
        private decimal P1y_val => global::Calculators.MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.S1 * Math.Cos((double)state.App1Deg * Math.PI / 180)));
        /// <summary>
        /// Continuing the example gives P2x=0 and P2y=120000−30000=90000. Every property recomputes
        /// its whole chain on each access; nothing is cached.
        /// </summary>
        private decimal P2x_val => global::Calculators.MathUtil.Truncate2(TotalPx - P1x_val);
        private decimal P2y_val => global::Calculators.MathUtil.Truncate2(TotalPy - P1y_val);
        /// <summary>
        /// P2ySq becomes 8,100,000,000 in the example, and P2xSq stays 0.
        /// </summary>
        private decimal P2xSq => global::Calculators.MathUtil.Truncate2(P2x_val * P2x_val);
        private decimal P2ySq => global::Calculators.MathUtil.Truncate2(P2y_val * P2y_val);
        /// <summary>
        /// The square root of 8,100,000,000 is 90000. No property here divides by w2: the displayed
        /// formula's ÷w2 (90000/2000 = 45) exists only inside the S2 that Calculate returns.
        /// </summary>
        private decimal SqrtVal => global::Calculators.MathUtil.Truncate2((decimal)Math.Sqrt((double)(P2xSq + P2ySq)));
    }
}
