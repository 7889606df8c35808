/*
 * Renders a chained combined-speed calculator as a hand-built Blazor component in which each
 * surface row feeds its computed speed into the next row as that row's starting speed. Input
 * edits, drops of dragged variables, sign changes and row additions or removals write into the
 * shared SpeedCombinedState and then call Formulate. Formulate rebuilds surfaceResults and
 * errorMessage, which BuildRenderTree reads on the next render. The state object comes from the
 * active tab page, so values survive tab switches. Friction sub-tabs opened per surface write back
 * into the same state through index slots kept in a static weak table.
 */
using Calculators.CombinedSpeed;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Reachable at /SpeedCombined. When opened inside a tab, OnInitialized binds to that tab page's
/// stored state instead of a fresh one.
/// </summary>
[Route("/SpeedCombined")]
public class SpeedCombined : ComponentBase
{
    // Inject shared services
    [Inject]
    private VariableDragService dragService { get; set; }
    [Inject]
    private SavedVariablesService savedVariables { get; set; }
    [Inject]
    private ITabManager TabManager { get; set; }


    /// <summary>
    /// Assigned in OnInitialized before the first render. Distances, CoFs and IsAdd are indexed in
    /// parallel by surface number, so every add or remove below touches all three lists.
    /// </summary>
    private SpeedCombinedState state = default!;
    /// <summary>
    /// The global:: prefix is needed because inside DALRIRA.Pages.Calculators the bare name
    /// Calculators would resolve to this namespace, not to the top-level one.
    /// </summary>
    private global::Calculators.CombinedSpeed.SpeedCombinedCalc calc = new();
    /// <summary>
    /// Rebuilt from scratch by each Formulate call, with one entry per surface computed before any
    /// error. The Result of entry i is the StartSpeed of entry i+1.
    /// </summary>
    private List<SurfaceResult> surfaceResults = new();
    /// <summary>
    /// Null when inputs are blank or every surface computed. When set, the render shows the banner
    /// instead of the result lines, the step card and the add button.
    /// </summary>
    private string? errorMessage;

    // Non-null while waiting for the user to confirm a surface row deletion
    private int? _pendingDeleteIdx = null;

    // Current surface index for each open friction tab; -1 once that surface has been removed.
    // Kept per state, because switching tabs builds a new component for the same state.
    private static readonly ConditionalWeakTable<SpeedCombinedState, List<int[]>> _childTabIndexes = new();

    /// <summary>
    /// Snapshot of one surface's intermediate values: Term is 30 × d × f, Inner is StartSpeed² plus
    /// or minus Term, and Result is what the calculator returned for that surface.
    /// </summary>
    private record SurfaceResult(
        decimal StartSpeed,
        decimal Distance,
        decimal CoF,
        bool IsAdd,
        decimal Term,
        decimal Inner,
        decimal Result
    );

    /// <summary>
    /// Sequence numbers are fixed per source position, as the Blazor diff requires. Loops wrap each
    /// iteration in a region so helper methods can restart their numbering at 0 without clashing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Combined Speed");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        // input column: one block of fields per surface
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        // One input block per entry in Distances. The surface count comes from that list, so CoFs
        // and IsAdd must have at least as many entries.
        for (var surfaceIdx = 0; surfaceIdx < state.Distances.Count; surfaceIdx++)
        {
            builder.OpenRegion(9);
            RenderSurfaceInputs(builder, surfaceIdx);
            builder.CloseRegion();
        }
        // Adding a surface is offered only once there is a valid result to carry into the new row.
        if (errorMessage == null && surfaceResults.Count > 0)
        {
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "type", "button");
            builder.AddAttribute(12, "class", "btn-add-small");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddSurface));
            builder.AddContent(14, "+ Add Another Surface");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(15, "\n");

        // result column
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-lg-6");
        builder.AddMarkupContent(18, "<div class=\"calc-card-label\">Result</div>");
        if (errorMessage != null)
        {
            // The banner replaces both the result lines and the Save Variable button.
            builder.OpenComponent<CalcErrorBanner>(19);
            builder.AddComponentParameter(20, "Message", errorMessage);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "calc-result-formula");
            builder.AddAttribute(23, "role", "status");
            builder.AddAttribute(24, "aria-live", "polite");
            builder.AddMarkupContent(25, "<div class=\"formula-line\"></div>");
            for (var resultIdx = 0; resultIdx < surfaceResults.Count; resultIdx++)
            {
                // A lone surface is labelled plain s; with more surfaces, rows are numbered from
                // 1.
                string name = surfaceResults.Count > 1 ? $"Surface {resultIdx + 1}" : "s";
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "formula-line result-line");
                builder.AddContent(28, name);
                builder.AddContent(29, " = ");
                builder.AddContent(30, surfaceResults[resultIdx].Result);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n");
            builder.OpenElement(32, "button");
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(34, "Save Variable");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // step-by-step explanation of every surface
        if (errorMessage == null && surfaceResults.Count > 0)
        {
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(37, "<div class=\"calc-card-label\">Step-by-Step</div>\n");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "pemdas-steps");

            // Numbering runs on across surfaces at six steps each, so surface 2 starts at step 7.
            int stepNumber = 1;
            for (var resultIdx = 0; resultIdx < surfaceResults.Count; resultIdx++)
            {
                var surface = surfaceResults[resultIdx];
                string op = surface.IsAdd ? "+" : "−";
                string action = surface.IsAdd ? "ADD" : "SUBTRACT";
                string pre = surfaceResults.Count > 1 ? $"SURFACE {resultIdx + 1}: " : "";
                // A zero input is shown as its symbol in the substitute step, as if not yet
                // entered; later steps print the numbers themselves.
                string startText = surface.StartSpeed == 0 ? "s₀" : surface.StartSpeed.ToString();
                string distanceText = surface.Distance == 0 ? "d" : surface.Distance.ToString();
                string cofText = surface.CoF == 0 ? "f" : surface.CoF.ToString();

                builder.OpenRegion(40);
                RenderStep(builder, stepNumber++, $"{pre}FORMULA", $" s₀² {op} 30 × d × f ", true);
                RenderStep(builder, stepNumber++, $"{pre}SUBSTITUTE KNOWN VALUES", $"{startText}² {op} 30 × {distanceText} × {cofText}", true);
                // The square is computed here for display from the stored StartSpeed, the same
                // product Formulate used to build Inner.
                RenderStep(builder, stepNumber++, $"{pre}EVALUATE EXPONENT (s₀²)", $"{surface.StartSpeed * surface.StartSpeed} {op} 30 × {surface.Distance} × {surface.CoF}", true);
                RenderStep(builder, stepNumber++, $"{pre}MULTIPLY (30 × d × f)", $"{surface.StartSpeed * surface.StartSpeed} {op} {surface.Term}", true);
                RenderStep(builder, stepNumber++, $"{pre}{action} INSIDE RADICAL", $"{surface.Inner}", true);
                RenderStep(builder, stepNumber++, $"{pre}TAKE THE SQUARE ROOT — RESULT", $"{surface.Result}", false);
                builder.CloseRegion();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Renders the fields for surface idx. The caller wraps it in a region, which is why its
    /// sequence numbers start at 0. The lambdas capture idx, so each callback edits the row it was
    /// rendered with.
    /// </summary>
    private void RenderSurfaceInputs(RenderTreeBuilder builder, int idx)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "calc-card-label");
        builder.AddContent(2, state.Distances.Count > 1 ? $"Surface {idx + 1}" : "Variables");
        builder.CloseElement();

        // Only the first surface takes a typed starting speed; later ones display the carried
        // value and cannot be edited.
        if (idx == 0)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "field");
            builder.AddMarkupContent(5, "<label class=\"calc-field-label\">Speed Original (mph)</label>\n");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(8);
            builder.AddComponentParameter(9, "Value", state.SpeedOriginal);
            builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.SpeedOriginal = v;
                Formulate();
            }));
            builder.AddComponentParameter(11, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSO));
            builder.AddComponentParameter(12, "AriaLabel", "Speed Original (mph)");
            builder.CloseComponent();
            builder.AddContent(13, " ");
            builder.AddMarkupContent(14, "<span class=\"variable-symbol\">s₀</span>");
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            // later surfaces start from the previous surface's result
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "field");
            builder.OpenElement(17, "label");
            builder.AddAttribute(18, "class", "calc-field-label");
            builder.AddContent(19, "Speed Original (from Surface ");
            builder.AddContent(20, idx);
            builder.AddContent(21, ")");
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "calc-field-row");
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "class", "carried-value");
            // Count >= idx guarantees that surfaceResults[idx - 1] exists; for example, idx 2
            // needs at least two results. When an earlier surface failed or the inputs are blank,
            // the dash shows instead.
            builder.AddContent(27, surfaceResults.Count >= idx ? surfaceResults[idx - 1].Result.ToString("G") : "—");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // distance
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "field");
        builder.AddMarkupContent(30, "<label class=\"calc-field-label\">Distance (ft)</label>\n");
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(33);
        builder.AddComponentParameter(34, "Value", state.Distances[idx]);
        builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Distances[idx] = v;
            Formulate();
        }));
        builder.AddComponentParameter(36, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnDropDist(idx, e)));
        builder.AddComponentParameter(37, "AriaLabel", "Distance (ft)");
        builder.CloseComponent();
        builder.AddContent(38, " ");
        builder.AddMarkupContent(39, "<span class=\"variable-symbol\">d</span>");
        // Surface 0 cannot be removed, so it gets neither the remove button nor the confirmation.
        if (idx > 0)
        {
            // Only one row at a time can await confirmation. Clicking × sets it, Cancel clears it,
            // and Delete clears it before removing the row.
            if (_pendingDeleteIdx == idx)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "tps-delete-confirm");
                builder.AddMarkupContent(42, "<span class=\"tps-delete-msg\">Delete this surface?</span>\n");
                builder.OpenElement(43, "button");
                builder.AddAttribute(44, "type", "button");
                builder.AddAttribute(45, "class", "tps-confirm-yes");
                builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmRemoveSurface(idx)));
                builder.AddContent(47, "Delete");
                builder.CloseElement();
                builder.AddMarkupContent(48, "\n");
                builder.OpenElement(49, "button");
                builder.AddAttribute(50, "type", "button");
                builder.AddAttribute(51, "class", "tps-confirm-no");
                builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingDeleteIdx = null; }));
                builder.AddContent(53, "Cancel");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(54, "button");
                builder.AddAttribute(55, "type", "button");
                builder.AddAttribute(56, "class", "btn-remove-row");
                builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pendingDeleteIdx = idx; }));
                builder.AddMarkupContent(58, "×");
                builder.CloseElement();
            }
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(59, "\n");

        // coefficient of friction
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "field");
        builder.AddMarkupContent(62, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n");
        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(65);
        builder.AddComponentParameter(66, "Value", state.CoFs[idx]);
        builder.AddComponentParameter(67, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.CoFs[idx] = v;
            Formulate();
        }));
        builder.AddComponentParameter(68, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnDropCoF(idx, e)));
        builder.AddComponentParameter(69, "AriaLabel", "Coefficient of Friction (decimal)");
        builder.CloseComponent();
        builder.AddContent(70, " ");
        builder.AddMarkupContent(71, "<span class=\"variable-symbol\">f</span>\n");
        builder.OpenElement(72, "a");
        builder.AddAttribute(73, "class", "btn");
        // Opens a linked Coefficient of Friction tab tied to this surface; its result is written
        // back into CoFs[idx] through AddChildTab.
        builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab(idx, $"Coefficient of Friction (Surface {idx + 1})")));
        builder.AddContent(75, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(76, "\n");

        // sign under the radical
        string signLabelId = $"speedcombined-sign-label-{idx}";
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "field");
        builder.OpenElement(79, "span");
        builder.AddAttribute(80, "class", "calc-field-label");
        builder.AddAttribute(81, "id", signLabelId);
        builder.AddContent(82, "Under the Radical");
        builder.CloseElement();
        builder.AddMarkupContent(83, "\n");
        builder.OpenElement(84, "div");
        builder.AddAttribute(85, "class", "calc-field-row");
        builder.OpenElement(86, "select");
        builder.AddAttribute(87, "aria-labelledby", signLabelId);
        builder.AddAttribute(88, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => OnSignChanged(idx, e)));
        builder.OpenElement(89, "option");
        builder.AddAttribute(90, "value", "true");
        // Blazor leaves a false boolean attribute out of the markup, so only the option matching
        // IsAdd[idx] is marked selected.
        builder.AddAttribute(91, "selected", state.IsAdd[idx]);
        builder.AddContent(92, "Add (+)");
        builder.CloseElement();
        builder.AddMarkupContent(93, "\n");
        builder.OpenElement(94, "option");
        builder.AddAttribute(95, "value", "false");
        builder.AddAttribute(96, "selected", !state.IsAdd[idx]);
        builder.AddMarkupContent(97, "Subtract (−)");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one numbered step. With underRadical, value is wrapped in the square-root markup as s
    /// = √value; otherwise it appears as s = value in the final result box.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int number, string label, string value, bool underRadical)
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
        if (underRadical)
        {
            builder.AddAttribute(13, "class", "formula-box");
            builder.AddContent(14, "s = ");
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "sqrt-wrapper");
            builder.AddMarkupContent(17, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(18, "span");
            builder.AddAttribute(19, "class", "sqrt-content");
            builder.AddContent(20, value);
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.AddAttribute(21, "class", "formula-box result");
            builder.AddContent(22, "s = ");
            builder.AddContent(23, value);
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Recomputes the whole chain from SpeedOriginal, where each surface gives sSquared ± 30 × d ×
    /// f. Example: s₀ 30, d 50, f 0.7 gives 900 + 1050 = 1950 with Add, but 900 − 1050 = −150 with
    /// Subtract, which stops with an error.
    /// </summary>
    private void Formulate()
    {
        surfaceResults.Clear();

        // An all-zero first row counts as a blank form: results are cleared, no error is shown,
        // and SpeedCombined keeps its previous value.
        if (state.SpeedOriginal == 0 && state.Distances[0] == 0 && state.CoFs[0] == 0)
        {
            errorMessage = null;
            return;
        }

        decimal sCurrent = state.SpeedOriginal;

        for (var i = 0; i < state.Distances.Count; i++)
        {
            decimal d = state.Distances[i];
            decimal f = state.CoFs[i];
            bool isAdd = state.IsAdd[i];

            decimal sSquared = sCurrent * sCurrent;
            decimal term = 30 * d * f;
            decimal under = isAdd ? sSquared + term : sSquared - term;

            // The negative check runs before calc.Calculate, so the calculator is only called with
            // a non-negative radicand. The message names the surface only when earlier surfaces
            // succeeded, and state.SpeedCombined is left unchanged.
            if (under < 0)
            {
                errorMessage = surfaceResults.Count == 0
                    ? "Cannot take the square root of a negative number. Please check your inputs."
                    : $"Surface {i + 1}: cannot take the square root of a negative number. Please check your inputs.";
                return;
            }

            decimal result = calc.Calculate(sCurrent, d, f, isAdd);

            // store the raw calculated result without additional formatting truncation to
            // prevent problems associated with rounding and saved variables
            surfaceResults.Add(new SurfaceResult(sCurrent, d, f, isAdd, term, under, result));

            // This surface's result becomes the next surface's starting speed.
            sCurrent = result;
        }

        errorMessage = null;
        // Set only after every surface succeeds, so it equals the last Result in surfaceResults.
        state.SpeedCombined = sCurrent;
    }

    /// <summary>
    /// Looks up state under the SPEED_COMBINED key on the active tab page, so a recreated component
    /// finds the same values. With no active page it uses a new state held only by this component.
    /// Formulate runs before the first render so results appear immediately.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedCombinedState>(ECalcType.SPEED_COMBINED.ToString())
                ?? new SpeedCombinedState();
        Formulate();
    }

    /// <summary>
    /// New surfaces start at zero distance and zero friction with Add selected; all three lists
    /// grow together.
    /// </summary>
    private void AddSurface()
    {
        state.Distances.Add(0);
        state.CoFs.Add(0);
        state.IsAdd.Add(true);
        Formulate();
    }

    private void ConfirmRemoveSurface(int idx)
    {
        // Clearing the pending index first means no row is left awaiting confirmation once indices
        // shift.
        _pendingDeleteIdx = null;
        RemoveSurface(idx);
    }

    /// <summary>
    /// Refuses the first surface and the last remaining one. After removal, friction tab slots are
    /// shifted: with surfaces 0 to 3 and idx 2 removed, a slot at 2 becomes −1 and is ignored from
    /// then on, while a slot at 3 becomes 2 so it still tracks the same surface.
    /// </summary>
    private void RemoveSurface(int idx)
    {
        if (idx == 0 || state.Distances.Count <= 1) return;
        state.Distances.RemoveAt(idx);
        state.CoFs.RemoveAt(idx);
        state.IsAdd.RemoveAt(idx);
        foreach (var slot in _childTabIndexes.GetOrCreateValue(state))
        {
            if (slot[0] == idx) slot[0] = -1;
            else if (slot[0] > idx) slot[0]--;
        }
        Formulate();
    }

    private void OnSignChanged(int idx, ChangeEventArgs e)
    {
        // Anything other than the literal "true", including a null value, selects Subtract.
        state.IsAdd[idx] = e.Value?.ToString() == "true";
        Formulate();
    }

    /// <summary>
    /// Keys are S_o, then d1, f1, d2, f2 and so on, numbered from 1, with decimals in the "G"
    /// format. Example with two surfaces, Add then Subtract: Signs is "+,-".
    /// </summary>
    private void AddVariable()
    {
        // store every value used in the calculation so the Inputs tab shows all
        // relevant variables for the combined speed chain, not just the result
        var varValues = new Dictionary<string, string>
        {
            ["S_o"] = state.SpeedOriginal.ToString("G")
        };

        for (int i = 0; i < state.Distances.Count; i++)
        {
            varValues[$"d{i + 1}"] = state.Distances[i].ToString("G");
            varValues[$"f{i + 1}"] = state.CoFs[i].ToString("G");
        }

        // sign flags are semantically boolean choices — not coordinates —
        // so they are serialized as a comma-separated "+"/"-" string
        varValues["Signs"] = string.Join(",", state.IsAdd.Select(a => a ? "+" : "-"));

        // Saves state.SpeedCombined, the last fully computed chain, together with the step text
        // from BuildSteps.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Speed",
            state.SpeedCombined,
            TabManager.GetActivePage()?.TabState,
            varValues,
            BuildSteps()
        );
    }

    /// <summary>
    /// Builds the same six steps per surface as the rendered card, as plain text with the radical
    /// written as √( … ). Its substitute step prints the stored numbers even when they are zero.
    /// </summary>
    private List<FormulaStep> BuildSteps()
    {
        var steps = new List<FormulaStep>();
        for (int i = 0; i < surfaceResults.Count; i++)
        {
            var surface = surfaceResults[i];
            string op = surface.IsAdd ? "+" : "−";
            string label = surface.IsAdd ? "ADD" : "SUBTRACT";
            string pre = surfaceResults.Count > 1 ? $"SURFACE {i + 1}: " : "";

            steps.Add(new FormulaStep { Label = $"{pre}FORMULA", Content = $"s = √( s₀² {op} 30 × d × f )" });
            steps.Add(new FormulaStep { Label = $"{pre}SUBSTITUTE KNOWN VALUES", Content = $"s = √( {surface.StartSpeed}² {op} 30 × {surface.Distance} × {surface.CoF} )" });
            steps.Add(new FormulaStep { Label = $"{pre}EVALUATE EXPONENT (s₀²)", Content = $"s = √( {surface.StartSpeed * surface.StartSpeed} {op} 30 × {surface.Distance} × {surface.CoF} )" });
            steps.Add(new FormulaStep { Label = $"{pre}MULTIPLY (30 × d × f)", Content = $"s = √( {surface.StartSpeed * surface.StartSpeed} {op} {surface.Term} )" });
            steps.Add(new FormulaStep { Label = $"{pre}{label} INSIDE RADICAL", Content = $"s = √( {surface.Inner} )" });
            steps.Add(new FormulaStep { Label = $"{pre}TAKE THE SQUARE ROOT — RESULT", Content = $"s = {surface.Result}" });
        }
        return steps;
    }

    /// <summary>
    /// The one-element array is a mutable slot shared by the fragment's closures and the weak
    /// table, so RemoveSurface can retarget or disable the tab after surfaces shift.
    /// </summary>
    private void AddChildTab(int idx, string title)
    {
        var slot = new[] { idx };
        _childTabIndexes.GetOrCreateValue(state).Add(slot);
        RenderFragment child = builder =>
        {
            builder.OpenComponent(0, typeof(CoFMain));
            // The index is checked on every render; a slot of −1 or past the end feeds 0 to the
            // friction component.
            builder.AddAttribute(1, "CoefficientOfFriction", slot[0] >= 0 && slot[0] < state.CoFs.Count ? state.CoFs[slot[0]] : 0m);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                // Changes from a tab whose surface was deleted are dropped rather than written
                // into another row.
                if (slot[0] < 0 || slot[0] >= state.CoFs.Count) return;
                state.CoFs[slot[0]] = v;
                Formulate();
            }));
            builder.CloseComponent();
        };
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, child);
    }

    /// <summary>
    /// Drop handlers act only while a drag is in progress and carries a value. They copy the value
    /// into the field, end the drag and recompute; a drag without a value stays active.
    /// </summary>
    private void OnDropSO(MouseEventArgs _)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue.HasValue)
            {
                state.SpeedOriginal = dragService.CurrentValue.Value;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    /// <summary>
    /// Same pattern as OnDropSO, writing to the distance of the surface this input was rendered
    /// for.
    /// </summary>
    private void OnDropDist(int idx, MouseEventArgs _)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue.HasValue)
            {
                state.Distances[idx] = dragService.CurrentValue.Value;
                dragService.EndDrag();
                Formulate();
            }
        }
    }

    /// <summary>
    /// Same pattern, writing to the friction coefficient of the surface this input was rendered
    /// for.
    /// </summary>
    private void OnDropCoF(int idx, MouseEventArgs _)
    {
        if (dragService.IsDragging)
        {
            if (dragService.CurrentValue.HasValue)
            {
                state.CoFs[idx] = dragService.CurrentValue.Value;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
