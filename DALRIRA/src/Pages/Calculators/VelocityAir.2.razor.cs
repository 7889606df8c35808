/*
 * Renders a Blazor calculator page that works out airborne velocity over an angled surface from a
 * horizontal distance, a vertical drop and a grade ratio. Two radio choices set the signs of the
 * drop and the grade. Every input change writes to a shared VelocityAirState and then calls
 * Formulate, whether it is typed into a DecimalInput, picked on a radio button or dropped from a
 * drag. Formulate guards the denominator and asks VelocityAirCalc for the result. The page then
 * re-renders a seven-step worked solution from computed properties that recalculate the
 * intermediate values on every render. State comes from the active tab in OnInitialized, and Save
 * Variable stores the result with its signed inputs and the steps as text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALRIRA.Shared;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Calculators.Airborne;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// The class builds its whole view in code in BuildRenderTree instead of in markup, and it is
    /// reachable at this route.
    /// </summary>
    [Route("/VelocityAir")]
    public class VelocityAir : ComponentBase
    {
        /// <summary>
        /// Supplies values dragged in from elsewhere; the three drop handlers read IsDragging and
        /// CurrentValue and call EndDrag. Injected properties are set by the framework before
        /// OnInitialized, so the null! initialisers only silence nullable warnings.
        /// </summary>
        [Inject] private VariableDragService       dragService    { get; set; } = null!;
        [Inject] private SavedVariablesService     savedVariables { get; set; } = null!;
        [Inject] private ITabManager               TabManager     { get; set; } = null!;

        /// <summary>
        /// Only Calculate is called on it, always with distance and the signed h and m.
        /// </summary>
        private global::Calculators.Airborne.VelocityAirCalc calc   = new();
        /// <summary>
        /// Null until OnInitialized. Every member dereferences it with !, relying on Blazor running
        /// OnInitialized before the first render and before any event handler.
        /// </summary>
        private VelocityAirState?                             state;
        /// <summary>
        /// The first 8 hex characters of a new Guid ("N" format has no hyphens). It suffixes the
        /// radio group names so two calculators on one page do not share a group.
        /// </summary>
        private string                                        _id   = Guid.NewGuid().ToString("N")[..8];

        // Sign from state booleans
        private decimal SignedM => state!.TakeoffUphill ? state.GradeRatio : -state.GradeRatio;
        /// <summary>
        /// Each stored value is multiplied by +1 or −1 according to its boolean. For example,
        /// GradeRatio 0.1 with TakeoffUphill false gives SignedM −0.1, and Drop 5 with LandsLower
        /// true gives SignedH 5.
        /// </summary>
        private decimal SignedH => state!.LandsLower    ? state.Drop       : -state.Drop;

        // Display: show symbol instead of raw "0" when input is empty
        private string DisplayD => state!.Distance    == 0 ? "d" : state!.Distance.ToString();
        /// <summary>
        /// While GradeRatio is 0 the steps show the letter with the chosen sign, "m" or "−m",
        /// instead of 0; once a value is entered they show SignedM. DisplayD needs no sign branch
        /// because distance carries no direction.
        /// </summary>
        private string DisplayM => state!.GradeRatio==0 ? (state.TakeoffUphill ? "m" : "−m") : SignedM.ToString();
        private string DisplayH => state!.Drop        == 0 ? (state.LandsLower    ? "h" : "−h") : SignedH.ToString();

        /// <summary>
        /// Squares the unsigned GradeRatio, which equals the square of SignedM, and rounds to 6
        /// places for display; for example, 0.1 gives 0.01.
        /// </summary>
        private decimal MSquared      => Math.Round(state!.GradeRatio * state.GradeRatio, 6);
        /// <summary>
        /// Math.Sqrt only takes double, so the value goes from decimal to double and back and is
        /// rounded again to 6 places. For example, 1 + 0.01 = 1.01 gives 1.004988.
        /// </summary>
        private decimal Sqrt1PlusMSq  => Math.Round((decimal)Math.Sqrt((double)(1m + MSquared)), 6);
        /// <summary>
        /// The denominator radicand with signs applied, rounded to 4 places. With d 100, m 0.1
        /// uphill and h 10 lands lower it is 10 + 100 × 0.1 = 20; with m downhill it is 10 − 10 =
        /// 0.
        /// </summary>
        private decimal HplusDM       => Math.Round(SignedH + state!.Distance * SignedM, 4);
        /// <summary>
        /// Returns 0 instead of taking the root of zero or a negative number; the double root of a
        /// negative is NaN, and casting NaN to decimal throws OverflowException mid-render. For
        /// example, 20 gives 4.472136.
        /// </summary>
        private decimal SqrtDenom     => HplusDM <= 0 ? 0m : Math.Round((decimal)Math.Sqrt((double)HplusDM), 6);
        /// <summary>
        /// With d 100 and Sqrt1PlusMSq 1.004988 this is 401 × 1.004988 = 403.000188, which rounds
        /// to 403.0002. It is built from already rounded pieces for display only; the final step
        /// shows Velocity from calc.Calculate, not this quotient.
        /// </summary>
        private decimal NumeratorProd => Math.Round(4.01m * state!.Distance * Sqrt1PlusMSq, 4);

        /// <summary>
        /// Sequence numbers are fixed literals in source order, because Blazor's diff matches
        /// frames by them; a new element needs its own unique numbers. The tree holds an
        /// inputs-and-result card followed by a step-by-step card.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Page title component, followed by the inputs card whose left column holds the
            // variables.
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Airborne Velocity (Angled Surface)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

            // Each of the three numeric fields follows the same pattern: a DecimalInput fed from
            // state, a ValueChanged callback that writes back and recomputes, and a MouseUp
            // callback that accepts a dragged value.
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Horizontal Distance (ft)</label>\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state!.Distance);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after it runs, so the new Velocity and steps appear without a StateHasChanged call.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state!.Distance = v;
                Formulate();
            }));
            // Releasing a drag over the field raises MouseUp, and OnDropDistance takes the dragged
            // value only if a drag is active.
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
            builder.OpenComponent<DecimalInput>(27);
            builder.AddComponentParameter(28, "Value", state!.Drop);
            builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state!.Drop = v;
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
            builder.OpenComponent<DecimalInput>(39);
            builder.AddComponentParameter(40, "Value", state!.GradeRatio);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state!.GradeRatio = v;
                Formulate();
            }));
            builder.AddComponentParameter(42, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropGradeRatio));
            builder.CloseComponent();
            builder.AddContent(43, " ");
            builder.AddMarkupContent(44, "<span class=\"variable-symbol\">m</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(45, "\n    ");

            // The sign radios: both inputs in a group share a name so the browser keeps only one
            // checked, and checked is driven from state so each re-render reflects the stored
            // choice.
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
            builder.AddAttribute(57, "name", "takeoff-" + _id);
            builder.AddAttribute(58, "checked", state!.TakeoffUphill);
            // Change fires only on the radio that becomes checked, so each handler assigns a fixed
            // true or false instead of toggling.
            builder.AddAttribute(59, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
            {
                state!.TakeoffUphill = true;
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
            builder.AddAttribute(67, "checked", !state!.TakeoffUphill);
            builder.AddAttribute(68, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
            {
                state!.TakeoffUphill = false;
                Formulate();
            }));
            builder.CloseElement();
            builder.AddMarkupContent(69, " Downhill\n                ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(70, "\n    ");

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
            // Same pattern for the landing side, which sets the sign of h through LandsLower.
            builder.AddAttribute(83, "checked", state!.LandsLower);
            builder.AddAttribute(84, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
            {
                state!.LandsLower = true;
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
            builder.AddAttribute(92, "checked", !state!.LandsLower);
            builder.AddAttribute(93, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () =>
            {
                state!.LandsLower = false;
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

            // Right column: the symbolic formula, the live result line and the Save Variable
            // button.
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "col-lg-6");
            builder.AddMarkupContent(98, "<div class=\"calc-card-label\">Result</div>\n            ");
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "calc-result-formula");
            // Static markup; only the result line below it changes with the inputs.
            builder.AddMarkupContent(101, "<div class=\"formula-line\">V = 4.01 × d × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 1 + m² </span></span> / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × m </span></span></div>\n                ");
            builder.OpenElement(102, "div");
            builder.AddAttribute(103, "class", "formula-line result-line");
            builder.AddContent(104, "V = ");
            // This shows whatever Velocity the state holds, which is reset to its default when the
            // denominator guard in Formulate skips a recalculation.
            builder.AddContent(105, (object?)state!.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(106, "\n            ");
            builder.OpenElement(107, "button");
            builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(109, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(110, "\n");

            // Step-by-step card. Each step reads the computed properties again on every render, so
            // all seven track the latest state.
            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(113, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "pemdas-steps");
            builder.AddMarkupContent(116, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">V = 4.01 × d × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 1 + m² </span></span> / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × m </span></span></div></div></div>\n        ");

            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "pemdas-step");
            builder.AddMarkupContent(119, "<div class=\"step-number\">2</div>\n            ");
            builder.OpenElement(120, "div");
            builder.AddAttribute(121, "class", "step-content");
            builder.AddMarkupContent(122, "<div class=\"step-label\">SUBSTITUTE</div>\n                ");
            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "formula-box");
            builder.AddMarkupContent(125, "V = 4.01 × ");
            // Thanks to the Display properties, step 2 keeps the letters d, m and h for inputs
            // still at 0, so it reads like the formula until values are entered.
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
            builder.AddMarkupContent(156, "V = 4.01 × ");
            builder.AddContent(157, DisplayD);
            builder.AddMarkupContent(158, " × ");
            builder.OpenElement(159, "span");
            builder.AddAttribute(160, "class", "sqrt-wrapper");
            builder.AddMarkupContent(161, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(162, "span");
            builder.AddAttribute(163, "class", "sqrt-content");
            builder.AddContent(164, " 1 + ");
            // Step 3 evaluates only m²; the denominator still shows the substituted h + d × m
            // terms.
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
            builder.AddMarkupContent(186, "V = 4.01 × ");
            builder.AddContent(187, DisplayD);
            builder.AddMarkupContent(188, " × ");
            // Step 4 evaluates the numerator root and shows the signed, rounded radicand, so an
            // unusable value such as −5 is visible here.
            builder.AddContent(189, Sqrt1PlusMSq);
            builder.AddContent(190, " / ");
            builder.OpenElement(191, "span");
            builder.AddAttribute(192, "class", "sqrt-wrapper");
            builder.AddMarkupContent(193, "<span class=\"sqrt-symbol\">√</span>");
            builder.OpenElement(194, "span");
            builder.AddAttribute(195, "class", "sqrt-content");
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
            builder.AddMarkupContent(206, "V = 4.01 × ");
            builder.AddContent(207, DisplayD);
            builder.AddMarkupContent(208, " × ");
            builder.AddContent(209, Sqrt1PlusMSq);
            builder.AddContent(210, " / ");
            // SqrtDenom is 0 whenever HplusDM is 0 or less. Steps 5 and 6 then show a division by
            // 0, while Formulate has already reset Velocity to its default.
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
            builder.AddContent(221, "V = ");
            // NumeratorProd over SqrtDenom, for example 403.0002 / 4.472136 for the sample inputs
            // traced at NumeratorProd.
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
            builder.AddContent(234, "V = ");
            // The same Velocity value as the result line in the inputs card.
            builder.AddContent(235, (object?)state!.Velocity);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Apart from the default reset, this is the only place Velocity is written. Every input
        /// path calls it after updating state, and OnInitialized does not, so a loaded state shows
        /// its stored Velocity until an input changes.
        /// </summary>
        private void Formulate()
        {
            // Velocity is only recomputed when h + d × m is positive, because the formula takes
            // its square root as a divisor. Zero would divide by zero and a negative value has no
            // real root. Otherwise Velocity is reset to its default, so the result and step 7 never
            // show a value from earlier inputs.
            if (SignedH + state!.Distance * SignedM <= 0) { state.Velocity = default; return; }
            // Direction reaches the calculator only through the signs of the h and m arguments;
            // distance is passed as stored.
            state.Velocity = calc.Calculate(state.Distance, SignedH, SignedM);
        }

        /// <summary>
        /// Runs once before the first render, so state is set before any member dereferences it.
        /// </summary>
        protected override void OnInitialized()
        {
            // Asks the active tab page for its state under the VELOCITY_AIR key, creating it if
            // needed. With no active page a new VelocityAirState is used that no page holds.
            state = TabManager.GetActivePage()?.GetOrCreateState<VelocityAirState>(ECalcType.VELOCITY_AIR.ToString())
                    ?? new VelocityAirState();
        }

        /// <summary>
        /// Button handler that records the current result along with the context needed to show how
        /// it was reached.
        /// </summary>
        private void AddVariable()
        {
            // Falls back to the title "Calculator" when there is no active page. h and gr are
            // stored signed in "G" format so the chosen directions are kept, and the steps are
            // built at click time from the current values.
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Velocity",
                state!.Velocity,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["d"]  = state.Distance.ToString("G"),
                    ["h"]  = SignedH.ToString("G"),
                    ["gr"] = SignedM.ToString("G")
                },
                BuildSteps());
        }

        /// <summary>
        /// Text form of the seven rendered steps for saving. Unlike the page, it substitutes
        /// numbers directly, so zero inputs appear as 0 rather than letters, and its EVALUATE m²
        /// line already shows the combined HplusDM.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA",                Content = "V = 4.01 × d × √( 1 + m² ) / √( h + d × m )" },
            new() { Label = "SUBSTITUTE",             Content = $"V = 4.01 × {state!.Distance} × √( 1 + {SignedM}² ) / √( {SignedH} + {state.Distance} × {SignedM} )" },
            new() { Label = "EVALUATE m²",            Content = $"V = 4.01 × {state!.Distance} × √( 1 + {MSquared} ) / √( {HplusDM} )" },
            new() { Label = "EVALUATE √( 1 + m² )",   Content = $"V = 4.01 × {state!.Distance} × {Sqrt1PlusMSq} / √( {HplusDM} )" },
            new() { Label = "EVALUATE √( h + d × m )", Content = $"V = 4.01 × {state!.Distance} × {Sqrt1PlusMSq} / {SqrtDenom}" },
            new() { Label = "MULTIPLY NUMERATOR",     Content = $"V = {NumeratorProd} / {SqrtDenom}" },
            new() { Label = "DIVIDE — RESULT",        Content = $"V = {state!.Velocity}" }
        };

        /// <summary>
        /// Drop target for the distance field, called on every mouse-up over it.
        /// </summary>
        private void OnDropDistance(MouseEventArgs _)
        {
            // Plain clicks and mouse-ups with no drag in progress leave state untouched.
            if (!dragService.IsDragging) return;
            // If the dragged value is not a decimal, nothing is written and the drag is not ended
            // here.
            if (dragService.CurrentValue is decimal v)
            {
                state!.Distance = v;
                // The drag is ended before recomputing, so the service no longer reports a drag
                // when the re-render runs.
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same drop handling for the drop field. The dropped value replaces Drop and its sign is
        /// still applied from LandsLower.
        /// </summary>
        private void OnDropDrop(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal v)
            {
                state!.Drop = v;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same drop handling for the grade field. The dropped value replaces GradeRatio and its
        /// sign is still applied from TakeoffUphill.
        /// </summary>
        private void OnDropGradeRatio(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal v)
            {
                state!.GradeRatio = v;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
