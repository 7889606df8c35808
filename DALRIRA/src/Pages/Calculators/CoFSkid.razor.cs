/*
 * Computes a skid-test coefficient of friction f = s² / (30 × d) from any number of rows, each
 * with a speed in mph and a skid distance in ft, and renders both the result and a step-by-step
 * substitution. Only one row feeds the formula: GetSelectionThreshold picks a 5% or 10% tolerance
 * from the entered distances, and SelectDistanceIndex picks a row from the largest cluster within
 * it. SelectedSpeed and SelectedDistance redo that selection on every call, so the render,
 * Calculate and the saved steps all agree on the same row. Calculate runs on key-up and row
 * removal and caches the value in _cofSkid, which the render and AddVariable read.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace DALRIRA.Pages.Calculators;




/// <summary>
/// Routed component whose render tree is built by hand in BuildRenderTree, with RenderRows
/// supplying the editable rows.
/// </summary>
[Route("/CoFSkid")]
public class CoFSkid : ComponentBase
{




    [Inject] private DataProvider.Services.VariableDragService dragService { get; set; }

    [Inject]
    private DataProvider.Services.SavedVariablesService savedVariables { get; set; }

    [Inject]
    private ITabManager TabManager { get; set; }


    /// <summary>
    /// Does the actual division; Calculate only calls it after ruling out a zero speed or distance.
    /// </summary>
    readonly global::Calculators.AccelerationDecelerationFactors.CoFSkidCalc calc = new();

    /// <summary>
    /// Parallel lists: index i of _speeds and index i of _distances form one row, so every add and
    /// remove touches both at the same index. Each starts with one zero row, so the form is never
    /// empty.
    /// </summary>
    private List<decimal> _speeds    = new() { 0m };
    private List<decimal> _distances = new() { 0m };
    /// <summary>
    /// Cached result; it changes only in Calculate, so editing a field updates the displayed f only
    /// once a key-up or row removal triggers a recalculation.
    /// </summary>
    private decimal _cofSkid = 0;


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Skid Testing");
        builder.CloseComponent();
        builder.AddMarkupContent(2, " \n\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");
        builder.OpenComponent<EditForm>(10);
        builder.AddComponentParameter(11, "Model", this);
        // The EditForm uses the component itself as its model and ignores the edit context; its
        // body is simply the rows from RenderRows.
        builder.AddAttribute(12, "ChildContent", (RenderFragment<EditContext>)(context => RenderRows));
        builder.CloseComponent();
        // A null warning means either no valid distances or an acceptable cluster, so nothing is
        // rendered in those cases.
        string warning = GetSelectionWarning();
        if (warning != null)
        {
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "calc-warn");
            builder.AddContent(54, warning);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(55, "\n        ");

        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "col-lg-6");
        builder.AddMarkupContent(58, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "calc-result-formula");
        builder.AddMarkupContent(61, "<div class=\"formula-line\">f = s² / ( 30 × d )</div>\n                ");
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "formula-line result-line");
        builder.AddContent(64, "f = ");
        builder.AddContent(65, _cofSkid);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(66, "\n            ");
        builder.OpenElement(67, "button");
        builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(69, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(70, "\n");

        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(73, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "pemdas-steps");
        builder.AddMarkupContent(76, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">f = s² / ( 30 × d )</div></div></div>\n        ");

        // Both values come from the same selected row; a zero here means no row has a positive
        // distance, or the chosen row's speed is still zero.
        decimal speed = SelectedSpeed();
        decimal distance = SelectedDistance();
        // Zero or negative inputs fall back to the symbols s and d, so the steps show the bare
        // formula rather than substituting zeros.
        string speedText = speed > 0 ? speed.ToString() : "s";
        string distanceText = distance > 0 ? distance.ToString() : "d";
        // For example, a speed of 40 shows 1600 here, and a distance of 80 makes the next step
        // show 2400.
        string speedSquaredText = speed > 0 ? Math.Round(speed * speed, 4).ToString() : "s²";

        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "pemdas-step");
        builder.AddMarkupContent(79, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "step-content");
        builder.AddMarkupContent(82, "<div class=\"step-label\">SUBSTITUTE</div>\n                ");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "formula-box");
        builder.AddContent(85, "f = ");
        builder.AddContent(86, speedText);
        builder.AddMarkupContent(87, "² / ( 30 × ");
        builder.AddContent(88, distanceText);
        builder.AddContent(89, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\n        ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">EVALUATE EXPONENT (s²)</div>\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "f = ");
        builder.AddContent(100, speedSquaredText);
        builder.AddMarkupContent(101, " / ( 30 × ");
        builder.AddContent(102, distanceText);
        builder.AddContent(103, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(104, "\n        ");

        builder.OpenElement(105, "div");
        builder.AddAttribute(106, "class", "pemdas-step");
        builder.AddMarkupContent(107, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(108, "div");
        builder.AddAttribute(109, "class", "step-content");
        builder.AddMarkupContent(110, "<div class=\"step-label\">EVALUATE DENOMINATOR (30 × d)</div>\n                ");
        builder.OpenElement(111, "div");
        builder.AddAttribute(112, "class", "formula-box");
        builder.AddContent(113, "f = ");
        builder.AddContent(114, speedSquaredText);
        builder.AddContent(115, " / ");
        builder.AddContent(116, distance > 0 ? Math.Round(30m * distance, 4).ToString() : "30d");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(117, "\n        ");

        builder.OpenElement(118, "div");
        builder.AddAttribute(119, "class", "pemdas-step");
        builder.AddMarkupContent(120, "<div class=\"step-number\">5</div>\n            ");
        builder.OpenElement(121, "div");
        builder.AddAttribute(122, "class", "step-content");
        builder.AddMarkupContent(123, "<div class=\"step-label\">RESULT</div>\n                ");
        builder.OpenElement(124, "div");
        builder.AddAttribute(125, "class", "formula-box result");
        builder.AddContent(126, "f = ");
        // Shows the cached _cofSkid from the last Calculate, not a value recomputed from the
        // substituted numbers above.
        builder.AddContent(127, _cofSkid);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one speed/distance pair per row, highlighting the row SelectDistanceIndex picks,
    /// then an add-row button.
    /// </summary>
    private void RenderRows(RenderTreeBuilder builder)
    {
        // The Longest case passes 0.05, which leaves every cluster a single entry, so the longest
        // distance wins the tie-break.
        var threshold = GetSelectionThreshold();
        int selectedIdx = SelectDistanceIndex(_distances,
            threshold == SkidThreshold.TenPct ? 0.10m : 0.05m);

        for (int row = 0; row < _distances.Count; row++)
        {
            // Copies the loop variable because every closure over row would share one variable and
            // see its final value, making each binder and remove button act on a non-existent
            // index.
            int idx = row;
            // No highlight when fewer than two distances are positive, since then there is no
            // cluster to point at.
            bool isSelected = idx == selectedIdx && ValidDistanceCount() > 1;
            string inputClass = isSelected ? "input-selected" : "";

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "field");
            builder.OpenElement(15, "label");
            builder.AddAttribute(16, "class", "calc-field-label");
            builder.AddContent(17, _distances.Count > 1 ? $"Skid {idx + 1}" : "Speed / Distance");
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n                        ");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "calc-field-row variable-drop");
            builder.AddAttribute(21, "style", "display:flex;align-items:center;gap:0.4rem;");

            builder.OpenElement(22, "input");
            builder.AddAttribute(23, "class", inputClass);
            builder.AddAttribute(24, "type", "text");
            builder.AddAttribute(25, "inputmode", "decimal");
            builder.AddAttribute(26, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Calculate));
            builder.AddAttribute(27, "value", BindConverter.FormatValue(_speeds[idx]));
            // The binder writes the parsed value into the list on input; the key-up callback above
            // then runs Calculate, which reads the updated list.
            builder.AddAttribute(28, "oninput", EventCallback.Factory.CreateBinder<decimal>(this, value => _speeds[idx] = value, _speeds[idx]));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n                            ");
            builder.AddMarkupContent(30, "<span class=\"variable-unit\">mph</span>\n                            ");

            builder.OpenElement(31, "input");
            builder.AddAttribute(32, "class", inputClass);
            builder.AddAttribute(33, "type", "text");
            builder.AddAttribute(34, "inputmode", "decimal");
            builder.AddAttribute(35, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Calculate));
            builder.AddAttribute(36, "value", BindConverter.FormatValue(_distances[idx]));
            builder.AddAttribute(37, "oninput", EventCallback.Factory.CreateBinder<decimal>(this, value => _distances[idx] = value, _distances[idx]));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(38, "\n                            ");
            builder.AddMarkupContent(39, "<span class=\"variable-unit\">ft</span>");

            // The Longest case adds no label, because the warning under the form already explains
            // that fallback.
            if (isSelected)
            {
                if (threshold == SkidThreshold.FivePct)
                    builder.AddMarkupContent(40, "<span class=\"used-label\">← 5% cluster</span>");
                else if (threshold == SkidThreshold.TenPct)
                    builder.AddMarkupContent(41, "<span class=\"used-label-10\">← 10% cluster</span>");
            }

            // The remove button appears only with two or more rows, matching the guard in
            // RemoveRow that keeps at least one row.
            if (_distances.Count > 1)
            {
                builder.OpenElement(42, "button");
                builder.AddAttribute(43, "type", "button");
                builder.AddAttribute(44, "class", "btn-remove-row");
                builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveRow(idx)));
                builder.AddMarkupContent(46, "×");
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(47, "button");
        builder.AddAttribute(48, "type", "button");
        builder.AddAttribute(49, "class", "btn-add-small");
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRow));
        builder.AddContent(51, "+ Add Row");
        builder.CloseElement();
    }


    /// <summary>
    /// New rows start at zero, so they are ignored by the selection until a positive distance is
    /// entered; no recalculation is needed here.
    /// </summary>
    private void AddRow()
    {
        _speeds.Add(0);
        _distances.Add(0);
    }

    private void RemoveRow(int idx)
    {
        // Removes from both lists at once to keep them aligned; with a single row nothing is
        // removed, but Calculate still runs.
        if (_distances.Count > 1) { _speeds.RemoveAt(idx); _distances.RemoveAt(idx); }
        Calculate();
    }

    /// <summary>
    /// Only positive distances count as entered measurements, here and in every selection method.
    /// </summary>
    private int ValidDistanceCount() => _distances.Count(d => d > 0);

    private enum SkidThreshold { FivePct, TenPct, Longest }

    /// <summary>
    /// Returns FivePct if any pair of positive distances differs by at most 5% of the larger one,
    /// otherwise TenPct if some pair is within 10%, otherwise Longest. With 100 and 104 the gap is
    /// 4/104 ≈ 3.8%, giving FivePct.
    /// </summary>
    private SkidThreshold GetSelectionThreshold()
    {
        var valid = _distances.Where(d => d > 0).ToList();
        // Zero or one valid distance has no pairs to compare, so it falls straight to Longest.
        if (valid.Count <= 1) return SkidThreshold.Longest;
        bool has5 = false, has10 = false;
        // Both loops stop as soon as a 5% pair turns up, since that result cannot be improved; a
        // 10% pair only marks the fallback.
        for (int i = 0; i < valid.Count && !has5; i++)
            for (int j = i + 1; j < valid.Count && !has5; j++)
            {
                // Dividing by the larger value keeps the ratio at most 1, and both values are
                // positive, so there is no division by zero.
                decimal pct = Math.Abs(valid[i] - valid[j]) / Math.Max(valid[i], valid[j]);
                if (pct <= 0.05m) has5 = true;
                else if (pct <= 0.10m) has10 = true;
            }
        return has5 ? SkidThreshold.FivePct : has10 ? SkidThreshold.TenPct : SkidThreshold.Longest;
    }

    private string GetSelectionWarning()
    {
        var valid = _distances.Where(d => d > 0).ToList();
        // Nothing entered yet is not worth a warning.
        if (valid.Count == 0) return null;
        if (valid.Count == 1) return "Only 1 skid mark entered — add more measurements for a more reliable result.";
        if (GetSelectionThreshold() == SkidThreshold.Longest)
            return "No skid marks are within 10% of each other — defaulting to the longest distance.";
        return null;
    }

    // Each entry is a pivot for a cluster within the threshold; the largest cluster wins, the longer one on a tie
    private static int SelectDistanceIndex(List<decimal> distances, decimal threshold)
    {
        // Pairs each distance with its row index before filtering, so the returned index still
        // points into the unfiltered lists, where zero rows are skipped.
        var valid = distances.Select((d, i) => (d, i)).Where(x => x.d > 0).ToList();
        if (valid.Count == 0) return -1;
        // With -1 for no valid rows, SelectedSpeed and SelectedDistance return 0 and Calculate
        // yields 0.
        if (valid.Count == 1) return valid[0].i;

        int bestCount = 0;
        decimal bestMax = 0;
        int bestIdx = valid[0].i;
        foreach (var (pivot, _) in valid)
        {
            // The gap is measured against the pivot, so a cluster is widest when the larger value
            // is the pivot. With 100, 104 and 120 at 5%: pivot 100 takes {100, 104}, pivot 104
            // takes the same pair, and pivot 120 only itself (20/120 ≈ 16.7%).
            var cluster = valid.Where(x => Math.Abs(x.d - pivot) / pivot <= threshold).ToList();
            decimal clusterMax = cluster.Max(x => x.d);
            // In that example the first pair sets count 2 with max 104, and later equal clusters
            // do not replace it because their max is not strictly greater.
            if (cluster.Count > bestCount || (cluster.Count == bestCount && clusterMax > bestMax))
            {
                bestCount = cluster.Count;
                bestMax = clusterMax;
                // Picks the row holding the cluster's longest distance; if two rows hold that same
                // distance, the earlier row wins.
                bestIdx = cluster.First(x => x.d == clusterMax).i;
            }
        }
        return bestIdx;
    }

    /// <summary>
    /// Returns the distance of the row picked by the same threshold rule RenderRows uses to
    /// highlight, or 0 when no row is valid.
    /// </summary>
    private decimal SelectedDistance()
    {
        var threshold = GetSelectionThreshold();
        int idx = SelectDistanceIndex(_distances,
            threshold == SkidThreshold.TenPct ? 0.10m : 0.05m);
        return idx < 0 ? 0m : _distances[idx];
    }

    /// <summary>
    /// Takes the speed from the row chosen by distance; that row's speed may still be zero even
    /// though its distance is valid.
    /// </summary>
    private decimal SelectedSpeed()
    {
        var threshold = GetSelectionThreshold();
        int idx = SelectDistanceIndex(_distances,
            threshold == SkidThreshold.TenPct ? 0.10m : 0.05m);
        return idx < 0 ? 0m : _speeds[idx];
    }




    private void Calculate()
    {
        decimal d = SelectedDistance();
        decimal s = SelectedSpeed();
        // Any zero input leaves the result at 0 instead of calling the calculation.
        if (s == 0 || d == 0) { _cofSkid = 0; return; }
        _cofSkid = calc.Calculate(s, d);
    }

    /// <summary>
    /// Saves the current result, tagged with the active tab's title or "Calculator" when there is
    /// none, along with the selected S and d and the formula steps.
    /// </summary>
    private void AddVariable()
    {
        // The inputs use the "G" format, so the decimals are stored without padding.
        savedVariables.Add(this.TabManager.GetActivePage()?.Title ?? "Calculator",
            "CoF (Skid)", _cofSkid, null,
            new Dictionary<string, string>
            {
                { "S", SelectedSpeed().ToString("G") },
                { "d", SelectedDistance().ToString("G") },
            }, BuildSteps());
    }

    /// <summary>
    /// Builds the same five steps as the rendered step list, but always substitutes the selected
    /// numbers, even zeros, instead of the s and d placeholders; the result line reuses the cached
    /// _cofSkid.
    /// </summary>
    private List<DataProvider.Models.FormulaStep> BuildSteps() => new()
    {
        new() { Label = "FORMULA", Content = "f = s² / ( 30 × d )" },
        new() { Label = "SUBSTITUTE", Content = $"f = {SelectedSpeed()}² / ( 30 × {SelectedDistance()} )" },
        new() { Label = "EVALUATE EXPONENT (s²)", Content = $"f = {Math.Round(SelectedSpeed() * SelectedSpeed(), 4)} / ( 30 × {SelectedDistance()} )" },
        new() { Label = "EVALUATE DENOMINATOR (30 × d)", Content = $"f = {Math.Round(SelectedSpeed() * SelectedSpeed(), 4)} / {Math.Round(30m * SelectedDistance(), 4)}" },
        new() { Label = "RESULT", Content = $"f = {_cofSkid}" },
    };
}
