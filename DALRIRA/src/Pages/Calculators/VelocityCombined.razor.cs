/*
 * Code-behind for a Blazor calculator that computes V = √(V₀² + 64.4 × d × f). OnInitialized loads
 * the input state, and the drop handlers and a linked child tab's callback later change it. Each
 * of these paths writes into the shared state and then calls Formulate, which checks the inputs
 * and recomputes VelocityCombined through calc. AddVariable saves the result together with its
 * inputs and the step text that BuildSteps produces.
 */
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    public partial class VelocityCombined
    {
        private DataProvider.Models.VelocityCombinedState state;
        private readonly global::Calculators.CombinedSpeed.VelocityCombinedCalc calc = new();
        private string? errorMessage = null;

        protected override void OnInitialized()
        {
            // The state is keyed by the calculator-type name on the active tab page, so values
            // survive while that page keeps it; with no active page a fresh, unattached instance
            // is used.
            state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.VelocityCombinedState>(nameof(DataProvider.ECalcType.VELOCITY_COMBINED)) ?? new();
            Formulate();
        }

        [Inject]
        private DataProvider.Services.VariableDragService dragService { get; set; }
        [Inject]
        private DataProvider.Services.SavedVariablesService savedVariables { get; set; }
        [Inject] private ITabManager TabManager { get; set; }

        private void AddVariable()
        {
            // The title falls back to "Calculator" when there is no active page, and each input is
            // stored as a "G"-formatted string under its formula symbol.
            savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator",
                               "Velocity",
                               state.VelocityCombined,
                               TabManager.GetActivePage()?.TabState,
                               new() { { "V_o", state.VelocityOriginal.ToString("G") },
                                       { "d",   state.Distance.ToString("G") },
                                       { "f",   state.CoF.ToString("G") } },
                               BuildSteps());
        }

        /// <summary>
        /// The intermediate steps are recomputed from the current inputs, but the last step reads
        /// the stored VelocityCombined, which only Formulate's successful path sets.
        /// </summary>
        private List<DataProvider.Models.FormulaStep> BuildSteps()
        {
            return new List<DataProvider.Models.FormulaStep>
            {
                new() { Label = "FORMULA", Content = $"V = √( V₀² + 64.4 × d × f )" },
                new() { Label = "SUBSTITUTE KNOWN VALUES", Content = $"V = √( {state.VelocityOriginal}² + 64.4 × {state.Distance} × {state.CoF} )" },
                new() { Label = "EVALUATE EXPONENT (V₀²)", Content = $"V = √( {VOSquared} + 64.4 × {state.Distance} × {state.CoF} )" },
                new() { Label = "MULTIPLY (64.4 × d × f)", Content = $"V = √( {VOSquared} + {Product644df} )" },
                new() { Label = "ADD INSIDE RADICAL", Content = $"V = √( {RadicalInner} )" },
                new() { Label = "TAKE THE SQUARE ROOT — RESULT", Content = $"V = {state.VelocityCombined}" }
            };
        }

        // Intermediate values for displaying steps
        private decimal VOSquared => state.VelocityOriginal * state.VelocityOriginal;
        private decimal Product644df => 64.4m * state.Distance * state.CoF;
        private decimal RadicalInner => VOSquared + Product644df;

        private void Formulate()
        {
            // All-zero inputs are treated as an empty form: the error is cleared and the previous
            // result is kept.
            if (state.VelocityOriginal == 0 && state.Distance == 0 && state.CoF == 0)
            {
                errorMessage = null;
                return;
            }

            // A negative d × f can make the radicand negative, e.g. V₀=2, d=-1, f=1 gives 4 − 64.4
            // = −60.4, so an error is shown and the result stays unchanged.
            if (RadicalInner < 0)
            {
                errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
                return;
            }

            errorMessage = null;
            state.VelocityCombined = calc.Calculate(state.VelocityOriginal, state.Distance, state.CoF);
        }

        private void AddChildTab<TComponent>(string title) where TComponent : IComponent
        {
            RenderFragment fragment = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                // The child gets the current CoF and a callback that writes edits back into this
                // state and recomputes, which keeps the two tabs in step.
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));

                builder.CloseComponent();
            };

            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, fragment);
        }

        private void OnDropVO(MouseEventArgs _)
        {
            // Only a decimal drag value is accepted; any other value leaves the drag running and
            // the inputs untouched.
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.VelocityOriginal = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropDist(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.Distance = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropCoF(MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }
    }
}
