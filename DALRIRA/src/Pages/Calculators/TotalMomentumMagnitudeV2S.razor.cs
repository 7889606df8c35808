/*
 * Renders a page that computes the combined momentum magnitude of two vehicles from each one's
 * weight, post-impact speed and departure angle. Each input edit, whether typed or dropped from a
 * drag, writes one field of a per-tab state object and then calls Formulate, which asks the
 * calculator to recompute Magnitude. The render shows that result next to a nine-step breakdown.
 * The breakdown figures come from local rounded properties, not from the calculator. AddVariable
 * saves the result, the inputs and a plain-text copy of the same steps.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators.VectorSumAnalysis;
using DataProvider;
using DataProvider.Models;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The page draws its whole tree by hand in BuildRenderTree, so sequence numbers in this class must
/// stay unique and stable within each region.
/// </summary>
[Route("/TotalMomentumMagnitudeV2S")]
public class TotalMomentumMagnitudeV2S : ComponentBase
{
    [Inject]
    private DataProvider.Services.VariableDragService dragService{ get; set; } = default!;
    [Inject]
    private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = default!;
    [Inject]
    private ITabManager TabManager { get; set; } = default!;
    
    /// <summary>
    /// The calculator only produces Magnitude; the intermediate figures shown in the steps are
    /// computed separately by the properties at the end of the class.
    /// </summary>
    private TotalMomentumMagnitudeV2SCalc calc = new();
    /// <summary>
    /// Assigned in OnInitialized, so it is not null by the time BuildRenderTree reads it.
    /// </summary>
    private TotalMomentumMagnitudeV2SState state = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // This is raw markup, reused in the result card and in step 1.
        const string sqrtFormula = "P = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> Px² + Py² </span></span>";
        // Shows "?" when either weight is zero. This check only affects what is displayed;
        // AddVariable still reads state.Magnitude directly.
        var result = state.W1 == 0 || state.W2 == 0 ? "?" : state.Magnitude.ToString();

        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Total Momentum Magnitude (Speed, 2 Vehicles)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each input gets its own outer sequence, from 9 to 14. RenderInput wraps its contents in
        // a region, so the inner sequences 0 to 10 can repeat across the six inputs.
        RenderInput(builder, 9, "Weight 1 (lbs)", state.W1, v => state.W1 = v, OnDropW1, "w1");
        RenderInput(builder, 10, "Post-Impact Speed 1 (mph)", state.Sf1, v => state.Sf1 = v, OnDropSf1, "sf1");
        RenderInput(builder, 11, "Departure Angle 1 (deg)", state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg, "θd1");
        RenderInput(builder, 12, "Weight 2 (lbs)", state.W2, v => state.W2 = v, OnDropW2, "w2");
        RenderInput(builder, 13, "Post-Impact Speed 2 (mph)", state.Sf2, v => state.Sf2 = v, OnDropSf2, "sf2");
        RenderInput(builder, 14, "Departure Angle 2 (deg)", state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg, "θd2");
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col-lg-6");
        builder.AddMarkupContent(17, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "calc-result-formula");
        builder.AddMarkupContent(20, $"<div class=\"formula-line\">{sqrtFormula}</div>");
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "formula-line result-line");
        builder.AddContent(23, "P = ");
        builder.AddContent(24, result);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(25, "button");
        builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
        builder.AddContent(27, "Save Variable");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(30, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "pemdas-steps");
        builder.AddMarkupContent(33,
            "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>" +
            "<div class=\"step-content\"><div class=\"step-label\">FORMULA</div>" +
            $"<div class=\"formula-box\">{sqrtFormula}</div></div></div>");
        builder.AddMarkupContent(34,
            "<div class=\"pemdas-step\"><div class=\"step-number\">2</div>" +
            "<div class=\"step-content\"><div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>" +
            "<div class=\"formula-box\">Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2)<br>Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2)</div></div></div>");
        // The radian display uses decimal math rounded to 6 places. For example, 180° becomes
        // 3.141593. X1 to Y2 do their own conversion in double.
        RenderStep(builder, 35, 3, "CONVERT ANGLES TO RADIANS", "formula-box",
            "dep1 = ", state.Dep1Deg, "° = ", Math.Round(state.Dep1Deg * (decimal)Math.PI / 180, 6),
            " rad \u00A0|\u00A0 dep2 = ", state.Dep2Deg, "° = ", Math.Round(state.Dep2Deg * (decimal)Math.PI / 180, 6), " rad");
        // X1 to Y2 are rounded to 4 places, so a value such as cos(90°), which is tiny but not
        // zero, shows as 0.
        RenderStep(builder, 36, 4, "EVALUATE x MOMENTUM COMPONENTS", "formula-box",
            "w1×sf1×sin(dep1) = ", X1, " \u00A0|\u00A0 w2×sf2×sin(dep2) = ", X2);
        RenderStep(builder, 37, 5, "EVALUATE y MOMENTUM COMPONENTS", "formula-box",
            "w1×sf1×cos(dep1) = ", Y1, " \u00A0|\u00A0 w2×sf2×cos(dep2) = ", Y2);
        RenderStep(builder, 38, 6, "SUM x AND y COMPONENTS", "formula-box",
            "Px = ", X1, " + ", X2, " = ", TotalPx, " \u00A0|\u00A0 Py = ", Y1, " + ", Y2, " = ", TotalPy);
        RenderStep(builder, 39, 7, "EVALUATE EXPONENTS (Px², Py²)", "formula-box",
            "Px² = ", PxSquared, " \u00A0|\u00A0 Py² = ", PySquared);
        RenderStep(builder, 40, 8, "ADD INSIDE RADICAL", "formula-box",
            "Px² + Py² = ", PxSquared, " + ", PySquared, " = ", RadicalInner);
        // This step shows the same result string as the result card, so it also shows "?" when a
        // weight is zero.
        RenderStep(builder, 41, 9, "TAKE SQUARE ROOT — RESULT", "formula-box result",
            "P = ", result);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The symbol argument is only a display label; the field that is updated is chosen by the
    /// setValue delegate.
    /// </summary>
    private void RenderInput(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop, string symbol)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(5);
        builder.AddComponentParameter(6, "Value", value);
        // Writes the value first and recalculates afterwards, so Formulate reads the new value.
        // Without Formulate here, Magnitude would keep its old value until another edit.
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // Mouse-up over the input acts as the drop target for a dragged variable. The handler
        // decides whether a drag is actually active.
        builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(9, " ");
        builder.AddMarkupContent(10, $"<span class=\"variable-symbol\">{symbol}</span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The parts are written as encoded text in order, so numbers appear through their default
    /// ToString and HTML-sensitive characters are not interpreted as markup.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string boxClass, params object[] parts)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "step-content");
        builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", boxClass);
        foreach (var part in parts)
        {
            // Every part reuses sequence 8; inside the region the parts are told apart by their
            // position.
            builder.AddContent(8, part);
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Magnitude is only refreshed here. Rendering reads the stored value and does not recalculate
    /// it.
    /// </summary>
    private void Formulate()
    {
        state.Magnitude = calc.Calculate(
            state.W1, state.Sf1, state.Dep1Deg,
            state.W2, state.Sf2, state.Dep2Deg
        );
    }

    protected override void OnInitialized()
    {
        // When there is an active page, its state object is reused under a key taken from the
        // calculator enum. Otherwise a fresh state is used that belongs to no page. Magnitude is
        // not recomputed here, so the stored value is shown as is.
        state = TabManager.GetActivePage()?.GetOrCreateState<TotalMomentumMagnitudeV2SState>(ECalcType.TOTAL_MOMENTUM_MAGNITUDE_V_2S.ToString()) ?? new TotalMomentumMagnitudeV2SState();
    }

    private void AddVariable()
    {
        // The entry is titled with the active page's title, or "Calculator" when there is none.
        // The inputs are stored under their short symbols, formatted with "G", next to the
        // magnitude and the steps.
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Momentum",
            state.Magnitude,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "w1", state.W1.ToString("G") },
                { "sf1", state.Sf1.ToString("G") },
                { "dep1", state.Dep1Deg.ToString("G") },
                { "w2", state.W2.ToString("G") },
                { "sf2", state.Sf2.ToString("G") },
                { "dep2", state.Dep2Deg.ToString("G") }
            },
            steps: BuildSteps());
    }

    /// <summary>
    /// Builds a plain-text copy of the rendered steps for the saved variable. The last step uses
    /// state.Magnitude, not the "?" string, so a zero weight saves the raw value.
    /// </summary>
    private List<FormulaStep> BuildSteps()
    {
        return new()
        {
            new FormulaStep
            {
                // This uses a markup-free version of the radical formula, because these steps are
                // stored as text.
                Label = "FORMULA",
                Content = "P = √( Px² + Py² )"
            },
            new FormulaStep
            {
                Label = "SUBSTITUTE KNOWN VALUES",
                Content = "Px = w1×sf1×sin(dep1) + w2×sf2×sin(dep2); Py = w1×sf1×cos(dep1) + w2×sf2×cos(dep2)"
            },
            new FormulaStep
            {
                Label = "CONVERT ANGLES TO RADIANS",
                Content = $"dep1 = {state.Dep1Deg}° = {Math.Round(state.Dep1Deg * (decimal)Math.PI / 180, 6)} rad  |  dep2 = {state.Dep2Deg}° = {Math.Round(state.Dep2Deg * (decimal)Math.PI / 180, 6)} rad"
            },
            new FormulaStep
            {
                Label = "EVALUATE x MOMENTUM COMPONENTS",
                Content = $"w1×sf1×sin(dep1) = {X1}  |  w2×sf2×sin(dep2) = {X2}"
            },
            new FormulaStep
            {
                Label = "EVALUATE y MOMENTUM COMPONENTS",
                Content = $"w1×sf1×cos(dep1) = {Y1}  |  w2×sf2×cos(dep2) = {Y2}"
            },
            new FormulaStep
            {
                Label = "SUM x AND y COMPONENTS",
                Content = $"Px = {X1} + {X2} = {TotalPx}  |  Py = {Y1} + {Y2} = {TotalPy}"
            },
            new FormulaStep
            {
                Label = "EVALUATE EXPONENTS (Px², Py²)",
                Content = $"Px² = {PxSquared}  |  Py² = {PySquared}"
            },
            new FormulaStep
            {
                Label = "ADD INSIDE RADICAL",
                Content = $"Px² + Py² = {PxSquared} + {PySquared} = {RadicalInner}"
            },
            new FormulaStep
            {
                Label = "TAKE SQUARE ROOT — RESULT",
                Content = $"P = {state.Magnitude}"
            }
        };
    }

    /// <summary>
    /// Converts to double for the trigonometry and back to decimal. The conversion back throws
    /// OverflowException if the product is too large for decimal. Worked example: W1=3000, Sf1=30,
    /// dep1=0° gives X1=0 and Y1=90000. W2=4000, Sf2=20, dep2=90° gives X2=80000 and Y2≈0.
    /// </summary>
    private decimal X1 => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180)), 4);
    private decimal X2 => Math.Round((decimal)((double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180)), 4);
    private decimal Y1 => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180)), 4);
    private decimal Y2 => Math.Round((decimal)((double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180)), 4);
    /// <summary>
    /// Each sum rounds again to 4 places. In the example above, TotalPx=80000 and TotalPy=90000.
    /// </summary>
    private decimal TotalPx => Math.Round(X1 + X2, 4);
    private decimal TotalPy => Math.Round(Y1 + Y2, 4);
    /// <summary>
    /// Squares the already rounded totals in decimal, which can throw OverflowException for very
    /// large totals. In the example, PxSquared=6400000000 and PySquared=8100000000.
    /// </summary>
    private decimal PxSquared => Math.Round(TotalPx * TotalPx, 4);
    private decimal PySquared => Math.Round(TotalPy * TotalPy, 4);
    /// <summary>
    /// The sum is not rounded, because both terms already have at most 4 decimal places. In the
    /// example, RadicalInner=14500000000.
    /// </summary>
    private decimal RadicalInner => PxSquared + PySquared;

    /// <summary>
    /// Each drop handler follows the same pattern and differs only in the field it sets. It acts
    /// only while a drag is in progress and the dragged value is a decimal; otherwise the mouse-up
    /// is ignored.
    /// </summary>
    private void OnDropW1(MouseEventArgs _)
    {
        // The value is copied before EndDrag is called. Formulate then runs on the updated state.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W1 = v; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropSf1(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Sf1 = v; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropDep1Deg(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Dep1Deg = v; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropW2(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.W2 = v; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropSf2(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Sf2 = v; dragService.EndDrag(); Formulate(); }
    }
    private void OnDropDep2Deg(MouseEventArgs _)
    {
        // As with the other fields, dropping a value for the second angle recalculates
        // immediately, with no separate confirm step.
        if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Dep2Deg = v; dragService.EndDrag(); Formulate(); }
    }
}
