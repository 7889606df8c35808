/*
 * Renders the airborne fall-speed calculator, s = 2.73 × d / (cos θ × √(±h ± d × tan θ)), as a
 * routed Blazor component whose markup is written by hand in BuildRenderTree. Inputs live in a
 * SpeedFallState taken from the active tab page. Every way of editing them (typed values, the two
 * sign selects, and values dropped from the drag service) writes to that state and then calls
 * Formulate. Formulate either sets errorMessage or clears it and stores the speed from
 * SpeedFallCalc. Rendering reads errorMessage to choose between an error banner and the result
 * with its Save button, and it skips the step-by-step card on error. The step card and the saved
 * steps come from computed properties that recalculate each intermediate from state on every read,
 * so they follow the current inputs without any cached values.
 */
using Calculators;
using Calculators.Airborne;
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
    /// The class derives from ComponentBase directly and overrides BuildRenderTree itself, so every
    /// element, attribute and sequence number in the page is written out below rather than
    /// generated from markup.
    /// </summary>
    [Route("/SpeedFall")]
    public class SpeedFall : ComponentBase
    {
        /// <summary>
        /// Each component has one calculator instance. Formulate is its only caller, and it reaches
        /// the call only after the inputs pass every check.
        /// </summary>
        private SpeedFallCalc calc = new SpeedFallCalc();
        /// <summary>
        /// Assigned in OnInitialized before the first render. Every computed property, handler and
        /// render step below dereferences it, so none of them may run earlier.
        /// </summary>
        private SpeedFallState state = default!;
        /// <summary>
        /// Null means the inputs are valid or untouched. Any text makes the render show the banner
        /// in place of the result, the Save button and the step card.
        /// </summary>
        private string? errorMessage;
        /// <summary>
        /// These are the first 8 hex digits of a new Guid in "N" form (32 digits, no hyphens). The
        /// value is fixed for the life of this instance, so the label ids stay stable across
        /// renders.
        /// </summary>
        private string _id = Guid.NewGuid().ToString("N")[..8];
        /// <summary>
        /// Each select points at its label through aria-labelledby. The per-instance suffix keeps
        /// the ids distinct if more than one copy of the calculator is on the page.
        /// </summary>
        private string LandingLabelId => $"speedfall-landing-label-{_id}";
        private string TakeoffLabelId => $"speedfall-takeoff-label-{_id}";

        // Derived sign multipliers
        private decimal HSign => state.LandsLower ? 1m : -1m;
        /// <summary>
        /// The value is +1 for an uphill takeoff and −1 for downhill. It signs the d × tan θ term
        /// and is also applied to the angle entry when a variable is saved.
        /// </summary>
        private decimal DSign => state.TakeoffUphill ? 1m : -1m;

        // Derived trig values (for display)
        private decimal CosTheta => MathUtil.Truncate4((decimal)Math.Cos((double)state.AngleDegrees * Math.PI / 180.0));
        /// <summary>
        /// Both trig values convert degrees to radians in double and pass the result through
        /// MathUtil before display. For 30° the full values are about 0.866025 for the cosine and
        /// 0.577350 for the tangent.
        /// </summary>
        private decimal TanTheta => MathUtil.Truncate4((decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0));
        /// <summary>
        /// Only the magnitude is kept here; the sign is applied in Radicand, so the step card can
        /// print the sign symbol and this value side by side. For example, d = 10 and θ = 30° give
        /// about 5.77.
        /// </summary>
        private decimal DTanMagnitude => MathUtil.Truncate2(state.Distance * TanTheta);
        /// <summary>
        /// Same sum that Formulate tests, but built from the reduced display values, so it can
        /// differ slightly from the double value Formulate checks. For example, landing lower with
        /// an uphill takeoff, h = 5, d = 10 and θ = 30° give about 5 + 5.77 = 10.77.
        /// </summary>
        private decimal Radicand => MathUtil.Truncate2(HSign * state.Drop + DSign * DTanMagnitude);
        /// <summary>
        /// Returns 0 when the reduced radicand is not positive, so Math.Sqrt never receives a
        /// negative value in the display path. With 10.77 the root is about 3.28.
        /// </summary>
        private decimal SqrtVal => Radicand > 0m ? MathUtil.Truncate2((decimal)Math.Sqrt((double)Radicand)) : 0m;
        /// <summary>
        /// Continuing the example, 0.866 × 3.28 is about 2.84, which leaves s = 2.73 × 10 / 2.84 as
        /// the step before the result.
        /// </summary>
        private decimal Denominator => MathUtil.Truncate2(CosTheta * SqrtVal);

        /// <summary>
        /// An input still at zero is shown as its variable's letter, so an untouched field reads as
        /// the symbol in the substituted formula rather than as 0.
        /// </summary>
        private string DDisplay => state.Distance != 0m ? state.Distance.ToString() : "d";
        private string HDisplay => state.Drop != 0m ? state.Drop.ToString() : "h";
        private string ThetaDisplay => state.AngleDegrees != 0m ? state.AngleDegrees.ToString() : "θ";
        /// <summary>
        /// These signs use the Unicode minus character, matching the option labels of the selects,
        /// rather than an ASCII hyphen.
        /// </summary>
        private string HSignSym => state.LandsLower ? "+" : "−";
        private string DSignSym => state.TakeoffUphill ? "+" : "−";

        /// <summary>
        /// Runs once before the first render. Calling Formulate here makes the banner and the speed
        /// match state that was restored from the tab page.
        /// </summary>
        protected override void OnInitialized()
        {
            // The state is looked up on the active tab page under the calculator type's name, so
            // values entered earlier on that page come back. If there is no active page, or the
            // lookup yields null, a fresh state is used that is not attached to any page.
            state = TabManager.GetActivePage()?.GetOrCreateState<SpeedFallState>(ECalcType.SPEED_FALL.ToString())
                    ?? new SpeedFallState();
            Formulate();
        }

        private void OnLandingChanged(ChangeEventArgs e)
        {
            // Only the exact string "true" sets the flag; "false", any other value or a null value
            // clears it.
            state.LandsLower = e.Value?.ToString() == "true";
            Formulate();
        }

        private void OnTakeoffChanged(ChangeEventArgs e)
        {
            // Same string comparison as OnLandingChanged; only "true" marks the takeoff as uphill.
            state.TakeoffUphill = e.Value?.ToString() == "true";
            Formulate();
        }

        /// <summary>
        /// The checks run in a fixed order, and each error return exits before the calculator is
        /// called, so SpeedFallCalc only receives inputs with a usable cosine and a positive
        /// radicand.
        /// </summary>
        private void Formulate()
        {
            // This runs before the all-zero check, so a blank form with both selects set this way
            // still shows the error. Every error return here leaves state.Speed untouched. The
            // error banner then hides the Save button and the step card, so the old value is not
            // offered.
            if (!state.TakeoffUphill && !state.LandsLower)
            {
                errorMessage = "Taking off downhill and landing higher than the takeoff point is not physically possible. Please check your inputs.";
                return;
            }

            // Three zero inputs count as an untouched form: the error is cleared, the speed is
            // reset and nothing is calculated.
            if (state.Distance == 0m && state.Drop == 0m && state.AngleDegrees == 0m)
            {
                errorMessage = null;
                state.Speed = default;
                return;
            }

            // Recomputed in double rather than taken from CosTheta, so the checks use unreduced
            // values.
            double thetaRad = (double)state.AngleDegrees * Math.PI / 180.0;
            // In double, the cosine of π/2 is about 6e-17 rather than exactly 0, so a tolerance is
            // needed. The same test also rejects 270° and every other odd multiple of 90°.
            if (Math.Abs(Math.Cos(thetaRad)) < 1e-9)
            {
                errorMessage = "The angle is at or near 90 degrees, where cos θ is zero and the formula is undefined. Please check your inputs.";
                return;
            }

            // Example of a rejection: landing higher (h sign −1) with an uphill takeoff, h = 5, d
            // = 10 and θ = 20° give −5 + 10 × 0.364 ≈ −1.36, so the banner shows. At θ = 30° the
            // sum is about +0.77 and passes.
            double radicand = (double)(HSign * state.Drop) + (double)DSign * (double)state.Distance * Math.Tan(thetaRad);
            // Zero is rejected as well as negatives, because a zero root would make the
            // denominator zero.
            if (radicand <= 0)
            {
                errorMessage = "The value under the square root (±h ± d × tan θ) is zero or negative. Please check your inputs.";
                return;
            }

            // The message is cleared before the result is stored, so a banner left from an earlier
            // bad input disappears as soon as the inputs become valid.
            errorMessage = null;
            // The drop is passed already signed, and the grade sign travels as a separate argument
            // alongside an unsigned distance. The angle is passed as entered.
            state.Speed = calc.Calculate(state.Distance, HSign * state.Drop, state.AngleDegrees, DSign);
        }

        /// <summary>
        /// Reachable only from the Save button, which is rendered only while errorMessage is null.
        /// The saved speed is therefore the one set by the latest successful Formulate, or the
        /// default left by a blank-form reset.
        /// </summary>
        private void AddVariable()
        {
            // The saved entry holds the page title (or "Calculator" without an active page), the
            // name "Speed", the value, the page's tab state, the inputs and the steps. h is stored
            // with its landing sign and the angle with the takeoff-grade sign, while d is stored
            // as entered, all in "G" format.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    { "d", state.Distance.ToString("G") },
                    { "h", (HSign * state.Drop).ToString("G") },
                    { "a", (DSign * state.AngleDegrees).ToString("G") }
                },
                BuildSteps());
        }

        /// <summary>
        /// Text version of the step card, attached to the saved variable. It reads the same
        /// computed properties as the card, so it reflects the inputs at the moment Save is
        /// pressed. Its labels and order should be kept in step with the card rendered below.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA", Content = "s = 2.73 × d / ( cos θ × √( (±h) (±d) × tan θ ) )" },
            new FormulaStep { Label = "SUBSTITUTE", Content = $"s = 2.73 × {DDisplay} / ( cos {ThetaDisplay}° × √( {HSignSym}{HDisplay} {DSignSym} {DDisplay} × tan {ThetaDisplay}° ) )" },
            new FormulaStep { Label = "EVALUATE TRIG VALUES (cos θ, tan θ)", Content = $"cos {ThetaDisplay}° = {CosTheta}  tan {ThetaDisplay}° = {TanTheta}" },
            new FormulaStep { Label = "MULTIPLY (d × tan θ)", Content = $"s = 2.73 × {DDisplay} / ( {CosTheta} × √( {HSignSym}{HDisplay} {DSignSym} {DTanMagnitude} ) )" },
            new FormulaStep { Label = "ADD/SUBTRACT INSIDE RADICAL", Content = $"s = 2.73 × {DDisplay} / ( {CosTheta} × √( {Radicand} ) )" },
            new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"s = 2.73 × {DDisplay} / ( {CosTheta} × {SqrtVal} )" },
            new FormulaStep { Label = "MULTIPLY DENOMINATOR", Content = $"s = 2.73 × {DDisplay} / {Denominator}" },
            new FormulaStep { Label = "DIVIDE — RESULT", Content = $"s = {state.Speed}" }
        };

        /// <summary>
        /// Holds the value being dragged; the three drop handlers read it and end the drag.
        /// </summary>
        [Inject]
        private VariableDragService dragService { get; set; } = null!;

        /// <summary>
        /// Receives saved results from AddVariable.
        /// </summary>
        [Inject]
        private SavedVariablesService savedVariables { get; set; } = null!;

        /// <summary>
        /// Supplies both the state object and the title and tab state attached to saved variables.
        /// </summary>
        [Inject]
        private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Wired as the distance input's MouseUp. It acts only if a drag is in progress and its
        /// value is a decimal; otherwise nothing changes and the drag is left running.
        /// </summary>
        private void OnDropDistance(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.Distance = val;
                // EndDrag runs only after a decimal value has been taken, and before the
                // recalculation.
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same pattern as OnDropDistance, applied to the vertical height, which is stored in
        /// state.Drop.
        /// </summary>
        private void OnDropDrop(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.Drop = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same pattern again, applied to the takeoff angle.
        /// </summary>
        private void OnDropAngle(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.AngleDegrees = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Sequence numbers are literals that rise through the source. Blazor's diff matches frames
        /// by them, so new elements need fresh numbers, and existing ones should not be renumbered
        /// or shared between branches.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Airborne Speed (Fall)");
            builder.CloseComponent();
            // AddMarkupContent inserts raw HTML; these whitespace strings only reproduce markup
            // spacing.
            builder.AddMarkupContent(2, "\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            // Inputs column
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Horizontal Distance (ft)</label>\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            // DecimalInput receives the current value and reports edits through ValueChanged. The
            // callback is created with this component as its receiver, so the page re-renders
            // after state is updated and Formulate runs.
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.Distance);
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Distance = v;
                Formulate();
            }));
            // MouseUp on the input also serves as the drop target for dragged variables.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
            builder.AddComponentParameter(19, "AriaLabel", "Horizontal Distance (ft)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">d</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "field");
            builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Vertical Height (ft)</label>\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(28);
            builder.AddComponentParameter(29, "Value", state.Drop);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Drop = v;
                Formulate();
            }));
            builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDrop));
            builder.AddComponentParameter(32, "AriaLabel", "Vertical Height (ft)");
            builder.CloseComponent();
            builder.AddContent(33, " ");
            builder.AddMarkupContent(34, "<span class=\"variable-symbol\">h</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\n            ");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "field");
            builder.OpenElement(38, "span");
            builder.AddAttribute(39, "class", "calc-field-label");
            builder.AddAttribute(40, "id", LandingLabelId);
            builder.AddContent(41, "Landing Height");
            builder.CloseElement();
            builder.AddMarkupContent(42, "\n                ");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "calc-field-row");
            builder.OpenElement(45, "select");
            builder.AddAttribute(46, "aria-labelledby", LandingLabelId);
            // Changing the select writes the flag and recomputes. The option values are the
            // strings that OnLandingChanged compares against.
            builder.AddAttribute(47, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnLandingChanged));
            builder.OpenElement(48, "option");
            builder.AddAttribute(49, "value", "true");
            // Blazor leaves a false bool attribute out of the element, so only the option matching
            // state.LandsLower is marked selected.
            builder.AddAttribute(50, "selected", state.LandsLower);
            builder.AddContent(51, "Lands Lower (+h)");
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n                        ");
            builder.OpenElement(53, "option");
            builder.AddAttribute(54, "value", "false");
            builder.AddAttribute(55, "selected", !state.LandsLower);
            builder.AddMarkupContent(56, "Lands Higher (−h)");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(57, "\n            ");

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "field");
            builder.OpenElement(60, "span");
            builder.AddAttribute(61, "class", "calc-field-label");
            builder.AddAttribute(62, "id", TakeoffLabelId);
            builder.AddContent(63, "Takeoff Grade");
            builder.CloseElement();
            builder.AddMarkupContent(64, "\n                ");
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "calc-field-row");
            builder.OpenElement(67, "select");
            builder.AddAttribute(68, "aria-labelledby", TakeoffLabelId);
            // Works like the landing select, feeding OnTakeoffChanged, and its selected flags
            // follow state.TakeoffUphill.
            builder.AddAttribute(69, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnTakeoffChanged));
            builder.OpenElement(70, "option");
            builder.AddAttribute(71, "value", "true");
            builder.AddAttribute(72, "selected", state.TakeoffUphill);
            builder.AddContent(73, "Uphill (+d)");
            builder.CloseElement();
            builder.AddMarkupContent(74, "\n                        ");
            builder.OpenElement(75, "option");
            builder.AddAttribute(76, "value", "false");
            builder.AddAttribute(77, "selected", !state.TakeoffUphill);
            builder.AddMarkupContent(78, "Downhill (−d)");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(79, "\n            ");

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "field");
            builder.AddMarkupContent(82, "<label class=\"calc-field-label\">Takeoff Angle (Degrees)</label>\n                ");
            builder.OpenElement(83, "div");
            builder.AddAttribute(84, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(85);
            builder.AddComponentParameter(86, "Value", state.AngleDegrees);
            builder.AddComponentParameter(87, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.AngleDegrees = v;
                Formulate();
            }));
            builder.AddComponentParameter(88, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAngle));
            builder.AddComponentParameter(89, "AriaLabel", "Takeoff Angle (Degrees)");
            builder.CloseComponent();
            builder.AddContent(90, " ");
            builder.AddMarkupContent(91, "<span class=\"variable-symbol\">θ</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(92, "\n        ");

            // Result column
            builder.OpenElement(93, "div");
            builder.AddAttribute(94, "class", "col-lg-6");
            builder.AddMarkupContent(95, "<div class=\"calc-card-label\">Result</div>");
            // The banner and the result use separate sequence numbers, so the diff can tell the
            // two branches apart when the error state flips.
            if (errorMessage != null)
            {
                builder.OpenComponent<CalcErrorBanner>(96);
                builder.AddComponentParameter(97, "Message", errorMessage);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(98, "div");
                builder.AddAttribute(99, "class", "calc-result-formula");
                // role=status with aria-live=polite lets screen readers announce a new speed after
                // each edit.
                builder.AddAttribute(100, "role", "status");
                builder.AddAttribute(101, "aria-live", "polite");
                builder.AddMarkupContent(102, "<div class=\"formula-line\">s = 2.73 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (±h) (±d) × tan θ </span></span> )</div>\n                    ");
                builder.OpenElement(103, "div");
                builder.AddAttribute(104, "class", "formula-line result-line");
                builder.AddContent(105, "s = ");
                // Shows state.Speed as stored; after a blank-form reset it is the default value of
                // its type.
                builder.AddContent(106, state.Speed);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(107, "\n                ");
                builder.OpenElement(108, "button");
                // The button is hidden whenever errorMessage is set, so a speed left over from
                // before an error cannot be saved.
                builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
                builder.AddContent(110, "Save Variable");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // On error the inputs card is already closed, so returning here omits the step card
            // and leaves every opened element closed.
            if (errorMessage != null)
            {
                return;
            }

            // Step-by-step card
            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(113, "<div class=\"calc-card-label\">Step-by-Step</div>\n        ");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "pemdas-steps");
            // Step 1 is static, since the general formula does not change with the inputs.
            builder.AddMarkupContent(116, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                    <div class=\"formula-box\">s = 2.73 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (±h) (±d) × tan θ </span></span> )</div></div></div>\n            ");

            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "pemdas-step");
            builder.AddMarkupContent(119, "<div class=\"step-number\">2</div>\n                ");
            builder.OpenElement(120, "div");
            builder.AddAttribute(121, "class", "step-content");
            builder.AddMarkupContent(122, "<div class=\"step-label\">SUBSTITUTE</div>\n                    ");
            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "formula-box");
            builder.AddMarkupContent(125, "s = 2.73 × ");
            // AddContent writes text, so the values are HTML-encoded. Inputs still at zero appear
            // as their letters here.
            builder.AddContent(126, DDisplay);
            builder.AddContent(127, " / ( cos ");
            builder.AddContent(128, ThetaDisplay);
            builder.AddMarkupContent(129, "° × ");
            builder.OpenElement(130, "span");
            builder.AddAttribute(131, "class", "sqrt-wrapper");
            builder.AddMarkupContent(132, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(133, "span");
            builder.AddAttribute(134, "class", "sqrt-content");
            builder.AddContent(135, HSignSym);
            builder.AddContent(136, HDisplay);
            builder.AddContent(137, " ");
            builder.AddContent(138, DSignSym);
            builder.AddContent(139, " ");
            builder.AddContent(140, DDisplay);
            builder.AddMarkupContent(141, " × tan ");
            builder.AddContent(142, ThetaDisplay);
            builder.AddMarkupContent(143, "° ");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(144, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(145, "\n            ");

            builder.OpenElement(146, "div");
            builder.AddAttribute(147, "class", "pemdas-step");
            builder.AddMarkupContent(148, "<div class=\"step-number\">3</div>\n                ");
            builder.OpenElement(149, "div");
            builder.AddAttribute(150, "class", "step-content");
            builder.AddMarkupContent(151, "<div class=\"step-label\">EVALUATE TRIG VALUES (cos θ, tan θ)</div>\n                    ");
            builder.OpenElement(152, "div");
            builder.AddAttribute(153, "class", "formula-box");
            builder.AddContent(154, "cos ");
            builder.AddContent(155, ThetaDisplay);
            builder.AddMarkupContent(156, "° = ");
            // These are the reduced trig values. The later steps reuse the same properties, so
            // each step follows from the one above it.
            builder.AddContent(157, CosTheta);
            builder.AddContent(158, " \u00A0\u00A0 tan ");
            builder.AddContent(159, ThetaDisplay);
            builder.AddMarkupContent(160, "° = ");
            builder.AddContent(161, TanTheta);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(162, "\n            ");

            builder.OpenElement(163, "div");
            builder.AddAttribute(164, "class", "pemdas-step");
            builder.AddMarkupContent(165, "<div class=\"step-number\">4</div>\n                ");
            builder.OpenElement(166, "div");
            builder.AddAttribute(167, "class", "step-content");
            builder.AddMarkupContent(168, "<div class=\"step-label\">MULTIPLY (d × tan θ)</div>\n                    ");
            builder.OpenElement(169, "div");
            builder.AddAttribute(170, "class", "formula-box");
            builder.AddMarkupContent(171, "s = 2.73 × ");
            builder.AddContent(172, DDisplay);
            builder.AddContent(173, " / ( ");
            builder.AddContent(174, CosTheta);
            builder.AddMarkupContent(175, " × ");
            builder.OpenElement(176, "span");
            builder.AddAttribute(177, "class", "sqrt-wrapper");
            builder.AddMarkupContent(178, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(179, "span");
            builder.AddAttribute(180, "class", "sqrt-content");
            builder.AddContent(181, HSignSym);
            builder.AddContent(182, HDisplay);
            builder.AddContent(183, " ");
            builder.AddContent(184, DSignSym);
            builder.AddContent(185, " ");
            // Only the magnitude of d × tan θ is shown; the sign symbol printed before it carries
            // the direction.
            builder.AddContent(186, DTanMagnitude);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(187, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(188, "\n            ");

            builder.OpenElement(189, "div");
            builder.AddAttribute(190, "class", "pemdas-step");
            builder.AddMarkupContent(191, "<div class=\"step-number\">5</div>\n                ");
            builder.OpenElement(192, "div");
            builder.AddAttribute(193, "class", "step-content");
            builder.AddMarkupContent(194, "<div class=\"step-label\">ADD/SUBTRACT INSIDE RADICAL</div>\n                    ");
            builder.OpenElement(195, "div");
            builder.AddAttribute(196, "class", "formula-box");
            builder.AddMarkupContent(197, "s = 2.73 × ");
            builder.AddContent(198, DDisplay);
            builder.AddContent(199, " / ( ");
            builder.AddContent(200, CosTheta);
            builder.AddMarkupContent(201, " × ");
            builder.OpenElement(202, "span");
            builder.AddAttribute(203, "class", "sqrt-wrapper");
            builder.AddMarkupContent(204, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(205, "span");
            builder.AddAttribute(206, "class", "sqrt-content");
            // Already signed, with both HSign and DSign applied, so no sign symbols are printed
            // here.
            builder.AddContent(207, Radicand);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(208, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(209, "\n            ");

            builder.OpenElement(210, "div");
            builder.AddAttribute(211, "class", "pemdas-step");
            builder.AddMarkupContent(212, "<div class=\"step-number\">6</div>\n                ");
            builder.OpenElement(213, "div");
            builder.AddAttribute(214, "class", "step-content");
            builder.AddMarkupContent(215, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\n                    ");
            builder.OpenElement(216, "div");
            builder.AddAttribute(217, "class", "formula-box");
            builder.AddMarkupContent(218, "s = 2.73 × ");
            builder.AddContent(219, DDisplay);
            builder.AddContent(220, " / ( ");
            builder.AddContent(221, CosTheta);
            builder.AddMarkupContent(222, " × ");
            // Shows 0 if the reduced radicand is not positive.
            builder.AddContent(223, SqrtVal);
            builder.AddContent(224, " )");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(225, "\n            ");

            builder.OpenElement(226, "div");
            builder.AddAttribute(227, "class", "pemdas-step");
            builder.AddMarkupContent(228, "<div class=\"step-number\">7</div>\n                ");
            builder.OpenElement(229, "div");
            builder.AddAttribute(230, "class", "step-content");
            builder.AddMarkupContent(231, "<div class=\"step-label\">MULTIPLY DENOMINATOR</div>\n                    ");
            builder.OpenElement(232, "div");
            builder.AddAttribute(233, "class", "formula-box");
            builder.AddMarkupContent(234, "s = 2.73 × ");
            builder.AddContent(235, DDisplay);
            builder.AddContent(236, " / ");
            // The product of the displayed cosine and root.
            builder.AddContent(237, Denominator);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(238, "\n            ");

            builder.OpenElement(239, "div");
            builder.AddAttribute(240, "class", "pemdas-step");
            builder.AddMarkupContent(241, "<div class=\"step-number\">8</div>\n                ");
            builder.OpenElement(242, "div");
            builder.AddAttribute(243, "class", "step-content");
            builder.AddMarkupContent(244, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                    ");
            builder.OpenElement(245, "div");
            builder.AddAttribute(246, "class", "formula-box result");
            builder.AddContent(247, "s = ");
            // The final value is state.Speed from SpeedFallCalc, not a division of the
            // intermediates displayed above.
            builder.AddContent(248, state.Speed);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the step list and then the step card.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
