/*
 * A Blazor page at /TimeD computes a time from a distance in feet and a coefficient of friction.
 * It shows the two inputs, the result and a five-step worked breakdown. Inputs live in a
 * TimeDState kept per active tab, so they persist with that tab. Typing, dropping a dragged
 * variable, or editing in a linked friction tab all write into that state and call Formulate,
 * which stores a new TimeD from calc. Rendering reads the state plus the derived RadicalInner and
 * SqrtValue, and shows "?" until both inputs are nonzero. Save Variable hands the result, the
 * inputs and the step list to the saved-variables service.
 */
namespace DALRIRA.Pages.Calculators;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;

[Route("/TimeD")]
public class TimeD : ComponentBase
{
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so rendering
    /// can dereference it. It comes from the tab page's own store, so reopening the tab reuses the
    /// same object and its earlier values.
    /// </summary>
    private DataProvider.Models.TimeDState state;
    /// <summary>
    /// The global:: prefix is required because "Calculators" alone would resolve to the enclosing
    /// DALRIRA.Pages.Calculators namespace.
    /// </summary>
    private global::Calculators.Time.TimeDCalc calc = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Zero counts as "not entered" for either input. This flag also hides a stale TimeD: when
        // CoF becomes zero, Formulate returns without updating TimeD, so the old result would
        // otherwise still show.
        var incomplete = state.Distance == 0m || state.CoF == 0m;

        // Sequence numbers are fixed literals because Blazor diffs successive render trees by
        // them. Renumbering or reusing one changes how elements are matched between renders.
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Time from Distance and Friction");
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        // Inputs and result card
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "row g-4");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-lg-6");
        builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "field");
        builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(15);
        builder.AddComponentParameter(16, "Value", state.Distance);
        // The handler writes the new value, then recalculates. Because the callback's receiver is
        // this, the component re-renders after it runs.
        builder.AddComponentParameter(17, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v => { state.Distance = v; Formulate(); }));
        // Mouse-up over the field completes a drag-and-drop of a saved variable into Distance. See
        // OnDropDist.
        builder.AddComponentParameter(18, "MouseUp",
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDist));
        builder.CloseComponent();
        builder.AddContent(19, " ");
        builder.AddMarkupContent(20, "<span class=\"variable-symbol\">d</span>");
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
        builder.AddComponentParameter(29, "ValueChanged",
            EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
        builder.AddComponentParameter(30, "MouseUp",
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
        builder.CloseComponent();
        builder.AddContent(31, " ");
        builder.AddMarkupContent(32, "<span class=\"variable-symbol\">f</span>\r\n                    ");
        builder.OpenElement(33, "a");
        builder.AddAttribute(34, "class", "btn");
        // Opens CoFMain in a linked tab, whose result flows back into state.CoF through
        // AddChildTab's callback.
        builder.AddAttribute(35, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
        builder.AddContent(36, "Calculate Coefficient of Friction");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n        ");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-lg-6");
        builder.AddMarkupContent(40, "<div class=\"calc-card-label\">Result</div>\r\n            ");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "calc-result-formula");
        builder.AddMarkupContent(43, "<div class=\"formula-line\"></div>\r\n                ");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "formula-line result-line");
        builder.AddContent(46, "t = ");
        // Shows the stored result rather than recomputing it here. TimeD only changes inside
        // Formulate.
        builder.AddContent(47, incomplete ? "?" : state.TimeD.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(48, "\r\n            ");
        builder.OpenElement(49, "button");
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(51, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(52, "\r\n");

        // Step-by-step card
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "pemdas-steps");
        builder.AddMarkupContent(58, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">t = 0.249 × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> d / f </span></span></div></div></div>\r\n        ");

        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "pemdas-step");
        builder.AddMarkupContent(61, "<div class=\"step-number\">2</div>\r\n            ");
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "class", "step-content");
        builder.AddMarkupContent(64, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "formula-box");
        builder.AddMarkupContent(67, "t = 0.249 × ");
        builder.OpenElement(68, "span");
        builder.AddAttribute(69, "class", "sqrt-wrapper");
        builder.AddMarkupContent(70, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(71, "span");
        builder.AddAttribute(72, "class", "sqrt-content");
        // A zero input shows its symbol letter instead of 0, so step 2 reads as the bare formula
        // until values are entered.
        builder.AddContent(73, state.Distance == 0m ? "d" : state.Distance.ToString());
        builder.AddContent(74, " / ");
        builder.AddContent(75, state.CoF == 0m ? "f" : state.CoF.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(76, "\r\n        ");

        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "pemdas-step");
        builder.AddMarkupContent(79, "<div class=\"step-number\">3</div>\r\n            ");
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "step-content");
        builder.AddMarkupContent(82, "<div class=\"step-label\">DIVIDE INSIDE RADICAL (d / f)</div>\r\n                ");
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "formula-box");
        builder.AddMarkupContent(85, "t = 0.249 × ");
        builder.OpenElement(86, "span");
        builder.AddAttribute(87, "class", "sqrt-wrapper");
        builder.AddMarkupContent(88, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(89, "span");
        builder.AddAttribute(90, "class", "sqrt-content");
        // RadicalInner is recomputed on every render. For example, d = 100 and f = 0.7 gives
        // 142.857142…, which rounds to 142.8571.
        builder.AddContent(91, incomplete ? "?" : RadicalInner.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(92, "\r\n        ");

        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "pemdas-step");
        builder.AddMarkupContent(95, "<div class=\"step-number\">4</div>\r\n            ");
        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "step-content");
        builder.AddMarkupContent(98, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "formula-box");
        builder.AddMarkupContent(101, "t = 0.249 × ");
        // Continuing the example, √142.8571 rounds to six places as 11.952284. These step values
        // come from RadicalInner and SqrtValue, not from calc.
        builder.AddContent(102, incomplete ? "?" : SqrtValue.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(103, "\r\n        ");

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "pemdas-step");
        builder.AddMarkupContent(106, "<div class=\"step-number\">5</div>\r\n            ");
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "step-content");
        builder.AddMarkupContent(109, "<div class=\"step-label\">MULTIPLY — RESULT</div>\r\n                ");
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "formula-box result");
        builder.AddContent(112, "t = ");
        builder.AddContent(113, incomplete ? "?" : state.TimeD.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // The state is keyed by the TimeD calculator type's name on the active page. With no
        // active page, a fresh state is used that no tab keeps.
        state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.TimeDState>(DataProvider.ECalcType.TimeD.ToString()) ?? new DataProvider.Models.TimeDState();
    }

    private void AddVariable()
    {
        // The saved entry is titled after the active tab, or "Calculator" if there is none. Inputs
        // are stored with the "G" format under the symbols d and f, and the steps are built at
        // save time. Nothing here checks for incomplete inputs, so zeros are saved as they are.
        savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Time", state.TimeD, TabManager.GetActivePage()?.TabState, new Dictionary<string, string> { { "d", state.Distance.ToString("G") }, { "f", state.CoF.ToString("G") } }, BuildSteps());
    }
    /// <summary>
    /// Mirrors the five rendered steps as plain text. Unlike the render, it never swaps in "?" or
    /// symbol letters, so unset inputs appear as 0.
    /// </summary>
    private List<DataProvider.Models.FormulaStep> BuildSteps() => new()
    {
        new DataProvider.Models.FormulaStep { Label = "FORMULA",                          Content = "t = 0.249 × √( d / f )" },
        new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",          Content = $"t = 0.249 × √( {state.Distance} / {state.CoF} )" },
        new DataProvider.Models.FormulaStep { Label = "DIVIDE INSIDE RADICAL (d / f)",    Content = $"t = 0.249 × √( {RadicalInner} )" },
        new DataProvider.Models.FormulaStep { Label = "EVALUATE SQUARE ROOT",             Content = $"t = 0.249 × {SqrtValue}" },
        new DataProvider.Models.FormulaStep { Label = "MULTIPLY — RESULT",                Content = $"t = {state.TimeD}" },
    };
    /// <summary>
    /// The parameter names passed by string must match parameters declared on TComponent, or Blazor
    /// fails when it renders the child. The callback lets an edit in the child tab update this
    /// tab's CoF and recompute.
    /// </summary>
    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        // The fragment captures this and state, so the child tab keeps writing into the same
        // TimeDState for as long as it lives.
        RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
            builder.CloseComponent();
        };

        // Ties the new tab to the current page, which is also where state was obtained.
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
    }

    /// <summary>
    /// A mouse-up with no drag in progress, or a drag with no value, does nothing.
    /// </summary>
    private void OnDropDist(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue)
        {
            state.Distance = dragService.CurrentValue.GetValueOrDefault();
            // The drag is ended right after its value is taken, so the same drop cannot be applied
            // to a second field.
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropCoF(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue.HasValue)
        {
            // Same rule as OnDropDist, applied to the friction field.
            state.CoF = dragService.CurrentValue.GetValueOrDefault();
            dragService.EndDrag();
            Formulate();
        }
    }

    private void Formulate()
    {
        // CoF is the divisor of d / f, so the calculation is skipped when it is zero. A zero
        // Distance is still passed to calc, and incomplete hides the result.
        if (state.CoF == 0) return;
        state.TimeD = calc.Calculate(state.Distance, state.CoF);
    }

    // --- Step-by-step display values ---
    private decimal RadicalInner => state.CoF == 0m ? 0m : Math.Round(state.Distance / state.CoF, 4);
    /// <summary>
    /// A negative RadicalInner arises when exactly one input is negative. Math.Sqrt would return
    /// NaN, and casting NaN to decimal throws OverflowException, so 0 is shown instead.
    /// </summary>
    private decimal SqrtValue    => RadicalInner < 0 ? 0m : Math.Round((decimal)Math.Sqrt((double)RadicalInner), 6);
    /// <summary>
    /// These three services are injected by Blazor after construction, so they are available from
    /// OnInitialized onward.
    /// </summary>
    [Inject] VariableDragService dragService { get; set; }
    [Inject] SavedVariablesService savedVariables { get; set; }
    [Inject] ITabManager TabManager { get; set; }
}
