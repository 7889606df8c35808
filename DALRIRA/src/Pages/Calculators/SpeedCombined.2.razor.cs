using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// The SpeedCombined class represents a Blazor component that calculates the combined speed based on the original speed, distance, and coefficient of friction.
    /// </summary>
    [Route("/SpeedCombined")]
    public partial class SpeedCombined
    {
        private SpeedCombinedState state;
        private global::Calculators.CombinedSpeed.SpeedCombinedCalc calc = new global::Calculators.CombinedSpeed.SpeedCombinedCalc();

        /// <summary>
        /// Recalculates the speed combined value based on the current speed original, distance, and coefficient of friction state.
        /// </summary>
        private void Formulate()
        {
            // Called after every input change; the result is stored in state so it is saved with
            // the tab.
            state.SpeedCombined = calc.Calculate(state.SpeedOriginal, state.Distance, state.CoF);
        }

        /// <summary>
        /// Initializes the state of the component.
        /// </summary>
        protected override void OnInitialized()
        {
            // Reuses the state stored on the active tab under the calc-type key, so values survive
            // navigating away and back. With no active page a fresh state is used and nothing
            // persists.
            state = tabManager.GetActivePage()?.GetOrCreateState<SpeedCombinedState>(ECalcType.SpeedCombined.ToString()) ?? new SpeedCombinedState();
        }

            /// <summary>
            /// Adds a new variable to the savedVariables list.
            /// </summary>
        private void AddVariable()
        {
            savedVariables.Add(
                 tabManager.GetActivePage()?.Title ?? "Calculator",
                 "Speed",
                 state.SpeedCombined,
                 tabManager.GetActivePage()?.TabState,
                 new Dictionary<string, string>
                 {
                     { "S_o", state.SpeedOriginal.ToString("G") },
                     { "d", state.Distance.ToString("G") },
                     { "f", state.CoF.ToString("G") }
                 },
                 BuildSteps()
             );
        }
        private List<FormulaStep> BuildSteps()
        {
            // Mirrors the markup steps so the saved record shows the same working as the page.
            return new List<FormulaStep>
    {
        new FormulaStep { Label = "FORMULA", Content = "s = √( s₀² + 30 × d × f )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"s = √( {state.SpeedOriginal}² + 30 × {state.Distance} × {state.CoF} )" },
        new FormulaStep { Label = "EVALUATE EXPONENT (s₀²)", Content = $"s = √( {SOSquared} + 30 × {state.Distance} × {state.CoF} )" },
        new FormulaStep { Label = "MULTIPLY (30 × d × f)", Content = $"s = √( {SOSquared} + {Product30df} )" },
        new FormulaStep { Label = "ADD INSIDE RADICAL", Content = $"s = √( {RadicalInner} )" },
        new FormulaStep { Label = "TAKE THE SQUARE ROOT — RESULT", Content = $"s = {state.SpeedCombined}" }
    };
        }

        void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment cont = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // Attribute names must match the child component's parameter names, or rendering
                // fails at runtime.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                // Lets the linked friction tab push its result back, so this page's CoF and result
                // update without re-entering the value.
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v =>
                    {
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };

            tabManager.AddLinkedTab(tabManager.GetActivePage(),title, cont);
        }

        // Drag and Drop

        //Speed Orginal Drag and Drop

        /// <summary>
        /// Handles a dragged variable dropped on the field on mouse up.
        /// </summary>
        void OnDropSO(MouseEventArgs c)
        {
            // Only a decimal payload is accepted; any other dragged value leaves the field
            // unchanged and the drag still open.
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.SpeedOriginal = val;
                // Ends the drag before recalculating so the same drop is not applied to another
                // field's mouse-up.
                dragService.EndDrag();
                Formulate();
            }
        }

        //Distance Drag and Drop
        /// <summary>
        /// Handles a dragged variable dropped on the field on mouse up.
        /// </summary>
        void OnDropDist(MouseEventArgs c)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.Distance = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        //CoF Drag and Drop
        /// <summary>
        /// Handles a dragged variable dropped on the field on mouse up.
        /// </summary>
        void OnDropCoF(MouseEventArgs c)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Each partial is rounded to 4 places so the shown steps read cleanly. Example:
        /// so=35.12345 gives 1233.6567 here, not the full product.
        /// </summary>
        private decimal SOSquared => Math.Round(state.SpeedOriginal * state.SpeedOriginal, 4);
        private decimal Product30df => Math.Round(30m * state.Distance * state.CoF, 4);
        /// <summary>
        /// Built from the rounded partials, so this can differ slightly from the value
        /// calc.Calculate works from. Steps 5 and 6 may not match exactly.
        /// </summary>
        private decimal RadicalInner => SOSquared + Product30df;

        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        [Inject] private ITabManager tabManager { get; set; } = default!;
    }
}
