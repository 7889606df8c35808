/*
 * A Blazor page at /SpeedAngle that computes a speed s = √(30 × f × d) / (cos θ₃ + f × sin θ₃)
 * from a distance, a friction coefficient and an angle in degrees, then shows the result and a
 * step-by-step breakdown. Its inputs live in a state object taken from the active tab, so they
 * persist with that tab. Every change to an input, whether typed, dropped from the drag service or
 * sent back from a child friction tab, writes the state and then calls Formulate. Formulate either
 * sets an error message or stores a new Speed, and the next render reads both. Save Variable
 * stores the speed, its inputs and the same steps with the saved-variables service.
 */
using System;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using Calculators.Searle;

namespace DALRIRA.Pages.Calculators;

[Route("/SpeedAngle")]
public class SpeedAngle : ComponentBase
{
    /// <summary>
    /// Null until OnInitialized assigns it; every derived property and the render tree dereference
    /// it, so nothing may read them before initialization.
    /// </summary>
    private SpeedAngleState state;
    /// <summary>
    /// Null means the inputs are valid (or all zero); any non-null text replaces the result with an
    /// error banner and hides the steps card.
    /// </summary>
    private string errorMessage;
    [Inject] private VariableDragService dragService { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] private ITabManager TabManager { get; set; } = null!;
    private SpeedAngleCalc calc = new SpeedAngleCalc();
    /// <summary>
    /// Converts degrees to radians before Math.Cos, e.g. 10° gives 0.17453 rad and a cosine of
    /// about 0.9848; the double result is cast back to decimal for display.
    /// </summary>
    private decimal CosTheta => (decimal)Math.Cos((double)state.AngleDegrees * Math.PI / 180);
    private decimal SinTheta => (decimal)Math.Sin((double)state.AngleDegrees * Math.PI / 180);
    private decimal FTimesSin => state.Friction * SinTheta;
    /// <summary>
    /// Display-only copy of the denominator, e.g. f = 0.7 and θ₃ = 10° give 0.9848 + 0.7 × 0.1736 ≈
    /// 1.1064; Formulate checks its own double version instead.
    /// </summary>
    private decimal Denominator => CosTheta + FTimesSin;
    /// <summary>
    /// With f = 0.7 and d = 100 this is 2100, whose root SqrtNumerator shows as about 45.83.
    /// </summary>
    private decimal RadicalInner => 30 * state.Friction * state.Distance;
    /// <summary>
    /// A negative radicand gives NaN, and casting NaN to decimal throws, so this is only read in
    /// the steps card and in BuildSteps, both of which run only after Formulate has ruled out a
    /// negative RadicalInner.
    /// </summary>
    private decimal SqrtNumerator => (decimal)Math.Sqrt((double)RadicalInner);

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<FormulaHeading>(0);
        __builder.AddComponentParameter(1, "Title", (object)"Speed Angle (Searle)");
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\n");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "row g-4");
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "col-lg-6");
        __builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "field");
        __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Distance (ft)</label>\n                ");
        __builder.OpenElement(13, "div");
        __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(15);
        __builder.AddComponentParameter(16, "Value", (object)RuntimeHelpers.TypeCheck(state.Distance));
        // Writing the state and then calling Formulate keeps Speed and errorMessage in step with
        // the new value before the component re-renders.
        __builder.AddComponentParameter(17, "ValueChanged", (object)RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.Distance = v; Formulate(); })));
        // Lets a value dragged from a saved variable be dropped on this field; the handler ignores
        // mouse-ups when no drag is active.
        __builder.AddComponentParameter(18, "MouseUp", (object)RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDistance)));
        __builder.AddComponentParameter(19, "AriaLabel", (object)"Distance (ft)");
        __builder.CloseComponent();
        __builder.AddContent(20, " ");
        __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">d</span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(22, "\n            ");
        __builder.OpenElement(23, "div");
        __builder.AddAttribute(24, "class", "field");
        __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n                ");
        __builder.OpenElement(26, "div");
        __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(28);
        __builder.AddComponentParameter(29, "Value", (object)RuntimeHelpers.TypeCheck(state.Friction));
        __builder.AddComponentParameter(30, "ValueChanged", (object)RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.Friction = v; Formulate(); })));
        __builder.AddComponentParameter(31, "MouseUp", (object)RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<MouseEventArgs>(this, OnDropFriction)));
        __builder.AddComponentParameter(32, "AriaLabel", (object)"Coefficient of Friction (decimal)");
        __builder.CloseComponent();
        __builder.AddContent(33, " ");
        __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\n                    ");
        __builder.OpenElement(35, "a");
        __builder.AddAttribute(36, "class", "btn");
        // Opens a linked tab for working out the friction coefficient; its result flows back
        // through the callback built in AddChildTab.
        __builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        __builder.AddContent(38, "Calculate Coefficient of Friction");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(39, "\n            ");
        __builder.OpenElement(40, "div");
        __builder.AddAttribute(41, "class", "field");
        __builder.AddMarkupContent(42, "<label class=\"calc-field-label\">Takeoff Angle (Degrees)</label>\n                ");
        __builder.OpenElement(43, "div");
        __builder.AddAttribute(44, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(45);
        __builder.AddComponentParameter(46, "Value", (object)RuntimeHelpers.TypeCheck(state.AngleDegrees));
        __builder.AddComponentParameter(47, "ValueChanged", (object)RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<decimal>(this, (decimal v) => { state.AngleDegrees = v; Formulate(); })));
        __builder.AddComponentParameter(48, "MouseUp", (object)RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<MouseEventArgs>(this, OnDropAngleDegrees)));
        __builder.AddComponentParameter(49, "AriaLabel", (object)"Takeoff Angle (Degrees)");
        __builder.CloseComponent();
        __builder.AddContent(50, " ");
        __builder.AddMarkupContent(51, "<span class=\"variable-symbol\">θ₃</span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(52, "\n        ");
        __builder.OpenElement(53, "div");
        __builder.AddAttribute(54, "class", "col-lg-6");
        __builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Result</div>");
        // On error the banner takes the place of both the live result and the Save Variable
        // button, so an invalid speed can never be saved.
        if (errorMessage != null)
        {
            __builder.OpenComponent<CalcErrorBanner>(56);
            __builder.AddComponentParameter(57, "Message", (object)RuntimeHelpers.TypeCheck(errorMessage));
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenElement(58, "div");
            __builder.AddAttribute(59, "class", "calc-result-formula");
            __builder.AddAttribute(60, "role", "status");
            __builder.AddAttribute(61, "aria-live", "polite");
            __builder.AddMarkupContent(62, "<div class=\"formula-line\">s = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × f × d </span></span> / ( cos θ₃ + f × sin θ₃ )</div>\n                    ");
            __builder.OpenElement(63, "div");
            __builder.AddAttribute(64, "class", "formula-line result-line");
            __builder.AddContent(65, "s = ");
            __builder.AddContent(66, state.Speed);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(67, "\n                ");
            __builder.OpenElement(68, "button");
            __builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            __builder.AddContent(70, "Save Variable");
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        // The steps card is omitted on error because it evaluates SqrtNumerator and the trig
        // properties, which are meaningless or throwing for rejected inputs.
        if (errorMessage == null)
        {
            __builder.OpenElement(71, "div");
            __builder.AddAttribute(72, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(73, "<div class=\"calc-card-label\">Step-by-Step</div>\n        ");
            __builder.OpenElement(74, "div");
            __builder.AddAttribute(75, "class", "pemdas-steps");
            __builder.AddMarkupContent(76, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n                <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                    <div class=\"formula-box\">s = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 30 × f × d </span></span> / ( cos θ₃ + f × sin θ₃ )</div></div></div>\n            ");
            __builder.OpenElement(77, "div");
            __builder.AddAttribute(78, "class", "pemdas-step");
            __builder.AddMarkupContent(79, "<div class=\"step-number\">2</div>\n                ");
            __builder.OpenElement(80, "div");
            __builder.AddAttribute(81, "class", "step-content");
            __builder.AddMarkupContent(82, "<div class=\"step-label\">SUBSTITUTE</div>\n                    ");
            __builder.OpenElement(83, "div");
            __builder.AddAttribute(84, "class", "formula-box");
            __builder.AddContent(85, "s = ");
            __builder.OpenElement(86, "span");
            __builder.AddAttribute(87, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(88, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(89, "span");
            __builder.AddAttribute(90, "class", "sqrt-content");
            __builder.AddMarkupContent(91, " 30 × ");
            // A zero input shows its symbol rather than 0, so a blank form reads as the general
            // formula; note 0 is also a legitimate angle and is displayed as θ₃ too.
            __builder.AddContent(92, state.Friction == 0m ? "f" : state.Friction.ToString());
            __builder.AddMarkupContent(93, " × ");
            __builder.AddContent(94, state.Distance == 0m ? "d" : state.Distance.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddContent(95, " / ( cos ");
            __builder.AddContent(96, state.AngleDegrees == 0m ? "θ₃" : state.AngleDegrees.ToString());
            __builder.AddMarkupContent(97, "° + ");
            __builder.AddContent(98, state.Friction == 0m ? "f" : state.Friction.ToString());
            __builder.AddMarkupContent(99, " × sin ");
            __builder.AddContent(100, state.AngleDegrees == 0m ? "θ₃" : state.AngleDegrees.ToString());
            __builder.AddMarkupContent(101, "° )");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(102, "\n            ");
            __builder.OpenElement(103, "div");
            __builder.AddAttribute(104, "class", "pemdas-step");
            __builder.AddMarkupContent(105, "<div class=\"step-number\">3</div>\n                ");
            __builder.OpenElement(106, "div");
            __builder.AddAttribute(107, "class", "step-content");
            __builder.AddMarkupContent(108, "<div class=\"step-label\">EVALUATE TRIG (cos θ₃, sin θ₃)</div>\n                    ");
            __builder.OpenElement(109, "div");
            __builder.AddAttribute(110, "class", "formula-box");
            __builder.AddContent(111, "cos ");
            __builder.AddContent(112, state.AngleDegrees == 0m ? "θ₃" : state.AngleDegrees.ToString());
            __builder.AddMarkupContent(113, "° = ");
            __builder.AddContent(114, CosTheta);
            __builder.AddContent(115, " \u00A0\u00A0 sin ");
            __builder.AddContent(116, state.AngleDegrees == 0m ? "θ₃" : state.AngleDegrees.ToString());
            __builder.AddMarkupContent(117, "° = ");
            __builder.AddContent(118, SinTheta);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(119, "\n            ");
            __builder.OpenElement(120, "div");
            __builder.AddAttribute(121, "class", "pemdas-step");
            __builder.AddMarkupContent(122, "<div class=\"step-number\">4</div>\n                ");
            __builder.OpenElement(123, "div");
            __builder.AddAttribute(124, "class", "step-content");
            __builder.AddMarkupContent(125, "<div class=\"step-label\">EVALUATE NUMERATOR √( 30 × f × d )</div>\n                    ");
            __builder.OpenElement(126, "div");
            __builder.AddAttribute(127, "class", "formula-box");
            __builder.AddContent(128, "s = ");
            // Shows the numerator already evaluated while the denominator is still in expanded
            // form; the next step collapses it.
            __builder.AddContent(129, SqrtNumerator);
            __builder.AddContent(130, " / ( ");
            __builder.AddContent(131, CosTheta);
            __builder.AddContent(132, " + ");
            __builder.AddContent(133, state.Friction == 0m ? "f" : state.Friction.ToString());
            __builder.AddMarkupContent(134, " × ");
            __builder.AddContent(135, SinTheta);
            __builder.AddContent(136, " )");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(137, "\n            ");
            __builder.OpenElement(138, "div");
            __builder.AddAttribute(139, "class", "pemdas-step");
            __builder.AddMarkupContent(140, "<div class=\"step-number\">5</div>\n                ");
            __builder.OpenElement(141, "div");
            __builder.AddAttribute(142, "class", "step-content");
            __builder.AddMarkupContent(143, "<div class=\"step-label\">EVALUATE DENOMINATOR ( cos θ₃ + f × sin θ₃ )</div>\n                    ");
            __builder.OpenElement(144, "div");
            __builder.AddAttribute(145, "class", "formula-box");
            __builder.AddContent(146, "s = ");
            __builder.AddContent(147, SqrtNumerator);
            __builder.AddContent(148, " / ");
            __builder.AddContent(149, Denominator);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(150, "\n            ");
            __builder.OpenElement(151, "div");
            __builder.AddAttribute(152, "class", "pemdas-step");
            __builder.AddMarkupContent(153, "<div class=\"step-number\">6</div>\n                ");
            __builder.OpenElement(154, "div");
            __builder.AddAttribute(155, "class", "step-content");
            __builder.AddMarkupContent(156, "<div class=\"step-label\">DIVIDE</div>\n                    ");
            __builder.OpenElement(157, "div");
            __builder.AddAttribute(158, "class", "formula-box result");
            __builder.AddContent(159, "s = ");
            // The final step shows the stored Speed from the calculator, not a division of the two
            // displayed parts.
            __builder.AddContent(160, state.Speed);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }

    /// <summary>
    /// Recomputes the result from the current state, checking the inputs in a fixed order:
    /// all-zero, then a negative radicand, then a non-positive denominator. Each failure sets a
    /// message and returns, leaving Speed at its previous value.
    /// </summary>
    private void Formulate()
    {
        // An untouched form is not an error; returning here clears any old message but leaves
        // Speed unchanged.
        if (state.Distance == 0m && state.Friction == 0m && state.AngleDegrees == 0m)
        {
            errorMessage = null;
            return;
        }
        // Catches inputs where f × d is negative, e.g. d = −10 and f = 0.5 give 30 × 0.5 × −10 =
        // −150.
        if (RadicalInner < 0m)
        {
            errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
            return;
        }
        double angleRad = (double)state.AngleDegrees * Math.PI / 180.0;
        // A zero or negative denominator would give an infinite or negative speed, e.g. f = 0.5 at
        // 120°: −0.5 + 0.5 × 0.866 ≈ −0.067, which is rejected.
        double denom = Math.Cos(angleRad) + (double)state.Friction * Math.Sin(angleRad);
        if (denom <= 0.0)
        {
            errorMessage = "The denominator (cos θ₃ + f × sin θ₃) is zero or negative, so this formula cannot be solved. Please check your inputs.";
            return;
        }
        errorMessage = null;
        // Speed is only written after every check passes, so the displayed and saved value always
        // comes from accepted inputs.
        state.Speed = calc.Calculate(state.Distance, state.Friction, state.AngleDegrees);
    }
    protected override void OnInitialized()
    {
        // The state is looked up on the active tab under the SPEED_ANGLE key, so reopening the tab
        // restores its inputs; without an active page a fresh state is used that no page holds.
        state = (TabManager.GetActivePage()?.GetOrCreateState<SpeedAngleState>(ECalcType.SPEED_ANGLE.ToString())
                 ?? new SpeedAngleState());
        // Running Formulate once here makes the first render show the result or error for restored
        // values instead of stale ones.
        Formulate();
    }

    /// <summary>
    /// Opens a tab linked to the active page whose content is built on demand from the given
    /// component type.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            // The parameter names come from CoFMain, so whatever component is passed must accept
            // CoefficientOfFriction and CoefficientOfFrictionChanged.
            builder.AddAttribute(1, nameof(CoFMain.CoefficientOfFriction), state.Friction);
            builder.AddAttribute(2, nameof(CoFMain.CoefficientOfFrictionChanged),
                EventCallback.Factory.Create<decimal>(this, (decimal v) =>
                {
                    // A friction value chosen in the child tab updates this page's state and
                    // recomputes the speed, just as typing it here would.
                    state.Friction = v;
                    Formulate();
                }));
            builder.CloseComponent();
        };
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }

    private void AddVariable()
    {
        // Stores the speed under the page title, falling back to "Calculator" when there is no
        // active page, together with the tab state, the inputs formatted with "G" under the keys
        // d, f and theta3, and the step list from BuildSteps.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Speed",
            state.Speed,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                ["d"] = state.Distance.ToString("G"),
                ["f"] = state.Friction.ToString("G"),
                ["theta3"] = state.AngleDegrees.ToString("G")
            },
            BuildSteps()
        );
    }

    private void OnDropDistance(MouseEventArgs _)
    {
        // Acts only while a drag is in progress and the dragged value is not null; any other
        // mouse-up on the field does nothing.
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.Distance = val;
            // The drag is ended before recomputing, so one dropped value is applied to one field
            // only.
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same drop handling as for distance, applied to the friction coefficient.
    /// </summary>
    private void OnDropFriction(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.Friction = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same drop handling, applied to the angle; the dropped number is taken as degrees.
    /// </summary>
    private void OnDropAngleDegrees(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.AngleDegrees = val;
            dragService.EndDrag();
            Formulate();
        }
    }
    /// <summary>
    /// Mirrors the six rendered steps as plain text for saving. Unlike the render tree, it prints
    /// zero inputs as 0 rather than as their symbols.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep
        {
            Label = "FORMULA",
            Content = "s = √( 30 × f × d ) / ( cos θ₃ + f × sin θ₃ )"
        },
        new FormulaStep
        {
            Label = "SUBSTITUTE",
            Content = $"s = √( 30 × {state.Friction} × {state.Distance} ) / ( cos {state.AngleDegrees}° + {state.Friction} × sin {state.AngleDegrees}° )"
        },
        new FormulaStep
        {
            Label = "EVALUATE TRIG (cos θ₃, sin θ₃)",
            Content = $"cos {state.AngleDegrees}° = {CosTheta}   sin {state.AngleDegrees}° = {SinTheta}"
        },
        new FormulaStep
        {
            Label = "EVALUATE NUMERATOR √( 30 × f × d )",
            Content = $"s = {SqrtNumerator} / ( {CosTheta} + {state.Friction} × {SinTheta} )"
        },
        new FormulaStep
        {
            Label = "EVALUATE DENOMINATOR ( cos θ₃ + f × sin θ₃ )",
            Content = $"s = {SqrtNumerator} / {Denominator}"
        },
        new FormulaStep
        {
            Label = "DIVIDE",
            Content = $"s = {state.Speed}"
        },
    };
}
