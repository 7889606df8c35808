/*
 * Renders a calculator page that takes a radius, a friction coefficient and a superelevation,
 * shows V = 5.67 × √(r(f + e)/(1 − fe)) with a seven-step breakdown, and lets the result be saved
 * as a variable. The inputs live in a state object that OnInitialized gets from the active tab.
 * Every edit writes into that object and then calls Formulate, whether it is typed, dropped from a
 * dragged variable, or pushed back from a linked friction tab. Formulate either sets errorMessage
 * or stores Velocity from the calculator object. The render tree branches on errorMessage, hiding
 * the result, the Save button and the steps while an error is shown. The derived properties at the
 * bottom feed both the on-page steps and the text steps stored with a saved variable.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators.CriticalSpeed;

namespace DALRIRA.Pages.Calculators;

[Route("/VelocitySe")]
public class VelocitySe : ComponentBase
{
    /// <summary>
    /// Supplies the value being dragged. The three drop handlers read it and end the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; }
    [Inject] private SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Used for the state lookup, the saved variable's title and tab state, and opening linked
    /// tabs. Most calls reach the active page through ?., so a missing page falls back instead of
    /// throwing there.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// Only Formulate calls this, to produce Velocity. The step display computes its intermediate
    /// numbers from the properties at the bottom, not from this object.
    /// </summary>
    private VelocitySeCalc calc = new VelocitySeCalc();

    /// <summary>
    /// Assigned in OnInitialized before the first render and never replaced afterwards. It holds
    /// the three inputs and the last computed Velocity, and it is the object the active page hands
    /// out, so edits here land in that page's state.
    /// </summary>
    private VelocitySeState state;
    /// <summary>
    /// Null means the inputs are valid or all zero, and the result is shown. Non-null replaces the
    /// result with a banner and suppresses the step card.
    /// </summary>
    private string? errorMessage;

    /// <summary>
    /// The sequence numbers are constant literals that rise in source order. Blazor's diff matches
    /// frames by them, so an added element needs numbers that fit that order in both the error and
    /// non-error branches.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<FormulaHeading>(0);
        __builder.AddComponentParameter(1, "Title", "Critical Speed with Superelevation (Velocity)");
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "row g-4");
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "col-lg-6");
        __builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "field");
        __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
        __builder.OpenElement(13, "div");
        __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(15);
        __builder.AddComponentParameter(16, "Value", state.Radius);
        // Every input follows this pattern: write the new value into state, then recompute.
        // Skipping Formulate would leave Velocity and errorMessage describing the old inputs.
        __builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v => { state.Radius = v; Formulate(); })));
        // MouseUp over the input acts as the drop target for a dragged saved variable. The handler
        // ignores the event unless a drag is in progress.
        __builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
        __builder.AddComponentParameter(19, "AriaLabel", "Radius (ft)");
        __builder.CloseComponent();
        __builder.AddContent(20, " ");
        __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">r</span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(22, "\r\n            ");
        __builder.OpenElement(23, "div");
        __builder.AddAttribute(24, "class", "field");
        __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
        __builder.OpenElement(26, "div");
        __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(28);
        __builder.AddComponentParameter(29, "Value", state.CoF);
        __builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v => { state.CoF = v; Formulate(); })));
        __builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        __builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
        __builder.CloseComponent();
        __builder.AddContent(33, " ");
        __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\r\n                    ");
        __builder.OpenElement(35, "a");
        __builder.AddAttribute(36, "class", "btn");
        // Opens a linked tab for working out the friction coefficient. AddChildTab wires that
        // tab's result back into state.CoF.
        __builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => AddChildTab<CoFMain>("Coefficient of Friction"))));
        __builder.AddContent(38, "Calculate Coefficient of Friction");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(39, "\r\n            ");
        __builder.OpenElement(40, "div");
        __builder.AddAttribute(41, "class", "field");
        __builder.AddMarkupContent(42, "<label class=\"calc-field-label\">Superelevation (decimal)</label>\r\n                ");
        __builder.OpenElement(43, "div");
        __builder.AddAttribute(44, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(45);
        __builder.AddComponentParameter(46, "Value", state.Superelevation);
        __builder.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<decimal>(this, (v => { state.Superelevation = v; Formulate(); })));
        __builder.AddComponentParameter(48, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSuperelevation));
        __builder.AddComponentParameter(49, "AriaLabel", "Superelevation (decimal)");
        __builder.CloseComponent();
        __builder.AddContent(50, " ");
        __builder.AddMarkupContent(51, "<span class=\"variable-symbol\">e</span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(52, "\r\n        ");
        __builder.OpenElement(53, "div");
        __builder.AddAttribute(54, "class", "col-lg-6");
        __builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Result</div>");
        // The result column shows either the error banner or the formula, value and Save button,
        // never both. So a variable can only be saved while the inputs are valid.
        if (errorMessage != null)
        {
            __builder.OpenComponent<CalcErrorBanner>(56);
            __builder.AddComponentParameter(57, "Message", errorMessage);
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenElement(58, "div");
            __builder.AddAttribute(59, "class", "calc-result-formula");
            __builder.AddAttribute(60, "role", "status");
            __builder.AddAttribute(61, "aria-live", "polite");
            __builder.AddMarkupContent(62, "<div class=\"formula-line\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span></div>\r\n                    ");
            __builder.OpenElement(63, "div");
            __builder.AddAttribute(64, "class", "formula-line result-line");
            __builder.AddContent(65, "V = ");
            // Shows the Velocity stored by the last successful Formulate. In the all-zero case
            // Formulate does not recompute, so any value already held in state stays on screen.
            __builder.AddContent(66, state.Velocity);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(67, "\r\n                ");
            __builder.OpenElement(68, "button");
            __builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(AddVariable)));
            __builder.AddContent(70, "Save Variable");
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        // The step card shares the same condition as the result column. Its properties are
        // therefore read only when Formulate has left no error.
        if (errorMessage == null)
        {
            __builder.OpenElement(71, "div");
            __builder.AddAttribute(72, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(73, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            __builder.OpenElement(74, "div");
            __builder.AddAttribute(75, "class", "pemdas-steps");
            __builder.AddMarkupContent(76, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">V = 5.67 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + e ) / ( 1 - f × e ) </span></span></div></div></div>\r\n            ");
            __builder.OpenElement(77, "div");
            __builder.AddAttribute(78, "class", "pemdas-step");
            __builder.AddMarkupContent(79, "<div class=\"step-number\">2</div>\r\n                ");
            __builder.OpenElement(80, "div");
            __builder.AddAttribute(81, "class", "step-content");
            __builder.AddMarkupContent(82, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
            __builder.OpenElement(83, "div");
            __builder.AddAttribute(84, "class", "formula-box");
            __builder.AddMarkupContent(85, "V = 5.67 × ");
            __builder.OpenElement(86, "span");
            __builder.AddAttribute(87, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(88, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(89, "span");
            __builder.AddAttribute(90, "class", "sqrt-content");
            __builder.AddContent(91, state.Radius);
            __builder.AddMarkupContent(92, " × ( ");
            __builder.AddContent(93, state.CoF);
            __builder.AddContent(94, " + ");
            __builder.AddContent(95, state.Superelevation);
            __builder.AddContent(96, " ) / ( 1 - ");
            __builder.AddContent(97, state.CoF);
            __builder.AddMarkupContent(98, " × ");
            __builder.AddContent(99, state.Superelevation);
            __builder.AddContent(100, " ) ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(101, "\r\n            ");
            __builder.OpenElement(102, "div");
            __builder.AddAttribute(103, "class", "pemdas-step");
            __builder.AddMarkupContent(104, "<div class=\"step-number\">3</div>\r\n                ");
            __builder.OpenElement(105, "div");
            __builder.AddAttribute(106, "class", "step-content");
            __builder.AddMarkupContent(107, "<div class=\"step-label\">EVALUATE NUMERATOR TERM ( f + e )</div>\r\n                    ");
            __builder.OpenElement(108, "div");
            __builder.AddAttribute(109, "class", "formula-box");
            __builder.AddMarkupContent(110, "V = 5.67 × ");
            __builder.OpenElement(111, "span");
            __builder.AddAttribute(112, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(113, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(114, "span");
            __builder.AddAttribute(115, "class", "sqrt-content");
            __builder.AddContent(116, state.Radius);
            __builder.AddMarkupContent(117, " × ");
            // The intermediate values come from the same derived properties that BuildSteps uses,
            // so the page and the saved steps show identical numbers.
            __builder.AddContent(118, FPlusE);
            __builder.AddContent(119, " / ( 1 - ");
            __builder.AddContent(120, state.CoF);
            __builder.AddMarkupContent(121, " × ");
            __builder.AddContent(122, state.Superelevation);
            __builder.AddContent(123, " ) ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(124, "\r\n            ");
            __builder.OpenElement(125, "div");
            __builder.AddAttribute(126, "class", "pemdas-step");
            __builder.AddMarkupContent(127, "<div class=\"step-number\">4</div>\r\n                ");
            __builder.OpenElement(128, "div");
            __builder.AddAttribute(129, "class", "step-content");
            __builder.AddMarkupContent(130, "<div class=\"step-label\">EVALUATE DENOMINATOR TERM</div>\r\n                    ");
            __builder.OpenElement(131, "div");
            __builder.AddAttribute(132, "class", "formula-box");
            __builder.AddMarkupContent(133, "f × e = ");
            __builder.AddContent(134, state.CoF);
            __builder.AddMarkupContent(135, " × ");
            __builder.AddContent(136, state.Superelevation);
            __builder.AddContent(137, " = ");
            __builder.AddContent(138, FTimesE);
            // Both halves of the denominator work appear on one line: first the product f × e,
            // then 1 minus that product.
            __builder.AddMarkupContent(139, " &nbsp;→&nbsp; 1 - ");
            __builder.AddContent(140, FTimesE);
            __builder.AddContent(141, " = ");
            __builder.AddContent(142, OneMinusFE);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(143, "\r\n            ");
            __builder.OpenElement(144, "div");
            __builder.AddAttribute(145, "class", "pemdas-step");
            __builder.AddMarkupContent(146, "<div class=\"step-number\">5</div>\r\n                ");
            __builder.OpenElement(147, "div");
            __builder.AddAttribute(148, "class", "step-content");
            __builder.AddMarkupContent(149, "<div class=\"step-label\">EVALUATE INSIDE RADICAL</div>\r\n                    ");
            __builder.OpenElement(150, "div");
            __builder.AddAttribute(151, "class", "formula-box");
            __builder.AddMarkupContent(152, "V = 5.67 × ");
            __builder.OpenElement(153, "span");
            __builder.AddAttribute(154, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(155, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(156, "span");
            __builder.AddAttribute(157, "class", "sqrt-content");
            __builder.AddContent(158, state.Radius);
            __builder.AddMarkupContent(159, " × ");
            __builder.AddContent(160, FPlusE);
            __builder.AddContent(161, " / ");
            __builder.AddContent(162, OneMinusFE);
            __builder.AddContent(163, " = ");
            __builder.AddContent(164, RadicalInner);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(165, "\r\n            ");
            __builder.OpenElement(166, "div");
            __builder.AddAttribute(167, "class", "pemdas-step");
            __builder.AddMarkupContent(168, "<div class=\"step-number\">6</div>\r\n                ");
            __builder.OpenElement(169, "div");
            __builder.AddAttribute(170, "class", "step-content");
            __builder.AddMarkupContent(171, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
            __builder.OpenElement(172, "div");
            __builder.AddAttribute(173, "class", "formula-box");
            __builder.AddMarkupContent(174, "V = 5.67 × ");
            __builder.AddContent(175, SqrtValue);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(176, "\r\n            ");
            __builder.OpenElement(177, "div");
            __builder.AddAttribute(178, "class", "pemdas-step");
            __builder.AddMarkupContent(179, "<div class=\"step-number\">7</div>\r\n                ");
            __builder.OpenElement(180, "div");
            __builder.AddAttribute(181, "class", "step-content");
            __builder.AddMarkupContent(182, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
            __builder.OpenElement(183, "div");
            __builder.AddAttribute(184, "class", "formula-box result");
            __builder.AddContent(185, "V = ");
            __builder.AddContent(186, state.Velocity);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    /// <summary>
    /// Checks the inputs in order and stops at the first problem. The all-zero start is accepted
    /// silently, then a zero denominator is rejected, then a negative radicand. Only when every
    /// check passes is the calculator called. On an error Velocity is left unchanged, and it stays
    /// hidden while errorMessage is set.
    /// </summary>
    private void Formulate()
    {
        // A fresh page with every input at zero shows no error. Here 1 − f×e = 1 and the radicand
        // is 0, so nothing would fail, but Velocity is not recomputed either.
        if (state.Radius == 0 && state.CoF == 0 && state.Superelevation == 0)
        {
            errorMessage = null;
            return;
        }

        // Example: f = 2 and e = 0.5 give f×e = 1, so 1 − f×e = 0. That division is rejected
        // before RadicalInner's own zero guard can return a misleading 0.
        if (OneMinusFE == 0)
        {
            errorMessage = "Cannot divide by zero. Please check your Coefficient of Friction and Superelevation values.";
            return;
        }

        // Example: r = 100, f = 0.3 and e = −0.5 give (f + e) = −0.2 and 1 − f×e = 1.15. The
        // radicand is then 100 × −0.2 / 1.15 ≈ −17.39, which is rejected here.
        if (RadicalInner < 0)
        {
            errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
            return;
        }

        errorMessage = null;
        // The error is cleared before Velocity is stored, so the next render shows the new value
        // rather than a banner.
        state.Velocity = calc.Calculate(state.Radius, state.CoF, state.Superelevation);
    }

    protected override void OnInitialized()
    {
        // The key is the calculator type's enum name, which ties this page's state to the active
        // tab. With no active page a new state object is used, and it is not stored anywhere.
        state = TabManager.GetActivePage()?.GetOrCreateState<VelocitySeState>(ECalcType.VELOCITY_SE.ToString()) 
                ?? new VelocitySeState();
        // Recomputes immediately so that values restored from the tab produce a result or an error
        // on the first render.
        Formulate();
    }

    private void AddVariable()
    {
        // Stores Velocity under the active page's title, or "Calculator" without one. It also
        // keeps the page's tab state, the three inputs formatted with "G", a fixed "g" entry and
        // the text steps. It is reachable only through the button shown when errorMessage is null.
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Velocity",
            value:       state.Velocity,
            tabState:    TabManager.GetActivePage()?.TabState,
            inputValues: new Dictionary<string, string>
            {
                { "R", state.Radius.ToString("G") },
                { "f", state.CoF.ToString("G") },
                { "e", state.Superelevation.ToString("G") },
                { "g", "64.4" }
            },
            steps:       BuildSteps());
    }

    private void OnDropRadius(MouseEventArgs _)
    {
        // Acts only when a drag is in progress and the dragged value exists. A plain mouse-up over
        // the field leaves the input alone.
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.Radius = val;
            // The drag is ended before Formulate runs, so a second mouse-up cannot apply the same
            // value again.
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropCoF(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.CoF = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropSuperelevation(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.Superelevation = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    // Prettification helpers
    private decimal FPlusE => state.CoF + state.Superelevation;
    /// <summary>
    /// Example: f = 0.3 and e = 0.05 give FPlusE = 0.35, FTimesE = 0.015 and OneMinusFE = 0.985.
    /// </summary>
    private decimal FTimesE => state.CoF * state.Superelevation;
    private decimal OneMinusFE => 1 - FTimesE;
    /// <summary>
    /// Returns 0 rather than dividing when the denominator is zero. Continuing the example with r =
    /// 500: 500 × 0.35 / 0.985 ≈ 177.665.
    /// </summary>
    private decimal RadicalInner => OneMinusFE == 0 ? 0 : state.Radius * FPlusE / OneMinusFE;
    /// <summary>
    /// The root is taken in double and converted back to decimal, so it carries double precision;
    /// for 177.665 it is about 13.329. A negative radicand would yield NaN, which the decimal cast
    /// rejects, and the render and BuildSteps read this only while errorMessage is null.
    /// </summary>
    private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);
    
    /// <summary>
    /// Produces the same seven steps as the step card, but as plain text for the saved variable. It
    /// reads the current state and properties at the moment of saving.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA",                   Content = "V = 5.67 × √( r × ( f + e ) / ( 1 - f × e ) )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",   Content = $"V = 5.67 × √( {state.Radius} × ( {state.CoF} + {state.Superelevation} ) / ( 1 - {state.CoF} × {state.Superelevation} ) )" },
        new FormulaStep { Label = "EVALUATE NUMERATOR TERM ( f + e )",  Content = $"V = 5.67 × √( {state.Radius} × {FPlusE} / ( 1 - {state.CoF} × {state.Superelevation} ) )" },
        new FormulaStep { Label = "EVALUATE DENOMINATOR TERM",  Content = $"f × e = {state.CoF} × {state.Superelevation} = {FTimesE}  →  1 - {FTimesE} = {OneMinusFE}" },
        new FormulaStep { Label = "EVALUATE INSIDE RADICAL",  Content = $"V = 5.67 × √( {state.Radius} × {FPlusE} / {OneMinusFE} = {RadicalInner} )" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT",  Content = $"V = 5.67 × {SqrtValue}" },
        new FormulaStep { Label = "MULTIPLY",  Content = $"V = {state.Velocity}" },
    };
    
    /// <summary>
    /// Opens TComponent in a tab linked to the active page. It passes the current friction
    /// coefficient in, along with a callback that writes any changed coefficient back here and
    /// recomputes.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment fragment = builder =>
        {
            // The component is opened by runtime type, so the attribute names below must match
            // parameters that TComponent declares.
            builder.OpenComponent(0, typeof(TComponent));
            // Read when the fragment renders, not when the tab is created. The child therefore
            // starts from the value state.CoF holds at that render.
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            // The callback is created for this component, so a change made in the child tab
            // updates this page's state.CoF and reruns Formulate here.
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, v =>
                {
                    state.CoF = v;
                    Formulate();
                }));
            builder.CloseComponent();
        };

        // The active page is passed as the parent, which makes the new tab a linked child of it.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, fragment);
        
    }
}
