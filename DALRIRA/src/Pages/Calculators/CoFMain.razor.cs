/*
 * Drives a coefficient-of-friction calculator page that offers eleven formulas, selected by the
 * string keys "1" to "11", each paired with its own input fields. Inputs live in a CoFMainState
 * taken from the active tab page. Every edit, drop or formula change writes into that state and
 * then calls Formulate, which recomputes state.Result; the next render reads the same state to
 * draw the fields, the result and a step-by-step breakdown. For the skid-test formula, one row of
 * speed and distance is picked by clustering the distances, and that pick is recomputed wherever
 * it is needed. The result can be saved through SavedVariablesService or pushed to a bound parent
 * through CoefficientOfFrictionChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Calculators;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Components;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Routable at /CoFMain; it can also be embedded as a child component, where the two-way
    /// CoefficientOfFriction parameters come into play.
    /// </summary>
    [Route("/CoFMain")]
    public class CoFMain : ComponentBase
    {
        /// <summary>
        /// Holds the value being dragged; the OnDrop handlers read CurrentValue from it and end the
        /// drag.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        /// <summary>
        /// Supplies the active page, which holds the persisted state, the tab title used when
        /// saving, and the parent title shown after Use Solution.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Replaced in OnInitialized by the page-scoped instance, so this default is used only
        /// until then.
        /// </summary>
        private CoFMainState state = new CoFMainState();
        /// <summary>
        /// Fallback text for the "Applied to" message, overwritten in UseSolution from the parent
        /// page's title.
        /// </summary>
        private string _parentTabTitle = "parent formula";
        /// <summary>
        /// Only one row can await confirmation at a time; the value is cleared by Cancel or by
        /// ConfirmRemoveSkidRow.
        /// </summary>
        private int? _pendingSkidDeleteIdx; // row index awaiting delete confirmation
        /// <summary>
        /// Set to true by UseSolution for about 2.5 seconds so the render shows the "✓ Applied to"
        /// confirmation.
        /// </summary>
        private bool _solutionApplied;

        [Parameter] public decimal CoefficientOfFriction { get; set; }
        /// <summary>
        /// Whether a delegate is bound here decides if the Use Solution button is rendered;
        /// UseSolution invokes it with state.Result.
        /// </summary>
        [Parameter] public EventCallback<decimal> CoefficientOfFrictionChanged { get; set; }

        /// <summary>
        /// Option values are built from position plus one, so entry order must match the "1" to
        /// "11" keys used by every switch in this class.
        /// </summary>
        private static readonly string[] FormulaOptions =
        {
            "f = f × n",
            "f = µ ± m",
            "f = µ × n",
            "f = [(µ × n) ± m]",
            "f = [(µ × Cos(Θ)) ± Sin(Θ)]",
            "f = [(µ1 × n1) + (µ2 × n2)]",
            "f = [(µ1 × n1) + (µ2 × n2) ± m]",
            "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ)",
            "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ) ± m",
            "f = F / W",
            "f = s² / ( 30 × d )"
        };

        // ---------------- Computed properties ----------------

        /// <summary>Show the uphill/downhill toggle for grade-based formulas.</summary>
        private bool ShowGradeToggle =>
            state.SelectedFormula is "2" or "4" or "5" or "7" or "9";

        /// <summary>
        /// Degrees are converted to radians and routed through double because Math.Cos and Math.Sin
        /// take double; for example, Theta = 60 gives a CosTheta of about 0.5.
        /// </summary>
        private decimal CosTheta => (decimal)Math.Cos((double)state.Theta * Math.PI / 180.0);
        private decimal SinTheta => (decimal)Math.Sin((double)state.Theta * Math.PI / 180.0);
        /// <summary>
        /// This product and the ones below feed the step-by-step text; they are not passed through
        /// Truncate2, so intermediate steps can show more digits than the final result.
        /// </summary>
        private decimal MuTimesCos => state.Mu * CosTheta;
        private decimal MuTimesN => state.Mu * state.N;
        private decimal Product1 => state.Mu1 * state.N1;
        private decimal Product2 => state.Mu2 * state.N2;
        private decimal SumProducts => Product1 + Product2;
        /// <summary>
        /// The sum of the four wheel products; Formulate also uses it for formulas 8 and 9, so the
        /// shown step and the computed result share one source.
        /// </summary>
        private decimal WheelSum =>
            state.MuLF * state.NLF + state.MuRF * state.NRF + state.MuLR * state.NLR + state.MuRR * state.NRR;
        private decimal WheelSumTimesSin => WheelSum * SinTheta;
        /// <summary>
        /// Uses the Unicode minus sign for display; AddVariable builds its saved title with an
        /// ASCII hyphen instead.
        /// </summary>
        private string PlusOrMinus => state.IsUphill ? "+" : "−";

        /// <summary>
        /// Builds the compact formula shown above the result, with ± resolved to the chosen grade
        /// direction; the null arm makes BuildRenderTree skip the line.
        /// </summary>
        private string? ResultFormulaLine => state.SelectedFormula switch
        {
            "1" => "f = f × n",
            "2" => $"f = µ {PlusOrMinus} m",
            "3" => "f = µ × n",
            "4" => $"f = [(µ × n) {PlusOrMinus} m]",
            "5" => $"f = [(µ × Cos(Θ)) {PlusOrMinus} Sin(Θ)]",
            "6" => "f = [(µ1 × n1) + (µ2 × n2)]",
            "7" => $"f = [(µ1×n1) + (µ2×n2) {PlusOrMinus} m]",
            "8" => "f = Σ(µ×n) × Sin(Θ)",
            "9" => $"f = Σ(µ×n) × Sin(Θ) {PlusOrMinus} m",
            "10" => "f = F / W",
            "11" => "f = s² / ( 30 × d )",
            _ => null
        };

        // ---------------- Lifecycle ----------------

        protected override void OnInitialized()
        {
            // The state is looked up on the active page under the CoFMain type name, so inputs
            // entered earlier on that tab are reused when the component is created again.
            // Formulate runs straight away so Result matches those restored inputs before the
            // first render.
            state = TabManager.GetActivePage()?.GetOrCreateState<CoFMainState>(ECalcType.CoFMain.ToString()) ?? new CoFMainState();
            Formulate();
        }

        // ---------------- Rendering ----------------

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, so the renderer can diff by position; the
            // option loop below reuses numbers 17 to 20 on each pass, as generated Razor loops do.
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Coefficient of Friction Calculations");
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            // Variables column
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "field");
            builder.AddMarkupContent(11, "<label class=\"calc-field-label\" for=\"cofmain-formula-select\">Formula</label>");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "calc-field-row");
            builder.OpenElement(14, "select");
            builder.AddAttribute(15, "id", "cofmain-formula-select");
            // A new formula choice goes through OnFormulaChanged, which also recomputes the
            // result.
            builder.AddAttribute(16, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFormulaChanged));
            for (int i = 0; i < FormulaOptions.Length; i++)
            {
                // Formatting with InvariantCulture keeps the option values equal to the "1" to
                // "11" keys whatever the current culture is.
                string value = (i + 1).ToString(CultureInfo.InvariantCulture);
                builder.OpenElement(17, "option");
                builder.AddAttribute(18, "value", value);
                // Blazor emits a boolean attribute only when it is true, so only the option that
                // matches state.SelectedFormula carries selected.
                builder.AddAttribute(19, "selected", state.SelectedFormula == value);
                builder.AddContent(20, FormulaOptions[i]);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // ShowGradeToggle lists every key whose formula has a ± term (2, 4, 5, 7 and 9), so
            // the other formulas never show the direction selector.
            if (ShowGradeToggle)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "field");
                builder.AddMarkupContent(23, "<label class=\"calc-field-label\" for=\"cofmain-grade-direction-select\">Grade Direction</label>");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "calc-field-row");
                builder.OpenElement(26, "select");
                builder.AddAttribute(27, "id", "cofmain-grade-direction-select");
                // The option values "true" and "false" are compared as text in OnUphillChanged, so
                // they must stay lowercase.
                builder.AddAttribute(28, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnUphillChanged));
                builder.OpenElement(29, "option");
                builder.AddAttribute(30, "value", "true");
                builder.AddAttribute(31, "selected", state.IsUphill);
                builder.AddContent(32, "Uphill");
                builder.CloseElement();
                builder.OpenElement(33, "option");
                builder.AddAttribute(34, "value", "false");
                builder.AddAttribute(35, "selected", !state.IsUphill);
                builder.AddContent(36, "Downhill");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // RenderFormulaFields restarts its sequence numbers at 0, and the region keeps them
            // from clashing with the numbers used here.
            builder.OpenRegion(37);
            RenderFormulaFields(builder);
            builder.CloseRegion();

            // Formula 11 has no case in RenderFormulaFields, so its inputs come only from these
            // skid rows.
            if (state.SelectedFormula == "11")
            {
                builder.OpenRegion(38);
                RenderSkidRows(builder);
                builder.CloseRegion();
            }
            // Closes the Variables column opened at sequence 6.
            builder.CloseElement();

            // Result column
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-lg-6");
            builder.AddMarkupContent(41, "<div class=\"calc-card-label\">Result</div>");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "calc-result-formula");
            builder.AddAttribute(44, "role", "status");
            builder.AddAttribute(45, "aria-live", "polite");
            // Read once into a local so the property's switch is evaluated only once per render.
            string? formulaLine = ResultFormulaLine;
            if (formulaLine != null)
            {
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "formula-line");
                builder.AddContent(48, formulaLine);
                builder.CloseElement();
            }
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "formula-line result-line");
            builder.AddContent(51, "f = ");
            // The raw Result is shown even when inputs are missing, so it reads 0 or a partial
            // value there, while the step list shows "?".
            builder.AddContent(52, state.Result);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(53, "button");
            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(55, "Save Variable");
            builder.CloseElement();

            // The button appears only when a parent has bound the callback and there is a non-zero
            // result to send.
            if (CoefficientOfFrictionChanged.HasDelegate && state.Result != 0m)
            {
                builder.OpenElement(56, "button");
                builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UseSolution));
                builder.AddContent(58, "Use Solution");
                builder.CloseElement();
                // The confirmation shows only during the delay inside UseSolution.
                if (_solutionApplied)
                {
                    builder.OpenElement(59, "span");
                    builder.AddAttribute(60, "class", "solution-applied-msg");
                    builder.AddContent(61, "✓ Applied to ");
                    builder.AddContent(62, _parentTabTitle);
                    builder.CloseElement();
                }
            }
            // These three closes end the result column, the row and the inputs card, in that
            // order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Step-by-step card
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(65, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "pemdas-steps");
            // DisplaySteps returns an empty list for an unknown formula key, and then no steps are
            // drawn.
            List<(string Label, string Content)> steps = DisplaySteps();
            for (int i = 0; i < steps.Count; i++)
            {
                // The last step is styled as the result; every DisplaySteps case ends with its
                // result line.
                bool isResult = i == steps.Count - 1;
                builder.OpenElement(68, "div");
                builder.AddAttribute(69, "class", "pemdas-step");
                builder.OpenElement(70, "div");
                builder.AddAttribute(71, "class", "step-number");
                // Step numbers are 1-based for display, while the loop index is 0-based.
                builder.AddContent(72, i + 1);
                builder.CloseElement();
                builder.OpenElement(73, "div");
                builder.AddAttribute(74, "class", "step-content");
                builder.OpenElement(75, "div");
                builder.AddAttribute(76, "class", "step-label");
                builder.AddContent(77, steps[i].Label);
                builder.CloseElement();
                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", isResult ? "formula-box result" : "formula-box");
                builder.AddContent(80, steps[i].Content);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Picks the input fields for the current formula. Each setter lambda writes straight into
        /// state, and RenderVariableField calls Formulate after it. Keys 6/7 and 8/9 share fields,
        /// and the higher key adds the grade field.
        /// </summary>
        private void RenderFormulaFields(RenderTreeBuilder builder)
        {
            switch (state.SelectedFormula)
            {
                case "1":
                    // In formula 1, f appears as both an input and the output symbol; the input is
                    // state.F, while the result goes to state.Result.
                    RenderVariableField(builder, "Braking Coefficient of Friction (decimal)", "f", state.F, v => state.F = v, OnDropF);
                    RenderVariableField(builder, "Braking Efficiency (decimal)", "n", state.N, v => state.N = v, OnDropN);
                    break;
                case "2":
                    RenderVariableField(builder, "Level Coefficient of Friction (decimal)", "µ", state.Mu, v => state.Mu = v, OnDropMu);
                    RenderGradeField(builder);
                    break;
                case "3":
                    RenderVariableField(builder, "Level Coefficient of Friction (decimal)", "µ", state.Mu, v => state.Mu = v, OnDropMu);
                    RenderVariableField(builder, "Braking Efficiency (decimal)", "n", state.N, v => state.N = v, OnDropN);
                    break;
                case "4":
                    RenderVariableField(builder, "Level Coefficient of Friction (decimal)", "µ", state.Mu, v => state.Mu = v, OnDropMu);
                    RenderVariableField(builder, "Braking Efficiency (decimal)", "n", state.N, v => state.N = v, OnDropN);
                    RenderGradeField(builder);
                    break;
                case "5":
                    RenderVariableField(builder, "Level Coefficient of Friction (decimal)", "µ", state.Mu, v => state.Mu = v, OnDropMu);
                    RenderAngleField(builder);
                    break;
                // Key 6 falls through to key 7's body, so both get the same four two-surface
                // fields, and the grade field is added only for 7.
                case "6":
                case "7":
                    RenderVariableField(builder, "Level CoF — Surface 1 (decimal)", "µ1", state.Mu1, v => state.Mu1 = v, OnDropMu1);
                    RenderVariableField(builder, "Braking Efficiency — Surface 1 (decimal)", "n1", state.N1, v => state.N1 = v, OnDropN1);
                    RenderVariableField(builder, "Level CoF — Surface 2 (decimal)", "µ2", state.Mu2, v => state.Mu2 = v, OnDropMu2);
                    RenderVariableField(builder, "Braking Efficiency — Surface 2 (decimal)", "n2", state.N2, v => state.N2 = v, OnDropN2);
                    if (state.SelectedFormula == "7")
                        RenderGradeField(builder);
                    break;
                // The four-wheel formulas both use the angle field, and only 9 adds grade.
                case "8":
                case "9":
                    RenderVariableField(builder, "Left Front CoF (decimal)", "µlf", state.MuLF, v => state.MuLF = v, OnDropMuLF);
                    RenderVariableField(builder, "Left Front Braking Efficiency (decimal)", "nlf", state.NLF, v => state.NLF = v, OnDropNLF);
                    RenderVariableField(builder, "Right Front CoF (decimal)", "µrf", state.MuRF, v => state.MuRF = v, OnDropMuRF);
                    RenderVariableField(builder, "Right Front Braking Efficiency (decimal)", "nrf", state.NRF, v => state.NRF = v, OnDropNRF);
                    RenderVariableField(builder, "Left Rear CoF (decimal)", "µlr", state.MuLR, v => state.MuLR = v, OnDropMuLR);
                    RenderVariableField(builder, "Left Rear Braking Efficiency (decimal)", "nlr", state.NLR, v => state.NLR = v, OnDropNLR);
                    RenderVariableField(builder, "Right Rear CoF (decimal)", "µrr", state.MuRR, v => state.MuRR = v, OnDropMuRR);
                    RenderVariableField(builder, "Right Rear Braking Efficiency (decimal)", "nrr", state.NRR, v => state.NRR = v, OnDropNRR);
                    RenderAngleField(builder);
                    if (state.SelectedFormula == "9")
                        RenderGradeField(builder);
                    break;
                // Fields are listed as weight before force, while the formula reads F / W.
                case "10":
                    RenderVariableField(builder, "Weight (lbs)", "W", state.PullWeight, v => state.PullWeight = v, OnDropPullWeight);
                    RenderVariableField(builder, "Force (lbs)", "F", state.PullForce, v => state.PullForce = v, OnDropPullForce);
                    break;
            }
        }

        /// <summary>
        /// Adds a link that opens a Grade calculator in a child tab linked to this page.
        /// </summary>
        private void RenderGradeField(RenderTreeBuilder builder) =>
            RenderVariableField(builder, "Grade (decimal)", "m", state.Grade, v => state.Grade = v, OnDropGrade,
                "Calculate Grade", () => AddChildTab<Grade>("Grade"));

        /// <summary>
        /// Same shape as the grade field, but it opens a GradeAngleDegrees calculator for Θ.
        /// </summary>
        private void RenderAngleField(RenderTreeBuilder builder) =>
            RenderVariableField(builder, "Angle (degrees)", "Θ", state.Theta, v => state.Theta = v, OnDropTheta,
                "Calculate Grade Angle", () => AddChildTab<GradeAngleDegrees>("Grade Angle"));

        /// <summary>
        /// Renders one labelled DecimalInput with its symbol. Edits flow through setValue and then
        /// Formulate, and a mouse-up over the input acts as a drop target for a dragged saved
        /// variable. The optional link button is drawn only when both buttonText and onButton are
        /// given.
        /// </summary>
        private void RenderVariableField(RenderTreeBuilder builder, string label, string symbol, decimal value,
            Action<decimal> setValue, Action<MouseEventArgs> onDrop, string? buttonText = null, Action? onButton = null)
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
            // setValue must run before Formulate, or the result would be computed from the old
            // value.
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                setValue(v);
                Formulate();
            }));
            // The drop handler checks the drag service itself, so an ordinary mouse-up with no
            // drag in progress changes nothing.
            builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            // The visible label is reused as the accessible name of the input.
            builder.AddComponentParameter(11, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(12, " ");
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "variable-symbol");
            builder.AddContent(15, symbol);
            builder.CloseElement();
            if (buttonText != null && onButton != null)
            {
                builder.OpenElement(16, "a");
                builder.AddAttribute(17, "class", "btn");
                builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onButton));
                builder.AddContent(19, buttonText);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders the skid rows with add and delete controls. The threshold and the selected index
        /// are computed once per render with the same rules SelectedSkidDistance uses, so the
        /// highlighted row is the one feeding the result.
        /// </summary>
        private void RenderSkidRows(RenderTreeBuilder builder)
        {
            SkidThreshold threshold = GetSkidSelectionThreshold();
            // TenPct maps to a 0.10 tolerance; both FivePct and Longest use 0.05.
            int selectedIdx = SelectSkidDistanceIndex(state.SkidDistances, threshold == SkidThreshold.TenPct ? 0.10m : 0.05m);

            for (int row = 0; row < state.SkidDistances.Count; row++)
            {
                // The for-loop variable is shared across iterations, so each lambda below captures
                // this per-iteration copy instead; capturing row would delete or flag the wrong
                // row.
                int idx = row;
                // With only one valid distance, nothing is highlighted, even though that row is
                // still the one used.
                bool isSelected = idx == selectedIdx && ValidSkidDistanceCount() > 1;

                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "field skid-field");
                // Row headings and delete controls appear only when there is more than one row, so
                // the last remaining row cannot be removed from here.
                if (state.SkidDistances.Count > 1)
                {
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "class", "skid-row-heading");
                    builder.AddContent(4, "Skid ");
                    builder.AddContent(5, idx + 1);
                    builder.CloseElement();
                }
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "skid-row");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "skid-inputs");

                // Each RenderSkidInput call restarts its sequence numbers at 0, so regions keep
                // the speed and distance inputs apart in diffing.
                builder.OpenRegion(10);
                RenderSkidInput(builder, "Speed (mph)", "mph", state.SkidSpeeds, idx, isSelected);
                builder.CloseRegion();
                builder.OpenRegion(11);
                RenderSkidInput(builder, "Distance (ft)", "ft", state.SkidDistances, idx, isSelected);
                builder.CloseRegion();

                // When the threshold is Longest, no cluster label is drawn; the warning below
                // explains the fallback instead.
                if (isSelected)
                {
                    if (threshold == SkidThreshold.FivePct)
                        builder.AddMarkupContent(12, "<span class=\"used-label\">5% cluster</span>");
                    else if (threshold == SkidThreshold.TenPct)
                        builder.AddMarkupContent(13, "<span class=\"used-label-10\">10% cluster</span>");
                }
                builder.CloseElement();

                if (state.SkidDistances.Count > 1)
                {
                    // Deleting takes two clicks: × sets the pending index, and this confirm block
                    // replaces the × for that row only.
                    if (_pendingSkidDeleteIdx == idx)
                    {
                        builder.OpenElement(14, "div");
                        builder.AddAttribute(15, "class", "tps-delete-confirm");
                        builder.AddMarkupContent(16, "<span class=\"tps-delete-msg\">Delete this row?</span>");
                        builder.OpenElement(17, "button");
                        builder.AddAttribute(18, "type", "button");
                        builder.AddAttribute(19, "class", "tps-confirm-yes");
                        // The captured idx is the row shown at render time; ConfirmRemoveSkidRow
                        // clears the pending state before removing.
                        builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmRemoveSkidRow(idx)));
                        builder.AddContent(21, "Delete");
                        builder.CloseElement();
                        builder.OpenElement(22, "button");
                        builder.AddAttribute(23, "type", "button");
                        builder.AddAttribute(24, "class", "tps-confirm-no");
                        // Cancel only clears the pending index; the rows stay as they are.
                        builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _pendingSkidDeleteIdx = null));
                        builder.AddContent(26, "Cancel");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(27, "button");
                        builder.AddAttribute(28, "type", "button");
                        builder.AddAttribute(29, "class", "btn-remove-row btn-remove-row-skid");
                        // Setting a different row's index moves the confirmation to that row,
                        // because only one index is kept.
                        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _pendingSkidDeleteIdx = idx));
                        builder.AddMarkupContent(31, "×");
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            // Adds a row with zero speed and distance; zero rows are ignored by every selection
            // method until filled in.
            builder.OpenElement(32, "button");
            builder.AddAttribute(33, "type", "button");
            builder.AddAttribute(34, "class", "btn-add-small");
            builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddSkidRow));
            builder.AddContent(36, "+ Add Row");
            builder.CloseElement();

            // Drawn after the rows so the note about too few or scattered marks sits under the
            // inputs.
            string? warning = GetSkidSelectionWarning();
            if (warning != null)
            {
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "calc-warn");
                builder.AddContent(39, warning);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Binds one cell of a parallel list (SkidSpeeds or SkidDistances) by index, by hand. The
        /// oninput binder stores the parsed value, and onkeyup then calls Formulate; when typing,
        /// the input event fires before keyup, so the recompute sees the new value.
        /// </summary>
        private void RenderSkidInput(RenderTreeBuilder builder, string label, string unit, List<decimal> values, int idx, bool isSelected)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "skid-input-group");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "calc-field-label");
            builder.AddContent(4, label);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "calc-field-row");
            builder.OpenElement(7, "input");
            // An empty class string is rendered when the row is not selected.
            builder.AddAttribute(8, "class", isSelected ? "input-selected" : "");
            builder.AddAttribute(9, "type", "text");
            builder.AddAttribute(10, "inputmode", "decimal");
            // The row number is added so screen readers can tell the otherwise identical inputs
            // apart.
            builder.AddAttribute(11, "aria-label", $"{label}, skid {idx + 1}");
            builder.AddAttribute(12, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Formulate));
            builder.AddAttribute(13, "value", BindConverter.FormatValue(values[idx], (CultureInfo?)null));
            // The binder writes into the list that was passed in, so the same helper serves both
            // speeds and distances.
            builder.AddAttribute(14, "oninput", EventCallback.Factory.CreateBinder<decimal>(this, newValue => values[idx] = newValue, values[idx], (CultureInfo?)null));
            // Marks value as updated by the preceding handler, as generated @bind code does, so
            // the renderer keeps the input's text in step with the stored value.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "variable-unit");
            builder.AddContent(17, unit);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Used by DisplaySteps to show "?" instead of a number when the case judges an input
        /// missing.
        /// </summary>
        private string ResultOrUnknown(bool missingInput) => missingInput ? "?" : state.Result.ToString();

        /// <summary>
        /// Builds the on-screen steps for the current formula. V shows a symbol in place of any
        /// zero input, and each case passes its own missing-input test to ResultOrUnknown. For
        /// example, formula 3 with µ = 0.7 and n = 0 shows "f = 0.7 × n" and then "f = ?".
        /// </summary>
        private List<(string Label, string Content)> DisplaySteps()
        {
            // The missing-input tests differ per case; formula 8, for example, tests only Θ, so
            // zero wheel values still produce a numeric result line.
            return state.SelectedFormula switch
            {
                "1" => new()
                {
                    ("FORMULA", "f = f × n"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = {V(state.F, "f")} × {V(state.N, "n")}"),
                    ("MULTIPLY — RESULT", "f = " + ResultOrUnknown(state.F == 0m || state.N == 0m))
                },
                "2" => new()
                {
                    ("FORMULA", "f = µ ± m"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = {V(state.Mu, "µ")} {PlusOrMinus} {V(state.Grade, "m")}"),
                    ("ADD/SUBTRACT — RESULT", "f = " + ResultOrUnknown(state.Mu == 0m || state.Grade == 0m))
                },
                "3" => new()
                {
                    ("FORMULA", "f = µ × n"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = {V(state.Mu, "µ")} × {V(state.N, "n")}"),
                    ("MULTIPLY — RESULT", "f = " + ResultOrUnknown(state.Mu == 0m || state.N == 0m))
                },
                "4" => new()
                {
                    ("FORMULA", "f = [(µ × n) ± m]"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = [({V(state.Mu, "µ")} × {V(state.N, "n")}) {PlusOrMinus} {V(state.Grade, "m")}]"),
                    ("EVALUATE (µ × n)", $"f = [{MuTimesN} {PlusOrMinus} {V(state.Grade, "m")}]"),
                    ("ADD/SUBTRACT — RESULT", "f = " + ResultOrUnknown(state.Mu == 0m || state.N == 0m || state.Grade == 0m))
                },
                "5" => new()
                {
                    ("FORMULA", "f = [(µ × Cos(Θ)) ± Sin(Θ)]"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = [({V(state.Mu, "µ")} × Cos({V(state.Theta, "Θ")}°)) {PlusOrMinus} Sin({V(state.Theta, "Θ")}°)]"),
                    ("EVALUATE TRIG FUNCTIONS", $"f = [({V(state.Mu, "µ")} × {CosTheta}) {PlusOrMinus} {SinTheta}]"),
                    ("EVALUATE (µ × Cos(Θ))", $"f = [{MuTimesCos} {PlusOrMinus} {SinTheta}]"),
                    ("ADD/SUBTRACT — RESULT", "f = " + ResultOrUnknown(state.Mu == 0m || state.Theta == 0m))
                },
                "6" => new()
                {
                    ("FORMULA", "f = [(µ1 × n1) + (µ2 × n2)]"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = [({V(state.Mu1, "µ1")} × {V(state.N1, "n1")}) + ({V(state.Mu2, "µ2")} × {V(state.N2, "n2")})]"),
                    ("EVALUATE PRODUCTS", $"f = [{Product1} + {Product2}]"),
                    ("ADD — RESULT", "f = " + ResultOrUnknown(state.Mu1 == 0m || state.Mu2 == 0m))
                },
                "7" => new()
                {
                    ("FORMULA", "f = [(µ1 × n1) + (µ2 × n2) ± m]"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = [({V(state.Mu1, "µ1")} × {V(state.N1, "n1")}) + ({V(state.Mu2, "µ2")} × {V(state.N2, "n2")}) {PlusOrMinus} {V(state.Grade, "m")}]"),
                    ("EVALUATE PRODUCTS", $"f = [{Product1} + {Product2} {PlusOrMinus} {V(state.Grade, "m")}]"),
                    ("SUM PRODUCTS", $"f = [{SumProducts} {PlusOrMinus} {V(state.Grade, "m")}]"),
                    ("ADD/SUBTRACT GRADE — RESULT", "f = " + ResultOrUnknown(state.Mu1 == 0m || state.Mu2 == 0m || state.Grade == 0m))
                },
                "8" => new()
                {
                    ("FORMULA", "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ)"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = ({V(state.MuLF, "µlf")}×{V(state.NLF, "nlf")} + {V(state.MuRF, "µrf")}×{V(state.NRF, "nrf")} + {V(state.MuLR, "µlr")}×{V(state.NLR, "nlr")} + {V(state.MuRR, "µrr")}×{V(state.NRR, "nrr")}) × Sin({V(state.Theta, "Θ")}°)"),
                    ($"EVALUATE Sin({V(state.Theta, "Θ")}°)", $"Sin({V(state.Theta, "Θ")}°) = {SinTheta}"),
                    ("SUM WHEEL PRODUCTS", $"Σ(µi × ni) = {WheelSum}"),
                    ("MULTIPLY × Sin(Θ) — RESULT", "f = " + ResultOrUnknown(state.Theta == 0m))
                },
                "9" => new()
                {
                    ("FORMULA", "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ) ± m"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = ({V(state.MuLF, "µlf")}×{V(state.NLF, "nlf")} + {V(state.MuRF, "µrf")}×{V(state.NRF, "nrf")} + {V(state.MuLR, "µlr")}×{V(state.NLR, "nlr")} + {V(state.MuRR, "µrr")}×{V(state.NRR, "nrr")}) × Sin({V(state.Theta, "Θ")}°) {PlusOrMinus} {V(state.Grade, "m")}"),
                    ($"EVALUATE Sin({V(state.Theta, "Θ")}°)", $"Sin({V(state.Theta, "Θ")}°) = {SinTheta}"),
                    ("SUM WHEEL PRODUCTS", $"Σ(µi × ni) = {WheelSum}"),
                    ("APPLY GRADE", $"f = {WheelSumTimesSin} {PlusOrMinus} {V(state.Grade, "m")}"),
                    ("ADD/SUBTRACT — RESULT", "f = " + ResultOrUnknown(state.Theta == 0m || state.Grade == 0m))
                },
                "10" => new()
                {
                    ("FORMULA", "f = F / W"),
                    ("SUBSTITUTE KNOWN VALUES", $"f = {V(state.PullForce, "F")} / {V(state.PullWeight, "W")}"),
                    ("DIVIDE — RESULT", "f = " + ResultOrUnknown(state.PullForce == 0m || state.PullWeight == 0m))
                },
                "11" => new()
                {
                    ("FORMULA", "f = s² / ( 30 × d )"),
                    ("SUBSTITUTE", $"f = {V(SelectedSkidSpeed(), "s")}² / ( 30 × {V(SelectedSkidDistance(), "d")} )"),
                    ("EVALUATE EXPONENT (s²)", $"f = {SkidSSquared} / ( 30 × {V(SelectedSkidDistance(), "d")} )"),
                    ("EVALUATE DENOMINATOR (30 × d)", $"f = {SkidSSquared} / {SkidThirtyD}"),
                    ("RESULT", "f = " + ResultOrUnknown(SelectedSkidSpeed() == 0m || SelectedSkidDistance() == 0m))
                },
                _ => new()
            };
        }

        // ---------------- Event handlers ----------------

        private void OnFormulaChanged(ChangeEventArgs e)
        {
            // A null event value falls back to formula 1.
            state.SelectedFormula = e.Value?.ToString() ?? "1";
            Formulate();
        }

        private void OnUphillChanged(ChangeEventArgs e)
        {
            // Any value other than the exact text "true" selects downhill.
            state.IsUphill = e.Value?.ToString() == "true";
            Formulate();
        }

        // ---------------- Calculation ----------------

        private void Formulate()
        {
            // Converts degrees to radians once for formulas 5, 8 and 9. gradeSign turns the ± in
            // the formulas into +m uphill and −m downhill; for example, formula 4 with µ = 0.7, n
            // = 0.5 and m = 0.05 gives 0.35 + 0.05 = 0.40 uphill and 0.35 − 0.05 = 0.30 downhill,
            // before Truncate2.
            double thetaRad = (double)state.Theta * Math.PI / 180.0;
            int gradeSign = state.IsUphill ? 1 : -1;

            // Each arm passes its value through MathUtil.Truncate2. Formula 10 returns 0 when W is
            // 0, and formula 11 returns 0 when the selected speed or distance is 0, which keeps
            // both divisions from dividing by zero. For example, formula 11 with s = 40 and d = 80
            // is 1600 / 2400, about 0.6667, before Truncate2. Unknown keys yield 0.
            state.Result = state.SelectedFormula switch
            {
                // 1: f = f × n
                "1" => MathUtil.Truncate2(state.F * state.N),

                // 2: f = µ ± m
                "2" => MathUtil.Truncate2(state.Mu + gradeSign * state.Grade),

                // 3: f = µ × n
                "3" => MathUtil.Truncate2(state.Mu * state.N),

                // 4: f = [(µ × n) ± m]
                "4" => MathUtil.Truncate2(state.Mu * state.N + gradeSign * state.Grade),

                // 5: f = [(µ × Cos(Θ)) ± Sin(Θ)]
                "5" => MathUtil.Truncate2(
                    (decimal)((double)state.Mu * Math.Cos(thetaRad)) + gradeSign * (decimal)Math.Sin(thetaRad)),

                // 6: f = [(µ1 × n1) + (µ2 × n2)]
                "6" => MathUtil.Truncate2(state.Mu1 * state.N1 + state.Mu2 * state.N2),

                // 7: f = [(µ1 × n1) + (µ2 × n2) ± m]
                "7" => MathUtil.Truncate2(
                    state.Mu1 * state.N1 + state.Mu2 * state.N2 + gradeSign * state.Grade),

                // 8: f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(θ)
                "8" => MathUtil.Truncate2(
                    WheelSum * (decimal)Math.Sin(thetaRad)),

                // 9: f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(θ) ± m
                "9" => MathUtil.Truncate2(
                    WheelSum * (decimal)Math.Sin(thetaRad) + gradeSign * state.Grade),

                // 10: f = F / W
                "10" => state.PullWeight == 0 ? 0 : MathUtil.Truncate2(state.PullForce / state.PullWeight),

                // 11: f = s² / (30 × d)
                "11" => SelectedSkidSpeed() == 0 || SelectedSkidDistance() == 0 ? 0
                    : MathUtil.Truncate2(SelectedSkidSpeed() * SelectedSkidSpeed() / (30m * SelectedSkidDistance())),

                _ => 0
            };
        }

        // ---------------- Variable management ----------------

        private void AddVariable()
        {
            // Collects the inputs of the current formula as "G"-formatted strings, keyed by
            // symbol. For formula 11, it stores the selected skid row's speed and distance instead
            // of every row.
            Dictionary<string, string> inputValues = state.SelectedFormula switch
            {
                "1" => new()
                {
                    ["f"] = state.F.ToString("G"),
                    ["n"] = state.N.ToString("G")
                },
                "2" => new()
                {
                    ["µ"] = state.Mu.ToString("G"),
                    ["m"] = state.Grade.ToString("G")
                },
                "3" => new()
                {
                    ["µ"] = state.Mu.ToString("G"),
                    ["n"] = state.N.ToString("G")
                },
                "4" => new()
                {
                    ["µ"] = state.Mu.ToString("G"),
                    ["n"] = state.N.ToString("G"),
                    ["m"] = state.Grade.ToString("G")
                },
                "5" => new()
                {
                    ["µ"] = state.Mu.ToString("G"),
                    ["Θ"] = state.Theta.ToString("G")
                },
                "6" => new()
                {
                    ["µ1"] = state.Mu1.ToString("G"),
                    ["n1"] = state.N1.ToString("G"),
                    ["µ2"] = state.Mu2.ToString("G"),
                    ["n2"] = state.N2.ToString("G")
                },
                "7" => new()
                {
                    ["µ1"] = state.Mu1.ToString("G"),
                    ["n1"] = state.N1.ToString("G"),
                    ["µ2"] = state.Mu2.ToString("G"),
                    ["n2"] = state.N2.ToString("G"),
                    ["m"] = state.Grade.ToString("G")
                },
                "8" => new()
                {
                    ["µlf"] = state.MuLF.ToString("G"), ["nlf"] = state.NLF.ToString("G"),
                    ["µrf"] = state.MuRF.ToString("G"), ["nrf"] = state.NRF.ToString("G"),
                    ["µlr"] = state.MuLR.ToString("G"), ["nlr"] = state.NLR.ToString("G"),
                    ["µrr"] = state.MuRR.ToString("G"), ["nrr"] = state.NRR.ToString("G"),
                    ["Θ"] = state.Theta.ToString("G")
                },
                "9" => new()
                {
                    ["µlf"] = state.MuLF.ToString("G"), ["nlf"] = state.NLF.ToString("G"),
                    ["µrf"] = state.MuRF.ToString("G"), ["nrf"] = state.NRF.ToString("G"),
                    ["µlr"] = state.MuLR.ToString("G"), ["nlr"] = state.NLR.ToString("G"),
                    ["µrr"] = state.MuRR.ToString("G"), ["nrr"] = state.NRR.ToString("G"),
                    ["Θ"] = state.Theta.ToString("G"),
                    ["m"] = state.Grade.ToString("G")
                },
                "10" => new()
                {
                    ["F"] = state.PullForce.ToString("G"),
                    ["W"] = state.PullWeight.ToString("G")
                },
                "11" => new()
                {
                    ["S"] = SelectedSkidSpeed().ToString("G"),
                    ["d"] = SelectedSkidDistance().ToString("G")
                },
                _ => new()
            };

            // The active tab's title prefixes the saved name, with "Calculator" used when there is
            // no active page.
            string tabTitle = TabManager.GetActivePage()?.Title ?? "Calculator";
            // An ASCII sign is used in the saved title, while the on-screen text uses PlusOrMinus.
            string sign = state.IsUphill ? "+" : "-";
            // Adds a method label, plus the grade direction for the ± formulas, so saved results
            // from different methods on the same tab can be told apart.
            string formulaTitle = state.SelectedFormula switch
            {
                "1" => tabTitle + " (Braking Coefficient Method)",
                "2" => tabTitle + " (Grade Adjusted " + sign + ")",
                "3" => tabTitle + " (Braking Efficiency Method)",
                "4" => tabTitle + " (Braking Efficiency, Grade Adjusted " + sign + ")",
                "5" => tabTitle + " (Angle Method " + sign + ")",
                "6" => tabTitle + " (Two-Surface Method)",
                "7" => tabTitle + " (Two-Surface, Grade Adjusted " + sign + ")",
                "8" => tabTitle + " (Four-Wheel Method)",
                "9" => tabTitle + " (Four-Wheel, Grade Adjusted " + sign + ")",
                "10" => tabTitle + " (Drag Sled Method)",
                "11" => tabTitle + " (Skid Testing Method)",
                _ => tabTitle
            };
            // Saves the current Result under the "CoF" category, along with the tab state, the
            // input map and the steps; Result is not recomputed here, so it is the value from the
            // last Formulate call.
            savedVariables.Add(formulaTitle, "CoF", state.Result, TabManager.GetActivePage()?.TabState, inputValues, BuildSteps());
        }

        /// <summary>
        /// Mirrors DisplaySteps but writes raw values: zero inputs print as 0 rather than as
        /// symbols, and the last step always shows state.Result, never "?".
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return state.SelectedFormula switch
            {
                "1" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = f × n" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.F} × {state.N}" },
                    new FormulaStep { Label = "MULTIPLY — RESULT", Content = $"f = {state.Result}" }
                },
                "2" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = µ ± m" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.Mu} {PlusOrMinus} {state.Grade}" },
                    new FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" }
                },
                "3" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = µ × n" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.Mu} × {state.N}" },
                    new FormulaStep { Label = "MULTIPLY — RESULT", Content = $"f = {state.Result}" }
                },
                "4" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = [(µ × n) ± m]" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu} × {state.N}) {PlusOrMinus} {state.Grade}]" },
                    new FormulaStep { Label = "EVALUATE (µ × n)", Content = $"f = [{MuTimesN} {PlusOrMinus} {state.Grade}]" },
                    new FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" }
                },
                "5" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = [(µ × Cos(Θ)) ± Sin(Θ)]" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu} × Cos({state.Theta}°)) {PlusOrMinus} Sin({state.Theta}°)]" },
                    new FormulaStep { Label = "EVALUATE TRIG FUNCTIONS", Content = $"f = [({state.Mu} × {CosTheta}) {PlusOrMinus} {SinTheta}]" },
                    new FormulaStep { Label = "EVALUATE (µ × Cos(Θ))", Content = $"f = [{MuTimesCos} {PlusOrMinus} {SinTheta}]" },
                    new FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" }
                },
                "6" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = [(µ1 × n1) + (µ2 × n2)]" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu1} × {state.N1}) + ({state.Mu2} × {state.N2})]" },
                    new FormulaStep { Label = "EVALUATE PRODUCTS", Content = $"f = [{Product1} + {Product2}]" },
                    new FormulaStep { Label = "ADD — RESULT", Content = $"f = {state.Result}" }
                },
                "7" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = [(µ1 × n1) + (µ2 × n2) ± m]" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu1} × {state.N1}) + ({state.Mu2} × {state.N2}) {PlusOrMinus} {state.Grade}]" },
                    new FormulaStep { Label = "EVALUATE PRODUCTS", Content = $"f = [{Product1} + {Product2} {PlusOrMinus} {state.Grade}]" },
                    new FormulaStep { Label = "SUM PRODUCTS", Content = $"f = [{SumProducts} {PlusOrMinus} {state.Grade}]" },
                    new FormulaStep { Label = "ADD/SUBTRACT GRADE — RESULT", Content = $"f = {state.Result}" }
                },
                "8" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ)" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = ({state.MuLF}×{state.NLF} + {state.MuRF}×{state.NRF} + {state.MuLR}×{state.NLR} + {state.MuRR}×{state.NRR}) × Sin({state.Theta}°)" },
                    new FormulaStep { Label = $"EVALUATE Sin({state.Theta}°)", Content = $"Sin({state.Theta}°) = {SinTheta}" },
                    new FormulaStep { Label = "SUM WHEEL PRODUCTS", Content = $"Σ(µi × ni) = {WheelSum}" },
                    new FormulaStep { Label = "MULTIPLY × Sin(Θ) — RESULT", Content = $"f = {state.Result}" }
                },
                "9" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ) ± m" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = ({state.MuLF}×{state.NLF} + {state.MuRF}×{state.NRF} + {state.MuLR}×{state.NLR} + {state.MuRR}×{state.NRR}) × Sin({state.Theta}°) {PlusOrMinus} {state.Grade}" },
                    new FormulaStep { Label = $"EVALUATE Sin({state.Theta}°)", Content = $"Sin({state.Theta}°) = {SinTheta}" },
                    new FormulaStep { Label = "SUM WHEEL PRODUCTS", Content = $"Σ(µi × ni) = {WheelSum}" },
                    new FormulaStep { Label = "APPLY GRADE", Content = $"f = {WheelSumTimesSin} {PlusOrMinus} {state.Grade}" },
                    new FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" }
                },
                "10" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = F / W" },
                    new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.PullForce} / {state.PullWeight}" },
                    new FormulaStep { Label = "DIVIDE — RESULT", Content = $"f = {state.Result}" }
                },
                "11" => new List<FormulaStep>
                {
                    new FormulaStep { Label = "FORMULA", Content = "f = s² / ( 30 × d )" },
                    new FormulaStep { Label = "SUBSTITUTE", Content = $"f = {SelectedSkidSpeed()}² / ( 30 × {SelectedSkidDistance()} )" },
                    new FormulaStep { Label = "EVALUATE EXPONENT (s²)", Content = $"f = {SkidSSquared} / ( 30 × {SelectedSkidDistance()} )" },
                    new FormulaStep { Label = "EVALUATE DENOMINATOR (30 × d)", Content = $"f = {SkidSSquared} / {SkidThirtyD}" },
                    new FormulaStep { Label = "RESULT", Content = $"f = {state.Result}" }
                },
                _ => new List<FormulaStep>()
            };
        }

        /// <summary>
        /// A zero is treated as "not entered" and shown as its symbol; for example, V(0, "n") gives
        /// "n", while V(0.7m, "n") gives "0.7".
        /// </summary>
        private static string V(decimal val, string sym) => val == 0m ? sym : val.ToString("G");

        /// <summary>
        /// Each access runs the skid selection again, so these values always follow the current
        /// rows.
        /// </summary>
        private decimal SkidSSquared => SelectedSkidSpeed() * SelectedSkidSpeed();
        private decimal SkidThirtyD => 30m * SelectedSkidDistance();

        // ---------------- Skid distance selection ----------------

        private enum SkidThreshold { FivePct, TenPct, Longest }

        /// <summary>
        /// Only positive distances count as entered; zero or negative rows are ignored by the
        /// selection logic.
        /// </summary>
        private int ValidSkidDistanceCount() => state.SkidDistances.Count(d => d > 0);

        /// <summary>
        /// Determines which tolerance band the valid (non-zero) skid distances fall into:
        ///   0 or 1 valid rows         → Longest
        ///   2+ rows,
        ///     any pair within 5%      → FivePct
        ///     any pair within 10%     → TenPct
        ///     otherwise               → Longest
        /// </summary>
        private SkidThreshold GetSkidSelectionThreshold()
        {
            // Compares every pair of valid distances by their difference relative to the larger
            // one. For example, 100 and 104 give 4/104 ≈ 0.038, which is FivePct; 100 and 108 give
            // 8/108 ≈ 0.074, which is TenPct.
            List<decimal> valid = state.SkidDistances.Where(d => d > 0).ToList();
            if (valid.Count <= 1)
                return SkidThreshold.Longest;

            bool has5pct = false, has10pct = false;
            // Both loops stop as soon as a 5% pair is found, since nothing can outrank it; TenPct
            // is only a fallback flag.
            for (int a = 0; a < valid.Count && !has5pct; a++)
                for (int b = a + 1; b < valid.Count && !has5pct; b++)
                {
                    // max is never zero here, because only positive distances reach this loop.
                    decimal max = Math.Max(valid[a], valid[b]);
                    decimal r = Math.Abs(valid[a] - valid[b]) / max;
                    if (r <= 0.05m) has5pct = true;
                    else if (r <= 0.10m) has10pct = true;
                }

            if (has5pct)  return SkidThreshold.FivePct;
            if (has10pct) return SkidThreshold.TenPct;
            return SkidThreshold.Longest;
        }

        /// <summary>
        /// Returns no warning when no distances are entered or when a 5% or 10% pair exists, so
        /// messages appear only for a single mark or a Longest fallback.
        /// </summary>
        private string? GetSkidSelectionWarning()
        {
            List<decimal> valid = state.SkidDistances.Where(d => d > 0).ToList();
            if (valid.Count == 0) return null;

            if (valid.Count == 1)
                return "Only 1 skid mark entered — add more measurements for a more reliable result.";

            SkidThreshold threshold = GetSkidSelectionThreshold();
            if (threshold == SkidThreshold.Longest)
                return "No skid marks are within 10% of each other — defaulting to the longest distance.";

            return null;
        }

        /// <summary>
        /// Returns the index of the selected skid distance.
        ///
        /// Each valid distance forms a cluster with all distances within the given
        /// relative threshold of it. The largest cluster wins, ties going to the cluster
        /// with the longest distance; the longest distance of that cluster is returned.
        /// Returns -1 if there are no valid distances.
        /// </summary>
        private static int SelectSkidDistanceIndex(List<decimal> distances, decimal threshold)
        {
            // Pairs each distance with its original index before filtering, so the returned index
            // also addresses the matching entry in SkidSpeeds.
            var valid = distances
                .Select((d, i) => (d, i))
                .Where(x => x.d > 0)
                .ToList();

            // -1 tells the callers there is nothing to select, and they turn it into 0.
            if (valid.Count == 0) return -1;
            if (valid.Count == 1) return valid[0].i;

            // Find the pivot with the most neighbours (tie-break: longest cluster)
            int bestCount = 0;
            // bestCount starts at 0, so the first pivot always replaces the initial choice.
            decimal bestMax = 0m;
            int bestIdx = valid[0].i;

            // The tolerance is relative to the pivot, not to the pair's maximum. For example,
            // [100, 103, 120] at 0.05: pivot 100 takes {100, 103}, pivot 103 takes the same set
            // with no larger max, and pivot 120 stands alone, so index 1 (103) is chosen. When no
            // two distances are close, every cluster has one member and the tie-break picks the
            // longest distance.
            foreach (var pivot in valid)
            {
                var cluster = valid
                    .Where(x => Math.Abs(x.d - pivot.d) / pivot.d <= threshold)
                    .ToList();

                decimal clusterMax = cluster.Max(x => x.d);

                if (cluster.Count > bestCount ||
                    (cluster.Count == bestCount && clusterMax > bestMax))
                {
                    bestCount = cluster.Count;
                    bestMax   = clusterMax;
                    // If the cluster maximum occurs more than once, First returns the earliest row
                    // holding it.
                    bestIdx   = cluster.First(x => x.d == clusterMax).i;
                }
            }

            return bestIdx;
        }

        /// <summary>
        /// The speed and distance selectors run the same threshold and index logic, so the speed
        /// always comes from the same row as the distance.
        /// </summary>
        private decimal SelectedSkidDistance()
        {
            SkidThreshold threshold = GetSkidSelectionThreshold();
            int sel = SelectSkidDistanceIndex(state.SkidDistances, threshold == SkidThreshold.TenPct ? 0.10m : 0.05m);
            return sel < 0 ? 0 : state.SkidDistances[sel];
        }

        private decimal SelectedSkidSpeed()
        {
            SkidThreshold threshold = GetSkidSelectionThreshold();
            int sel = SelectSkidDistanceIndex(state.SkidDistances, threshold == SkidThreshold.TenPct ? 0.10m : 0.05m);
            return sel < 0 ? 0 : state.SkidSpeeds[sel];
        }

        /// <summary>
        /// Both lists are extended together so they keep equal lengths for index-based binding.
        /// </summary>
        private void AddSkidRow()
        {
            state.SkidSpeeds.Add(0m);
            state.SkidDistances.Add(0m);
        }

        /// <summary>
        /// The pending index is cleared before removal, so the confirmation does not linger on
        /// whichever row shifts into that position.
        /// </summary>
        private void ConfirmRemoveSkidRow(int idx)
        {
            _pendingSkidDeleteIdx = null;
            RemoveSkidRow(idx);
        }

        private void RemoveSkidRow(int idx)
        {
            // Removes from both lists together, and never drops the last row.
            if (state.SkidDistances.Count > 1)
            {
                state.SkidSpeeds.RemoveAt(idx);
                state.SkidDistances.RemoveAt(idx);
            }
            // Recomputes even when nothing was removed, and in formula 11 the selected row may
            // change after a deletion.
            Formulate();
        }

        // ---------------- Child tab creation ----------------

        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            // The fragment renders TComponent with no parameters, as a fresh calculator inside the
            // new tab.
            var fragment = new RenderFragment(builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.CloseComponent();
            });

            // Links the new tab to the page that is active now, so that page becomes its parent.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, fragment);
        }

        // ---------------- Use Solution ----------------

        private async Task UseSolution()
        {
            // The parent title is read before invoking the callback so the confirmation can name
            // where the value went.
            _parentTabTitle = TabManager.GetActivePage()?.ParentPage?.Title ?? "parent formula";
            await CoefficientOfFrictionChanged.InvokeAsync(state.Result);
            _solutionApplied = true;
            // Renders right away so the confirmation shows during the 2.5-second wait; the second
            // call hides it once the delay ends.
            StateHasChanged();
            await Task.Delay(2500);
            _solutionApplied = false;
            StateHasChanged();
        }

        // ---------------- Variable drag-drop handlers ----------------

        private void OnDropF(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.F = v; dragService.EndDrag(); Formulate(); } }
        /// <summary>
        /// Each drop handler follows the same pattern: it acts only while a drag is active and the
        /// dragged value is a decimal, then stores it in one field, ends the drag and recomputes. A
        /// drag carrying another type is left running.
        /// </summary>
        private void OnDropMu(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Mu = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropN(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.N = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropGrade(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Grade = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropTheta(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Theta = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMu1(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Mu1 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropN1(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.N1 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMu2(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Mu2 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropN2(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.N2 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMuLF(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuLF = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropNLF(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NLF = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMuRF(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuRF = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropNRF(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NRF = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMuLR(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuLR = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropNLR(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NLR = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropMuRR(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuRR = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropNRR(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NRR = v; dragService.EndDrag(); Formulate(); } }
        /// <summary>
        /// The drag-sled handlers work the same way, and formula 10 returns 0 until W is non-zero.
        /// </summary>
        private void OnDropPullForce(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.PullForce = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropPullWeight(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.PullWeight = v; dragService.EndDrag(); Formulate(); } }
    }
}
