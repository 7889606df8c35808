/*
 * Computes S2 = √((Px − P1x)² + (Py − P1y)²) / w2 as a Blazor page from five decimal inputs kept
 * in a state object obtained from the active tab. Each input can be typed or dropped from the drag
 * service, and every such change writes the state field and then calls Formulate, which stores the
 * result in state.Speed. BuildRenderTree draws the inputs, the result and an eight-step breakdown
 * whose intermediate values come from the rounded helper properties. AddVariable saves Speed with
 * its inputs and a text copy of the same steps. OnInitialized must assign state before any handler
 * or render touches it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Models;
using DataProvider.Services;

using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The page is served at /SpeedVeh2, and its markup is produced entirely by BuildRenderTree below.
/// </summary>
[Route("/SpeedVeh2")]
public class SpeedVeh2 : ComponentBase
{
    /// <summary>
    /// Only Calculate is used, from Formulate; the intermediate values shown in the steps are
    /// recomputed by the helper properties instead of being read from this object.
    /// </summary>
    private global::Calculators.VectorSumAnalysis.SpeedVeh2Calc calc = new();
    /// <summary>
    /// Holds the five inputs and Speed; default! relies on OnInitialized assigning it before the
    /// first render or event.
    /// </summary>
    private SpeedVeh2State state = default!;
    /// <summary>
    /// Supplies the value currently being dragged; the drop handlers read it and end the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = default!;
    /// <summary>
    /// Receives the saved result, its inputs and its steps in AddVariable.
    /// </summary>
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    /// <summary>
    /// Used for the active page, which provides the state object, the save title and the tab state.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Called after every input change, whether typed or dropped, so Speed always reflects the
    /// latest inputs.
    /// </summary>
    private void Formulate()
    {
        // The calc divides by W2 and throws while it is still zero, so Speed is reset to 0 then.
        if (state.W2 == 0m) { state.Speed = 0; return; }
        // Arguments go as x total, y total, x of P1, y of P1, then the weight; swapping an x and y
        // pair would change the differences being squared.
        state.Speed = calc.Calculate(state.PxTotal, state.PyTotal, state.P1x, state.P1y, state.W2);
    }

    /// <summary>
    /// The state is looked up by the SPEED_VEH_2 name on the active page; when there is no active
    /// page, a new state is used that no other page holds. Speed is not recomputed here, so it
    /// keeps whatever value the state already had.
    /// </summary>
    protected override void OnInitialized() => state = this.TabManager.GetActivePage()?.GetOrCreateState<SpeedVeh2State>(nameof(DataProvider.ECalcType.SPEED_VEH_2))
                                        ?? new SpeedVeh2State();

    private void AddVariable()
    {
        // The title falls back to "Calculator" and the tab state may be null when there is no
        // active page. The dictionary keys match the symbols shown beside each input. Values use
        // the "G" format with the current culture. After Formulate has seen W2 = 0, the saved
        // value is 0 even though the page shows "?".
        savedVariables.Add(this.TabManager.GetActivePage()?.Title ?? "Calculator", "Speed", state.Speed, this.TabManager.GetActivePage()?.TabState, new Dictionary<string, string>
        {
            ["pxt"] = state.PxTotal.ToString("G"),
            ["pyt"] = state.PyTotal.ToString("G"),
            ["p1x"] = state.P1x.ToString("G"),
            ["p1y"] = state.P1y.ToString("G"),
            ["w2"] = state.W2.ToString("G"),
        }, BuildSteps());
    }

    /// <summary>
    /// Text version of the eight rendered steps, stored with a saved variable; labels and order
    /// mirror BuildRenderTree, so a change to one should be made in both. The last step takes
    /// state.Speed rather than dividing SqrtVal by W2.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA",                      Content = "S2 = √( (Px − P1x)² + (Py − P1y)² ) / w2" },
        new FormulaStep { Label = "SUBSTITUTE",                   Content = $"S2 = √( ({state.PxTotal} − {state.P1x})² + ({state.PyTotal} − {state.P1y})² ) / {state.W2}" },
        new FormulaStep { Label = "COMPUTE X DIFFERENCE (Px − P1x)", Content = $"P2x = {P2x}" },
        new FormulaStep { Label = "COMPUTE Y DIFFERENCE (Py − P1y)", Content = $"P2y = {P2y}" },
        new FormulaStep { Label = "EVALUATE EXPONENTS",           Content = $"P2x² = {P2xSq}, P2y² = {P2ySq}" },
        new FormulaStep { Label = "ADD INSIDE RADICAL",           Content = $"{P2xSq} + {P2ySq} = {RadicalInner}" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT",         Content = $"√( {RadicalInner} ) = {SqrtVal}" },
        new FormulaStep { Label = "DIVIDE BY w2 — RESULT",        Content = $"S2 = {state.Speed}" },
    };

    // ── Drop handlers ─────────────────────────────────────────────────────────

    private void OnDropPxTotal(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.PxTotal = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// Like the PxTotal handler above, a mouse-up does nothing unless a drag is in progress and
    /// carries a value, so ordinary clicks never overwrite the field. The value is copied into
    /// state, the drag is ended, and then Formulate recomputes Speed.
    /// </summary>
    private void OnDropPyTotal(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.PyTotal = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropP1x(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.P1x = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropP1y(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.P1y = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// A dropped zero is accepted here; Formulate's guard then sets Speed to 0, and the page shows
    /// "?".
    /// </summary>
    private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W2 = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }

    // ── Step-by-step helpers ──────────────────────────────────────────────────

    private decimal P2x => Math.Round(state.PxTotal - state.P1x, 4);
    /// <summary>
    /// Each difference is rounded to 4 places before squaring, and each square is rounded again.
    /// Math.Round on decimal rounds midpoints to even, so 0.12345 becomes 0.1234.
    /// </summary>
    private decimal P2y => Math.Round(state.PyTotal - state.P1y, 4);
    /// <summary>
    /// Example: a difference of 1.23456 rounds to 1.2346, which squares to 1.52423716 and rounds to
    /// 1.5242.
    /// </summary>
    private decimal P2xSq => Math.Round(P2x * P2x, 4);
    private decimal P2ySq => Math.Round(P2y * P2y, 4);
    /// <summary>
    /// Example: with Px=30, P1x=0, Py=40 and P1y=0, this gives 900 + 1600 = 2500. Because it adds
    /// already rounded squares, the sum can differ slightly from the exact value.
    /// </summary>
    private decimal RadicalInner => P2xSq + P2ySq;
    /// <summary>
    /// The value goes through double because Math.Sqrt has no decimal overload, then comes back
    /// rounded to 6 places; √2500 gives 50. As a sum of squares, RadicalInner is never negative, so
    /// the root is real.
    /// </summary>
    private decimal SqrtVal => Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);

    // ── Layout ────────────────────────────────────────────────────────────────

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor's diff uses to match elements between
        // renders, so each must stay unique and in source order when elements are added or moved.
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
        // The decimal input reports edits through ValueChanged, which writes the field and
        // recomputes, and mouse-ups through MouseUp, which routes to the drop handler so a dragged
        // value lands in this field.
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.PxTotal);
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.PxTotal = v; Formulate(); }));
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropPxTotal));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        // The symbol shown here is the same key AddVariable uses when saving this input.
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">pxt</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n    ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Total Py (lb·mph)</label>\r\n            ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        // Same input pattern, bound to PyTotal and its drop handler.
        builder.OpenComponent<DecimalInput>(27);
        builder.AddComponentParameter(28, "Value", state.PyTotal);
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.PyTotal = v; Formulate(); }));
        builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropPyTotal));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">pyt</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(33, "\r\n    ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "field");
        builder.AddMarkupContent(36, "<label class=\"calc-field-label\">P1x (lb·mph)</label>\r\n            ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "calc-field-row variable-drop");
        // Same input pattern, bound to P1x and its drop handler.
        builder.OpenComponent<DecimalInput>(39);
        builder.AddComponentParameter(40, "Value", state.P1x);
        builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.P1x = v; Formulate(); }));
        builder.AddComponentParameter(42, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropP1x));
        builder.CloseComponent();
        builder.AddContent(43, " ");
        builder.AddMarkupContent(44, "<span class=\"variable-symbol\">p1x</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(45, "\r\n    ");

        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "field");
        builder.AddMarkupContent(48, "<label class=\"calc-field-label\">P1y (lb·mph)</label>\r\n            ");
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, "class", "calc-field-row variable-drop");
        // Same input pattern, bound to P1y and its drop handler.
        builder.OpenComponent<DecimalInput>(51);
        builder.AddComponentParameter(52, "Value", state.P1y);
        builder.AddComponentParameter(53, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.P1y = v; Formulate(); }));
        builder.AddComponentParameter(54, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropP1y));
        builder.CloseComponent();
        builder.AddContent(55, " ");
        builder.AddMarkupContent(56, "<span class=\"variable-symbol\">p1y</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(57, "\r\n    ");

        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "field");
        builder.AddMarkupContent(60, "<label class=\"calc-field-label\">Weight 2 (lbs)</label>\r\n            ");
        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "calc-field-row variable-drop");
        // The weight input is the divisor; entering or dropping 0 makes both result displays show
        // "?".
        builder.OpenComponent<DecimalInput>(63);
        builder.AddComponentParameter(64, "Value", state.W2);
        builder.AddComponentParameter(65, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.W2 = v; Formulate(); }));
        builder.AddComponentParameter(66, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropW2));
        builder.CloseComponent();
        builder.AddContent(67, " ");
        builder.AddMarkupContent(68, "<span class=\"variable-symbol\">w2</span>");
        builder.CloseElement();
        builder.CloseElement();
        // This closes the variables column; the result column follows as its sibling within the
        // same row.
        builder.CloseElement();
        builder.AddMarkupContent(69, "\r\n        ");

        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "col-lg-6");
        builder.AddMarkupContent(72, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "calc-result-formula");
        // The static formula uses nested spans so CSS can draw the radical over the bracketed sum.
        builder.AddMarkupContent(75, "<div class=\"formula-line\">S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2</div>\r\n                ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "formula-line result-line");
        builder.AddContent(78, "S2 = ");
        // Shows "?" instead of the 0 that Formulate stores for a zero weight; otherwise Speed uses
        // its default string form with the current culture.
        builder.AddContent(79, state.W2 == 0m ? "?" : state.Speed.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(80, "\r\n            ");
        builder.OpenElement(81, "button");
        // Clicking saves the current result through AddVariable; the mouse event arguments are not
        // used.
        builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(83, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(84, "\r\n");

        builder.OpenElement(85, "div");
        builder.AddAttribute(86, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(87, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(88, "div");
        builder.AddAttribute(89, "class", "pemdas-steps");
        // Step 1 is fixed markup with no state, so it renders the same every time.
        builder.AddMarkupContent(90, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">S2 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P1x)² + (Py − P1y)² </span></span> / w2</div></div></div>\r\n        ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">2</div>\r\n            ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "S2 = ");
        builder.OpenElement(100, "span");
        builder.AddAttribute(101, "class", "sqrt-wrapper");
        builder.AddMarkupContent(102, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(103, "span");
        builder.AddAttribute(104, "class", "sqrt-content");
        builder.AddContent(105, " (");
        // The substitution shows the raw, unrounded inputs, while steps 3 to 7 show rounded
        // values.
        builder.AddContent(106, state.PxTotal);
        builder.AddMarkupContent(107, " − ");
        builder.AddContent(108, state.P1x);
        builder.AddMarkupContent(109, ")² + (");
        builder.AddContent(110, state.PyTotal);
        builder.AddMarkupContent(111, " − ");
        builder.AddContent(112, state.P1y);
        builder.AddMarkupContent(113, ")² ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(114, " / ");
        builder.AddContent(115, state.W2);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(116, "\r\n        ");

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "pemdas-step");
        builder.AddMarkupContent(119, "<div class=\"step-number\">3</div>\r\n            ");
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "step-content");
        builder.AddMarkupContent(122, "<div class=\"step-label\">COMPUTE X DIFFERENCE (Px − P1x)</div>\r\n                ");
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "formula-box");
        builder.AddContent(125, "P2x = ");
        // P2x is recomputed from state on every render, so this step updates on the same render as
        // the input change.
        builder.AddContent(126, P2x);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(127, "\r\n        ");

        builder.OpenElement(128, "div");
        builder.AddAttribute(129, "class", "pemdas-step");
        builder.AddMarkupContent(130, "<div class=\"step-number\">4</div>\r\n            ");
        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "step-content");
        builder.AddMarkupContent(133, "<div class=\"step-label\">COMPUTE Y DIFFERENCE (Py − P1y)</div>\r\n                ");
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "formula-box");
        builder.AddContent(136, "P2y = ");
        builder.AddContent(137, P2y);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(138, "\r\n        ");

        builder.OpenElement(139, "div");
        builder.AddAttribute(140, "class", "pemdas-step");
        builder.AddMarkupContent(141, "<div class=\"step-number\">5</div>\r\n            ");
        builder.OpenElement(142, "div");
        builder.AddAttribute(143, "class", "step-content");
        builder.AddMarkupContent(144, "<div class=\"step-label\">EVALUATE EXPONENTS</div>\r\n                ");
        builder.OpenElement(145, "div");
        builder.AddAttribute(146, "class", "formula-box");
        builder.AddMarkupContent(147, "P2x² = ");
        builder.AddContent(148, P2xSq);
        // Markup content is needed here because the non-breaking-space entity would appear
        // literally if passed through AddContent, which encodes text.
        builder.AddMarkupContent(149, ", &nbsp; P2y² = ");
        builder.AddContent(150, P2ySq);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(151, "\r\n        ");

        builder.OpenElement(152, "div");
        builder.AddAttribute(153, "class", "pemdas-step");
        builder.AddMarkupContent(154, "<div class=\"step-number\">6</div>\r\n            ");
        builder.OpenElement(155, "div");
        builder.AddAttribute(156, "class", "step-content");
        builder.AddMarkupContent(157, "<div class=\"step-label\">ADD INSIDE RADICAL</div>\r\n                ");
        builder.OpenElement(158, "div");
        builder.AddAttribute(159, "class", "formula-box");
        builder.AddContent(160, P2xSq);
        builder.AddContent(161, " + ");
        builder.AddContent(162, P2ySq);
        builder.AddContent(163, " = ");
        // This shows the sum of the rounded squares from step 5, which is the same value used for
        // the root in step 7.
        builder.AddContent(164, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(165, "\r\n        ");

        builder.OpenElement(166, "div");
        builder.AddAttribute(167, "class", "pemdas-step");
        builder.AddMarkupContent(168, "<div class=\"step-number\">7</div>\r\n            ");
        builder.OpenElement(169, "div");
        builder.AddAttribute(170, "class", "step-content");
        builder.AddMarkupContent(171, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
        builder.OpenElement(172, "div");
        builder.AddAttribute(173, "class", "formula-box");
        builder.OpenElement(174, "span");
        builder.AddAttribute(175, "class", "sqrt-wrapper");
        builder.AddMarkupContent(176, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(177, "span");
        builder.AddAttribute(178, "class", "sqrt-content");
        builder.AddContent(179, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(180, " = ");
        // This is the root rounded to 6 places, before the division by w2 in the next step.
        builder.AddContent(181, SqrtVal);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(182, "\r\n        ");

        builder.OpenElement(183, "div");
        builder.AddAttribute(184, "class", "pemdas-step");
        builder.AddMarkupContent(185, "<div class=\"step-number\">8</div>\r\n            ");
        builder.OpenElement(186, "div");
        builder.AddAttribute(187, "class", "step-content");
        builder.AddMarkupContent(188, "<div class=\"step-label\">DIVIDE BY w2 — RESULT</div>\r\n                ");
        builder.OpenElement(189, "div");
        builder.AddAttribute(190, "class", "formula-box result");
        builder.AddContent(191, "S2 = ");
        // Step 8 shows state.Speed from the calc object, not SqrtVal divided by W2, so it matches
        // the result panel, including the "?" for a zero weight.
        builder.AddContent(192, state.W2 == 0m ? "?" : state.Speed.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // This closes the outer step card, which ends the page markup.
        builder.CloseElement();
    }
}
