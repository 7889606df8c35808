/*
 * Renders a page that computes a maximum speed from a radius, a coefficient of friction and an
 * angle in degrees. Each input can be typed or dropped from a dragged saved variable. Either way,
 * the value goes into a shared state object and Formulate asks the Searle calculator for the
 * speed. OnInitialized takes that state from the active tab page, so it exists before the first
 * render. A seven-step breakdown is built from rounded intermediate properties, and Save Variable
 * stores the same steps with the speed.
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
/// Page component whose markup is written straight into the render tree. The numeric sequence
/// arguments in BuildRenderTree must stay fixed per call site, because Blazor matches old and new
/// frames by them when diffing.
/// </summary>
[Route("/SpeedMaximum")]
public class SpeedMaximum : ComponentBase
{
    /// <summary>
    /// Holds the value being dragged from a saved variable; the three drop handlers read it and end
    /// the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = null!;
    /// <summary>
    /// Store that Save Variable writes the speed, its inputs and its steps into.
    /// </summary>
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    /// <summary>
    /// Gives access to the active tab page, which supplies this calculator's state and is the
    /// parent of the linked friction tab.
    /// </summary>
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// One calculator per component instance, called only from Formulate.
    /// </summary>
    private global::Calculators.Searle.SpeedMaximumCalc calc = new();
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first render; BuildRenderTree
    /// dereferences it without a null check.
    /// </summary>
    private SpeedMaximumState state = null!;

    /// <summary>
    /// Builds two cards: inputs with the result, then the step-by-step breakdown. Every OpenElement
    /// or OpenComponent is closed in reverse order, so adding or removing a wrapper means moving
    /// its matching Close call as well.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Maximum Speed (Searle)");
        builder.CloseComponent();
        // Literal line breaks reproduce the whitespace between the heading and the card.
        builder.AddMarkupContent(2, "\r\n\r\n");

        // ===== Inputs and Result =====
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Radius (ft)</label>\r\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Radius);
        // Created with this as receiver, so once the state is updated and recalculated the
        // component re-renders and shows the new speed without an explicit StateHasChanged.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Radius = v;
            Formulate();
        }));
        // A mouse-up on the input is the drop target for a dragged saved variable.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRadius));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">r</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n            ");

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
        // Opens a linked tab running the friction calculator; its result flows back into CoF
        // through the callback set up in AddChildTab.
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(36, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n            ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "field");
        builder.AddMarkupContent(40, "<label class=\"calc-field-label\">Angle Degrees</label>\r\n                ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(43);
        builder.AddComponentParameter(44, "Value", state.AngleDegrees);
        builder.AddComponentParameter(45, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.AngleDegrees = v;
            Formulate();
        }));
        builder.AddComponentParameter(46, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAngleDegrees));
        builder.CloseComponent();
        builder.AddContent(47, " ");
        builder.AddMarkupContent(48, "<span class=\"variable-symbol\">θ</span>");
        builder.CloseElement();
        builder.CloseElement();
        // Closes the left column; the two closes before it end the angle field's row and field
        // divs.
        builder.CloseElement();
        builder.AddMarkupContent(49, "\r\n        ");

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "col-lg-6");
        builder.AddMarkupContent(52, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "calc-result-formula");
        // Static formula text; the live value follows in the result line below.
        builder.AddMarkupContent(55, "<div class=\"formula-line\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + tan θ ) </span></span></div>\r\n                ");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "formula-line result-line");
        builder.AddContent(58, "s = ");
        // Shows the speed stored by Formulate, not a product of the rounded step values.
        builder.AddContent(59, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n            ");
        builder.OpenElement(61, "button");
        builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(63, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        // These two closes end the row and then the inputs card opened at the top.
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(64, "\r\n");

        // ===== Step-by-Step =====
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(67, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "pemdas-steps");
        // Step 1 never changes, so it is emitted as a single markup block.
        builder.AddMarkupContent(70, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                    <div class=\"formula-box\">s = 3.86 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> r × ( f + tan θ ) </span></span></div></div></div>\r\n            ");

        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "pemdas-step");
        builder.AddMarkupContent(73, "<div class=\"step-number\">2</div>\r\n                ");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "step-content");
        builder.AddMarkupContent(76, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                    ");
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "formula-box");
        builder.AddMarkupContent(79, "s = 3.86 × ");
        builder.OpenElement(80, "span");
        builder.AddAttribute(81, "class", "sqrt-wrapper");
        builder.AddMarkupContent(82, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(83, "span");
        builder.AddAttribute(84, "class", "sqrt-content");
        // Input values go through AddContent and are text-encoded, while the fixed operators
        // around them are added as markup.
        builder.AddContent(85, state.Radius);
        builder.AddMarkupContent(86, " × ( ");
        builder.AddContent(87, state.CoF);
        builder.AddContent(88, " + tan( ");
        builder.AddContent(89, state.AngleDegrees);
        builder.AddMarkupContent(90, "° ) ) ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(91, "\r\n            ");

        builder.OpenElement(92, "div");
        builder.AddAttribute(93, "class", "pemdas-step");
        builder.AddMarkupContent(94, "<div class=\"step-number\">3</div>\r\n                ");
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "step-content");
        builder.AddMarkupContent(97, "<div class=\"step-label\">EVALUATE tan( θ )</div>\r\n                    ");
        builder.OpenElement(98, "div");
        builder.AddAttribute(99, "class", "formula-box");
        builder.AddMarkupContent(100, "s = 3.86 × ");
        builder.OpenElement(101, "span");
        builder.AddAttribute(102, "class", "sqrt-wrapper");
        builder.AddMarkupContent(103, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(104, "span");
        builder.AddAttribute(105, "class", "sqrt-content");
        builder.AddContent(106, state.Radius);
        builder.AddMarkupContent(107, " × ( ");
        builder.AddContent(108, state.CoF);
        builder.AddContent(109, " + ");
        // TanTheta is recomputed on every render from the current angle.
        builder.AddContent(110, TanTheta);
        builder.AddContent(111, " ) ");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(112, "\r\n            ");

        builder.OpenElement(113, "div");
        builder.AddAttribute(114, "class", "pemdas-step");
        builder.AddMarkupContent(115, "<div class=\"step-number\">4</div>\r\n                ");
        builder.OpenElement(116, "div");
        builder.AddAttribute(117, "class", "step-content");
        builder.AddMarkupContent(118, "<div class=\"step-label\">EVALUATE ( f + tan θ )</div>\r\n                    ");
        builder.OpenElement(119, "div");
        builder.AddAttribute(120, "class", "formula-box");
        builder.AddMarkupContent(121, "s = 3.86 × ");
        builder.OpenElement(122, "span");
        builder.AddAttribute(123, "class", "sqrt-wrapper");
        builder.AddMarkupContent(124, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(125, "span");
        builder.AddAttribute(126, "class", "sqrt-content");
        builder.AddContent(127, state.Radius);
        builder.AddMarkupContent(128, " × ");
        // Once the sum is a single number, it is shown without the surrounding parentheses.
        builder.AddContent(129, FPlusTan);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(130, "\r\n            ");

        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "pemdas-step");
        builder.AddMarkupContent(133, "<div class=\"step-number\">5</div>\r\n                ");
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "step-content");
        builder.AddMarkupContent(136, "<div class=\"step-label\">MULTIPLY INSIDE RADICAL</div>\r\n                    ");
        builder.OpenElement(137, "div");
        builder.AddAttribute(138, "class", "formula-box");
        builder.AddMarkupContent(139, "s = 3.86 × ");
        builder.OpenElement(140, "span");
        builder.AddAttribute(141, "class", "sqrt-wrapper");
        builder.AddMarkupContent(142, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(143, "span");
        builder.AddAttribute(144, "class", "sqrt-content");
        // Only the product remains inside the radical at this step.
        builder.AddContent(145, RadicalInner);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(146, "\r\n            ");

        builder.OpenElement(147, "div");
        builder.AddAttribute(148, "class", "pemdas-step");
        builder.AddMarkupContent(149, "<div class=\"step-number\">6</div>\r\n                ");
        builder.OpenElement(150, "div");
        builder.AddAttribute(151, "class", "step-content");
        builder.AddMarkupContent(152, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                    ");
        builder.OpenElement(153, "div");
        builder.AddAttribute(154, "class", "formula-box");
        builder.AddMarkupContent(155, "s = 3.86 × ");
        // The radical wrapper is gone once the root is taken, so this step opens three elements
        // and closes three.
        builder.AddContent(156, SqrtValue);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(157, "\r\n            ");

        builder.OpenElement(158, "div");
        builder.AddAttribute(159, "class", "pemdas-step");
        builder.AddMarkupContent(160, "<div class=\"step-number\">7</div>\r\n                ");
        builder.OpenElement(161, "div");
        builder.AddAttribute(162, "class", "step-content");
        builder.AddMarkupContent(163, "<div class=\"step-label\">MULTIPLY</div>\r\n                    ");
        builder.OpenElement(164, "div");
        builder.AddAttribute(165, "class", "formula-box result");
        builder.AddContent(166, "s = ");
        // The final line repeats state.Speed from the calculator rather than multiplying the
        // rounded step 6 value by 3.86.
        builder.AddContent(167, state.Speed);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Closes the steps list and then the step card.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Every input path calls this after writing state, which keeps the result line and the
    /// breakdown in step with the inputs.
    /// </summary>
    private void Formulate()
    {
        state.Speed = calc.Calculate(state.Radius, state.CoF, state.AngleDegrees);
    }

    protected override void OnInitialized()
    {
        // Asks the active tab page for its state through GetOrCreateState, keyed by the
        // SPEED_MAXIMUM name. If there is no active page, or the call yields null, a new state
        // object is used that no page holds.
        state = TabManager.GetActivePage()?.GetOrCreateState<SpeedMaximumState>(ECalcType.SPEED_MAXIMUM.ToString())
            ?? new SpeedMaximumState();
    }

    private void AddVariable()
    {
        // Saves the speed under the active page's title, or "Calculator" with no page, together
        // with the tab's state. The three inputs are stored as "G"-formatted strings keyed r, f
        // and a, with the angle under "a", not θ. The seven steps from BuildSteps are saved
        // alongside them.
        savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Speed", state.Speed, TabManager.GetActivePage()?.TabState, new Dictionary<string, string>
        {
            { "r", state.Radius.ToString("G") },
            { "f", state.CoF.ToString("G") },
            { "a", state.AngleDegrees.ToString("G") },
        }, BuildSteps());
    }

    // ===== Variable Drop Handlers =====

    private void OnDropRadius(MouseEventArgs _)
    {
        // Acts only while a drag is in progress and the dragged value is a decimal; otherwise the
        // mouse-up is ignored and any drag is left running. The drag is ended before the speed is
        // recalculated.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Radius = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropCoF(MouseEventArgs _)
    {
        // Same rule as the radius drop, writing the coefficient of friction instead.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.CoF = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropAngleDegrees(MouseEventArgs _)
    {
        // Same rule as the radius drop, writing the angle instead.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.AngleDegrees = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    // ===== Step-by-Step Breakdown Properties =====
    // Formula: s = 3.86 × sqrt( r × ( f + tan(θ) ) )

    private decimal TanTheta =>
        Math.Round((decimal)Math.Tan((double)state.AngleDegrees * Math.PI / 180.0), 6);
    /// <summary>
    /// Built on TanTheta, which converts degrees to radians (θ × π / 180) and rounds the tangent to
    /// 6 places. For example, θ = 45 gives a double tangent just under 1, which rounds to 1. With f
    /// = 0.7 this sum is then 1.7.
    /// </summary>
    private decimal FPlusTan => Math.Round(state.CoF + TanTheta, 6);
    /// <summary>
    /// Rounded to 4 places, unlike the 6 used for the other steps. Continuing the example, r = 100
    /// gives 100 × 1.7 = 170. A negative angle can make this product negative; for instance
    /// tan(−60°) ≈ −1.732 with f = 0.7 gives a sum near −1.032.
    /// </summary>
    private decimal RadicalInner => Math.Round(state.Radius * FPlusTan, 4);
    /// <summary>
    /// The decimal cast of Math.Sqrt needs RadicalInner to be zero or more; a negative product has
    /// no real root, so this step shows 0 for it.
    /// </summary>
    private decimal SqrtValue => RadicalInner < 0 ? 0m : Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);

    /// <summary>
    /// Produces the same seven labels and values as the rendered breakdown, as plain strings with
    /// √( ) in place of the radical markup. The two lists are written separately, so they only
    /// agree if both are edited. With r = 100, f = 0.7 and θ = 45, the root step reads s = 3.86 ×
    /// 13.038405, the square root of 170 rounded to 6 places.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA",                 Content = "s = 3.86 × √( r × ( f + tan θ ) )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} + tan( {state.AngleDegrees}° ) ) )" },
        new FormulaStep { Label = "EVALUATE tan( θ )",       Content = $"s = 3.86 × √( {state.Radius} × ( {state.CoF} + {TanTheta} ) )" },
        new FormulaStep { Label = "EVALUATE ( f + tan θ )",  Content = $"s = 3.86 × √( {state.Radius} × {FPlusTan} )" },
        new FormulaStep { Label = "MULTIPLY INSIDE RADICAL", Content = $"s = 3.86 × √( {RadicalInner} )" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT",    Content = $"s = 3.86 × {SqrtValue}" },
        new FormulaStep { Label = "MULTIPLY",                Content = $"s = {state.Speed}" },
    };

    /// <summary>
    /// Opens a tab linked to the active page that hosts TComponent. The fragment reads state.CoF
    /// each time it renders, not once when the tab is opened. Because parameter names are passed as
    /// strings, TComponent must declare CoefficientOfFriction and CoefficientOfFrictionChanged, or
    /// rendering the tab throws.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment childContent = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            // The receiver is this page, so after the child reports a value this page re-renders
            // with the recalculated speed.
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.CoF = v;
                Formulate();
            }));
            builder.CloseComponent();
        };
        // The parent is whichever page is active at the moment of the click.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
    }
}
