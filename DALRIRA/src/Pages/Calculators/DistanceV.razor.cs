/*
 * Renders a stopping-distance calculator that takes a velocity V and a friction coefficient f,
 * shows d = V² / ( 64.4 × f ) with its evaluation steps, and can save the result. Inputs arrive in
 * three ways: typed into a DecimalInput, dropped from a drag held by VariableDragService, or
 * pushed back from a linked coefficient-of-friction tab. Each of these writes into the
 * DistanceVState and then calls Formulate, which passes both inputs to the DistanceVCalc and
 * stores its answer in state.Distance. The result line, the step list and the saved variable all
 * read that stored value. OnInitialized must fill state before the first render, since almost
 * every other member reads it.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Pages.CoefficientsOfFriction;
using DALRIRA.Pages.ReusableCalculators;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The route is built from the class name, so renaming the class changes the page's address to
/// match.
/// </summary>
[Route("/" + nameof(DistanceV))]
public class DistanceV : ComponentBase
{
    /// <summary>
    /// Shared drag-and-drop holder; the OnDrop handlers read its current value and end the drag.
    /// </summary>
    [Inject] private VariableDragService dragService { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] private ITabManager TabManager { get; set; } = null!;

    /// <summary>
    /// Does the actual division; this component only formats inputs and the steps around its
    /// result.
    /// </summary>
    private global::Calculators.Distance.DistanceVCalc calc = new();
    /// <summary>
    /// Stays null until OnInitialized assigns it, so nothing here may read state before the
    /// component is initialized.
    /// </summary>
    private DistanceVState state = null!;

    /// <summary>
    /// Square of V shown in steps 3 and 4 and in the saved steps; for V = 60 it yields 3600.
    /// </summary>
    private decimal VelocitySquared =>
        state.Velocity == 0 ? 0M : state.Velocity * state.Velocity;

    /// <summary>
    /// The divisor 64.4 × f used in step 4; for f = 0.7 it gives 45.08, so step 4 would read "d =
    /// 3600 / 45.08".
    /// </summary>
    private decimal Denominator644f =>
        64.4m * state.CoF;

    /// <summary>
    /// Shows "?" whenever either input is zero. This also hides a stale Distance, because Formulate
    /// leaves the old value in place when f is zero.
    /// </summary>
    private string ResultText =>
        state.Velocity == 0 || state.CoF == 0 ? "?" : state.Distance.ToString();

    /// <summary>
    /// The tree is written by hand rather than from markup. Each sequence number is a fixed literal
    /// so that Blazor's diff can match elements between renders, and numbers must not be reused or
    /// computed.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Distance to Stop from Velocity");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\n\n");

        // Inputs and result card
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Velocity (fps)</label>\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Velocity);
        // Stores the typed value and recomputes at once. Because the callback is created with this
        // as receiver, the component re-renders afterwards and shows the new result.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.Velocity = v;
            Formulate();
        }));
        // Mouse-up over the field counts as a drop of a dragged saved variable onto V.
        builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropVelocity));
        builder.AddComponentParameter(19, "AriaLabel", "Velocity (fps)");
        builder.CloseComponent();
        builder.AddContent(20, " ");
        builder.AddMarkupContent(21, "<span class=\"variable-symbol\">V</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\n            ");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "field");
        builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n                ");
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(28);
        builder.AddComponentParameter(29, "Value", state.CoF);
        builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
        {
            state.CoF = v;
            Formulate();
        }));
        builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.AddComponentParameter(32, "AriaLabel", "Coefficient of Friction (decimal)");
        builder.CloseComponent();
        builder.AddContent(33, " ");
        builder.AddMarkupContent(34, "<span class=\"variable-symbol\">f</span>\n                    ");
        builder.OpenElement(35, "a");
        builder.AddAttribute(36, "class", "btn");
        // Opens a linked tab where f can be worked out. The value chosen there comes back through
        // the callback set up in AddChildTab.
        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(38, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(39, "\n        ");

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-lg-6");
        builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>\n            ");
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "calc-result-formula");
        builder.AddAttribute(45, "role", "status");
        builder.AddAttribute(46, "aria-live", "polite");
        builder.AddMarkupContent(47, "<div class=\"formula-line\">d = V² / ( 64.4 × f )</div>\n                ");
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "formula-line result-line");
        builder.AddContent(50, "d = ");
        builder.AddContent(51, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\n            ");
        builder.OpenElement(53, "button");
        builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(55, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(56, "\n");

        // Step-by-step card
        builder.OpenElement(57, "div");
        builder.AddAttribute(58, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(59, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "pemdas-steps");
        builder.AddMarkupContent(62, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">d = V² / ( 64.4 × f )</div></div></div>\n        ");

        builder.OpenElement(63, "div");
        builder.AddAttribute(64, "class", "pemdas-step");
        builder.AddMarkupContent(65, "<div class=\"step-number\">2</div>\n            ");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "step-content");
        builder.AddMarkupContent(68, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "formula-box");
        builder.AddContent(71, "d = ");
        // In the substitution step, a zero input is shown as its symbol letter, on the reading
        // that zero means not yet entered.
        builder.AddContent(72, state.Velocity == 0 ? "V" : state.Velocity.ToString());
        builder.AddMarkupContent(73, "² / ( 64.4 × ");
        builder.AddContent(74, state.CoF == 0 ? "f" : state.CoF.ToString());
        builder.AddContent(75, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(76, "\n        ");

        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "pemdas-step");
        builder.AddMarkupContent(79, "<div class=\"step-number\">3</div>\n            ");
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "step-content");
        builder.AddMarkupContent(82, "<div class=\"step-label\">EVALUATE EXPONENT (V²)</div>\n                ");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "formula-box");
        builder.AddContent(85, "d = ");
        // From step 3 on, numbers are shown raw, so a zero V or f appears as 0 here even though
        // step 2 showed a letter.
        builder.AddContent(86, (object)VelocitySquared);
        builder.AddMarkupContent(87, " / ( 64.4 × ");
        builder.AddContent(88, (object)state.CoF);
        builder.AddContent(89, " )");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(90, "\n        ");

        builder.OpenElement(91, "div");
        builder.AddAttribute(92, "class", "pemdas-step");
        builder.AddMarkupContent(93, "<div class=\"step-number\">4</div>\n            ");
        builder.OpenElement(94, "div");
        builder.AddAttribute(95, "class", "step-content");
        builder.AddMarkupContent(96, "<div class=\"step-label\">EVALUATE DENOMINATOR (64.4 × f)</div>\n                ");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "formula-box");
        builder.AddContent(99, "d = ");
        builder.AddContent(100, (object)VelocitySquared);
        builder.AddContent(101, " / ");
        builder.AddContent(102, (object)Denominator644f);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(103, "\n        ");

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "pemdas-step");
        builder.AddMarkupContent(106, "<div class=\"step-number\">5</div>\n            ");
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "step-content");
        builder.AddMarkupContent(109, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "formula-box result");
        builder.AddContent(112, "d = ");
        // Uses the same "?" rule as the result card, so the two result displays always agree.
        builder.AddContent(113, ResultText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void Formulate()
    {
        // Skipping when f is zero means the calc is never called with a zero coefficient. Distance
        // keeps whatever it last held, which ResultText and AddVariable both cover by checking f
        // themselves.
        if (state.CoF == 0) return;
        state.Distance = calc.Calculate(state.Velocity, state.CoF);
    }

    protected override void OnInitialized()
    {
        // State is fetched per active page under this calculator's key, so returning to a tab
        // brings back its inputs. With no active page, a fresh state is used that belongs to no
        // tab.
        state = TabManager.GetActivePage()?
            .GetOrCreateState<DistanceVState>(ECalcType.DistanceV.ToString())
            ?? new DistanceVState();
    }

    // --- Save Variable ---
    private void AddVariable()
    {
        // Saves whatever Distance currently holds, titled with the active page's title or
        // "Calculator". Inputs are written in "G" format, and the fixed 64.4 is recorded under
        // "g", so the entry lists every number in the formula. With f at zero there is no result.
        if (state.CoF == 0) return;
        // BuildSteps is evaluated here, so the saved steps hold the numbers as they are at the
        // moment of saving and do not follow later edits.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Distance",
            state.Distance,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "V",  state.Velocity.ToString("G") },
                { "g",  "64.4" },
                { "f",  state.CoF.ToString("G") },
            },
            BuildSteps()
        );
    }

    /// <summary>
    /// Mirrors steps 1 to 5 of the rendered step card as text, without the symbol-letter
    /// substitution for zero inputs, since saving is refused when f is zero.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA", Content = "d = V² / ( 64.4 × f )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"d = {state.Velocity}² / ( 64.4 × {state.CoF} )" },
        new FormulaStep { Label = "EVALUATE EXPONENT (V²)", Content = $"d = {VelocitySquared} / ( 64.4 × {state.CoF} )" },
        new FormulaStep { Label = "EVALUATE DENOMINATOR (64.4 × f)", Content = $"d = {VelocitySquared} / {Denominator644f}" },
        new FormulaStep { Label = "DIVIDE — RESULT", Content = $"d = {state.Distance}" },
    };

    /// <summary>
    /// The generic type is rendered by type, so it must accept parameters named
    /// CoefficientOfFriction and CoefficientOfFrictionChanged, or rendering the tab fails.
    /// </summary>
    private void AddChildTab<TComponent>(string title)
        where TComponent : IComponent
    {
        RenderFragment content = builder =>
        {
            // These sequence numbers count only inside this fragment and do not clash with those
            // in BuildRenderTree.
            builder.OpenComponent(0, typeof(TComponent));
            // Hands over f as it is when the tab opens; the child receives no later changes made
            // on this page.
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            // The callback targets this component, so a value chosen in the child tab updates this
            // page's state and result and triggers its re-render.
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, (decimal v) =>
            {
                state.CoF = v;
                Formulate();
            }));
            builder.CloseComponent();
        };
        // The null-forgiving operator assumes an active page exists. The new tab is linked to the
        // page that opened it.
        TabManager.AddLinkedTab(TabManager.GetActivePage()!, title, content);
    }

    private void OnDropVelocity(MouseEventArgs _)
    {
        // A mouse-up with no drag in progress is an ordinary click and must not change V.
        if (!dragService.IsDragging) return;
        // Only a decimal payload is taken. For any other payload the drag is left running and V
        // keeps its value.
        if (dragService.CurrentValue is decimal v)
        {
            state.Velocity = v;
            // The drag ends before recomputing, so a second mouse-up cannot drop the same value
            // again.
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same drop rule as OnDropVelocity, applied to f. Dropping a zero f stores it, but Formulate
    /// then leaves Distance unchanged.
    /// </summary>
    private void OnDropCoF(MouseEventArgs _)
    {
        if (!dragService.IsDragging) return;
        if (dragService.CurrentValue is decimal v)
        {
            state.CoF = v;
            dragService.EndDrag();
            Formulate();
        }
    }
}
