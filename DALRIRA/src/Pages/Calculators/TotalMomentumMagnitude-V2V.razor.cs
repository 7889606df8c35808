/*
 * Works out the magnitude of the total momentum of two bodies, each given by w, vf and an angle in
 * degrees. State comes from the active tab, so input values persist per tab. Each drop handler
 * writes a dragged value into one input, ends the drag, then recomputes Magnitude through the
 * external calculator. AddVariable saves that magnitude with its inputs and a step trace. The
 * trace's intermediate figures come from the rounded properties at the end of the class, not from
 * the calculator.
 */
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators;

public partial class TotalMomentumMagnitudeV2V : ComponentBase
{
    [Inject]
    VariableDragService dragService { get; set; } = default!;

    [Inject]
    SavedVariablesService savedVariables { get; set; } = default!;

    [Inject]
    ITabManager TabManager { get; set; } = default!;

    global::Calculators.VectorSumAnalysis.TotalMomentumMagnitudeV2VCalc calc = new();
    TotalMomentumMagnitudeV2VState state = default!;

    protected override void OnInitialized()
    {
        // With no active page the fresh state is held only by this component instance, so its
        // values are not stored with any tab.
        state = TabManager.GetActivePage()?.GetOrCreateState<TotalMomentumMagnitudeV2VState>(ECalcType.TotalMomentumMagnitudeV2V.ToString()) ?? new TotalMomentumMagnitudeV2VState();
    }

    private void Formulate()
    {
        // Arguments are grouped per body as w, vf, angle in degrees; Magnitude changes only when
        // this runs.
        state.Magnitude = calc.Calculate(
            state.W1, state.Vf1, state.Dep1Deg,
            state.W2, state.Vf2, state.Dep2Deg);
    }

    private void AddVariable()
    {
        // With no active page the entry is titled "Calculator" and gets a null tab state; inputs
        // are stored as strings in "G" format under short keys.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Momentum",
            state.Magnitude,
            TabManager.GetActivePage()?.TabState,
            new()
            {
                { "w1",   state.W1.ToString("G") },
                { "vf1",  state.Vf1.ToString("G") },
                { "dep1", state.Dep1Deg.ToString("G") },
                { "w2",   state.W2.ToString("G") },
                { "vf2",  state.Vf2.ToString("G") },
                { "dep2", state.Dep2Deg.ToString("G") },
            },
            BuildSteps());
    }

    /// <summary>
    /// Built at save time from the current state; every line except the last uses the properties
    /// below, while P is the stored Magnitude.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new() { Label = "FORMULA", Content = "P = √( Px² + Py² )" },
        new() { Label = "SUBSTITUTE KNOWN VALUES", Content = "Px = w1×vf1×sin(dep1) + w2×vf2×sin(dep2); Py = w1×vf1×cos(dep1) + w2×vf2×cos(dep2)" },
        new() { Label = "CONVERT ANGLES TO RADIANS", Content = $"dep1 = {state.Dep1Deg}° = {Math.Round(state.Dep1Deg * (decimal)Math.PI / 180, 6)} rad  |  dep2 = {state.Dep2Deg}° = {Math.Round(state.Dep2Deg * (decimal)Math.PI / 180, 6)} rad" },
        new() { Label = "EVALUATE x MOMENTUM COMPONENTS", Content = $"w1×vf1×sin(dep1) = {X1}  |  w2×vf2×sin(dep2) = {X2}" },
        new() { Label = "EVALUATE y MOMENTUM COMPONENTS", Content = $"w1×vf1×cos(dep1) = {Y1}  |  w2×vf2×cos(dep2) = {Y2}" },
        new() { Label = "SUM x AND y COMPONENTS",         Content = $"Px = {X1} + {X2} = {TotalPx}  |  Py = {Y1} + {Y2} = {TotalPy}" },
        new() { Label = "EVALUATE EXPONENTS (Px², Py²)",   Content = $"Px² = {PxSquared}  |  Py² = {PySquared}" },
        new() { Label = "ADD INSIDE RADICAL",              Content = $"Px² + Py² = {PxSquared} + {PySquared} = {RadicalInner}" },
        new() { Label = "TAKE SQUARE ROOT — RESULT",       Content = $"P = {state.Magnitude}" },
    };

    void OnDropW1(MouseEventArgs _)
    {
        // A drop with no active drag, or with a null dragged value, changes nothing and leaves any
        // drag running.
        if (dragService.IsDragging && dragService.CurrentValue is { } dropped)
        {
            state.W1 = dropped;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same pattern as OnDropW1, for vf1.
    /// </summary>
    void OnDropVf1(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } dropped)
        {
            state.Vf1 = dropped;
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropDep1Deg(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } dropped)
        {
            state.Dep1Deg = dropped;
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropW2(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } dropped)
        {
            state.W2 = dropped;
            dragService.EndDrag();
            Formulate();
        }
    }

    void OnDropVf2(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } dropped)
        {
            state.Vf2 = dropped;
            dragService.EndDrag();
            Formulate();
        }
    }

    /// <summary>
    /// Same pattern as OnDropW1, for the second angle.
    /// </summary>
    void OnDropDep2Deg(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } dropped)
        {
            state.Dep2Deg = dropped;
            dragService.EndDrag();
            Formulate();
        }
    }

    // Step-by-step computed values
    decimal X1       => Math.Round((decimal)((double)state.W1 * (double)state.Vf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Like X1, the math runs in double with degrees converted to radians, then is rounded to 4
    /// places; e.g. w=2, vf=10, angle 30 gives 20×0.5 = 10.0000 on the sine side and 17.3205 on the
    /// cosine side.
    /// </summary>
    decimal X2       => Math.Round((decimal)((double)state.W2 * (double)state.Vf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)), 4);
    decimal Y1       => Math.Round((decimal)((double)state.W1 * (double)state.Vf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180)), 4);
    decimal Y2       => Math.Round((decimal)((double)state.W2 * (double)state.Vf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Sums use the already rounded components, so the trace adds exactly the numbers it shows.
    /// </summary>
    decimal TotalPx  => Math.Round(X1 + X2, 4);
    decimal TotalPy  => Math.Round(Y1 + Y2, 4);
    decimal PxSquared     => Math.Round(TotalPx * TotalPx, 4);
    decimal PySquared     => Math.Round(TotalPy * TotalPy, 4);
    /// <summary>
    /// Left unrounded because both terms already have at most 4 places; with only the first body
    /// (2, 10, 30°): 100 + 299.9997 = 399.9997.
    /// </summary>
    decimal RadicalInner  => PxSquared + PySquared;
}
