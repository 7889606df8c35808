/*
 * Renders a Blazor calculator page that finds a speed from two pairs of x and y components and a
 * weight, and shows the working step by step. The render tree is built by hand. Each of the five
 * inputs writes into a SpeedVeh2State object and then calls Formulate, which passes the values to
 * SpeedVeh2Calc and stores the answer in state.Speed. The state comes from the active tab page in
 * OnInitialized, which Blazor runs before the first render; BuildRenderTree needs it because it
 * reads state directly. The step display works out its middle values from the helper properties at
 * the end, and takes only the final line from state.Speed. A value being dragged can be dropped
 * onto any input, and the Save Variable button sends the inputs and steps to the saved-variables
 * service.
 */
using DataProvider;
using DataProvider.Models;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The page is reachable at /SpeedVeh2 and builds its markup in code, without a Razor template.
/// </summary>
[Route("/SpeedVeh2")]
public class SpeedVeh2 : ComponentBase
{
    /// <summary>
    /// The calculator instance belongs to this component and is only called from Formulate.
    /// </summary>
    private readonly global::Calculators.VectorSumAnalysis.SpeedVeh2Calc calc = new();
    /// <summary>
    /// Assigned in OnInitialized; the null-forgiving default only silences the compiler until then.
    /// </summary>
    private SpeedVeh2State state = null!;
    /// <summary>
    /// Holds the value currently being dragged; the drop handlers read it and end the drag.
    /// </summary>
    [Inject] private DataProvider.Services.VariableDragService dragService { get; set; } = null!;
    /// <summary>
    /// Receives the result, the inputs and the step text when Save Variable is clicked.
    /// </summary>
    [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = null!;
    /// <summary>
    /// Supplies the active page, which provides the stored state, the title and the tab state used
    /// when saving.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// The integer sequence numbers are fixed, and each is used once in this method, so Blazor's
    /// diffing can match frames between renders. When adding markup, use new numbers and never
    /// renumber existing frames by their runtime position. The layout is an input card with
    /// Variables and Result columns, followed by a Step-by-Step card.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The heading component gets only its title; no other parameters are passed.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Speed Vehicle 2 (Vector Analysis)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Total Px (lb·mph)</label>\r\n            ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.PxTotal);
        // Value is a one-way binding, so this callback must write the new value back to state.
        // Without that, the next render would reset the field. Because the callback targets this
        // component, Blazor re-renders it after Formulate runs, and the result refreshes.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.PxTotal = v; Formulate(); }));
        // A drop is noticed as a mouse-up over the input rather than as an HTML drop event. The
        // handler ignores the mouse-up unless a drag is active.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropPxTotal));
        builder.AddComponentParameter(19, "AriaLabel", "Total Px (lb·mph)");
        builder.CloseComponent();
        builder.AddContent(20, " ");
        // The symbol shown next to each field matches the dictionary key that AddVariable uses for
        // that input.
        builder.AddMarkupContent(21, "<span class=\"variable-symbol\">pxt</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n    ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "field");
        builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Total Py (lb·mph)</label>\r\n            ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(28);
        builder.AddComponentParameter(29, "Value", state.PyTotal);
        // Same write-back-then-recalculate pattern as the Px field, here for the y total.
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.PyTotal = v; Formulate(); }));
        builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropPyTotal));
        builder.AddComponentParameter(32, "AriaLabel", "Total Py (lb·mph)");
        builder.CloseComponent();
        builder.AddContent(33, " ");
        builder.AddMarkupContent(34, "<span class=\"variable-symbol\">pyt</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(35, "\r\n    ");

        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "field");
        builder.AddMarkupContent(38, "<label class=\"calc-field-label\">P1x (lb·mph)</label>\r\n            ");
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(41);
        builder.AddComponentParameter(42, "Value", state.P1x);
        // Same pattern for the first x component.
        builder.AddComponentParameter(43, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.P1x = v; Formulate(); }));
        builder.AddComponentParameter(44, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropP1x));
        builder.AddComponentParameter(45, "AriaLabel", "P1x (lb·mph)");
        builder.CloseComponent();
        builder.AddContent(46, " ");
        builder.AddMarkupContent(47, "<span class=\"variable-symbol\">p1x</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\r\n    ");

        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "field");
        builder.AddMarkupContent(51, "<label class=\"calc-field-label\">P1y (lb·mph)</label>\r\n            ");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(54);
        builder.AddComponentParameter(55, "Value", state.P1y);
        // Same pattern for the first y component.
        builder.AddComponentParameter(56, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.P1y = v; Formulate(); }));
        builder.AddComponentParameter(57, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropP1y));
        builder.AddComponentParameter(58, "AriaLabel", "P1y (lb·mph)");
        builder.CloseComponent();
        builder.AddContent(59, " ");
        builder.AddMarkupContent(60, "<span class=\"variable-symbol\">p1y</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(61, "\r\n    ");

        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "field");
        builder.AddMarkupContent(64, "<label class=\"calc-field-label\">Weight 2 (lbs)</label>\r\n            ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(67);
        builder.AddComponentParameter(68, "Value", state.W2);
        // Same pattern for the weight, which is also the divisor in the displayed formula.
        builder.AddComponentParameter(69, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.W2 = v; Formulate(); }));
        builder.AddComponentParameter(70, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropW2));
        builder.AddComponentParameter(71, "AriaLabel", "Weight 2 (lbs)");
        builder.CloseComponent();
        builder.AddContent(72, " ");
        builder.AddMarkupContent(73, "<span class=\"variable-symbol\">w2</span>");
        builder.CloseElement();
        builder.CloseElement();
        // This third CloseElement ends the Variables column; the two before it close the field row
        // and the field.
        builder.CloseElement();
        builder.AddMarkupContent(74, "\r\n        ");

        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "col-lg-6");
        builder.AddMarkupContent(77, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "calc-result-formula");
        builder.AddAttribute(80, "role", "status");
        builder.AddAttribute(81, "aria-live", "polite");
        // The general formula is static markup, so it is added as one markup frame rather than
        // built element by element.
        builder.AddMarkupContent(82, "<div class=\"formula-line\">S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2</div>\r\n                ");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "formula-line result-line");
        builder.AddContent(85, "S2 = ");
        // A zero weight shows "?" instead of state.Speed. Whatever the calculator stored for that
        // case is never displayed here.
        builder.AddContent(86, state.W2 == 0m ? "?" : state.Speed.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(87, "\r\n            ");
        builder.OpenElement(88, "button");
        // The click calls AddVariable, which saves whatever state.Speed holds, including when the
        // weight is zero and the display shows "?".
        builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(90, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(91, "\r\n");

        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(94, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "pemdas-steps");
        // Step 1 does not depend on input, so it is a single static markup block.
        builder.AddMarkupContent(97, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2</div></div></div>\r\n        ");

        builder.OpenElement(98, "div");
        builder.AddAttribute(99, "class", "pemdas-step");
        builder.AddMarkupContent(100, "<div class=\"step-number\">2</div>\r\n            ");
        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "class", "step-content");
        builder.AddMarkupContent(103, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                ");
        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "formula-box");
        builder.AddContent(106, "S2 = ");
        builder.OpenElement(107, "span");
        builder.AddAttribute(108, "class", "sqrt-wrapper");
        builder.AddMarkupContent(109, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(110, "span");
        builder.AddAttribute(111, "class", "sqrt-content");
        builder.AddContent(112, " (");
        // The substitution shows the raw input values in formula order: Px and P1x under the first
        // square, Py and P1y under the second, then w2.
        builder.AddContent(113, state.PxTotal);
        builder.AddMarkupContent(114, " − ");
        builder.AddContent(115, state.P1x);
        builder.AddMarkupContent(116, ")² + (");
        builder.AddContent(117, state.PyTotal);
        builder.AddMarkupContent(118, " − ");
        builder.AddContent(119, state.P1y);
        builder.AddMarkupContent(120, ")² ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(121, " / ");
        builder.AddContent(122, state.W2);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(123, "\r\n        ");

        builder.OpenElement(124, "div");
        builder.AddAttribute(125, "class", "pemdas-step");
        builder.AddMarkupContent(126, "<div class=\"step-number\">3</div>\r\n            ");
        builder.OpenElement(127, "div");
        builder.AddAttribute(128, "class", "step-content");
        builder.AddMarkupContent(129, "<div class=\"step-label\">COMPUTE X DIFFERENCE (Px − P1x)</div>\r\n                ");
        builder.OpenElement(130, "div");
        builder.AddAttribute(131, "class", "formula-box");
        builder.AddContent(132, "P2x = ");
        // P2x is recomputed from state on every render, so it always reflects the current inputs
        // even before Formulate has run.
        builder.AddContent(133, P2x);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(134, "\r\n        ");

        builder.OpenElement(135, "div");
        builder.AddAttribute(136, "class", "pemdas-step");
        builder.AddMarkupContent(137, "<div class=\"step-number\">4</div>\r\n            ");
        builder.OpenElement(138, "div");
        builder.AddAttribute(139, "class", "step-content");
        builder.AddMarkupContent(140, "<div class=\"step-label\">COMPUTE Y DIFFERENCE (Py − P1y)</div>\r\n                ");
        builder.OpenElement(141, "div");
        builder.AddAttribute(142, "class", "formula-box");
        builder.AddContent(143, "P2y = ");
        builder.AddContent(144, P2y);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(145, "\r\n        ");

        builder.OpenElement(146, "div");
        builder.AddAttribute(147, "class", "pemdas-step");
        builder.AddMarkupContent(148, "<div class=\"step-number\">5</div>\r\n            ");
        builder.OpenElement(149, "div");
        builder.AddAttribute(150, "class", "step-content");
        builder.AddMarkupContent(151, "<div class=\"step-label\">EVALUATE EXPONENTS</div>\r\n                ");
        builder.OpenElement(152, "div");
        builder.AddAttribute(153, "class", "formula-box");
        builder.AddMarkupContent(154, "P2x² = ");
        builder.AddContent(155, P2xSq);
        // This uses markup content rather than text because the &nbsp; entity must reach the
        // browser unescaped.
        builder.AddMarkupContent(156, ", &nbsp; P2y² = ");
        builder.AddContent(157, P2ySq);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(158, "\r\n        ");

        builder.OpenElement(159, "div");
        builder.AddAttribute(160, "class", "pemdas-step");
        builder.AddMarkupContent(161, "<div class=\"step-number\">6</div>\r\n            ");
        builder.OpenElement(162, "div");
        builder.AddAttribute(163, "class", "step-content");
        builder.AddMarkupContent(164, "<div class=\"step-label\">ADD INSIDE RADICAL</div>\r\n                ");
        builder.OpenElement(165, "div");
        builder.AddAttribute(166, "class", "formula-box");
        builder.AddContent(167, P2xSq);
        builder.AddContent(168, " + ");
        builder.AddContent(169, P2ySq);
        builder.AddContent(170, " = ");
        // The sum is shown next to the two squares it adds, using the same helper properties as
        // step 5.
        builder.AddContent(171, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(172, "\r\n        ");

        builder.OpenElement(173, "div");
        builder.AddAttribute(174, "class", "pemdas-step");
        builder.AddMarkupContent(175, "<div class=\"step-number\">7</div>\r\n            ");
        builder.OpenElement(176, "div");
        builder.AddAttribute(177, "class", "step-content");
        builder.AddMarkupContent(178, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
        builder.OpenElement(179, "div");
        builder.AddAttribute(180, "class", "formula-box");
        builder.OpenElement(181, "span");
        builder.AddAttribute(182, "class", "sqrt-wrapper");
        builder.AddMarkupContent(183, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(184, "span");
        builder.AddAttribute(185, "class", "sqrt-content");
        builder.AddContent(186, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(187, " = ");
        // The root comes from SqrtVal, not from the calculator, so step 7 and step 8 can come from
        // different computations.
        builder.AddContent(188, SqrtVal);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(189, "\r\n        ");

        builder.OpenElement(190, "div");
        builder.AddAttribute(191, "class", "pemdas-step");
        builder.AddMarkupContent(192, "<div class=\"step-number\">8</div>\r\n            ");
        builder.OpenElement(193, "div");
        builder.AddAttribute(194, "class", "step-content");
        builder.AddMarkupContent(195, "<div class=\"step-label\">DIVIDE BY w2 — RESULT</div>\r\n                ");
        builder.OpenElement(196, "div");
        builder.AddAttribute(197, "class", "formula-box result");
        builder.AddContent(198, "S2 = ");
        // Repeats the guard from the result panel so the last step agrees with it when the weight
        // is zero.
        builder.AddContent(199, state.W2 == 0m ? "?" : state.Speed.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Arguments are passed in the order x total, y total, first x, first y, weight. The result
    /// overwrites state.Speed, which the render and AddVariable both read.
    /// </summary>
    private void Formulate()
    {
        state.Speed = calc.Calculate(
            state.PxTotal, state.PyTotal,
            state.P1x, state.P1y,
            state.W2);
    }

    /// <summary>
    /// Runs once before the first render, which is why BuildRenderTree can rely on state.
    /// </summary>
    protected override void OnInitialized()
    {
        // The state is looked up by the enum name, so each tab keeps its own SpeedVeh2State. With
        // no active page, a new unshared state is used and edits live only as long as this
        // component.
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedVeh2State>(ECalcType.SpeedVeh2.ToString()) ?? new SpeedVeh2State();
    }

    /// <summary>
    /// Gathers the page title, the inputs as strings and the step text, then saves them together
    /// with the current speed.
    /// </summary>
    private void AddVariable()
    {
        // Falls back to the title "Calculator" when no page is active.
        var pageTitle = TabManager.GetActivePage()?.Title ?? "Calculator";
        // The keys match the symbols printed beside each input, and the values use the general "G"
        // format of the current culture.
        var inputs = new Dictionary<string, string>
        {
            { "pxt", state.PxTotal.ToString("G") },
            { "pyt", state.PyTotal.ToString("G") },
            { "p1x", state.P1x.ToString("G") },
            { "p1y", state.P1y.ToString("G") },
            { "w2",  state.W2.ToString("G") }
        };
        // The steps are rebuilt at save time, so they reflect the state at the moment of the
        // click.
        var steps = BuildSteps();

        // The variable is saved under the name "Speed". The tab state argument is null when there
        // is no active page.
        savedVariables.Add(pageTitle, "Speed", state.Speed, TabManager.GetActivePage()?.TabState, inputs, steps);
    }

    /// <summary>
    /// Produces the same eight steps as the Step-by-Step card, as plain text. Any change to the
    /// rendered steps must be made here too, or saved variables will differ from the screen. Unlike
    /// the render, the final step prints state.Speed even when the weight is zero.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "S2 = √( (Px − P1x)² + (Py − P1y)² ) / w2" },
        new FormulaStep { Label = "SUBSTITUTE", Content = $"S2 = √( ({state.PxTotal} − {state.P1x})² + ({state.PyTotal} − {state.P1y})² ) / {state.W2}" },
        new FormulaStep { Label = "COMPUTE X DIFFERENCE (Px − P1x)", Content = $"P2x = {P2x}" },
        new FormulaStep { Label = "COMPUTE Y DIFFERENCE (Py − P1y)", Content = $"P2y = {P2y}" },
        new FormulaStep { Label = "EVALUATE EXPONENTS", Content = $"P2x² = {P2xSq}, P2y² = {P2ySq}" },
        new FormulaStep { Label = "ADD INSIDE RADICAL", Content = $"{P2xSq} + {P2ySq} = {RadicalInner}" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"√( {RadicalInner} ) = {SqrtVal}" },
        new FormulaStep { Label = "DIVIDE BY w2 — RESULT", Content = $"S2 = {state.Speed}" }
    };

    /// <summary>
    /// The MouseEventArgs are unused; only the drag service decides whether a value is dropped.
    /// </summary>
    private void OnDropPxTotal(MouseEventArgs _)
    {
        // The value is taken only while a drag is active and when the dragged value is a decimal.
        // Any other value leaves the field and the drag untouched. EndDrag runs before
        // recalculating, so a later mouse-up cannot apply the same value again.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.PxTotal = v; dragService.EndDrag(); Formulate(); }
    }

    private void OnDropPyTotal(MouseEventArgs _)
    {
        // Same drop rule for the y total.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.PyTotal = v; dragService.EndDrag(); Formulate(); }
    }

    private void OnDropP1x(MouseEventArgs _)
    {
        // Same drop rule for the first x component.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.P1x = v; dragService.EndDrag(); Formulate(); }
    }

    private void OnDropP1y(MouseEventArgs _)
    {
        // Same drop rule for the first y component.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.P1y = v; dragService.EndDrag(); Formulate(); }
    }

    private void OnDropW2(MouseEventArgs _)
    {
        // Same drop rule for the weight. A dropped zero makes both result displays show "?".
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W2 = v; dragService.EndDrag(); Formulate(); }
    }

    // ---- PEMDAS display helpers ----
    private decimal P2x => state.PxTotal - state.P1x;
    /// <summary>
    /// Example for the helpers: x total 30000 and first x 12000 give P2x 18000; y total 4000 and
    /// first y -20000 give P2y 24000.
    /// </summary>
    private decimal P2y => state.PyTotal - state.P1y;
    /// <summary>
    /// Decimal multiplication throws OverflowException when the square exceeds decimal's range,
    /// which happens for differences above about 2.8e14.
    /// </summary>
    private decimal P2xSq => P2x * P2x;
    /// <summary>
    /// With the example, P2xSq is 324,000,000 and P2ySq is 576,000,000.
    /// </summary>
    private decimal P2ySq => P2y * P2y;
    /// <summary>
    /// It is a sum of squares, so it is never negative; in the example it is 900,000,000.
    /// </summary>
    private decimal RadicalInner => P2xSq + P2ySq;
    /// <summary>
    /// The square root goes through double, so the result carries only double precision. In the
    /// example the root is 30000, and a weight of 3000 would then give a speed of 10.
    /// </summary>
    private decimal SqrtVal => (decimal)Math.Sqrt((double)RadicalInner);
}
