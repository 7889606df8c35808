/*
 * Code-behind for a calculator page whose shown working is d = V₀t + 0.5 × a × t². Its inputs and
 * result live in a state object taken from the active tab, so the tab keeps them. Dropping a
 * dragged decimal onto an input replaces that input and recomputes the distance. AddVariable saves
 * the current distance with its inputs, the tab's state and the worked steps.
 */
using Calculators.Distance;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators
{
    public partial class DistanceVa
    {
        private DistanceVaState state;
        private DistanceVaCalc calc = new DistanceVaCalc();

        [Inject] private VariableDragService dragService { get; set; }
        [Inject] private SavedVariablesService savedVariables { get; set; }
        [Inject] private ITabManager TabManager { get; set; }

        /// <summary>
        /// Used only in the displayed steps and rounded to four places; t = 1.5 gives 2.25.
        /// </summary>
        private decimal TimeSquared => state.Time == 0 ? 0 : Math.Round(state.Time * state.Time, 4);
        /// <summary>
        /// With V₀ = 3 and t = 1.5 this gives 4.5, the first term of the working.
        /// </summary>
        private decimal V0t => Math.Round(state.InitialVelocity * state.Time, 4);

        private void Formulate()
        {
            // The result is stored in state, so the last step in BuildSteps and AddVariable both
            // show it.
            state.Distance = calc.Calculate(
                state.InitialVelocity, state.Time, state.ADRate);
        }

        protected override void OnInitialized()
        {
            // Without an active page, a fresh state is used that no tab holds.
            state = this.TabManager.GetActivePage()?.GetOrCreateState<DistanceVaState>(ECalcType.DistanceVaCalc.ToString()) ?? new DistanceVaState();

        }

        private void AddVariable()
        {
            // Saves the distance already in state; it is not recomputed here.
            savedVariables.Add(
                source: this.TabManager.GetActivePage()?.Title ?? "Calculator",
                name: "Distance",
                value: state.Distance,
                persistedState: this.TabManager.GetActivePage()?.TabState,
                variables: new Dictionary<string, string>
                {
                    ["V_o"] = state.InitialVelocity.ToString("G"),
                    ["t"] = state.Time.ToString("G"),
                    ["a"] = state.ADRate.ToString("G"),
                },
                steps: BuildSteps()
            );
        }

        private List<FormulaStep> BuildSteps() => new()
        {
            new() { Label = "FORMULA", Content = "d = V₀t + 0.5 × a × t²" },
            new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"d = {state.InitialVelocity} × {state.Time} + 0.5 × {state.ADRate} × {state.Time}²" },
            new() { Label = "EVALUATE EXPONENT AND FIRST TERM", Content = $"d = {V0t} + 0.5 × {state.ADRate} × {TimeSquared}" },
            new() { Label = "ADD — RESULT", Content = $"d = {state.Distance}" },
        };

        private void OnDropV0(MouseEventArgs _)
        {
            // A drop is ignored unless a drag is active and its value is a decimal; the drag is
            // then left running.
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            {
                state.InitialVelocity = v;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropTime(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            {
                state.Time = v;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropAD(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            {
                state.ADRate =v;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
