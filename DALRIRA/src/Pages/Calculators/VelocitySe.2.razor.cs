/*
 * Renders a calculator page for critical speed on a superelevated curve from three decimal inputs:
 * radius, coefficient of friction and superelevation. Each input path (typing, dropping a dragged
 * saved variable, or a value sent back from a linked friction tab) writes into the shared state
 * object and then calls Formulate, which stores the calculator's result as Velocity. The
 * step-by-step card shows intermediate values computed here by rounded properties, separate from
 * the calculator, while the result line and last step show Velocity. OnInitialized must run before
 * rendering, because every render reads the state object it assigns.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;


namespace DALRIRA.Pages.Calculators;


/// <summary>
/// Routable component whose markup is written by hand in BuildRenderTree; all inputs and the result
/// live in a per-tab state object rather than in fields of the component.
/// </summary>
[Route("/VelocitySe")]
public class VelocitySe : ComponentBase
{
    /// <summary>
    /// Shared drag state that the three drop handlers read and clear when a saved value is released
    /// over an input.
    /// </summary>
    [Inject]
    private VariableDragService dragService { get; set; }

    /// <summary>
    /// Store that receives the velocity, its inputs and its steps when Save Variable is clicked.
    /// </summary>
    [Inject]
    private SavedVariablesService savedVariables { get; set; }

    /// <summary>
    /// Supplies the active page, which holds this calculator's state and parents any linked child
    /// tab.
    /// </summary>
    [Inject]
    private ITabManager TabManager { get; set; }

    /// <summary>
    /// Does the actual velocity calculation; only Formulate calls it.
    /// </summary>
    global::Calculators.CriticalSpeed.VelocitySeCalc calc = new global::Calculators.CriticalSpeed.VelocitySeCalc();
    /// <summary>
    /// Assigned in OnInitialized and then mutated in place by every handler, so all renders read
    /// the same object.
    /// </summary>
    VelocitySeState state;

    /// <summary>
    /// The numbers passed as the first argument are Blazor sequence numbers and must stay fixed
    /// literals that increase in source order; the diffing matches frames by them, so a new element
    /// needs its own unused number rather than a computed one.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Critical Speed with Superelevation (Velocity)");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n");

        // Inputs and result card
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

        // Radius
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Radius);
        // The callback is bound to this component, so after it updates the state and recomputes,
        // Blazor re-renders this page and the new Velocity appears.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Radius = v;
            Formulate();
        }));
        // Mouse release over the input completes a drag from the saved-variables list; the handler
        // ignores releases when no decimal is being dragged.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">r</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n            ");

        // Coefficient of friction
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "field");
        builder.AddMarkupContent(24, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(27);
        builder.AddComponentParameter(28, "Value", state.CoF);
        builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.CoF = v;
            Formulate();
        }));
        builder.AddComponentParameter(30, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">f</span>\r\n                    ");
        builder.OpenElement(33, "a");
        builder.AddAttribute(34, "class", "btn");
        // Opens a linked tab hosting the friction calculator, whose results flow back into CoF
        // through AddChildTab.
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(36, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n            ");

        // Superelevation
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "field");
        builder.AddMarkupContent(40, "<label class=\"calc-field-label\">Superelevation (decimal)</label>\r\n                ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(43);
        builder.AddComponentParameter(44, "Value", state.Superelevation);
        builder.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Superelevation = v;
            Formulate();
        }));
        builder.AddComponentParameter(46, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSuperelevation));
        builder.CloseComponent();
        builder.AddContent(47, " ");
        builder.AddMarkupContent(48, "<span class=\"variable-symbol\">e</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n        ");

        // Result
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "col-lg-6");
        builder.AddMarkupContent(52, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "calc-result-formula");
        // Static text; the live numbers appear only in the result line below and in the step card.
        builder.AddMarkupContent(55, "<div class=\"formula-line\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span></div>\r\n                ");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "formula-line result-line");
        builder.AddContent(58, "V = ");
        // Shows whatever Velocity the state holds, which is the last value Formulate stored, or
        // the state's initial value before any input change.
        builder.AddContent(59, state.Velocity);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n            ");
        builder.OpenElement(61, "button");
        builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(63, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(64, "\r\n");

        // Step-by-step card
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(67, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(68, "div");
        // Steps 2 to 6 show the raw inputs and the rounded properties declared near the end of the
        // class; BuildSteps repeats the same text for saving, so a label or step changed here
        // should be changed there too.
        builder.AddAttribute(69, "class", "pemdas-steps");

        // Step 1
        builder.AddMarkupContent(70, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span></div></div></div>\r\n            ");

        // Step 2
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "pemdas-step");
        builder.AddMarkupContent(73, "<div class=\"step-number\">2</div>\r\n                ");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "step-content");
        builder.AddMarkupContent(76, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "formula-box");
        builder.AddMarkupContent(79, "V = 5.67 × ");
        builder.OpenElement(80, "span");
        builder.AddAttribute(81, "class", "sqrt-wrapper");
        builder.AddMarkupContent(82, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(83, "span");
        builder.AddAttribute(84, "class", "sqrt-content");
        // Inputs are shown as entered, without rounding.
        builder.AddContent(85, state.Radius);
        builder.AddMarkupContent(86, " × ( ");
        builder.AddContent(87, state.CoF);
        builder.AddContent(88, " + ");
        builder.AddContent(89, state.Superelevation);
        builder.AddContent(90, " ) / ( 1 - ");
        builder.AddContent(91, state.CoF);
        builder.AddMarkupContent(92, " × ");
        builder.AddContent(93, state.Superelevation);
        builder.AddContent(94, " ) ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(95, "\r\n            ");

        // Step 3
        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "pemdas-step");
        builder.AddMarkupContent(98, "<div class=\"step-number\">3</div>\r\n                ");
        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "step-content");
        builder.AddMarkupContent(101, "<div class=\"step-label\">EVALUATE NUMERATOR TERM ( f + e )</div>\r\n                    ");
        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "formula-box");
        builder.AddMarkupContent(104, "V = 5.67 × ");
        builder.OpenElement(105, "span");
        builder.AddAttribute(106, "class", "sqrt-wrapper");
        builder.AddMarkupContent(107, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(108, "span");
        builder.AddAttribute(109, "class", "sqrt-content");
        builder.AddContent(110, state.Radius);
        builder.AddMarkupContent(111, " × ");
        // Already rounded to six places, so this can show fewer digits than the raw sum would.
        builder.AddContent(112, FPlusE);
        builder.AddContent(113, " / ( 1 - ");
        builder.AddContent(114, state.CoF);
        builder.AddMarkupContent(115, " × ");
        builder.AddContent(116, state.Superelevation);
        builder.AddContent(117, " ) ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(118, "\r\n            ");

        // Step 4
        builder.OpenElement(119, "div");
        builder.AddAttribute(120, "class", "pemdas-step");
        builder.AddMarkupContent(121, "<div class=\"step-number\">4</div>\r\n                ");
        builder.OpenElement(122, "div");
        builder.AddAttribute(123, "class", "step-content");
        builder.AddMarkupContent(124, "<div class=\"step-label\">EVALUATE DENOMINATOR TERM</div>\r\n                    ");
        builder.OpenElement(125, "div");
        builder.AddAttribute(126, "class", "formula-box");
        builder.AddMarkupContent(127, "f × e = ");
        builder.AddContent(128, state.CoF);
        builder.AddMarkupContent(129, " × ");
        builder.AddContent(130, state.Superelevation);
        builder.AddContent(131, " = ");
        // Shown twice so the reader sees the product and then the subtraction that uses it.
        builder.AddContent(132, FTimesE);
        builder.AddMarkupContent(133, " &nbsp;→&nbsp; 1 - ");
        builder.AddContent(134, FTimesE);
        builder.AddContent(135, " = ");
        builder.AddContent(136, OneMinusFE);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(137, "\r\n            ");

        // Step 5
        builder.OpenElement(138, "div");
        builder.AddAttribute(139, "class", "pemdas-step");
        builder.AddMarkupContent(140, "<div class=\"step-number\">5</div>\r\n                ");
        builder.OpenElement(141, "div");
        builder.AddAttribute(142, "class", "step-content");
        builder.AddMarkupContent(143, "<div class=\"step-label\">EVALUATE INSIDE RADICAL</div>\r\n                    ");
        builder.OpenElement(144, "div");
        builder.AddAttribute(145, "class", "formula-box");
        builder.AddMarkupContent(146, "V = 5.67 × ");
        builder.OpenElement(147, "span");
        builder.AddAttribute(148, "class", "sqrt-wrapper");
        builder.AddMarkupContent(149, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(150, "span");
        builder.AddAttribute(151, "class", "sqrt-content");
        builder.AddContent(152, state.Radius);
        builder.AddMarkupContent(153, " × ");
        builder.AddContent(154, FPlusE);
        builder.AddContent(155, " / ");
        builder.AddContent(156, OneMinusFE);
        builder.AddContent(157, " = ");
        // Shows 0 when the denominator rounds to zero, because RadicalInner skips the division in
        // that case.
        builder.AddContent(158, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(159, "\r\n            ");

        // Step 6
        builder.OpenElement(160, "div");
        builder.AddAttribute(161, "class", "pemdas-step");
        builder.AddMarkupContent(162, "<div class=\"step-number\">6</div>\r\n                ");
        builder.OpenElement(163, "div");
        builder.AddAttribute(164, "class", "step-content");
        builder.AddMarkupContent(165, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
        builder.OpenElement(166, "div");
        builder.AddAttribute(167, "class", "formula-box");
        builder.AddMarkupContent(168, "V = 5.67 × ");
        // Shows 0 for a negative radicand, since SqrtValue clamps before taking the root.
        builder.AddContent(169, SqrtValue);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(170, "\r\n            ");

        // Step 7
        builder.OpenElement(171, "div");
        builder.AddAttribute(172, "class", "pemdas-step");
        builder.AddMarkupContent(173, "<div class=\"step-number\">7</div>\r\n                ");
        builder.OpenElement(174, "div");
        builder.AddAttribute(175, "class", "step-content");
        builder.AddMarkupContent(176, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
        builder.OpenElement(177, "div");
        builder.AddAttribute(178, "class", "formula-box result");
        builder.AddContent(179, "V = ");
        // Comes from the calculator through Formulate, not from multiplying SqrtValue here.
        builder.AddContent(180, state.Velocity);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Single point where Velocity changes; every input handler calls it after writing its value so
    /// the result never lags the inputs.
    /// </summary>
    void Formulate()
    {
        state.Velocity = calc.Calculate(state.Radius, state.CoF, state.Superelevation);
    }

    /// <summary>
    /// Reuses the state stored on the active page under the VELOCITY_SE name, so reopening the tab
    /// shows earlier inputs; with no active page a new state is created that is not stored on any
    /// page.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()
            ?.GetOrCreateState<VelocitySeState>(ECalcType.VELOCITY_SE.ToString())
            ?? new VelocitySeState();

    }

    /// <summary>
    /// Saves a snapshot at click time: inputs are formatted with "G", the step texts come from
    /// BuildSteps, and the title falls back to "Calculator" when there is no active page. The "g"
    /// entry is a fixed string that does not depend on any input.
    /// </summary>
    void AddVariable()
    {
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Velocity",
            value: state.Velocity,
            tabState: TabManager.GetActivePage()?.TabState,
            inputValues: new()
        {
            { "R", state.Radius.ToString("G") },
            { "f", state.CoF.ToString("G") },
            { "e", state.Superelevation.ToString("G") },
            { "g", "64.4" }
        },
            steps: BuildSteps()
        );
    }

    /// <summary>
    /// Same pattern as the other two drop handlers: only when a drag is in progress and its value
    /// is a decimal does it take the value, end the drag and recompute; otherwise it does nothing.
    /// </summary>
    void OnDropRadius(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Radius = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Drop target for the friction input, following the same rules as OnDropRadius.
    /// </summary>
    void OnDropCoF(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.CoF = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Drop target for the superelevation input, following the same rules as OnDropRadius.
    /// </summary>
    void OnDropSuperelevation(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Superelevation = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Display-only intermediates, rounded with decimal.Round's default to-even midpoint rule.
    /// Example f = 0.15, e = 0.06 gives FPlusE 0.21 and FTimesE 0.009.
    /// </summary>
    decimal FPlusE => decimal.Round(state.CoF + state.Superelevation, 6);
    decimal FTimesE => decimal.Round(state.CoF * state.Superelevation, 6);
    /// <summary>
    /// Built from the rounded FTimesE so step 4's numbers agree with each other; continuing the
    /// example, 1 - 0.009 = 0.991.
    /// </summary>
    decimal OneMinusFE => decimal.Round(1m - FTimesE, 6);

    /// <summary>
    /// Decimal division by zero throws, so a denominator that rounds to 0 (for example f = e = 1)
    /// yields 0 instead. Example r = 500: 500 × 0.21 / 0.991 rounds to 105.9536.
    /// </summary>
    decimal RadicalInner => OneMinusFE != 0
        ? decimal.Round(state.Radius * FPlusE / OneMinusFE, 4)
        : 0m;

    /// <summary>
    /// Goes through double because decimal has no square root, and clamps negatives to 0 so
    /// Math.Sqrt never returns NaN, which the decimal cast would reject; 105.9536 gives about
    /// 10.293377.
    /// </summary>
    decimal SqrtValue => decimal.Round((decimal)System.Math.Sqrt(System.Math.Max(0d, (double)RadicalInner)), 6);

    /// <summary>
    /// Mirrors the step card's labels and content as plain text, evaluated at call time from the
    /// current state and the same rounded properties.
    /// </summary>
    List<FormulaStep> BuildSteps() =>
    [
        new() {
            Label   = "FORMULA",
            Content = "V = 5.67 × √( r × ( f + e ) / ( 1 - f × e ) )",
        },
        new() {
            Label   = "SUBSTITUTE KNOWN VALUES",
            Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} + {state.Superelevation} ) / ( 1 - {state.CoF} × {state.Superelevation} ) )",
        },
        new() {
            Label   = "EVALUATE NUMERATOR TERM ( f + e )",
            Content = $"V = 5.67 × √( {state.Radius} × {FPlusE} / ( 1 - {state.CoF} × {state.Superelevation} ) )",
        },
        new() {
            Label   = "EVALUATE DENOMINATOR TERM",
            Content = $"f × e = {state.CoF} × {state.Superelevation} = {FTimesE}  →  1 - {FTimesE} = {OneMinusFE}",
        },
        new() {
            Label   = "EVALUATE INSIDE RADICAL",
            Content = $"V = 5.67 × √( {state.Radius} × {FPlusE} / {OneMinusFE} = {RadicalInner} )",
        },
        new() {
            Label   = "EVALUATE SQUARE ROOT",
            Content = $"V = 5.67 × {SqrtValue}",
        },
        new() {
            Label   = "MULTIPLY",
            Content = $"V = {state.Velocity}",
        },
    ];

    /// <summary>
    /// Builds the content for a linked tab as a fragment rather than a page, so this component
    /// keeps owning the CoF value and the child only reports changes back; TComponent has to accept
    /// parameters with these two names.
    /// </summary>
    void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment content = (RenderTreeBuilder builder) =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            // Read when the fragment renders, not when the tab is created, so the child sees the
            // current CoF each time it is rendered.
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            // Bound to this component, so a value chosen in the child updates this page's state,
            // recomputes Velocity and re-renders this page.
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.CoF = v;
                    Formulate();
                }));
            builder.CloseComponent();
        };

        // Links the new tab to the page that was active when the button was clicked.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }
}
