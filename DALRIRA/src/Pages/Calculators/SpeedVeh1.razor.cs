/*
 * Blazor page that computes S1, a speed, from total and second-vehicle momentum components and a
 * weight, and shows the inputs, the result and a step-by-step working. OnInitialized takes the
 * state object from the active tab, so the values stay with that tab, and every render reads from
 * it. Typing into a field or dropping a dragged value writes one state field and then calls
 * Formulate, which stores Speed. The displayed steps come from rounded helper properties, not from
 * the calculator object. AddVariable saves Speed together with the inputs and a plain-text copy of
 * the steps.
 */
using DALRIRA.Shared;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

[Route("/SpeedVeh1")]
public class SpeedVeh1 : ComponentBase
{
    /// <summary>
    /// Holds the value being dragged between calculators; the five drop handlers read it and end
    /// the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; }
    [Inject] private SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Supplies the active page, which gives both the per-tab state (in OnInitialized) and the
    /// title and TabState used when saving.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; }

    /// <summary>
    /// Assigned in OnInitialized before the first render. BuildRenderTree dereferences it without a
    /// null check, so it must never be left null.
    /// </summary>
    private DataProvider.Models.SpeedVeh1State state;
    /// <summary>
    /// Computes Speed in Formulate; each component instance has its own.
    /// </summary>
    private global::Calculators.VectorSumAnalysis.SpeedVeh1Calc calc = new();

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can diff consecutive renders. They must
    /// stay constant per call site, so inserting markup means adding new numbers rather than
    /// renumbering conditionally.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Speed Vehicle 1 (Vector Analysis)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
        // Each field sits in its own region because RenderField reuses sequence numbers 0–10 on
        // every call. A region gives those numbers a separate scope, so the five fields don't
        // collide.
        builder.OpenRegion(10);
        RenderField(builder, "Total Px (lb·mph)", "pxt", state.PxTotal, v => state.PxTotal = v, OnDropPxTotal);
        builder.CloseRegion();
        builder.AddMarkupContent(21, "\r\n    ");
        builder.OpenRegion(22);
        RenderField(builder, "Total Py (lb·mph)", "pyt", state.PyTotal, v => state.PyTotal = v, OnDropPyTotal);
        builder.CloseRegion();
        builder.AddMarkupContent(33, "\r\n    ");
        builder.OpenRegion(34);
        RenderField(builder, "P2x (lb·mph)", "p2x", state.P2x, v => state.P2x = v, OnDropP2x);
        builder.CloseRegion();
        builder.AddMarkupContent(45, "\r\n    ");
        builder.OpenRegion(46);
        RenderField(builder, "P2y (lb·mph)", "p2y", state.P2y, v => state.P2y = v, OnDropP2y);
        builder.CloseRegion();
        builder.AddMarkupContent(57, "\r\n    ");
        builder.OpenRegion(58);
        RenderField(builder, "Weight 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
        builder.CloseRegion();
        builder.CloseElement();
        builder.AddMarkupContent(69, "\r\n        ");

        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "col-lg-6");
        builder.AddMarkupContent(72, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "calc-result-formula");
        // This formula line is static markup. Only the result line below depends on state.
        builder.AddMarkupContent(75, "<div class=\"formula-line\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div>\r\n                ");
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "formula-line result-line");
        builder.AddContent(78, "S1 = ");
        // While W1 is zero, Formulate forces Speed to 0, so "?" is shown instead of a misleading
        // 0.
        builder.AddContent(79, state.W1 == decimal.Zero ? "?" : state.Speed.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(80, "\r\n            ");
        builder.OpenElement(81, "button");
        // Binding with `this` as receiver makes the component re-render after the save.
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
        // Step 1 is fixed text identical to the result card's formula. Steps 2–8 are filled from
        // state and the rounded helper properties.
        builder.AddMarkupContent(90, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div></div></div>\r\n        ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">2</div>\r\n            ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "S1 = ");
        builder.OpenElement(100, "span");
        builder.AddAttribute(101, "class", "sqrt-wrapper");
        builder.AddMarkupContent(102, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(103, "span");
        builder.AddAttribute(104, "class", "sqrt-content");
        builder.AddContent(105, " (");
        // The substitution shows the raw inputs unrounded, whereas steps 3–7 show values rounded
        // by the helper properties.
        builder.AddContent(106, state.PxTotal);
        builder.AddMarkupContent(107, " − ");
        builder.AddContent(108, state.P2x);
        builder.AddMarkupContent(109, ")² + (");
        builder.AddContent(110, state.PyTotal);
        builder.AddMarkupContent(111, " − ");
        builder.AddContent(112, state.P2y);
        builder.AddMarkupContent(113, ")² ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddContent(114, " / ");
        builder.AddContent(115, state.W1);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(116, "\r\n        ");

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "pemdas-step");
        builder.AddMarkupContent(119, "<div class=\"step-number\">3</div>\r\n            ");
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "step-content");
        builder.AddMarkupContent(122, "<div class=\"step-label\">COMPUTE X DIFFERENCE (Px − P2x)</div>\r\n                ");
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "formula-box");
        builder.AddContent(125, "P1x = ");
        // P1x is recomputed on each render from the current state, so this step always matches the
        // inputs shown in step 2.
        builder.AddContent(126, P1x);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(127, "\r\n        ");

        builder.OpenElement(128, "div");
        builder.AddAttribute(129, "class", "pemdas-step");
        builder.AddMarkupContent(130, "<div class=\"step-number\">4</div>\r\n            ");
        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "step-content");
        builder.AddMarkupContent(133, "<div class=\"step-label\">COMPUTE Y DIFFERENCE (Py − P2y)</div>\r\n                ");
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "formula-box");
        builder.AddContent(136, "P1y = ");
        builder.AddContent(137, P1y);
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
        builder.AddMarkupContent(147, "P1x² = ");
        // P1xSq and P1ySq come from the already rounded differences, then are rounded again to 4
        // places.
        builder.AddContent(148, P1xSq);
        builder.AddMarkupContent(149, ", &nbsp; P1y² = ");
        builder.AddContent(150, P1ySq);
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
        builder.AddContent(160, P1xSq);
        builder.AddContent(161, " + ");
        builder.AddContent(162, P1ySq);
        builder.AddContent(163, " = ");
        // RadicalInner is the unrounded sum of the two rounded squares, so step 6 shows an exact
        // addition.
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
        // SqrtVal is the square root of RadicalInner rounded to 6 places, which can differ in its
        // last digits from the value Speed was computed with.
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
        builder.AddMarkupContent(188, "<div class=\"step-label\">DIVIDE BY w1 — RESULT</div>\r\n                ");
        builder.OpenElement(189, "div");
        builder.AddAttribute(190, "class", "formula-box result");
        builder.AddContent(191, "S1 = ");
        // Uses the same zero-W1 rule as the result card, so both places show "?" together.
        builder.AddContent(192, state.W1 == decimal.Zero ? "?" : state.Speed.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders one labelled DecimalInput with its symbol. The setValue lambda tells the shared
    /// handler which state field to write, and onDrop picks the matching drop handler.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        // The label is interpolated straight into raw markup, so the text passed in must already
        // be valid HTML.
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>\r\n            ");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // Every edit writes the field and immediately recalculates, so Speed is always current
        // when rendered or saved.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // Releasing the mouse over the input is how a dragged value lands in this field.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        // The symbol shown here is the same key AddVariable uses for this input when saving.
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Speed is stored in state rather than derived at render time, so saving, the result card and
    /// step 8 all read one value.
    /// </summary>
    private void Formulate()
    {
        // The calc divides by W1 and throws while it is still zero, so Speed is reset to 0 then.
        if (state.W1 == 0m) { state.Speed = 0; return; }
        state.Speed = calc.Calculate(state.PxTotal, state.PyTotal, state.P2x, state.P2y, state.W1);
    }

    protected override void OnInitialized()
    {
        // The state is looked up by the SPEED_VEH_1 name, so reopening the page on the same tab
        // brings back its values. With no active page a new state is used that only this component
        // holds. Formulate is not run here, so Speed starts as whatever the stored state holds.
        state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.SpeedVeh1State>(
            ECalcType.SPEED_VEH_1.ToString()) ?? new DataProvider.Models.SpeedVeh1State();
    }

    /// <summary>
    /// Saves the current Speed with its inputs and working. Input values use the "G" format and are
    /// keyed by the field symbols. With no active page the name falls back to "Calculator" and
    /// TabState is null.
    /// </summary>
    private void AddVariable()
    {
        // The active page is looked up twice (here and for TabState); both reads happen in the
        // same synchronous call.
        string calculatorName = TabManager.GetActivePage()?.Title ?? "Calculator";
        var inputs = new Dictionary<string, string>
        {
            { "pxt", state.PxTotal.ToString("G") },
            { "pyt", state.PyTotal.ToString("G") },
            { "p2x", state.P2x.ToString("G") },
            { "p2y", state.P2y.ToString("G") },
            { "w1", state.W1.ToString("G") },
        };
        // BuildSteps runs at save time, so the saved steps are a snapshot of the values at the
        // moment of the click.
        savedVariables.Add(calculatorName, "Speed", state.Speed, TabManager.GetActivePage()?.TabState, inputs, BuildSteps());
    }

    /// <summary>
    /// Text copy of the eight rendered steps, in the same order and with the same labels. A change
    /// to one needs the same change in the other. Unlike the rendered page, the last step prints
    /// Speed even when W1 is zero, which gives "S1 = 0".
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new() { Label = "FORMULA",
                Content = "S1 = √( (Px − P2x)² + (Py − P2y)² ) / w1" },
        new() { Label = "SUBSTITUTE",
                Content = $"S1 = √( ({state.PxTotal} − {state.P2x})² + ({state.PyTotal} − {state.P2y})² ) / {state.W1}" },
        new() { Label = "COMPUTE X DIFFERENCE (Px − P2x)",
                Content = $"P1x = {P1x}" },
        new() { Label = "COMPUTE Y DIFFERENCE (Py − P2y)",
                Content = $"P1y = {P1y}" },
        new() { Label = "EVALUATE EXPONENTS",
                Content = $"P1x² = {P1xSq}, P1y² = {P1ySq}" },
        new() { Label = "ADD INSIDE RADICAL",
                Content = $"{P1xSq} + {P1ySq} = {RadicalInner}" },
        new() { Label = "EVALUATE SQUARE ROOT",
                Content = $"√( {RadicalInner} ) = {SqrtVal}" },
        new() { Label = "DIVIDE BY w1 — RESULT",
                Content = $"S1 = {state.Speed}" },
    ];

    /// <summary>
    /// A mouse-up with no active drag, or with a drag carrying no value, is ignored. Otherwise the
    /// value is written, the drag is ended so it cannot drop a second time, and the result is
    /// recalculated.
    /// </summary>
    private void OnDropPxTotal(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.PxTotal = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropPyTotal(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.PyTotal = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropP2x(MouseEventArgs _)     { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.P2x     = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropP2y(MouseEventArgs _)     { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.P2y     = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }
    private void OnDropW1(MouseEventArgs _)      { if (dragService.IsDragging && dragService.CurrentValue.HasValue) { state.W1      = dragService.CurrentValue.Value; dragService.EndDrag(); Formulate(); } }

    /// <summary>
    /// Example: PxTotal 100, P2x 40 gives P1x 60; PyTotal 80, P2y 0 gives P1y 80. Differences are
    /// rounded to 4 places, so 1.234567 becomes 1.2346.
    /// </summary>
    private decimal P1x        => Math.Round(state.PxTotal - state.P2x, 4);
    private decimal P1y        => Math.Round(state.PyTotal - state.P2y, 4);
    /// <summary>
    /// With P1x 60 and P1y 80 the squares are 3600 and 6400. A difference above about 2.8e14
    /// squares past decimal's range, and the multiplication throws OverflowException during
    /// rendering.
    /// </summary>
    private decimal P1xSq      => Math.Round(P1x * P1x, 4);
    private decimal P1ySq      => Math.Round(P1y * P1y, 4);
    /// <summary>
    /// Not rounded: two values of at most 4 places add to at most 4 places. In the example 3600 +
    /// 6400 = 10000.
    /// </summary>
    private decimal RadicalInner => P1xSq + P1ySq;
    /// <summary>
    /// decimal has no square root, so the value goes through double and back, then is rounded to 6
    /// places. The sum of squares is never negative, so Math.Sqrt never returns NaN here. Example:
    /// 10000 gives 100, and 2 gives 1.414214.
    /// </summary>
    private decimal SqrtVal    => Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);
}
