/*
 * Renders a calculator page that takes a weight and a list of pulling forces and shows a
 * coefficient of friction with its working steps. Inputs live in a CoFPullState taken from the
 * active tab in OnInitialized, which runs before the first render. Each edit, drop or row removal
 * writes into that state and then calls Formulate, which averages the positive forces and passes
 * the average and the weight to CoFPullCalc. The result and its steps can be saved through
 * SavedVariablesService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Calculators.AccelerationDecelerationFactors;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators
{
    [Route("/CoFPull")]
    public class CoFPull
    : ComponentBase
    {
        /// <summary>
        /// Supplies the value being dragged onto an input; the drop handlers read it and end the
        /// drag.
        /// </summary>
        [Inject] VariableDragService dragService { get; set; } = default!;

        [Inject]
        private SavedVariablesService savedVariables { get; set; } = default!;

        [Inject]
        private ITabManager TabManager { get; set; } = default!;

        CoFPullCalc calc = new();
        /// <summary>
        /// Assigned in OnInitialized before any render, so BuildRenderTree can read it without a
        /// null check.
        /// </summary>
        CoFPullState state = default!;

        // ── Markup ────────────────────────────────────────────────────────────
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Shows "?" unless both a positive average force and a nonzero weight exist, which are
            // the same conditions under which Formulate updates CoFPull. With Weight 0, any
            // CoFPull left over from earlier inputs stays hidden.
            var resultText = AvgForce() == 0 || state.Weight == 0 ? "?" : state.CoFPull.ToString();

            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Coefficient of Friction from Pull Test");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n\n");

            // Inputs and result card
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            // Variables column
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Weight (lbs)</label>\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.Weight);
            builder.AddComponentParameter(17, "ValueChanged",
                EventCallback.Factory.Create<decimal>(this, v => { state.Weight = v; Formulate(); }));
            builder.AddComponentParameter(18, "MouseUp",
                EventCallback.Factory.Create<MouseEventArgs>(this, OnDropWeight));
            builder.CloseComponent();
            builder.AddContent(19, " ");
            builder.AddMarkupContent(20, "<span class=\"variable-symbol\">W</span>");
            builder.CloseElement();
            builder.CloseElement();

            // One input row per list entry, so the list's length sets the number of rows. The
            // sequence numbers 21–41 repeat on every pass, as Blazor expects for a loop at one
            // source position.
            for (int i = 0; i < state.Forces.Count; i++)
            {
                // A per-pass copy is needed because the lambdas below capture it; capturing i
                // would give every row the index Forces.Count once the loop ends.
                int fidx = i;
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "field");

                builder.OpenElement(23, "label");
                builder.AddAttribute(24, "class", "calc-field-label");
                builder.AddContent(25, "Force ");
                // Numbers the labels only when there are several rows: two rows read "Force 1
                // (lbs)" and "Force 2 (lbs)", while a single row reads "Force  (lbs)".
                builder.AddContent(26, state.Forces.Count > 1 ? (fidx + 1).ToString() : "");
                builder.AddContent(27, " (lbs)");
                builder.CloseElement();
                builder.AddMarkupContent(28, "\n                    ");

                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "calc-field-row variable-drop");
                builder.OpenComponent<DecimalInput>(31);
                builder.AddComponentParameter(32, "Value", state.Forces[fidx]);
                builder.AddComponentParameter(33, "ValueChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.Forces[fidx] = v; Formulate(); }));
                builder.AddComponentParameter(34, "MouseUp",
                    EventCallback.Factory.Create<MouseEventArgs>(this, e => OnDropForce(e, fidx)));
                builder.CloseComponent();
                builder.AddMarkupContent(35, "\n                        ");
                builder.AddMarkupContent(36, "<span class=\"variable-symbol\">F</span>");

                // The remove button is left out for the last remaining row, and RemoveForce checks
                // the count again, so the list keeps at least one entry.
                if (state.Forces.Count > 1)
                {
                    builder.OpenElement(37, "button");
                    builder.AddAttribute(38, "type", "button");
                    builder.AddAttribute(39, "class", "btn-remove-row");
                    builder.AddAttribute(40, "onclick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveForce(fidx)));
                    builder.AddMarkupContent(41, "×");
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(42, "button");
            builder.AddAttribute(43, "type", "button");
            builder.AddAttribute(44, "class", "btn-add-small");
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddForce));
            builder.AddContent(46, "+ Add Row");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(47, "\n        ");

            // Result column
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "col-lg-6");
            builder.AddMarkupContent(50, "<div class=\"calc-card-label\">Result</div>\n            ");
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "calc-result-formula");
            builder.AddMarkupContent(53, "<div class=\"formula-line\">f = avg(F) / W</div>\n                ");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "formula-line result-line");
            builder.AddContent(56, "f = ");
            builder.AddContent(57, resultText);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(58, "\n            ");
            builder.OpenElement(59, "button");
            builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(61, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(62, "\n");

            // Step-by-step card
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(65, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "pemdas-steps");
            builder.AddMarkupContent(68,
                "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            " +
                "<div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                " +
                "<div class=\"formula-box\">f = avg(F) / W</div></div></div>\n        ");

            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "pemdas-step");
            builder.AddMarkupContent(71, "<div class=\"step-number\">2</div>\n            ");
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "step-content");
            builder.AddMarkupContent(74, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "formula-box");
            builder.AddContent(77, "f = avg(");
            builder.AddContent(78, ForceListDisplay());
            builder.AddContent(79, ") / ");
            // Shows the symbol W rather than 0 while no weight has been entered.
            builder.AddContent(80, state.Weight == 0 ? "W" : state.Weight.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The averaging step appears only when two or more forces are positive. The step
            // number below becomes 4 in that case and 3 otherwise, so the numbering stays
            // continuous.
            if (ValidForces().Count > 1)
            {
                builder.OpenElement(81, "div");
                builder.AddAttribute(82, "class", "pemdas-step");
                builder.AddMarkupContent(83, "<div class=\"step-number\">3</div>\n                ");
                builder.OpenElement(84, "div");
                builder.AddAttribute(85, "class", "step-content");
                builder.OpenElement(86, "div");
                builder.AddAttribute(87, "class", "step-label");
                builder.AddContent(88, "COMPUTE AVERAGE F ( ");
                builder.AddContent(89, ForceSumDisplay());
                builder.AddContent(90, " / ");
                builder.AddContent(91, ValidForces().Count);
                builder.AddContent(92, " )");
                builder.CloseElement();
                builder.AddMarkupContent(93, "\n                    ");
                builder.OpenElement(94, "div");
                builder.AddAttribute(95, "class", "formula-box");
                builder.AddContent(96, "avg(F) = ");
                builder.AddContent(97, AvgForce() == 0 ? "?" : AvgForce().ToString());
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "pemdas-step");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "step-number");
            builder.AddContent(102, ValidForces().Count > 1 ? 4 : 3);
            builder.CloseElement();
            builder.AddMarkupContent(103, "\n            ");
            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "step-content");
            builder.AddMarkupContent(106, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "formula-box result");
            builder.AddContent(109, "f = ");
            builder.AddContent(110, resultText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
      
        // ── Lifecycle ─────────────────────────────────────────────────────────
        protected override void OnInitialized()
        {
            // State is fetched from the active page under the COF_PULL key, so this page reads and
            // writes that tab's values. With no active page, a fresh CoFPullState is held by this
            // component alone.
            state = this.TabManager.GetActivePage()?.
                GetOrCreateState<CoFPullState>(nameof(ECalcType.COF_PULL)) ?? new CoFPullState();
        }

        // ── Derived ───────────────────────────────────────────────────────────
        List<decimal> ValidForces() => state.Forces.Where(f => f > 0).ToList();
        /// <summary>
        /// Only forces above zero count, so blank or zero rows do not drag the mean down. For
        /// example, Forces [10, 0, 14] give ValidForces [10, 14] and an average of 12, and the
        /// substitution step shows "avg(10, 14)". With no positive force the result is 0, which
        /// callers treat as "no input".
        /// </summary>
        decimal AvgForce()          => ValidForces().Count > 0 ? ValidForces().Average() : 0;

        string ForceListDisplay()   => ValidForces().Count > 0
            ? string.Join(", ", ValidForces())
            : "F";

        /// <summary>
        /// The text "0" fills the sum when no force is positive, though step 3 is not rendered in
        /// that case.
        /// </summary>
        string ForceSumDisplay()    => ValidForces().Count > 0
            ? ValidForces().Sum().ToString()
            : "0";

        /// <summary>
        /// A new row starts at 0, which ValidForces ignores, so the average and result do not
        /// change and no recalculation is needed until a value is entered.
        /// </summary>
        void AddForce() => state.Forces.Add(0);

        void RemoveForce(int idx)
        {
            // idx comes from the row's captured index. After the removal, later rows shift down,
            // and the next render rebinds them to their new positions.
            if (state.Forces.Count > 1) state.Forces.RemoveAt(idx);
            Formulate();
        }

        // ── Calculation ───────────────────────────────────────────────────────
        void Formulate()
        {
            // Returns without touching CoFPull when the weight or average force is missing, so an
            // earlier result is kept. BuildRenderTree hides it behind "?" in those cases.
            if (state.Weight == 0) return;
            var avg = AvgForce();
            if (avg == 0) return;

            state.CoFPull = calc.Calculate(avg, state.Weight);
        }

        void AddVariable()
        {
            var avg = AvgForce();
            // Saves under the tab's title, or "Calculator" when no page is active, with the name
            // "CoF" and the current CoFPull. The F input is recorded as the averaged force rather
            // than the individual rows, formatted with "G" like the weight.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "CoF",
                state.CoFPull,
                TabManager.GetActivePage()?.TabState,
                new() { ["F"] = avg.ToString("G"), ["W"] = state.Weight.ToString("G") },
                BuildSteps()
            );
        }

        /// <summary>
        /// Mirrors the rendered steps as plain text. The averaging step is always included here,
        /// even when the page hides it for a single force.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new() { Label = "FORMULA",
                    Content = "f = avg(F) / W" },
                new() { Label = "SUBSTITUTE KNOWN VALUES",
                    Content = $"f = avg({ForceListDisplay()}) / {state.Weight}" },
                new() { Label = "COMPUTE AVERAGE F",
                    Content = $"avg(F) = {AvgForce()}" },
                new() { Label = "DIVIDE — RESULT",
                    Content = $"f = {state.CoFPull}" },
            };
        }

        void OnDropWeight(MouseEventArgs _)
        {
            // Runs on mouse-up over the weight input. It does nothing unless a drag is in
            // progress, and a dragged value that is not a decimal leaves the drag running and the
            // weight unchanged.
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal dec)
            {
                state.Weight = dec;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same rules as OnDropWeight, applied to the row whose index the render loop captured.
        /// </summary>
        void OnDropForce(MouseEventArgs _, int idx)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal dec)
            {
                state.Forces[idx] = dec;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
