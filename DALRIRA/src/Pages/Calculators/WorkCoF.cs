/*
 * Blazor page at /WorkCoF that computes sliding work energy from a coefficient of friction, a
 * weight and a distance, and builds its markup by hand in BuildRenderTree. All inputs and the
 * result live in one WorkCoFState object, which OnInitialized takes from the active tab page under
 * the WORK_COF key, or creates fresh when there is no active page. Every way an input can change
 * (typing, dropping a dragged variable, or an edit in a linked friction tab) writes the state
 * field and then calls Formulate, so the stored result is recomputed before the next render reads
 * it. AddVariable hands the result, its inputs and the step text to the saved-variables service.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators
{
    [Route("/WorkCoF")]
    public class WorkCoF : ComponentBase
    {
        [Inject] private DataProvider.Services.VariableDragService dragService { get; set; }
        [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; }
        [Inject] private ITabManager TabManager { get; set; }

        /// <summary>
        /// Calculator whose Calculate(f, w, d) supplies the result stored in state.WorkCoF;
        /// Formulate is its only caller.
        /// </summary>
        global::Calculators.KineticEnergyWork.WorkCoFCalc calc = new
       global::Calculators.KineticEnergyWork.WorkCoFCalc();
        /// <summary>
        /// Placeholder that exists only until OnInitialized replaces it with the page-held state
        /// object.
        /// </summary>
        WorkCoFState state = new();

        /// <summary>
        /// The sequence numbers are hard-coded constants in source order; keep each one unique and
        /// constant when editing, because the renderer matches frames between renders by these
        /// numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Work (Sliding Work Energy)");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.CoF);
            // Formulate must follow the assignment, or the result shown and saved would still
            // reflect the previous input.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
            // Mouse-up on the input acts as the drop target for a dragged saved variable.
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.AddComponentParameter(19, "AriaLabel", "Coefficient of Friction (decimal)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            builder.OpenElement(22, "a");
            builder.AddAttribute(23, "class", "btn");
            // Opens a linked tab where the coefficient can be worked out, and that tab's result
            // flows back into this field.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(25, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n            ");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "field");
            builder.AddMarkupContent(29, "<label class=\"calc-field-label\">Weight (lbs)</label>\r\n                ");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(32);
            builder.AddComponentParameter(33, "Value", state.Weight);
            builder.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.Weight = v; Formulate(); }));
            builder.AddComponentParameter(35, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropWeight));
            builder.AddComponentParameter(36, "AriaLabel", "Weight (lbs)");
            builder.CloseComponent();
            builder.AddContent(37, " ");
            builder.AddMarkupContent(38, "<span class=\"variable-symbol\">W</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n            ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "field");
            builder.AddMarkupContent(42, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(45);
            builder.AddComponentParameter(46, "Value", state.Distance);
            builder.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { state.Distance = v; Formulate(); }));
            builder.AddComponentParameter(48, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropDist));
            builder.AddComponentParameter(49, "AriaLabel", "Distance (ft)");
            builder.CloseComponent();
            builder.AddContent(50, " ");
            builder.AddMarkupContent(51, "<span class=\"variable-symbol\">d</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n        ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "col-lg-6");
            builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "calc-result-formula");
            builder.AddAttribute(58, "role", "status");
            builder.AddAttribute(59, "aria-live", "polite");
            builder.AddMarkupContent(60, "<div class=\"formula-line\">W = f × w × d</div>\r\n                ");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "formula-line result-line");
            builder.AddContent(63, "W = ");
            // Any input equal to zero counts as not entered, so the result shows "?" instead of
            // the stored number; for example f = 0.3, w = 100 and d = 0 prints "W = ?".
            builder.AddContent(64, state.CoF == 0 || state.Weight == 0 || state.Distance == 0 ? "?" : state.WorkCoF.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(65, "\r\n            ");
            builder.OpenElement(66, "button");
            builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(68, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(69, "\r\n");

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(72, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "pemdas-steps");
            builder.AddMarkupContent(75, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">W = f × w × d</div></div></div>\r\n        ");

            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "pemdas-step");
            builder.AddMarkupContent(78, "<div class=\"step-number\">2</div>\r\n            ");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "step-content");
            builder.AddMarkupContent(81, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "formula-box");
            builder.AddContent(84, "W = ");
            // Each factor shows its symbol while its value is zero, so f = 0.3, w = 0 and d = 50
            // render as "W = 0.3 × w × 50".
            builder.AddContent(85, state.CoF == 0 ? "f" : state.CoF.ToString());
            builder.AddMarkupContent(86, " × ");
            builder.AddContent(87, state.Weight == 0 ? "w" : state.Weight.ToString());
            builder.AddMarkupContent(88, " × ");
            builder.AddContent(89, state.Distance == 0 ? "d" : state.Distance.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(90, "\r\n        ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "pemdas-step");
            builder.AddMarkupContent(93, "<div class=\"step-number\">3</div>\r\n            ");
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "step-content");
            builder.AddMarkupContent(96, "<div class=\"step-label\">MULTIPLY — RESULT</div>\r\n                ");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "formula-box result");
            builder.AddContent(99, "W = ");
            // Uses the same zero test as the result line above; change both together so the two
            // displays agree.
            builder.AddContent(100, state.CoF == 0 || state.Weight == 0 || state.Distance == 0 ? "?" : state.WorkCoF.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Holding the state on the tab page means this component reads and writes that shared
        /// object, not a copy of its own; without an active page the fresh state is not held
        /// anywhere else.
        /// </summary>
        protected override void OnInitialized()
        {
            state = this.TabManager.GetActivePage()?.GetOrCreateState<WorkCoFState>(ECalcType.WORK_COF.ToString()) ?? new WorkCoFState();
        }

        /// <summary>
        /// Does not ask for a render itself: every caller runs inside an EventCallback created with
        /// this component as receiver, and ComponentBase re-renders after such a handler completes.
        /// </summary>
        void Formulate()
        {
            state.WorkCoF = calc.Calculate(state.CoF, state.Weight, state.Distance);
        }

        /// <summary>
        /// Saves whatever state.WorkCoF currently holds, even when an input is still zero and the
        /// page shows "?". The title falls back to "Calculator" when no page is active, and the
        /// inputs are stored under the keys f, W and d in "G" format.
        /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                this.TabManager.GetActivePage()?.Title ?? "Calculator",
                "Work",
                state.WorkCoF,
                this.TabManager.GetActivePage()?.TabState,
                new Dictionary<string,string>
                {
                    ["f"] = state.CoF.ToString("G"),
                    ["W"] = state.Weight.ToString("G"),
                    ["d"] = state.Distance.ToString("G")
                },
                BuildSteps());
        }

        /// <summary>
        /// Mirrors the three on-screen steps but prints raw values, with no symbol or "?" for zero,
        /// so a weight of 0 appears as "0".
        /// </summary>
        private List<FormulaStep> BuildSteps() =>
            new()
            {
                new() { Label = "FORMULA", Content = "W = f × w × d" },
                new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"W = {state.CoF} × {state.Weight} × {state.Distance}" },
                new() { Label = "MULTIPLY — RESULT", Content = $"W = {state.WorkCoF}" }
            };

        /// <summary>
        /// TComponent must accept CoefficientOfFriction and CoefficientOfFrictionChanged
        /// parameters, because Blazor throws when a component is given a parameter it does not
        /// declare.
        /// </summary>
        void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            // The fragment reads this.state each time it renders, so the child tab gets the
            // coefficient current at that render, not the one from when the tab was opened.
            RenderFragment content = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", this.state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v =>
                    {
                        // Writes into this page's state, so a coefficient found in the child tab
                        // replaces f here and the work is recomputed.
                        this.state.CoF = v;
                        this.Formulate();
                    }));
                builder.CloseComponent();
            };
            // Linking to the active page ties the child tab to the page whose state it edits.
            this.TabManager.AddLinkedTab(this.TabManager.GetActivePage(), title, content);
        }

        /// <summary>
        /// Acts only when a drag is in progress and carries a value; any other mouse-up on the
        /// input is ignored. The drag is ended before recomputing so the value is taken up by this
        /// one field.
        /// </summary>
        private void OnDropCoF(MouseEventArgs args)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same drop pattern as OnDropCoF, writing the dragged value into the weight.
        /// </summary>
        private void OnDropWeight(MouseEventArgs args)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val)
            {
                state.Weight = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Same drop pattern as OnDropCoF, writing the dragged value into the distance.
        /// </summary>
        private void OnDropDist(MouseEventArgs args)
        {
            if (dragService.IsDragging && dragService.CurrentValue is { } val)
            {
                state.Distance = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
