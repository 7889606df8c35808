/*
 * A Blazor page that records skid tests as parallel rows of speed and distance, picks one row to
 * use, and shows and saves the friction result `calc.Calculate` returns for that row. Each input
 * change writes into `_speeds` or `_distances` and calls `Calculate`, which stores the result in
 * `_cofSkid`. To pick the row, `GetSelectionThreshold` first decides whether any two positive
 * distances agree within 5% or 10%. `SelectDistanceIndex` then chooses a row from the largest
 * cluster at that tolerance. The render methods, `AddVariable` and `BuildSteps` run that same
 * selection again, so the highlighted row, the step-by-step text and the saved inputs all come
 * from one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    [Route("/CoFSkid")]
    public class CoFSkid : ComponentBase
    {
        [Inject] private VariableDragService? dragService { get; set; }
        [Inject] private SavedVariablesService? savedVariables { get; set; }
        [Inject] private ITabManager? TabManager { get; set; }

        /// <summary>
        /// Only called from `Calculate`, and only once the chosen speed and distance are both
        /// non-zero.
        /// </summary>
        private global::Calculators.AccelerationDecelerationFactors.CoFSkidCalc calc = new global::Calculators.AccelerationDecelerationFactors.CoFSkidCalc();

        /// <summary>
        /// Parallel lists: index i in both holds the same skid. `AddRow` and `RemoveRow` change
        /// both together so their lengths stay equal. They start with one zero row.
        /// </summary>
        private List<decimal> _speeds = new() { 0m };
        private List<decimal> _distances = new() { 0m };
        /// <summary>
        /// The last computed result, shown in both cards and saved by `AddVariable`. It changes
        /// only inside `Calculate`, so it stays 0 until an input changes or a row is removed.
        /// </summary>
        private decimal _cofSkid;
        /// <summary>
        /// Index of the row whose delete confirmation is open, or null when none is.
        /// </summary>
        private int? _pendingDeleteIdx;

        /// <summary>
        /// Sequence numbers are fixed per call site, and each helper is wrapped in a region so it
        /// can number its own frames from 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Skid Testing");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n");
            builder.OpenComponent<EditForm>(10);
            builder.AddComponentParameter(11, "Model", this);
            // The `EditContext` argument is ignored; the lambda returns `BuildSkidRows` as the
            // form's content.
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment<EditContext>)(context => BuildSkidRows));
            builder.CloseComponent();
            var warning = GetSelectionWarning();
            if (warning != null)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "calc-warn");
                builder.AddContent(15, warning);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-lg-6");
            builder.AddMarkupContent(19, "<div class=\"calc-card-label\">Result</div>\n");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "calc-result-formula");
            builder.AddAttribute(22, "role", "status");
            builder.AddAttribute(23, "aria-live", "polite");
            builder.AddMarkupContent(24, "<div class=\"formula-line\">f = s² / ( 30 × d )</div>\n");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "formula-line result-line");
            // Shows the stored value, not a fresh calculation, so it matches what Save Variable
            // stores.
            builder.AddContent(27, $"f = {_cofSkid}");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n");
            builder.OpenElement(29, "button");
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(31, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(32, "\n");

            // The step card is rendered below the inputs card, inside its own region.
            builder.OpenRegion(33);
            BuildStepCard(builder);
            builder.CloseRegion();
        }

        private void BuildSkidRows(RenderTreeBuilder builder)
        {
            // This repeats the tolerance choice in `SelectedDistance`, so the highlighted row is
            // the one whose values feed the result.
            var threshold = GetSelectionThreshold();
            var thresholdVal = threshold == SkidThreshold.TenPct ? 0.10m : 0.05m;
            var usedIdx = SelectDistanceIndex(_distances, thresholdVal);
            for (int i = 0; i < _distances.Count; i++)
            {
                // The index is copied because a `for` loop variable is shared across iterations.
                // Without the copy, every row's closures would see the final count.
                int idx = i;
                // The highlight needs at least two positive distances. A lone skid is still used,
                // but it is not marked as picked.
                bool isUsed = idx == usedIdx && ValidDistanceCount() > 1;
                builder.OpenRegion(0);
                BuildSkidRow(builder, idx, isUsed, threshold);
                builder.CloseRegion();
            }
            builder.OpenElement(1, "button");
            builder.AddAttribute(2, "type", "button");
            builder.AddAttribute(3, "class", "btn-add-small");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRow));
            builder.AddContent(5, "+ Add Row");
            builder.CloseElement();
        }

        private void BuildSkidRow(RenderTreeBuilder builder, int idx, bool isUsed, SkidThreshold threshold)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            // With a single row the "Skid n" heading is dropped.
            if (_distances.Count > 1)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "skid-row-heading");
                builder.AddContent(4, $"Skid {idx + 1}");
                builder.CloseElement();
            }
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "skid-row");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "skid-inputs");

            builder.OpenRegion(9);
            BuildSkidInput(builder, "Speed (mph)", "mph", _speeds, idx, isUsed);
            builder.CloseRegion();
            builder.AddMarkupContent(10, "\n");
            builder.OpenRegion(11);
            BuildSkidInput(builder, "Distance (ft)", "ft", _distances, idx, isUsed);
            builder.CloseRegion();

            // When the tolerance falls back to Longest, the chosen row keeps its `input-selected`
            // class but gets no cluster label.
            if (isUsed)
            {
                if (threshold == SkidThreshold.FivePct)
                {
                    builder.AddMarkupContent(12, "<span class=\"used-label\">5% cluster</span>");
                }
                else if (threshold == SkidThreshold.TenPct)
                {
                    builder.AddMarkupContent(13, "<span class=\"used-label-10\">10% cluster</span>");
                }
            }
            builder.CloseElement();

            // Remove controls appear only when there are several rows, so the last row cannot be
            // deleted from the page.
            if (_distances.Count > 1)
            {
                // Deletion takes two clicks: × sets `_pendingDeleteIdx`, and this row then shows
                // Delete and Cancel in place of ×.
                if (_pendingDeleteIdx == idx)
                {
                    builder.OpenElement(14, "div");
                    builder.AddAttribute(15, "class", "tps-delete-confirm");
                    builder.AddMarkupContent(16, "<span class=\"tps-delete-msg\">Delete this row?</span>\n");
                    builder.OpenElement(17, "button");
                    builder.AddAttribute(18, "type", "button");
                    builder.AddAttribute(19, "class", "tps-confirm-yes");
                    builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmRemoveRow(idx)));
                    builder.AddContent(21, "Delete");
                    builder.CloseElement();
                    builder.AddMarkupContent(22, "\n");
                    builder.OpenElement(23, "button");
                    builder.AddAttribute(24, "type", "button");
                    builder.AddAttribute(25, "class", "tps-confirm-no");
                    builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _pendingDeleteIdx = null));
                    builder.AddContent(27, "Cancel");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(28, "button");
                    builder.AddAttribute(29, "type", "button");
                    builder.AddAttribute(30, "class", "btn-remove-row btn-remove-row-skid");
                    builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _pendingDeleteIdx = idx));
                    builder.AddContent(32, "×");
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// `values` is either `_speeds` or `_distances` itself, so the binder writes straight into
        /// the component's list at `idx`.
        /// </summary>
        private void BuildSkidInput(RenderTreeBuilder builder, string label, string unit, List<decimal> values, int idx, bool isUsed)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "skid-input-group");
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row");
            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "class", isUsed ? "input-selected" : "");
            builder.AddAttribute(7, "type", "text");
            builder.AddAttribute(8, "inputmode", "decimal");
            builder.AddAttribute(9, "aria-label", $"{label}, skid {idx + 1}");
            // `Calculate` also runs on key-up, in addition to the `oninput` binder below.
            builder.AddAttribute(10, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Calculate));
            builder.AddAttribute(11, "value", BindConverter.FormatValue(values[idx]));
            // The binder converts the text to decimal, stores it at this row's index, and then
            // recalculates so the result follows each keystroke.
            builder.AddAttribute(12, "oninput", EventCallback.Factory.CreateBinder(this, (decimal value) => { values[idx] = value; Calculate(); }, values[idx]));
            // Marks `oninput` as the event that updates `value`, so the renderer treats the field
            // as bound.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(13, "\n");
            builder.AddMarkupContent(14, $"<span class=\"variable-unit\">{unit}</span>");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Zero or negative values are replaced by the symbols s, s² and d. With speed 40 and
        /// distance 100 the steps read "40² / ( 30 × 100 )", then "1600 / ( 30 × 100 )", then "1600
        /// / 3000".
        /// </summary>
        private void BuildStepCard(RenderTreeBuilder builder)
        {
            var speed = SelectedSpeed();
            var distance = SelectedDistance();
            var speedText = speed > 0 ? speed.ToString() : "s";
            var distanceText = distance > 0 ? distance.ToString() : "d";
            var speedSquaredText = speed > 0 ? (speed * speed).ToString() : "s²";
            var denominatorText = distance > 0 ? (30 * distance).ToString() : "30d";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(2, "<div class=\"calc-card-label\">Step-by-Step</div>\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "pemdas-steps");

            builder.OpenRegion(5);
            BuildStep(builder, 1, "FORMULA", "f = s² / ( 30 × d )", "formula-box");
            builder.CloseRegion();
            builder.AddMarkupContent(6, "\n");
            builder.OpenRegion(7);
            BuildStep(builder, 2, "SUBSTITUTE", $"f = {speedText}² / ( 30 × {distanceText} )", "formula-box");
            builder.CloseRegion();
            builder.AddMarkupContent(8, "\n");
            builder.OpenRegion(9);
            BuildStep(builder, 3, "EVALUATE EXPONENT (s²)", $"f = {speedSquaredText} / ( 30 × {distanceText} )", "formula-box");
            builder.CloseRegion();
            builder.AddMarkupContent(10, "\n");
            builder.OpenRegion(11);
            BuildStep(builder, 4, "EVALUATE DENOMINATOR (30 × d)", $"f = {speedSquaredText} / {denominatorText}", "formula-box");
            builder.CloseRegion();
            builder.AddMarkupContent(12, "\n");
            builder.OpenRegion(13);
            // The last step shows the stored `_cofSkid` rather than computing from the numbers
            // above it.
            BuildStep(builder, 5, "RESULT", $"f = {_cofSkid}", "formula-box result");
            builder.CloseRegion();

            builder.CloseElement();
            builder.CloseElement();
        }

        private static void BuildStep(RenderTreeBuilder builder, int number, string label, string formula, string boxClass)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "step-number");
            builder.AddContent(4, number);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\n");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "step-content");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "step-label");
            builder.AddContent(10, label);
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", boxClass);
            builder.AddContent(14, formula);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The new row has distance 0, and selection ignores distances that are not positive, so no
        /// recalculation is needed until it is filled in.
        /// </summary>
        private void AddRow()
        {
            _speeds.Add(0m);
            _distances.Add(0m);
        }

        private void ConfirmRemoveRow(int idx)
        {
            // The pending index is cleared first because removing a row shifts every later index.
            // A stale value would open the confirmation on a different row.
            _pendingDeleteIdx = null;
            RemoveRow(idx);
        }

        private void RemoveRow(int idx)
        {
            // At least one row is always kept. The result is recomputed either way because the
            // chosen row may have been the one removed.
            if (_distances.Count > 1)
            {
                _speeds.RemoveAt(idx);
                _distances.RemoveAt(idx);
            }
            Calculate();
        }

        private int ValidDistanceCount() =>
            _distances.Count(d => d > 0);

        /// <summary>
        /// The result depends only on positive distances: FivePct if some pair is within 5%,
        /// otherwise TenPct if some pair is within 10%, otherwise Longest. Fewer than two positive
        /// distances means Longest.
        /// </summary>
        private SkidThreshold GetSelectionThreshold()
        {
            var validDists = _distances.Where(d => d > 0).ToList();
            if (validDists.Count <= 1) return SkidThreshold.Longest;

            bool foundFivePct = false, foundTenPct = false;
            // Both loops stop as soon as a 5% pair is found, since nothing can rank higher.
            for (int i = 0; i < validDists.Count && !foundFivePct; i++)
            {
                for (int j = i + 1; j < validDists.Count && !foundFivePct; j++)
                {
                    // Deviation is measured against the larger of the pair, which is positive
                    // here. For 100 and 96 it is 4/100 = 0.04, giving FivePct. For 100 and 94 it
                    // is 6/100 = 0.06, giving TenPct.
                    var pivot   = Math.Max(validDists[i], validDists[j]);
                    var deviation = Math.Abs(validDists[i] - validDists[j]) / pivot;
                    if (deviation <= 0.05m) foundFivePct = true;
                    else if (deviation <= 0.10m) foundTenPct = true;
                }
            }

            if (foundFivePct) return SkidThreshold.FivePct;
            if (foundTenPct)  return SkidThreshold.TenPct;
            return SkidThreshold.Longest;
        }

        // Returns a warning message to show in the UI when the skid set is not ideal.
        private string? GetSelectionWarning()
        {
            var validDists = _distances.Where(d => d > 0).ToList();
            if (validDists.Count == 0) return null;
            if (validDists.Count == 1) return "Only 1 skid mark entered — add more measurements for a more reliable result.";

            var threshold = GetSelectionThreshold();
            if (threshold == SkidThreshold.Longest)
                return "No skid marks are within 10% of each other — defaulting to the longest distance.";

            return null;
        }

        // Returns the index of the skid to use: the longest distance of the largest cluster
        // whose members lie within the given deviation threshold of a pivot distance.
        // With no cluster larger than one, this is the longest distance.
        private static int SelectDistanceIndex(List<decimal> distances, decimal threshold)
        {
            // Original row indices are kept with each positive distance, because the caller
            // indexes `_speeds` and `_distances` with the result.
            var valid = distances.Select((d, i) => (dist: d, idx: i)).Where(x => x.dist > 0).ToList();
            // -1 means no usable row; `SelectedDistance` and `SelectedSpeed` turn it into 0.
            if (valid.Count == 0) return -1;
            if (valid.Count == 1) return valid[0].idx;

            int bestCount = 0;
            decimal bestClusterMax = 0m;
            // `bestCount` starts at 0, so the first pivot is always accepted.
            int bestIdx = valid[0].idx;

            foreach (var pivot in valid)
            {
                // Here the gap is divided by the pivot, not by the larger value. Each cluster
                // includes the pivot itself. At 0.05 with [100, 96, 80], pivot 100 takes {100,
                // 96}, pivot 96 takes the same pair (4/96 ≈ 0.042), and pivot 80 stands alone, so
                // index 0 is returned.
                var cluster = valid.Where(x => Math.Abs(x.dist - pivot.dist) / pivot.dist <= threshold).ToList();
                var clusterMax = cluster.Max(x => x.dist);

                // A larger cluster wins. Between equal sizes, the one with the longer maximum
                // wins, so with all singletons the longest distance is picked.
                if (cluster.Count > bestCount || (cluster.Count == bestCount && clusterMax > bestClusterMax))
                {
                    bestCount      = cluster.Count;
                    bestClusterMax = clusterMax;
                    // If several rows share the maximum distance, the lowest index among them is
                    // used.
                    bestIdx        = cluster.First(x => x.dist == clusterMax).idx;
                }
            }

            return bestIdx;
        }

        private decimal SelectedDistance()
        {
            var threshold = GetSelectionThreshold();
            // FivePct and Longest both use 0.05. Under Longest no pair is within 5%, so every
            // cluster is a single distance and the longest one wins.
            var thresholdVal = threshold == SkidThreshold.TenPct ? 0.10m : 0.05m;
            int idx = SelectDistanceIndex(_distances, thresholdVal);
            return idx < 0 ? 0m : _distances[idx];
        }

        private decimal SelectedSpeed()
        {
            var threshold = GetSelectionThreshold();
            var thresholdVal = threshold == SkidThreshold.TenPct ? 0.10m : 0.05m;
            int idx = SelectDistanceIndex(_distances, thresholdVal);
            // The speed comes from the row chosen by distance. Speeds play no part in the choice.
            return idx < 0 ? 0m : _speeds[idx];
        }

        private void Calculate()
        {
            var distance = SelectedDistance();
            var speed    = SelectedSpeed();

            // A zero speed or distance gives 0 without calling `calc`. This also covers the case
            // of no positive distance, where both selectors return 0.
            if (speed == 0m || distance == 0m)
            {
                _cofSkid = 0m;
                return;
            }

            _cofSkid = calc.Calculate(speed, distance);
        }

        private void AddVariable()
        {
            // Inputs are saved as general-format strings under the keys "S" and "d".
            var inputs = new Dictionary<string, string>
            {
                { "S", SelectedSpeed().ToString("G") },
                { "d", SelectedDistance().ToString("G") }
            };
            var steps = BuildSteps();
            // Saves the stored result under the active tab's title, or "Calculator" if there is
            // none, together with the inputs and steps.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "CoF (Skid)",
                _cofSkid, (Dictionary<string, object>?)null, inputs, steps);
        }

        /// <summary>
        /// Mirrors the step card but uses no symbol placeholders, so unset values appear as 0. The
        /// denominator is written as `30m × distance`.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                new FormulaStep { Label = "FORMULA",                      Content = "f = s² / ( 30 × d )" },
                new FormulaStep { Label = "SUBSTITUTE",                   Content = $"f = {SelectedSpeed()}² / ( 30 × {SelectedDistance()} )" },
                new FormulaStep { Label = "EVALUATE EXPONENT (s²)",       Content = $"f = {SelectedSpeed() * SelectedSpeed()} / ( 30 × {SelectedDistance()} )" },
                new FormulaStep { Label = "EVALUATE DENOMINATOR (30 × d)",Content = $"f = {SelectedSpeed() * SelectedSpeed()} / {30m * SelectedDistance()}" },
                new FormulaStep { Label = "RESULT",                       Content = $"f = {_cofSkid}" }
            };
        }

        /// <summary>
        /// Which tolerance produced the selection. Longest means no pair of positive distances is
        /// within 10%.
        /// </summary>
        private enum SkidThreshold { FivePct, TenPct, Longest }
    }
}
