/*
 * Renders the airborne-speed calculator for an angled surface and recomputes its result whenever
 * an input changes. Inputs live in a SpeedAirState taken from the active tab. Every input path
 * (typed value, drag-and-drop, the three select lists) writes to that state and then calls
 * Formulate. Formulate validates the inputs and either sets errorMessage or stores the value
 * returned by SpeedAirCalc.Calculate in state.Speed. BuildRenderTree then draws the inputs, the
 * result or an error banner, and, only when there is no error, an eight-step worked solution. The
 * figures in those steps come from truncated computed properties rather than from the calculator,
 * and BuildSteps produces the same eight steps as text for saving.
 */
using Calculators;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Reachable at /SpeedAir through the route attribute. Its whole UI is emitted by the hand-written
/// BuildRenderTree below.
/// </summary>
[Route("/SpeedAir")]
public class SpeedAir : ComponentBase
{
    /// <summary>
    /// Holds the value being dragged. Each of the four OnDrop handlers reads CurrentValue from it
    /// and then calls EndDrag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = null!;
    /// <summary>
    /// Receives the current Speed, its inputs and the worked steps when the user presses Save
    /// Variable (see AddVariable).
    /// </summary>
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    /// <summary>
    /// Asked for the active page in OnInitialized for state lookup and in AddVariable for the title
    /// and TabState. GetActivePage may return null, and every use here guards it with ?..
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// Performs the actual speed calculation. Calculate is called only after every check in
    /// Formulate passes, so the calculator never sees the rejected input combinations.
    /// </summary>
    private global::Calculators.Airborne.SpeedAirCalc calc = new();
    /// <summary>
    /// Assigned in OnInitialized before the first render. Every computed property below
    /// dereferences it, so none of them may be read earlier.
    /// </summary>
    private SpeedAirState state = null!;
    /// <summary>
    /// Non-null means the last Formulate rejected the inputs. BuildRenderTree then shows a banner
    /// in place of the result and skips the step card.
    /// </summary>
    private string? errorMessage;
    /// <summary>
    /// First 8 of the 32 hex digits of a new GUID, giving each component instance its own suffix so
    /// two rendered instances never share the label ids below.
    /// </summary>
    private string _id = Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Each of these ids serves as both the id of a label span and the aria-labelledby of its
    /// select, which is why both come from one property.
    /// </summary>
    private string LandingLabelId => "speedair-landing-label-" + _id;
    private string TakeoffLabelId => "speedair-takeoff-label-" + _id;
    private string AngleModeLabelId => "speedair-anglemode-label-" + _id;

    // s = 2.73 × d / (cos θ × √((±h) (±d) × tan θ))
    private decimal EffectiveTheta =>
        state.UseGradeInput
            ? MathUtil.Truncate4((decimal)(Math.Atan((double)state.GradeRatio) * 180.0 / Math.PI))
            : state.ThetaDegrees;

    /// <summary>
    /// Sign applied to the height: landing lower adds h under the root and landing higher subtracts
    /// it. EffectiveTheta above converts a grade ratio to degrees through atan; for example, grade
    /// 0.5 gives about 26.565° before MathUtil.Truncate4.
    /// </summary>
    private decimal HSign => state.LandsLower ? 1 : -1;
    /// <summary>
    /// Sign applied to d × tan θ: uphill adds it and downhill subtracts it. With both signs at −1
    /// the radicand is negative for any positive inputs, which Formulate rejects up front.
    /// </summary>
    private decimal DSign => state.TakeoffUphill ? 1 : -1;

    /// <summary>
    /// CosTheta, TanTheta and the properties through Denominator serve only the step-by-step
    /// display. Each intermediate is truncated before the next one uses it, so they follow the
    /// displayed arithmetic rather than the value stored in state.Speed.
    /// </summary>
    private decimal CosTheta => MathUtil.Truncate4((decimal)Math.Cos((double)EffectiveTheta * Math.PI / 180.0));
    private decimal TanTheta => MathUtil.Truncate4((decimal)Math.Tan((double)EffectiveTheta * Math.PI / 180.0));
    /// <summary>
    /// Unsigned product d × tan θ; DSignSym shows its sign separately, and Radicand applies it.
    /// Example: d = 100 and θ = 30° give tan ≈ 0.5773 and a product of about 57.73.
    /// </summary>
    private decimal DTanMagnitude => MathUtil.Truncate2(state.Distance * TanTheta);
    /// <summary>
    /// Signed sum under the root. With the example above, landing lower with h = 10 on an uphill
    /// takeoff gives 10 + 57.73 = 67.73, while landing higher gives −10 + 57.73 = 47.73.
    /// </summary>
    private decimal Radicand => MathUtil.Truncate2(HSign * state.Drop + DSign * DTanMagnitude);
    /// <summary>
    /// A non-positive radicand yields 0 instead of reaching Math.Sqrt, whose NaN result would throw
    /// when cast to decimal. Continuing the example, √67.73 ≈ 8.2298.
    /// </summary>
    private decimal SqrtVal => Radicand > 0
        ? MathUtil.Truncate2((decimal)Math.Sqrt((double)Radicand))
        : 0;
    /// <summary>
    /// cos θ × √radicand, about 0.8660 × 8.22 ≈ 7.12 for the running example.
    /// </summary>
    private decimal Denominator => MathUtil.Truncate2(CosTheta * SqrtVal);

    /// <summary>
    /// A zero input is shown as its symbol so an untouched form shows the formula in letters. A
    /// genuine zero entry, including 0°, is shown the same way.
    /// </summary>
    private string DDisplay => state.Distance == 0 ? "d" : state.Distance.ToString();
    private string HDisplay => state.Drop == 0 ? "h" : state.Drop.ToString();
    private string ThetaDisplay => EffectiveTheta == 0 ? "θ" : EffectiveTheta.ToString();
    /// <summary>
    /// The minus here is the typographic − character, matching the option labels, not an ASCII
    /// hyphen.
    /// </summary>
    private string HSignSym => state.LandsLower ? "+" : "−";
    private string DSignSym => state.TakeoffUphill ? "+" : "−";

    /// <summary>
    /// Validates the inputs and updates state.Speed; every input handler and OnInitialized call it
    /// after changing state. On each rejecting branch errorMessage is set and state.Speed keeps
    /// whatever value it already had.
    /// </summary>
    private void Formulate()
    {
        // Runs before the empty-form check, so this combination shows its error even while every
        // number is still zero.
        if (!state.TakeoffUphill && !state.LandsLower)
        {
            errorMessage = "Taking off downhill and landing higher than the takeoff point is not physically possible. Please check your inputs.";
            return;
        }

        // In grade mode the degree field is ignored and vice versa, so only the visible angle
        // input counts toward an empty form.
        decimal angleInput = state.UseGradeInput ? state.GradeRatio : state.ThetaDegrees;
        // An untouched form (all inputs zero) clears any error and returns without calculating.
        // The page then shows the symbolic placeholders, and Speed is reset to match the empty
        // inputs.
        if (state.Distance == 0 && state.Drop == 0 && angleInput == 0)
        {
            errorMessage = null;
            state.Speed = default;
            return;
        }

        double thetaRad = (double)EffectiveTheta * Math.PI / 180.0;
        // Uses the untruncated double angle: 90°, 270° and their equivalents make cos θ zero and
        // the division undefined. atan maps any grade ratio into (−90°, 90°), so in grade mode
        // only a very large ratio can reach this branch.
        if (Math.Abs(Math.Cos(thetaRad)) < 1e-9)
        {
            errorMessage = "The angle is at or near 90 degrees, where cos θ is zero and the formula is undefined. Please check your inputs.";
            return;
        }

        // Computed from untruncated doubles rather than from Radicand, so validation does not
        // depend on the two-decimal display value. Zero is rejected as well, because it would make
        // the denominator zero.
        double radicandRaw = (double)(HSign * state.Drop) + (double)DSign * (double)state.Distance * Math.Tan(thetaRad);
        if (radicandRaw <= 0)
        {
            errorMessage = "The value under the square root (±h ± d × tan θ) is zero or negative. Please check your inputs.";
            return;
        }

        errorMessage = null;
        // The height goes in already signed, the distance goes in unsigned, and the takeoff sign
        // is passed separately as DSign; the angle is in degrees.
        state.Speed = calc.Calculate(state.Distance, HSign * state.Drop, EffectiveTheta, DSign);
    }

    protected override void OnInitialized()
    {
        // State comes from the active page under the calculator type's name, so the inputs belong
        // to that tab. When there is no active page, a new SpeedAirState is used and is held only
        // by this instance.
        state = TabManager.GetActivePage()?
            .GetOrCreateState<SpeedAirState>(ECalcType.SPEED_AIR.ToString())
            ?? new SpeedAirState();
        // Recomputes from the restored inputs before the first render, so Speed and errorMessage
        // match them.
        Formulate();
    }

    private void OnLandingChanged(ChangeEventArgs e)
    {
        // The select posts its option value as a string. Only "true" selects lands-lower; null or
        // any other value selects lands-higher.
        state.LandsLower = e.Value?.ToString() == "true";
        Formulate();
    }

    private void OnTakeoffChanged(ChangeEventArgs e)
    {
        // Same string test as OnLandingChanged: "true" means uphill and anything else means
        // downhill.
        state.TakeoffUphill = e.Value?.ToString() == "true";
        Formulate();
    }

    private void OnAngleModeChanged(ChangeEventArgs e)
    {
        // "true" switches to grade input. The other angle field keeps its stored value and is
        // simply unused while hidden.
        state.UseGradeInput = e.Value?.ToString() == "true";
        Formulate();
    }

    /// <summary>
    /// Saves the current Speed under the active tab's title, or under "Calculator" when there is
    /// none. The inputs are saved as they enter the formula: h carries HSign and theta carries
    /// DSign, so a downhill 30° takeoff is saved as −30. The step list is rebuilt from the current
    /// state at the moment of saving.
    /// </summary>
    private void AddVariable() =>
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Speed",
            state.Speed,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "d", state.Distance.ToString("G") },
                { "h", (HSign * state.Drop).ToString("G") },
                { "theta", (DSign * EffectiveTheta).ToString("G") }
            },
            BuildSteps());

    /// <summary>
    /// Text form of the eight steps drawn by the step card in BuildRenderTree, built from the same
    /// display properties. A change to either one needs the same change in the other, so that saved
    /// steps keep matching the screen.
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new FormulaStep { Label = "FORMULA", Content = "s = 2.73 × d / ( cos θ × √( (±h) (±d) × tan θ ) )" },
        new FormulaStep { Label = "SUBSTITUTE", Content = $"s = 2.73 × {DDisplay} / ( cos {ThetaDisplay}° × √( {HSignSym}{HDisplay} {DSignSym} {DDisplay} × tan {ThetaDisplay}° ) )" },
        new FormulaStep { Label = "EVALUATE TRIG VALUES (cos θ, tan θ)", Content = $"cos {ThetaDisplay}° = {CosTheta}  tan {ThetaDisplay}° = {TanTheta}" },
        new FormulaStep { Label = "MULTIPLY (d × tan θ)", Content = $"s = 2.73 × {DDisplay} / ( {CosTheta} × √( {HSignSym}{HDisplay} {DSignSym} {DTanMagnitude} ) )" },
        new FormulaStep { Label = "ADD/SUBTRACT INSIDE RADICAL", Content = $"s = 2.73 × {DDisplay} / ( {CosTheta} × √( {Radicand} ) )" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"s = 2.73 × {DDisplay} / ( {CosTheta} × {SqrtVal} )" },
        new FormulaStep { Label = "MULTIPLY DENOMINATOR", Content = $"s = 2.73 × {DDisplay} / {Denominator}" },
        new FormulaStep { Label = "DIVIDE — RESULT", Content = $"s = {state.Speed}" },
    ];

    /// <summary>
    /// Drop targets for a dragged value. While the drag service reports a drag with a value, that
    /// value replaces the field, the drag is ended and the result is recomputed; otherwise the
    /// mouse-up is ignored. The four handlers differ only in the field they write.
    /// </summary>
    private void OnDropDistance(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Distance = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDrop(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.Drop = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropGradeRatio(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.GradeRatio = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropTheta(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.ThetaDegrees = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }

    /// <summary>
    /// Sequence numbers are fixed literals that the renderer uses to diff successive renders, so
    /// each call site keeps its own number. The grade and degree branches use separate ranges,
    /// 101–120 and 121–132, so switching angle mode replaces one subtree with the other.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Airborne Speed (Angled Surface)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n");

        // The outer card holds a row with two columns, inputs on the left and the result on the
        // right. The three closing calls after the result column end that column, the row and then
        // the card.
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
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Distance);
        // Typing writes straight into state and recomputes. The MouseUp parameter lets the same
        // field also act as a drop target for a dragged variable.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.Distance = v; Formulate(); }));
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
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.Drop = v; Formulate(); }));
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
        // The label is a span rather than a label element, so the select is tied to it through
        // aria-labelledby using the per-instance id.
        builder.AddAttribute(40, "id", LandingLabelId);
        builder.AddContent(41, "Landing Height");
        builder.CloseElement();
        builder.AddMarkupContent(42, "\n                ");
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "calc-field-row");
        builder.OpenElement(45, "select");
        builder.AddAttribute(46, "aria-labelledby", LandingLabelId);
        builder.AddAttribute(47, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnLandingChanged));
        builder.OpenElement(48, "option");
        builder.AddAttribute(49, "value", "true");
        // A bool attribute value is written only when true, so exactly one option carries
        // selected, matching state.LandsLower.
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
        builder.OpenElement(82, "span");
        builder.AddAttribute(83, "class", "calc-field-label");
        builder.AddAttribute(84, "id", AngleModeLabelId);
        builder.AddContent(85, "Angle Input");
        builder.CloseElement();
        builder.AddMarkupContent(86, "\n                ");
        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "calc-field-row");
        builder.OpenElement(89, "select");
        builder.AddAttribute(90, "aria-labelledby", AngleModeLabelId);
        builder.AddAttribute(91, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnAngleModeChanged));
        builder.OpenElement(92, "option");
        builder.AddAttribute(93, "value", "false");
        builder.AddAttribute(94, "selected", !state.UseGradeInput);
        builder.AddContent(95, "Enter Angle (Degrees)");
        builder.CloseElement();
        builder.AddMarkupContent(96, "\n                        ");
        builder.OpenElement(97, "option");
        builder.AddAttribute(98, "value", "true");
        builder.AddAttribute(99, "selected", state.UseGradeInput);
        builder.AddContent(100, "Enter Grade (m)");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Only the active angle input is rendered. In grade mode the derived angle appears beneath
        // it, shown as θ when the ratio is zero.
        if (state.UseGradeInput)
        {
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", "field");
            builder.AddMarkupContent(103, "<label class=\"calc-field-label\">Grade Ratio (decimal)</label>\n                    ");
            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(106);
            builder.AddComponentParameter(107, "Value", state.GradeRatio);
            builder.AddComponentParameter(108, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.GradeRatio = v; Formulate(); }));
            builder.AddComponentParameter(109, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropGradeRatio));
            builder.AddComponentParameter(110, "AriaLabel", "Grade Ratio (decimal)");
            builder.CloseComponent();
            builder.AddContent(111, " ");
            builder.AddMarkupContent(112, "<span class=\"variable-symbol\">m</span>");
            builder.CloseElement();
            builder.AddMarkupContent(113, "\n                    ");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "calc-result-formula");
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "formula-line");
            builder.AddMarkupContent(118, "θ = ");
            builder.AddContent(119, ThetaDisplay);
            builder.AddMarkupContent(120, "°");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "field");
            builder.AddMarkupContent(123, "<label class=\"calc-field-label\">Launch Angle (Degrees)</label>\n                    ");
            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(126);
            builder.AddComponentParameter(127, "Value", state.ThetaDegrees);
            builder.AddComponentParameter(128, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.ThetaDegrees = v; Formulate(); }));
            builder.AddComponentParameter(129, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropTheta));
            builder.AddComponentParameter(130, "AriaLabel", "Launch Angle (Degrees)");
            builder.CloseComponent();
            builder.AddContent(131, " ");
            builder.AddMarkupContent(132, "<span class=\"variable-symbol\">θ</span>");
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(133, "\n        ");

        // Result column
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "col-lg-6");
        builder.AddMarkupContent(136, "<div class=\"calc-card-label\">Result</div>");
        // The error banner and the result are exclusive. The Save Variable button only appears
        // with a valid result, so AddVariable never runs while an error is shown.
        if (errorMessage != null)
        {
            builder.OpenComponent<CalcErrorBanner>(137);
            builder.AddComponentParameter(138, "Message", errorMessage);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(139, "div");
            builder.AddAttribute(140, "class", "calc-result-formula");
            builder.AddAttribute(141, "role", "status");
            builder.AddAttribute(142, "aria-live", "polite");
            // This line is static; the live value is in the line below it, inside a polite live
            // region so screen readers announce each new speed.
            builder.AddMarkupContent(143, "<div class=\"formula-line\">s = 2.73 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (±h) (±d) × tan θ </span></span> )</div>\n                    ");
            builder.OpenElement(144, "div");
            builder.AddAttribute(145, "class", "formula-line result-line");
            builder.AddContent(146, "s = ");
            builder.AddContent(147, state.Speed);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(148, "\n                ");
            builder.OpenElement(149, "button");
            builder.AddAttribute(150, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(151, "Save Variable");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Without a valid result the step card is left out, so its intermediate properties are
        // evaluated only for inputs that Formulate accepted.
        if (errorMessage != null)
        {
            return;
        }

        // Step-by-step card
        builder.OpenElement(152, "div");
        // Step 1 is fixed markup. Steps 2–8 substitute the display properties in the same order as
        // BuildSteps.
        builder.AddAttribute(153, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(154, "<div class=\"calc-card-label\">Step-by-Step</div>\n        ");
        builder.OpenElement(155, "div");
        builder.AddAttribute(156, "class", "pemdas-steps");
        builder.AddMarkupContent(157, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                    <div class=\"formula-box\">s = 2.73 × d / ( cos θ × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (±h) (±d) × tan θ </span></span> )</div></div></div>\n            ");

        builder.OpenElement(158, "div");
        builder.AddAttribute(159, "class", "pemdas-step");
        builder.AddMarkupContent(160, "<div class=\"step-number\">2</div>\n                ");
        builder.OpenElement(161, "div");
        builder.AddAttribute(162, "class", "step-content");
        builder.AddMarkupContent(163, "<div class=\"step-label\">SUBSTITUTE</div>\n                    ");
        builder.OpenElement(164, "div");
        builder.AddAttribute(165, "class", "formula-box");
        // Any zero input is substituted as its symbol, through DDisplay, HDisplay and
        // ThetaDisplay.
        builder.AddMarkupContent(166, "s = 2.73 × ");
        builder.AddContent(167, DDisplay);
        builder.AddContent(168, " / ( cos ");
        builder.AddContent(169, ThetaDisplay);
        builder.AddMarkupContent(170, "° × ");
        builder.OpenElement(171, "span");
        builder.AddAttribute(172, "class", "sqrt-wrapper");
        builder.AddMarkupContent(173, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(174, "span");
        builder.AddAttribute(175, "class", "sqrt-content");
        builder.AddContent(176, HSignSym);
        builder.AddContent(177, HDisplay);
        builder.AddContent(178, " ");
        builder.AddContent(179, DSignSym);
        builder.AddContent(180, " ");
        builder.AddContent(181, DDisplay);
        builder.AddMarkupContent(182, " × tan ");
        builder.AddContent(183, ThetaDisplay);
        builder.AddMarkupContent(184, "° ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(185, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(186, "\n            ");

        builder.OpenElement(187, "div");
        builder.AddAttribute(188, "class", "pemdas-step");
        builder.AddMarkupContent(189, "<div class=\"step-number\">3</div>\n                ");
        builder.OpenElement(190, "div");
        builder.AddAttribute(191, "class", "step-content");
        builder.AddMarkupContent(192, "<div class=\"step-label\">EVALUATE TRIG VALUES (cos θ, tan θ)</div>\n                    ");
        builder.OpenElement(193, "div");
        builder.AddAttribute(194, "class", "formula-box");
        builder.AddContent(195, "cos ");
        builder.AddContent(196, ThetaDisplay);
        builder.AddMarkupContent(197, "° = ");
        builder.AddContent(198, CosTheta);
        // Non-breaking spaces keep a visible gap between the cos and tan values, which a run of
        // ordinary spaces would collapse to one in HTML.
        builder.AddContent(199, " \u00A0\u00A0 tan ");
        builder.AddContent(200, ThetaDisplay);
        builder.AddMarkupContent(201, "° = ");
        builder.AddContent(202, TanTheta);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(203, "\n            ");

        builder.OpenElement(204, "div");
        builder.AddAttribute(205, "class", "pemdas-step");
        builder.AddMarkupContent(206, "<div class=\"step-number\">4</div>\n                ");
        builder.OpenElement(207, "div");
        builder.AddAttribute(208, "class", "step-content");
        builder.AddMarkupContent(209, "<div class=\"step-label\">MULTIPLY (d × tan θ)</div>\n                    ");
        builder.OpenElement(210, "div");
        builder.AddAttribute(211, "class", "formula-box");
        builder.AddMarkupContent(212, "s = 2.73 × ");
        builder.AddContent(213, DDisplay);
        builder.AddContent(214, " / ( ");
        builder.AddContent(215, CosTheta);
        builder.AddMarkupContent(216, " × ");
        builder.OpenElement(217, "span");
        builder.AddAttribute(218, "class", "sqrt-wrapper");
        builder.AddMarkupContent(219, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(220, "span");
        builder.AddAttribute(221, "class", "sqrt-content");
        builder.AddContent(222, HSignSym);
        builder.AddContent(223, HDisplay);
        builder.AddContent(224, " ");
        builder.AddContent(225, DSignSym);
        builder.AddContent(226, " ");
        // Shows the unsigned product with the sign symbol beside it; the sign is folded in at step
        // 5.
        builder.AddContent(227, DTanMagnitude);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(228, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(229, "\n            ");

        builder.OpenElement(230, "div");
        builder.AddAttribute(231, "class", "pemdas-step");
        builder.AddMarkupContent(232, "<div class=\"step-number\">5</div>\n                ");
        builder.OpenElement(233, "div");
        builder.AddAttribute(234, "class", "step-content");
        builder.AddMarkupContent(235, "<div class=\"step-label\">ADD/SUBTRACT INSIDE RADICAL</div>\n                    ");
        builder.OpenElement(236, "div");
        builder.AddAttribute(237, "class", "formula-box");
        builder.AddMarkupContent(238, "s = 2.73 × ");
        builder.AddContent(239, DDisplay);
        builder.AddContent(240, " / ( ");
        builder.AddContent(241, CosTheta);
        builder.AddMarkupContent(242, " × ");
        builder.OpenElement(243, "span");
        builder.AddAttribute(244, "class", "sqrt-wrapper");
        builder.AddMarkupContent(245, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(246, "span");
        builder.AddAttribute(247, "class", "sqrt-content");
        // Signed total under the root, for example 67.73 in the running example.
        builder.AddContent(248, Radicand);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(249, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(250, "\n            ");

        builder.OpenElement(251, "div");
        builder.AddAttribute(252, "class", "pemdas-step");
        builder.AddMarkupContent(253, "<div class=\"step-number\">6</div>\n                ");
        builder.OpenElement(254, "div");
        builder.AddAttribute(255, "class", "step-content");
        builder.AddMarkupContent(256, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\n                    ");
        builder.OpenElement(257, "div");
        builder.AddAttribute(258, "class", "formula-box");
        builder.AddMarkupContent(259, "s = 2.73 × ");
        builder.AddContent(260, DDisplay);
        builder.AddContent(261, " / ( ");
        builder.AddContent(262, CosTheta);
        builder.AddMarkupContent(263, " × ");
        // SqrtVal, about 8.22 in the running example. It reads 0 for any non-positive Radicand.
        builder.AddContent(264, SqrtVal);
        builder.AddContent(265, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(266, "\n            ");

        builder.OpenElement(267, "div");
        builder.AddAttribute(268, "class", "pemdas-step");
        builder.AddMarkupContent(269, "<div class=\"step-number\">7</div>\n                ");
        builder.OpenElement(270, "div");
        builder.AddAttribute(271, "class", "step-content");
        builder.AddMarkupContent(272, "<div class=\"step-label\">MULTIPLY DENOMINATOR</div>\n                    ");
        builder.OpenElement(273, "div");
        builder.AddAttribute(274, "class", "formula-box");
        builder.AddMarkupContent(275, "s = 2.73 × ");
        builder.AddContent(276, DDisplay);
        builder.AddContent(277, " / ");
        // Product of the truncated cos θ and square root, just over 7.1 in the example.
        builder.AddContent(278, Denominator);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(279, "\n            ");

        builder.OpenElement(280, "div");
        builder.AddAttribute(281, "class", "pemdas-step");
        builder.AddMarkupContent(282, "<div class=\"step-number\">8</div>\n                ");
        builder.OpenElement(283, "div");
        builder.AddAttribute(284, "class", "step-content");
        builder.AddMarkupContent(285, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                    ");
        builder.OpenElement(286, "div");
        builder.AddAttribute(287, "class", "formula-box result");
        builder.AddContent(288, "s = ");
        // Shows the value Formulate stored from the calculator, not a figure recomputed from the
        // step 7 denominator.
        builder.AddContent(289, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
