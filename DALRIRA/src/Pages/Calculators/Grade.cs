/*
 * Renders the /Grade page, which computes a grade m = rise / run from two decimal inputs and has a
 * +/- selector that flips the sign of the result. Inputs live in a GradeState object taken from
 * the active tab when the page initializes, so the markup and the handlers share one object. Each
 * input handler (typing, dropping a dragged variable, changing the sign) updates that state or the
 * sign flag and then calls Formulate to recompute Grade. The render tree reads the same state to
 * show the result and a three-step worked breakdown. AddVariable passes the grade, its inputs and
 * matching steps to the saved-variables service.
 */
using Calculators.GradeSuperelevation;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators;

#pragma warning disable IDE0044

[Route("/Grade")]
public class Grade : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = default!;

    /// <summary>
    /// Does the rise/run division; Formulate calls it only when both inputs are nonzero.
    /// </summary>
    private GradeCalc calc = new GradeCalc();
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first render; default! only silences
    /// the nullability warning, so reading it any earlier would throw.
    /// </summary>
    private GradeState state = default!;
    /// <summary>
    /// Sign flag: true keeps the computed grade as is, false negates it. OnInitialized sets it from
    /// the sign of the restored grade.
    /// </summary>
    private bool plusorminus = true;

    #region Markup

    /// <summary>
    /// Builds the heading, the sign selector, rise and run DecimalInput fields, the result, a save
    /// button and a step-by-step card. The sequence numbers are constant literals so Blazor's
    /// diffing can match frames between renders; keep them unique when adding frames.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<FormulaHeading>(0);
        __builder.AddComponentParameter(1, "Title", "Grade");
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\n\n");
        __builder.OpenElement(3, "select");
        // One-way binding: only the onchange handler updates the flag, and this attribute just
        // reflects it back into the select.
        __builder.AddAttribute(4, "value", 
            plusorminus ? "plus" : "minus"
        );
        __builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, 
            PlusorMinus
        ));
        __builder.OpenElement(6, "option");
        __builder.AddAttribute(7, "value", "plus");
        __builder.AddContent(8, "+");
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\n    ");
        __builder.OpenElement(10, "option");
        __builder.AddAttribute(11, "value", "minus");
        __builder.AddContent(12, "-");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(13, "\n\n");
        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "class", "dark-card calc-inputs-card");
        __builder.OpenElement(16, "div");
        __builder.AddAttribute(17, "class", "row g-4");
        __builder.OpenElement(18, "div");
        __builder.AddAttribute(19, "class", "col-lg-6");
        __builder.AddMarkupContent(20, "<div class=\"calc-card-label\">Variables</div>\n            ");
        __builder.OpenElement(21, "div");
        __builder.AddAttribute(22, "class", "field");
        __builder.AddMarkupContent(23, "<label class=\"calc-field-label\">Rise (ft)</label>\n                ");
        __builder.OpenElement(24, "div");
        __builder.AddAttribute(25, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(26);
        __builder.AddComponentParameter(27, "Value", 
            state.Rise
        );
        // The new value goes into state before Formulate runs, so the recomputation sees it.
        __builder.AddComponentParameter(28, "ValueChanged", 
            EventCallback.Factory.Create<decimal>(this, (v) => { state.Rise = v; Formulate(); })
        );
        // A mouse-up over the input acts as the drop target for a variable being dragged from
        // elsewhere.
        __builder.AddComponentParameter(29, "MouseUp", 
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRise)
        );
        __builder.CloseComponent();
        __builder.AddContent(30, " ");
        __builder.AddMarkupContent(31, "<span class=\"variable-symbol\">rise</span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(32, "\n            ");
        __builder.OpenElement(33, "div");
        __builder.AddAttribute(34, "class", "field");
        __builder.AddMarkupContent(35, "<label class=\"calc-field-label\">Run (ft)</label>\n                ");
        __builder.OpenElement(36, "div");
        __builder.AddAttribute(37, "class", "calc-field-row variable-drop");
        __builder.OpenComponent<DecimalInput>(38);
        __builder.AddComponentParameter(39, "Value", 
            state.Run
        );
        __builder.AddComponentParameter(40, "ValueChanged", 
            EventCallback.Factory.Create<decimal>(this, (v) => { state.Run = v; Formulate(); })
        );
        __builder.AddComponentParameter(41, "MouseUp", 
            EventCallback.Factory.Create<MouseEventArgs>(this, OnDropRun)
        );
        __builder.CloseComponent();
        __builder.AddContent(42, " ");
        __builder.AddMarkupContent(43, "<span class=\"variable-symbol\">run</span>");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(44, "\n        ");
        __builder.OpenElement(45, "div");
        __builder.AddAttribute(46, "class", "col-lg-6");
        __builder.AddMarkupContent(47, "<div class=\"calc-card-label\">Result</div>\n            ");
        __builder.OpenElement(48, "div");
        __builder.AddAttribute(49, "class", "calc-result-formula");
        __builder.AddMarkupContent(50, "<div class=\"formula-line\">m = rise / run</div>\n                ");
        __builder.OpenElement(51, "div");
        __builder.AddAttribute(52, "class", "formula-line result-line");
        __builder.AddContent(53, "m = ");
        // Shows ? while either input is zero, because Formulate skips the calculation then and
        // Grade may still hold the value from the last complete pair.
        __builder.AddContent(54, 
            state.Rise == decimal.Zero || state.Run == decimal.Zero ? "?" : state.Grade.ToString()
        );
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(55, "\n            ");
        __builder.OpenElement(56, "button");
        __builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, 
            AddVariable
        ));
        __builder.AddContent(58, "Save Variable");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(59, "\n");
        __builder.OpenElement(60, "div");
        __builder.AddAttribute(61, "class", "dark-card calc-step-card");
        __builder.AddMarkupContent(62, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
        __builder.OpenElement(63, "div");
        __builder.AddAttribute(64, "class", "pemdas-steps");
        __builder.AddMarkupContent(65, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">m = rise / run</div></div></div>\n        ");
        __builder.OpenElement(66, "div");
        __builder.AddAttribute(67, "class", "pemdas-step");
        __builder.AddMarkupContent(68, "<div class=\"step-number\">2</div>\n            ");
        __builder.OpenElement(69, "div");
        __builder.AddAttribute(70, "class", "step-content");
        __builder.AddMarkupContent(71, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
        __builder.OpenElement(72, "div");
        __builder.AddAttribute(73, "class", "formula-box");
        __builder.AddContent(74, "m = ");
        // A zero input shows its symbol name instead, so rise 3 and run 0 render as m = 3 / run.
        __builder.AddContent(75, 
            state.Rise == decimal.Zero ? "rise" : state.Rise.ToString()
        );
        __builder.AddContent(76, " / ");
        __builder.AddContent(77, 
            state.Run == decimal.Zero ? "run" : state.Run.ToString()
        );
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(78, "\n        ");
        __builder.OpenElement(79, "div");
        __builder.AddAttribute(80, "class", "pemdas-step");
        __builder.AddMarkupContent(81, "<div class=\"step-number\">3</div>\n            ");
        __builder.OpenElement(82, "div");
        __builder.AddAttribute(83, "class", "step-content");
        __builder.AddMarkupContent(84, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
        __builder.OpenElement(85, "div");
        __builder.AddAttribute(86, "class", "formula-box result");
        __builder.AddContent(87, "m = ");
        __builder.AddContent(88, 
            state.Rise == decimal.Zero || state.Run == decimal.Zero ? "?" : state.Grade.ToString()
        );
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Recomputes Grade from the current rise and run, then applies the sign flag. If either input
    /// is zero it returns early and leaves Grade unchanged, which also keeps a zero run away from
    /// the division. For example, with rise 3, run 100 and minus selected, whatever Calculate
    /// returns for 3 and 100 is stored negated.
    /// </summary>
    private void Formulate()
    {
        if (state.Rise == decimal.Zero || state.Run == decimal.Zero)
        {
            return;
        }
        decimal grade = calc.Calculate(state.Rise, state.Run);
        state.Grade = plusorminus ? grade : -grade;
    }

    private void PlusorMinus(ChangeEventArgs e)
    {
        // Any value other than "minus", null included, selects plus.
        plusorminus = e.Value?.ToString() != "minus";
        Formulate();
    }

    /// <summary>
    /// Gets or creates the GradeState keyed by the GRADE calculator type on the active tab, so
    /// coming back to the tab restores the earlier inputs. With no active page, a standalone
    /// GradeState is used instead.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()
                ?.GetOrCreateState<GradeState>(ECalcType.GRADE.ToString())
            ?? new GradeState();
        // A grade of zero maps to plus, because only a negative grade selects minus.
        plusorminus = state.Grade >= decimal.Zero;

    }

    /// <summary>
    /// Saves the current Grade under the active tab's title, or "Calculator" if there is none,
    /// along with rise and run formatted with "G" and the worked steps. It does not check that both
    /// inputs are nonzero before saving.
    /// </summary>
    private void AddVariable()
    {
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Grade",
            value: state.Grade,
            tabState: TabManager.GetActivePage()?.TabState,
            inputValues: new Dictionary<string, string>
            {
                ["rise"] = state.Rise.ToString("G"),
                ["run"] = state.Run.ToString("G")
            },
            steps: BuildSteps()
        );
    }

    /// <summary>
    /// Builds the same three steps as the step card, but the substitution step always prints the
    /// raw numbers, zeros included, rather than the rise and run placeholders.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new() { new FormulaStep { Label = "FORMULA", Content = "m = rise / run" }, new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"m = {state.Rise} / {state.Run}" }, new FormulaStep { Label = "DIVIDE — RESULT", Content = $"m = {state.Grade}" } };

    #endregion

    #region Drag Events

    /// <summary>
    /// Acts only when a drag is in progress and its payload is a decimal; any other payload is
    /// ignored and the drag keeps running. Ending the drag here means the dropped value is used
    /// once, and Formulate then recomputes with the new rise.
    /// </summary>
    private void OnDropRise(MouseEventArgs c)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Rise = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same as OnDropRise, but the dropped decimal becomes the run.
    /// </summary>
    private void OnDropRun(MouseEventArgs c)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Run = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    #endregion
}
