/*
 * Runs a time calculator whose two speeds and friction coefficient are held in a TimeFState and
 * passed to TimeFCalc, with the result stored back as TimeF. Input arrives through the CoF
 * parameter, the drop handlers and a linked child tab, and each path writes state before calling
 * Formulate. AddVariable saves the result with its inputs and the text steps from BuildSteps.
 */
using DataProvider;
using DataProvider.Helpers;
using DataProvider.Models;
using DALRIRA.Shared;
using Calculators.Time;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    [Route("/TimeF")]
    public partial class TimeF : ComponentBase
    {
        private readonly TimeFCalc calc = new TimeFCalc();
        private TimeFState state;

        [Inject] private VariableDragService dragService { get; set; }
        [Inject] private SavedVariablesService savedVariables { get; set; }
        [Inject] private ITabManager TabManager { get; set; }

        protected override void OnInitialized()
        {
            // State comes from the active page under the ECalcType.TimeF name; with no active page
            // a new TimeFState is used that only this component holds.
            state ??= TabManager.GetActivePage()?
                .GetOrCreateState<TimeFState>(ECalcType.TimeF.ToString())
                ?? new TimeFState();
            // Overwrites whatever CoFChanged was passed, so invoking it stores the value here and
            // recalculates.
            CoFChanged = EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.CoF = v;
                Formulate();
            });
        }
        [Parameter]
        public EventCallback<decimal> CoFChanged { get; set; }

        [Parameter]
        public decimal CoF
        {
            set
            {
                // Blazor assigns parameters before OnInitialized runs, so state can still be null
                // here and is looked up first.
                state ??= TabManager.GetActivePage()?
                    .GetOrCreateState<TimeFState>(ECalcType.TimeF.ToString())
                    ?? new TimeFState();
                state.CoF = value;
                Formulate();
            }
        }

        private void Formulate()
        {
            // Returns without touching TimeF while Speed1 or CoF is zero, so the last stored
            // result stays in state.
            if (state.Speed1 == 0 || state.CoF == 0) return;
            state.TimeF = calc.Calculate(state.Speed1, state.Speed2, state.CoF);
        }

        /// <summary>
        /// Title falls back to "Calculator"; inputs are saved under S_1, S_2 and f using the "G"
        /// format.
        /// </summary>
        private void AddVariable() =>
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Time",
                state.TimeF,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["S_1"] = state.Speed1.ToString("G"),
                    ["S_2"] = state.Speed2.ToString("G"),
                    ["f"] = state.CoF.ToString("G"),
                },
                BuildSteps());

        /// <summary>
        /// Texts read state at call time; with S1 = 30 and S2 = 10 the third step shows 20.
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA", Content = "t = 0.0455 × ( S1 - S2 ) / f" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"t = 0.0455 × ( {state.Speed1} - {state.Speed2} ) / {state.CoF}" },
            new FormulaStep { Label = "EVALUATE PARENTHESES (S1 - S2)", Content = $"t = 0.0455 × {DeltaS} / {state.CoF}" },
            new FormulaStep { Label = "MULTIPLY — RESULT", Content = $"t = {state.TimeF}" },
        };

        /* ---- Linked child tab ---- */

        private void AddChildTab<TComponent>(string title)
            where TComponent : IComponent
        {
            // The fragment reads state.CoF each time it renders, and its callback writes the
            // child's value back here and recalculates.
            RenderFragment content = builder =>
            {
                builder.OpenComponent(0, typeof(TComponent));
                builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
                builder.AddAttribute(2, "CoefficientOfFrictionChanged",
                    EventCallback.Factory.Create<decimal>(this, v =>
                    {
                        state.CoF = v;
                        Formulate();
                    }));
                builder.CloseComponent();
            };

            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
        }

        private void OnDropSpeed1(MouseEventArgs _)
        {
            // A non-decimal dragged value leaves state unchanged and the drag active; only a
            // decimal drop ends it.
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal val)
            {
                state.Speed1 = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropSpeed2(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal val)
            {
                state.Speed2 = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        private void OnDropCoF(MouseEventArgs _)
        {
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Negative when S2 exceeds S1.
        /// </summary>
        private decimal DeltaS => state.Speed1 - state.Speed2;
    }
}
