/*
 * Backs a calculator page that takes radius, track width and CG height, validates them, and stores
 * a velocity from VelocityRollPropCalc into per-tab state. Inputs arrive by drag and drop through
 * VariableDragService, and each drop writes one field, ends the drag and reruns Formulate. The
 * intermediate properties recompute from state on every read and feed BuildSteps, whose
 * walk-through AddVariable saves along with the result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using Calculators.SwerveToAvoid;

namespace DALRIRA.Pages.Calculators;

public partial class VelocityRollProp : ComponentBase
{
    [Inject] private VariableDragService dragService { get; set; } = null!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
    [Inject] private ITabManager TabManager { get; set; } = null!;

    private VelocityRollPropState state = null!;
    private VelocityRollPropCalc calc = new();
    private string? errorMessage;

    // Step-by-step intermediates
    private decimal Numerator_rtw => state.Radius * state.TrackWidth;
    private decimal Denominator_2h => 2m * state.CgHeight;
    /// <summary>
    /// Yields 0 rather than throwing when CG height is zero, so the step text can still be built.
    /// For example, r=100, tw=6 and h=2 give 600 / 4 = 150.
    /// </summary>
    private decimal RadicalInner => Denominator_2h != 0m ? Numerator_rtw / Denominator_2h : 0m;
    /// <summary>
    /// Computed in double because decimal has no square root. With the example above, √150 ≈
    /// 12.247.
    /// </summary>
    private decimal SqrtValue => (decimal)Math.Sqrt((double)RadicalInner);

    protected override void OnInitialized()
    {
        // State is keyed by the calculator type on the active page, so inputs survive tab
        // switches. Without an active page, a fresh unshared state is used.
        state = TabManager.GetActivePage()?.GetOrCreateState<VelocityRollPropState>(nameof(ECalcType.VELOCITY_ROLL_PROP)) ?? new VelocityRollPropState();
        Formulate();
    }

    /// <summary>
    /// Saves the current velocity with its inputs as labelled strings and the formula steps built
    /// at the moment of saving.
    /// </summary>
    private void AddVariable() => savedVariables.Add(TabManager.GetActivePage()?.Title ?? "Calculator", "Velocity", state.Velocity,
        TabManager.GetActivePage()?.TabState,
        new Dictionary<string, string> { { "R", state.Radius.ToString("G") }, { "T", state.TrackWidth.ToString("G") }, { "h", state.CgHeight.ToString("G") }, { "g", "32.2" }},
        BuildSteps());

    private List<FormulaStep> BuildSteps() =>
    [
        new FormulaStep { Label = "FORMULA",                            Content = "V = 5.67 × √( r × tw / ( 2 × h ) )" },
        new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",            Content = $"V = 5.67 × √( {state.Radius} × {state.TrackWidth} / ( 2 × {state.CgHeight} ) )" },
        new FormulaStep { Label = "EVALUATE NUMERATOR ( r × tw )",      Content = $"V = 5.67 × √( {Numerator_rtw} / ( 2 × {state.CgHeight} ) )" },
        new FormulaStep { Label = "EVALUATE DENOMINATOR ( 2 × h )",     Content = $"V = 5.67 × √( {Numerator_rtw} / {Denominator_2h} )" },
        new FormulaStep { Label = "DIVIDE INSIDE RADICAL",              Content = $"V = 5.67 × √( {RadicalInner} )" },
        new FormulaStep { Label = "EVALUATE SQUARE ROOT",               Content = $"V = 5.67 × {SqrtValue}" },
        new FormulaStep { Label = "MULTIPLY — RESULT",                  Content = $"V = {state.Velocity}" },
    ];

    private void Formulate()
    {
        // An all-zero form counts as blank. It clears any error and leaves the previous Velocity
        // in place.
        if (state.Radius == 0m && state.TrackWidth == 0m && state.CgHeight == 0m)
        {
            errorMessage = null;
            return;
        }

        // This must come before the RadicalInner check, which would otherwise quietly read 0 for a
        // zero height.
        if (state.CgHeight == 0m)
        {
            errorMessage = "Cannot divide by a zero CG Height. Please check your inputs.";
            return;
        }

        // For example, r=-10, tw=6 and h=2 give -60 / 4 = -15 and land here. On any error,
        // Velocity keeps its last value.
        if (RadicalInner < 0m)
        {
            errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
            return;
        }

        errorMessage = null;
        state.Velocity = calc.Calculate(state.Radius, state.TrackWidth, state.CgHeight);
    }

    private void OnDropRadius(MouseEventArgs _)
    {
        // Acts only when a drag is under way and carries a value. The drag is ended before
        // recalculating.
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.Radius = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropTrackWidth(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.TrackWidth = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropCgHeight(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is { } val)
        {
            state.CgHeight = val;
            dragService.EndDrag();
            Formulate();
        }
    }
}
