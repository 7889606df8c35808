/*
 * Razor code-behind for a calculator page that finds distance from initial velocity, time and a
 * friction coefficient. Its inputs and result live in a state object owned by the active tab.
 * Dropped drag values, or edits made in a linked child tab, update that state and call Formulate
 * to recompute. AddVariable saves the result with its inputs and a step-by-step working.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Calculators.Distance;

using static DataProvider.ECalcType;

namespace DALRIRA.Pages.Calculators;

[Route("/DistanceVt")]
public partial class DistanceVt : ComponentBase
{
    #region Init
    DistanceVtCalc calc = new();
    DistanceVtState state;

    [Inject] VariableDragService dragService { get; set; } = null!;
    [Inject] SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] ITabManager TabManager { get; set; } = null!;

    protected override void OnInitialized()
    {
        // State is keyed by the calculator type's name, so returning to the tab restores its
        // values; with no active page a fresh state is used and kept nowhere.
        state = TabManager.GetActivePage()?.GetOrCreateState<DistanceVtState>(ECalcType.DISTANCE_VT.ToString()) ?? new DistanceVtState();
    }
    #endregion

    #region Controls
    private void Formulate()
    {
        // Distance changes only here, so every input handler must call this after writing state.
        state.Distance = calc.Calculate(state.InitialVelocity, state.Time, state.CoF);
    }

    private void AddVariable()
    {
        // The saved steps and inputs reflect the current state, including a Distance that may
        // predate input typed since the last Formulate.
        savedVariables.Add(
            calculatorName: TabManager.GetActivePage()?.Title ?? "Calculator",
            variableName: "Distance",
            value: state.Distance,
            tabState: TabManager.GetActivePage()?.TabState,
            inputValues: new Dictionary<string, string>
            {
                { "V_o", state.InitialVelocity.ToString("G") },
                { "t", state.Time.ToString("G") },
                { "f", state.CoF.ToString("G") }
            },
            steps: BuildSteps()
        );
    }

    /// <summary>
    /// The shown terms are display values only; the result line uses the Distance from the
    /// calculator.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new() { Label = "FORMULA",                              Content = "d = V₀t + 16.1 × f × t²" },
        new() { Label = "SUBSTITUTE KNOWN VALUES",              Content = $"d = {state.InitialVelocity} × {state.Time} + 16.1 × {state.CoF} × {state.Time}²" },
        new() { Label = "EVALUATE EXPONENT AND FIRST TERM",     Content = $"d = {V0t} + 16.1 × {state.CoF} × {TimeSquared}" },
        new() { Label = "ADD — RESULT",                         Content = $"d = {state.Distance}" },
    };

    /// <summary>
    /// Example: Time 1.23456 squares to 1.5241383936, shown as 1.5241.
    /// </summary>
    decimal TimeSquared => state.Time == 0 ? 0 : Math.Round(state.Time * state.Time, 4);
    decimal V0t => Math.Round(state.InitialVelocity * state.Time, 4);

    void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        // The child component gets the current CoF plus a callback that writes edits back here and
        // recomputes.
        RenderFragment childContent = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.CoF = v;
                Formulate();
            }));
            builder.CloseComponent();
        };
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
    }

    void OnDropV0(MouseEventArgs _)
    {
        // A drop carrying a non-decimal value leaves the inputs unchanged and the drag still
        // active.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.InitialVelocity = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropTime(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.Time = v;
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropCoF(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v)
        {
            state.CoF = v;
            dragService.EndDrag();
            Formulate();
        }
    }
    #endregion
}
