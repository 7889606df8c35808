/*
 * A Blazor page that computes airborne speed over an angled surface. It shows the formula s = 2.73
 * × d × √(1 + m²) / √(h + d × m) and builds its markup with a hand-written render tree. The inputs
 * (distance, drop, grade ratio) and two direction choices live in a SpeedAirState that
 * OnInitialized takes from the active tab page. Each typed value, radio change or dropped drag
 * value writes into that state and then calls Formulate, which updates state.Speed through the
 * external calculator. Derived properties recompute the intermediate values for the step-by-step
 * card. AddVariable stores the result, inputs and steps through the saved-variables service.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// Makes the component reachable at the "/SpeedAir" URL.
/// </summary>
[Route("/SpeedAir")]
public class SpeedAir : ComponentBase
{
    /// <summary>
    /// Holds the value being dragged between calculators; the OnDrop handlers read it and end the
    /// drag.
    /// </summary>
    [Inject] VariableDragService dragService { get; set; }
    /// <summary>
    /// Receives results that the Save Variable button stores.
    /// </summary>
    [Inject] SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Supplies the active tab page, which provides this calculator's state in OnInitialized and
    /// the title and tab state for saved variables in AddVariable.
    /// </summary>
    [Inject] ITabManager TabManager { get; set; }

    /// <summary>
    /// Does the actual speed calculation. Formulate passes it the distance and the signed h and m,
    /// never the raw Drop and GradeRatio.
    /// </summary>
    global::Calculators.Airborne.SpeedAirCalc calc = new();
    /// <summary>
    /// Eight hex characters from a new GUID, appended to the radio-group names. Each component
    /// instance then gets its own "takeoff-…" and "landing-…" groups, and two copies on one page
    /// cannot uncheck each other's radios.
    /// </summary>
    private string _id = Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Stays null until OnInitialized assigns it. Blazor runs OnInitialized before the first
    /// BuildRenderTree, so the render code can read it without a check.
    /// </summary>
    private SpeedAirState state;

    /// <summary>
    /// Applies the takeoff direction as a sign: uphill keeps GradeRatio as entered and downhill
    /// negates it. For example, 0.25 with Downhill gives −0.25. A negative entry is flipped the
    /// same way.
    /// </summary>
    decimal SignedM => state.TakeoffUphill ? state.GradeRatio : -state.GradeRatio;
    /// <summary>
    /// Applies the landing direction as a sign: Lands Lower keeps Drop positive and Lands Higher
    /// negates it. For example, 5 with Lands Higher gives −5.
    /// </summary>
    decimal SignedH => state.LandsLower ? state.Drop : -state.Drop;

    /// <summary>
    /// Shows the symbol "d" instead of a number while the distance is zero, so the substitute steps
    /// read as the plain formula until a value is entered.
    /// </summary>
    string DisplayD => state.Distance == 0 ? "d" : state.Distance.ToString();
    /// <summary>
    /// While the grade is zero, shows the symbol "m" or "−m" (a Unicode minus) to match the takeoff
    /// radio. Otherwise shows the signed value.
    /// </summary>
    string DisplayM => state.GradeRatio == 0
        ? (state.TakeoffUphill ? "m" : "−m")
        : SignedM.ToString();
    /// <summary>
    /// Same placeholder rule for the drop: "h" or "−h" while zero, otherwise the signed drop.
    /// </summary>
    string DisplayH => state.Drop == 0
        ? (state.LandsLower ? "h" : "−h")
        : SignedH.ToString();

    /// <summary>
    /// Squares the unsigned GradeRatio, since the sign cannot change the square, and rounds to 6
    /// places for display. For example, 0.25 gives 0.0625.
    /// </summary>
    decimal MSquared => Math.Round(state.GradeRatio * state.GradeRatio, 6);
    /// <summary>
    /// Goes through double because decimal has no square root, then rounds back to 6 places. For
    /// example, 1 + 0.0625 = 1.0625 gives 1.030776.
    /// </summary>
    decimal Sqrt1PlusMSq => Math.Round((decimal)Math.Sqrt((double)(1m + MSquared)), 6);
    /// <summary>
    /// The radicand of the denominator, using the signed h and m and rounded to 4 places. For
    /// example, d = 40, h = 5 (Lands Lower), m = 0.25 (Uphill) gives 5 + 40 × 0.25 = 15.
    /// </summary>
    decimal HplusDM => Math.Round(SignedH + state.Distance * SignedM, 4);
    /// <summary>
    /// Falls back to 0 when the radicand is zero or negative. Math.Sqrt of a negative returns NaN,
    /// and casting NaN to decimal throws, so the guard keeps rendering from failing on such inputs.
    /// For 15 this gives 3.872983.
    /// </summary>
    decimal SqrtDenom => HplusDM > 0
        ? Math.Round((decimal)Math.Sqrt((double)HplusDM), 6)
        : 0m;
    /// <summary>
    /// The displayed numerator, built from the already-rounded Sqrt1PlusMSq. With the example
    /// values, 2.73 × 40 × 1.030776 rounds to 112.5607. Speed itself comes from calc, not from
    /// these display properties.
    /// </summary>
    decimal NumeratorProd => Math.Round(2.73m * state.Distance * Sqrt1PlusMSq, 4);

    /// <summary>
    /// Renders three parts in order: the inputs card, the result column with the Save button, then
    /// the step-by-step card. The sequence numbers are fixed literals that Blazor's diff uses to
    /// match frames between renders. New frames need their own unique literal rather than a
    /// computed or reused one.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Page heading, rendered through the shared FormulaHeading component.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Airborne Speed (Angled Surface)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n");

        // Inputs card. Its grid row holds the variables column and, further down, the result
        // column.
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Horizontal Distance (ft)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        // Two-way binding by hand: Value feeds the current state and ValueChanged writes back,
        // then recomputes. The callback is created with this as receiver, so Blazor re-renders the
        // component after it runs.
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Distance);
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Distance = v;
            Formulate();
        }));
        // The mouse-up on the field doubles as the drop target for a value dragged from elsewhere.
        // OnDropDistance ignores it unless a decimal drag is in progress.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">d</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\n            ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Vertical Drop (ft)</label>\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        // Drop input, wired the same way as distance but writing state.Drop, which stays unsigned
        // until SignedH applies the landing direction.
        builder.OpenComponent<DecimalInput>(27);
        builder.AddComponentParameter(28, "Value", state.Drop);
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Drop = v;
            Formulate();
        }));
        builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDrop));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">h</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(33, "\n            ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "field");
        builder.AddMarkupContent(36, "<label class=\"calc-field-label\">Grade Ratio (decimal)</label>\n                ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "calc-field-row variable-drop");
        // Grade input, wired the same way. It stores the unsigned ratio and the takeoff radios
        // supply the sign.
        builder.OpenComponent<DecimalInput>(39);
        builder.AddComponentParameter(40, "Value", state.GradeRatio);
        builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.GradeRatio = v;
            Formulate();
        }));
        builder.AddComponentParameter(42, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropGradeRatio));
        builder.CloseComponent();
        builder.AddContent(43, " ");
        builder.AddMarkupContent(44, "<span class=\"variable-symbol\">m</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(45, "\n    ");

        // Takeoff direction group. Its two radios set TakeoffUphill to true or false, which flips
        // the sign in SignedM.
        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "field");
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "row");
        builder.AddMarkupContent(50, "<div class=\"col-4\"><label>Takeoff Slope (decimal)</label></div>\n            ");
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "col-8");
        builder.OpenElement(53, "label");
        builder.AddAttribute(54, "class", "radio-label");
        builder.OpenElement(55, "input");
        builder.AddAttribute(56, "type", "radio");
        // Both radios share this name, so the browser keeps only one checked. The checked
        // attributes below are driven from state, so the view follows TakeoffUphill after each
        // render.
        builder.AddAttribute(57, "name", "takeoff-" + _id);
        builder.AddAttribute(58, "checked", state.TakeoffUphill);
        // A radio raises change only when it becomes checked, so each handler sets a fixed value
        // instead of reading the event.
        builder.AddAttribute(59, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
        {
            state.TakeoffUphill = true;
            Formulate();
        }));
        builder.CloseElement();
        builder.AddMarkupContent(60, " Uphill\n                ");
        builder.CloseElement();
        builder.AddMarkupContent(61, "\n                ");
        builder.OpenElement(62, "label");
        builder.AddAttribute(63, "class", "radio-label");
        builder.OpenElement(64, "input");
        builder.AddAttribute(65, "type", "radio");
        builder.AddAttribute(66, "name", "takeoff-" + _id);
        builder.AddAttribute(67, "checked", !state.TakeoffUphill);
        builder.AddAttribute(68, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
        {
            state.TakeoffUphill = false;
            Formulate();
        }));
        builder.CloseElement();
        builder.AddMarkupContent(69, " Downhill\n                ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(70, "\n    ");

        // Landing direction group. It sets LandsLower, which flips the sign in SignedH.
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "field");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "row");
        builder.AddMarkupContent(75, "<div class=\"col-4\"><label>Landing Height (ft)</label></div>\n            ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "col-8");
        builder.OpenElement(78, "label");
        builder.AddAttribute(79, "class", "radio-label");
        builder.OpenElement(80, "input");
        builder.AddAttribute(81, "type", "radio");
        builder.AddAttribute(82, "name", "landing-" + _id);
        builder.AddAttribute(83, "checked", state.LandsLower);
        builder.AddAttribute(84, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
        {
            state.LandsLower = true;
            Formulate();
        }));
        builder.CloseElement();
        builder.AddMarkupContent(85, " Lands Lower\n                ");
        builder.CloseElement();
        builder.AddMarkupContent(86, "\n                ");
        builder.OpenElement(87, "label");
        builder.AddAttribute(88, "class", "radio-label");
        builder.OpenElement(89, "input");
        builder.AddAttribute(90, "type", "radio");
        builder.AddAttribute(91, "name", "landing-" + _id);
        builder.AddAttribute(92, "checked", !state.LandsLower);
        builder.AddAttribute(93, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
        {
            state.LandsLower = false;
            Formulate();
        }));
        builder.CloseElement();
        builder.AddMarkupContent(94, " Lands Higher\n                ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(95, "\n        ");

        // Result column: the static formula, the current speed and the save button.
        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "col-lg-6");
        builder.AddMarkupContent(98, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "calc-result-formula");
        builder.AddMarkupContent(101, "<div class=\"formula-line\">s = 2.73 × d × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 1 + m² </span></span> / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × m </span></span></div>\n                ");
        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "formula-line result-line");
        builder.AddContent(104, "s = ");
        // Shows state.Speed, which Formulate resets to its default when h + d × m is not positive.
        builder.AddContent(105, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(106, "\n            ");
        builder.OpenElement(107, "button");
        // Saves the current result together with its inputs and steps through AddVariable.
        builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(109, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(110, "\n");

        // Step-by-step card. It mirrors the seven entries produced by BuildSteps, but for display
        // it uses placeholder symbols while values are zero.
        builder.OpenElement(111, "div");
        builder.AddAttribute(112, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(113, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(114, "div");
        builder.AddAttribute(115, "class", "pemdas-steps");
        builder.AddMarkupContent(116, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">s = 2.73 × d × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 1 + m² </span></span> / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × m </span></span></div></div></div>\n        ");

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "pemdas-step");
        builder.AddMarkupContent(119, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "step-content");
        builder.AddMarkupContent(122, "<div class=\"step-label\">SUBSTITUTE</div>\n                ");
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "formula-box");
        builder.AddMarkupContent(125, "s = 2.73 × ");
        // The SUBSTITUTE step uses the Display* properties, so zero inputs appear as d, m or h.
        builder.AddContent(126, DisplayD);
        builder.AddMarkupContent(127, " × ");
        builder.OpenElement(128, "span");
        builder.AddAttribute(129, "class", "sqrt-wrapper");
        builder.AddMarkupContent(130, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(131, "span");
        builder.AddAttribute(132, "class", "sqrt-content");
        builder.AddContent(133, " 1 + ");
        builder.AddContent(134, DisplayM);
        builder.AddMarkupContent(135, "² ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(136, " / ");
        builder.OpenElement(137, "span");
        builder.AddAttribute(138, "class", "sqrt-wrapper");
        builder.AddMarkupContent(139, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(140, "span");
        builder.AddAttribute(141, "class", "sqrt-content");
        builder.AddContent(142, DisplayH);
        builder.AddContent(143, " + ");
        builder.AddContent(144, DisplayD);
        builder.AddMarkupContent(145, " × ");
        builder.AddContent(146, DisplayM);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(147, "\n        ");

        builder.OpenElement(148, "div");
        builder.AddAttribute(149, "class", "pemdas-step");
        builder.AddMarkupContent(150, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(151, "div");
        builder.AddAttribute(152, "class", "step-content");
        builder.AddMarkupContent(153, "<div class=\"step-label\">EVALUATE m²</div>\n                ");
        builder.OpenElement(154, "div");
        builder.AddAttribute(155, "class", "formula-box");
        builder.AddMarkupContent(156, "s = 2.73 × ");
        builder.AddContent(157, DisplayD);
        builder.AddMarkupContent(158, " × ");
        builder.OpenElement(159, "span");
        builder.AddAttribute(160, "class", "sqrt-wrapper");
        builder.AddMarkupContent(161, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(162, "span");
        builder.AddAttribute(163, "class", "sqrt-content");
        builder.AddContent(164, " 1 + ");
        // From this step on, numbers replace the symbols piece by piece, each from its own rounded
        // property.
        builder.AddContent(165, MSquared);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(166, " / ");
        builder.OpenElement(167, "span");
        builder.AddAttribute(168, "class", "sqrt-wrapper");
        builder.AddMarkupContent(169, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(170, "span");
        builder.AddAttribute(171, "class", "sqrt-content");
        builder.AddContent(172, DisplayH);
        builder.AddContent(173, " + ");
        builder.AddContent(174, DisplayD);
        builder.AddMarkupContent(175, " × ");
        builder.AddContent(176, DisplayM);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(177, "\n        ");

        builder.OpenElement(178, "div");
        builder.AddAttribute(179, "class", "pemdas-step");
        builder.AddMarkupContent(180, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(181, "div");
        builder.AddAttribute(182, "class", "step-content");
        builder.AddMarkupContent(183, "<div class=\"step-label\">EVALUATE √( 1 + m² )</div>\n                ");
        builder.OpenElement(184, "div");
        builder.AddAttribute(185, "class", "formula-box");
        builder.AddMarkupContent(186, "s = 2.73 × ");
        builder.AddContent(187, DisplayD);
        builder.AddMarkupContent(188, " × ");
        builder.AddContent(189, Sqrt1PlusMSq);
        builder.AddContent(190, " / ");
        builder.OpenElement(191, "span");
        builder.AddAttribute(192, "class", "sqrt-wrapper");
        builder.AddMarkupContent(193, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(194, "span");
        builder.AddAttribute(195, "class", "sqrt-content");
        // Shows the rounded radicand, which can be zero or negative here when Formulate has
        // rejected the inputs.
        builder.AddContent(196, HplusDM);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(197, "\n        ");

        builder.OpenElement(198, "div");
        builder.AddAttribute(199, "class", "pemdas-step");
        builder.AddMarkupContent(200, "<div class=\"step-number\">5</div>\n            ");
        builder.OpenElement(201, "div");
        builder.AddAttribute(202, "class", "step-content");
        builder.AddMarkupContent(203, "<div class=\"step-label\">EVALUATE √( h + d × m )</div>\n                ");
        builder.OpenElement(204, "div");
        builder.AddAttribute(205, "class", "formula-box");
        builder.AddMarkupContent(206, "s = 2.73 × ");
        builder.AddContent(207, DisplayD);
        builder.AddMarkupContent(208, " × ");
        builder.AddContent(209, Sqrt1PlusMSq);
        builder.AddContent(210, " / ");
        // Shows 0 instead of a root when the radicand is not positive, as set by SqrtDenom.
        builder.AddContent(211, SqrtDenom);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(212, "\n        ");

        builder.OpenElement(213, "div");
        builder.AddAttribute(214, "class", "pemdas-step");
        builder.AddMarkupContent(215, "<div class=\"step-number\">6</div>\n            ");
        builder.OpenElement(216, "div");
        builder.AddAttribute(217, "class", "step-content");
        builder.AddMarkupContent(218, "<div class=\"step-label\">MULTIPLY NUMERATOR</div>\n                ");
        builder.OpenElement(219, "div");
        builder.AddAttribute(220, "class", "formula-box");
        builder.AddContent(221, "s = ");
        // Shows the numerator already multiplied out. The division result in the next step is
        // state.Speed, not NumeratorProd / SqrtDenom.
        builder.AddContent(222, NumeratorProd);
        builder.AddContent(223, " / ");
        builder.AddContent(224, SqrtDenom);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(225, "\n        ");

        builder.OpenElement(226, "div");
        builder.AddAttribute(227, "class", "pemdas-step");
        builder.AddMarkupContent(228, "<div class=\"step-number\">7</div>\n            ");
        builder.OpenElement(229, "div");
        builder.AddAttribute(230, "class", "step-content");
        builder.AddMarkupContent(231, "<div class=\"step-label\">DIVIDE</div>\n                ");
        builder.OpenElement(232, "div");
        builder.AddAttribute(233, "class", "formula-box result");
        builder.AddContent(234, "s = ");
        builder.AddContent(235, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Runs after every change to the inputs or directions. Each caller is an EventCallback, so
    /// Blazor re-renders after it returns and the new Speed appears.
    /// </summary>
    void Formulate()
    {
        // The calculator is called only when h + d × m is positive, because a zero term would
        // divide by zero and a negative one has no real root. Otherwise state.Speed is reset to
        // its default.
        if (SignedH + state.Distance * SignedM <= 0)
        {
            state.Speed = default;
            return;
        }
        // With d = 40, h = 5 (Lands Lower) and m = 0.25 (Uphill), the check gives 15 > 0 and calc
        // receives (40, 5, 0.25). Switching to Downhill gives 5 − 10 = −5, so Speed is reset
        // instead.
        state.Speed = calc.Calculate(state.Distance, SignedH, SignedM);
    }

    protected override void OnInitialized()
    {
        // Takes the state stored on the active page under this calculator's type name. With no
        // active page, it uses a new state that belongs to no page.
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedAirState>(ECalcType.SpeedAir.ToString()) ?? new SpeedAirState();
    }

    void AddVariable()
    {
        // Saves under the page title, or "Calculator" when no page is active, with name "Speed".
        // The input dictionary stores signed h and m (m under key "gr") in "G" format. Downhill
        // 0.25, for example, is saved as "-0.25".
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Speed",
            state.Speed,
            TabManager.GetActivePage()?.TabState,
            new() { ["d"] = state.Distance.ToString("G"), ["h"] = SignedH.ToString("G"), ["gr"] = SignedM.ToString("G") },
            BuildSteps());
    }

    /// <summary>
    /// Text form of the seven rendered steps for the saved variable. The SUBSTITUTE line prints the
    /// signed numbers directly, so zero inputs appear as 0 rather than as symbols.
    /// </summary>
    List<FormulaStep> BuildSteps() => new()
    {
        new() { Label = "FORMULA", Content = "s = 2.73 × d × √( 1 + m² ) / √( h + d × m )" },
        new() { Label = "SUBSTITUTE", Content = $"s = 2.73 × {state.Distance} × √( 1 + {SignedM}² ) / √( {SignedH} + {state.Distance} × {SignedM} )" },
        new() { Label = "EVALUATE m²", Content = $"s = 2.73 × {state.Distance} × √( 1 + {MSquared} ) / √( {HplusDM} )" },
        new() { Label = "EVALUATE √( 1 + m² )", Content = $"s = 2.73 × {state.Distance} × {Sqrt1PlusMSq} / √( {HplusDM} )" },
        new() { Label = "EVALUATE √( h + d × m )", Content = $"s = 2.73 × {state.Distance} × {Sqrt1PlusMSq} / {SqrtDenom}" },
        new() { Label = "MULTIPLY NUMERATOR", Content = $"s = {NumeratorProd} / {SqrtDenom}" },
        new() { Label = "DIVIDE — RESULT", Content = $"s = {state.Speed}" },
    };

    /// <summary>
    /// Applies a dropped value only when a drag is active and its value is a decimal. Any other
    /// mouse-up on the field leaves the state alone. The drag is ended before recalculating.
    /// </summary>
    void OnDropDistance(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Distance = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Drop handler for the vertical drop field, with the same conditions as OnDropDistance. It
    /// writes the unsigned Drop, so the landing radio still decides its sign.
    /// </summary>
    void OnDropDrop(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Drop = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Drop handler for the grade field, with the same conditions. It writes the unsigned
    /// GradeRatio, so the takeoff radio still decides its sign.
    /// </summary>
    void OnDropGradeRatio(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.GradeRatio = v;
            dragService.EndDrag();
            Formulate();
        }
    }

}
