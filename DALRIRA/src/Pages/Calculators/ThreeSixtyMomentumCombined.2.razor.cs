/*
 * Renders a Blazor page for a two-vehicle 360° momentum calculation. It shows seven inputs: two
 * weights, two after-impact speeds, two departure angles and the approach angle of vehicle 2. It
 * also shows the pre-impact speed and velocity results and a numbered step-by-step working. The
 * inputs and results live in a ThreeSixtyMomentumCombinedState object that OnInitialized gets from
 * the active tab page. Each typed edit or dropped variable writes one input and then calls
 * Formulate, which either zeroes the four results or gets them from the momentum calculator. The
 * working values are private properties recomputed from the state on each render, and SaveResult
 * stores one result with the inputs and the same steps as text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using System;
using System.Collections.Generic;

namespace DALRIRA.Pages.Calculators;

[Route("/ThreeSixtyMomentumCombined")]
public class ThreeSixtyMomentumCombined : ComponentBase
{
    /// <summary>
    /// One calculator instance per component; Formulate only calls it once the inputs pass its
    /// guard.
    /// </summary>
    private global::Calculators.Momentum.ThreeSixtyMomentumCombinedCalc calc = new();
    /// <summary>
    /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree, so rendering
    /// never sees it null.
    /// </summary>
    private ThreeSixtyMomentumCombinedState state = null!;

    /// <summary>
    /// Injected properties are set before this runs, so TabManager is usable here. Formulate is not
    /// called, so the results shown at first are whatever the state object already holds.
    /// </summary>
    protected override void OnInitialized()
    {
        // The state is keyed by the calculator type name on the active page. With no active page,
        // a new state is created here and the shown code keeps it only in this field.
        state = TabManager.GetActivePage()?
            .GetOrCreateState<ThreeSixtyMomentumCombinedState>(ECalcType.MOMENTUM_360_COMBINED.ToString())
            ?? new ThreeSixtyMomentumCombinedState();
    }

    [Inject]
    private ITabManager TabManager { get; set; } = null!;

    [Inject]
    private VariableDragService dragService { get; set; } = null!;

    [Inject]
    private SavedVariablesService savedVariables { get; set; } = null!;

    /// <summary>
    /// Builds two cards: inputs with results and save buttons, then the working. Sequence numbers
    /// are fixed literals so the renderer can diff frames between renders; the helpers use regions
    /// so their own numbers start again at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "360° Momentum");
        builder.CloseComponent();

        // Inputs and results
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each field gets its own setter and its own drop handler because each handler writes one
        // specific state property. The last argument is the symbol shown beside the input.
        RenderField(builder, 9,  "Weight Veh 1 (lbs)",             state.W1,      v => state.W1 = v,      OnDropW1,      "w1");
        RenderField(builder, 10, "After Impact Speed Veh 1 (mph)", state.Sf1,     v => state.Sf1 = v,     OnDropSf1,     "sf1");
        RenderField(builder, 11, "Depart Angle Veh 1 (°)",         state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg, "α1");
        RenderField(builder, 12, "Weight Veh 2 (lbs)",             state.W2,      v => state.W2 = v,      OnDropW2,      "w2");
        RenderField(builder, 13, "After Impact Speed Veh 2 (mph)", state.Sf2,     v => state.Sf2 = v,     OnDropSf2,     "sf2");
        RenderField(builder, 14, "Depart Angle Veh 2 (°)",         state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg, "α2");
        RenderField(builder, 15, "Approach Angle Veh 2 (°)",       state.App2Deg, v => state.App2Deg = v, OnDropApp2Deg, "β2");
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-lg-6");
        builder.AddMarkupContent(18, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "calc-result-formula");
        builder.AddMarkupContent(21, "<div class=\"formula-line\">S2 = Px / ( W2 × sin β2 )</div>");
        builder.AddMarkupContent(22, "<div class=\"formula-line\">S1 = ( Py − W2 × S2 × cos β2 ) / W1</div>");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "formula-line result-line");
        builder.AddContent(25, $"S1 = {ValueOrUnknown(state.S1, " mph")} \u00A0 S2 = {ValueOrUnknown(state.S2, " mph")}");
        builder.CloseElement();
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "formula-line result-line");
        builder.AddContent(28, $"V1 = {ValueOrUnknown(state.V1, " fps")} \u00A0 V2 = {ValueOrUnknown(state.V2, " fps")}");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "d-flex gap-2 flex-wrap");
        builder.OpenElement(31, "button");
        // The lambda reads state.S1 when clicked, not when rendered, so it saves the current
        // result, including 0 when nothing has been calculated.
        builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveResult("Veh 1 Speed", state.S1)));
        builder.AddContent(33, "Save S1");
        builder.CloseElement();
        builder.OpenElement(34, "button");
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveResult("Veh 1 Velocity", state.V1)));
        builder.AddContent(36, "Save V1");
        builder.CloseElement();
        builder.OpenElement(37, "button");
        builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveResult("Veh 2 Speed", state.S2)));
        builder.AddContent(39, "Save S2");
        builder.CloseElement();
        builder.OpenElement(40, "button");
        builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveResult("Veh 2 Velocity", state.V2)));
        builder.AddContent(42, "Save V2");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // Step-by-step working
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(45, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "pemdas-steps");

        builder.AddMarkupContent(48, "<div class=\"pemdas-section-label\">POST-IMPACT MOMENTUM COMPONENTS</div>");
        // The input values are printed as stored, with no rounding.
        RenderStep(builder, 49, 1, "KNOWN VALUES",
            Text($"w1 = {state.W1} lbs \u00A0 sf1 = {state.Sf1} mph \u00A0 α1 = {state.Dep1Deg}° \u00A0\u00A0 w2 = {state.W2} lbs \u00A0 sf2 = {state.Sf2} mph \u00A0 α2 = {state.Dep2Deg}° \u00A0 β2 = {state.App2Deg}°"));
        RenderStep(builder, 50, 2, "VEH 1 — X COMPONENT",
            Text($"P1x = w1 × sf1 × sin α1 = {state.W1} × {state.Sf1} × sin {state.Dep1Deg}° = {P1x}"));
        RenderStep(builder, 51, 3, "VEH 1 — Y COMPONENT",
            Text($"P1y = w1 × sf1 × cos α1 = {state.W1} × {state.Sf1} × cos {state.Dep1Deg}° = {P1y}"));
        RenderStep(builder, 52, 4, "VEH 2 — X COMPONENT",
            Text($"P2x = w2 × sf2 × sin α2 = {state.W2} × {state.Sf2} × sin {state.Dep2Deg}° = {P2x}"));
        RenderStep(builder, 53, 5, "VEH 2 — Y COMPONENT",
            Text($"P2y = w2 × sf2 × cos α2 = {state.W2} × {state.Sf2} × cos {state.Dep2Deg}° = {P2y}"));

        builder.AddMarkupContent(54, "<div class=\"pemdas-section-label\">RESULTANT MOMENTUM</div>");
        RenderStep(builder, 55, 6, "RESULTANT X", Text($"Px = P1x + P2x = {P1x} + {P2x} = {Px}"));
        RenderStep(builder, 56, 7, "RESULTANT Y", Text($"Py = P1y + P2y = {P1y} + {P2y} = {Py}"));
        // The first root is static markup for the symbolic formula. The second is built with
        // elements so that PxSq and PySq go in through AddContent as text.
        RenderStep(builder, 57, 8, "TOTAL MAGNITUDE", b =>
        {
            b.AddContent(0, "P = ");
            b.AddMarkupContent(1, "<span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> Px² + Py² </span></span> = ");
            b.OpenElement(2, "span");
            b.AddAttribute(3, "class", "sqrt-wrapper");
            b.AddMarkupContent(4, "<span class=\"sqrt-symbol\">√</span>");
            b.OpenElement(5, "span");
            b.AddAttribute(6, "class", "sqrt-content");
            b.AddContent(7, $"{PxSq} + {PySq}");
            b.CloseElement();
            b.CloseElement();
            b.AddContent(8, $" = {TotalMag}");
        });

        builder.AddMarkupContent(58, "<div class=\"pemdas-section-label\">VEHICLE 2 PRE-IMPACT SPEED</div>");
        RenderStep(builder, 59, 9, "FORMULA", Text("S2 = Px / ( W2 × sin β2 )"));
        // SinApp2 is rounded to 6 places, so a tiny angle such as 0.00001° makes the denominator
        // shown here 0.000000. Formulate's guard still passes in that case, because it tests the
        // unrounded sine (about 1.7e-7).
        RenderStep(builder, 60, 10, "DENOMINATOR", Text($"W2 × sin β2 = {state.W2} × {SinApp2} = {W2SinApp2}"));
        // The S2 printed here is state.S2 from the calculator, not a division of the two numbers
        // shown, so it may not match that quotient exactly.
        RenderStep(builder, 61, 11, "SOLVE S2", Text($"S2 = {Px} / {W2SinApp2} = {state.S2} mph"));

        builder.AddMarkupContent(62, "<div class=\"pemdas-section-label\">VEHICLE 1 PRE-IMPACT SPEED</div>");
        RenderStep(builder, 63, 12, "FORMULA", Text("S1 = ( Py − W2 × S2 × cos β2 ) / W1"));
        // Uses the calculator's state.S2, so this step shows 0 until Formulate has produced a
        // result.
        RenderStep(builder, 64, 13, "W2 × S2 × cos β2", Text($"W2 × S2 × cos β2 = {state.W2} × {state.S2} × {CosApp2} = {W2S2CosApp2}"));
        RenderStep(builder, 65, 14, "SOLVE S1", Text($"S1 = ( {Py} − {W2S2CosApp2} ) / {state.W1} = {state.S1} mph"));

        builder.AddMarkupContent(66, "<div class=\"pemdas-section-label\">VELOCITY CONVERSIONS (fps = mph × 22 / 15)</div>");
        // The 1.4667 factor appears only in this text; V1 and V2 themselves come from the
        // calculator.
        RenderStep(builder, 67, 15, "VEHICLE 2 VELOCITY", Text($"V2 = S2 × (22 / 15) = {state.S2} × 1.4667 = {state.V2} fps"));
        RenderStep(builder, 68, 16, "VEHICLE 1 VELOCITY", Text($"V1 = S1 × (22 / 15) = {state.S1} × 1.4667 = {state.V1} fps"));

        builder.AddMarkupContent(69, "<div class=\"pemdas-section-label\">VECTOR SUM ANALYSIS</div>");
        RenderStep(builder, 70, 17, "VEH 1 PRE-IMPACT MOMENTUM", Text($"W1 × S1 = {state.W1} × {state.S1} = {W1S1}"));
        RenderStep(builder, 71, 18, "VEH 2 PRE-IMPACT MOMENTUM", Text($"W2 × S2 = {state.W2} × {state.S2} = {W2S2}"));
        // Matches W2SinApp2 times S2, apart from the rounding to 4 places.
        RenderStep(builder, 72, 19, "VEH 2 X-MOMENTUM AT IMPACT", Text($"W2 × S2 × sin β2 = {state.W2} × {state.S2} × {SinApp2} = {ImpactP2x}"));

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps one labelled DecimalInput in a region. A typed change runs the setter and then
    /// Formulate. A mouse-up on the input goes to onDrop, which ignores it unless a variable is
    /// being dragged.
    /// </summary>
    private void RenderField(RenderTreeBuilder builder, int sequence, string label, decimal value,
                             Action<decimal> setValue, Action<MouseEventArgs> onDrop, string symbol)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "calc-field-label");
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "calc-field-row variable-drop");
        builder.OpenComponent<DecimalInput>(7);
        builder.AddComponentParameter(8, "Value", value);
        // The callback is created with this component as receiver, so Blazor re-renders the page
        // after the setter and Formulate have run.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(11, " ");
        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "variable-symbol");
        builder.AddContent(14, symbol);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders one numbered step with a label and a formula box. The content fragment can be plain
    /// text from Text or built markup such as the square-root step.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pemdas-step");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "step-number");
        builder.AddContent(4, number.ToString());
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "step-content");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "step-label");
        builder.AddContent(9, label);
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "formula-box");
        builder.AddContent(12, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The fragment has its own sequence scope, so 0 does not clash with the caller's numbers.
    /// </summary>
    private static RenderFragment Text(string text) => b => b.AddContent(0, text);

    /// <summary>
    /// Only exactly 0 gives "?"; for example 0 → "?" and 42.5 → "42.5 mph", and negative results
    /// are shown with their unit.
    /// </summary>
    private static string ValueOrUnknown(decimal value, string unit) =>
        value == 0m ? "?" : value.ToString() + unit;

    /// <summary>
    /// The tab title falls back to the page name when there is no active page. The inputs are
    /// stored under short keys (w1, sf1, dep1, w2, sf2, dep2, app2) along with the working text
    /// from BuildSteps.
    /// </summary>
    private void SaveResult(string varName, decimal value)
    {
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "360° Momentum", varName, value,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                ["w1"]   = state.W1.ToString("G"),
                ["sf1"]  = state.Sf1.ToString("G"),
                ["dep1"] = state.Dep1Deg.ToString("G"),
                ["w2"]   = state.W2.ToString("G"),
                ["sf2"]  = state.Sf2.ToString("G"),
                ["dep2"] = state.Dep2Deg.ToString("G"),
                ["app2"] = state.App2Deg.ToString("G"),
            },
            BuildSteps());
    }

    /// <summary>
    /// Recomputes the same steps as the on-screen working, in the same order, as plain strings. The
    /// symbolic square root is written inline, and the two formula labels get S2 or S1 prefixes.
    /// </summary>
    private List<FormulaStep> BuildSteps() =>
    [
        new FormulaStep { Label = "KNOWN VALUES", Content = $"w1={state.W1} lbs, sf1={state.Sf1} mph, α1={state.Dep1Deg}°, w2={state.W2} lbs, sf2={state.Sf2} mph, α2={state.Dep2Deg}°, β2={state.App2Deg}°" },
        new FormulaStep { Label = "VEH 1 — X COMPONENT",   Content = $"P1x = w1 × sf1 × sin α1 = {state.W1} × {state.Sf1} × sin {state.Dep1Deg}° = {P1x}" },
        new FormulaStep { Label = "VEH 1 — Y COMPONENT",   Content = $"P1y = w1 × sf1 × cos α1 = {state.W1} × {state.Sf1} × cos {state.Dep1Deg}° = {P1y}" },
        new FormulaStep { Label = "VEH 2 — X COMPONENT",   Content = $"P2x = w2 × sf2 × sin α2 = {state.W2} × {state.Sf2} × sin {state.Dep2Deg}° = {P2x}" },
        new FormulaStep { Label = "VEH 2 — Y COMPONENT",   Content = $"P2y = w2 × sf2 × cos α2 = {state.W2} × {state.Sf2} × cos {state.Dep2Deg}° = {P2y}" },
        new FormulaStep { Label = "RESULTANT X",           Content = $"Px = P1x + P2x = {P1x} + {P2x} = {Px}" },
        new FormulaStep { Label = "RESULTANT Y",           Content = $"Py = P1y + P2y = {P1y} + {P2y} = {Py}" },
        new FormulaStep { Label = "TOTAL MAGNITUDE",       Content = $"P = √( Px² + Py² ) = √( {PxSq} + {PySq} ) = {TotalMag}" },
        new FormulaStep { Label = "S2 FORMULA",            Content = "S2 = Px / ( W2 × sin β2 )" },
        new FormulaStep { Label = "S2 DENOMINATOR",        Content = $"W2 × sin β2 = {state.W2} × {SinApp2} = {W2SinApp2}" },
        new FormulaStep { Label = "SOLVE S2",              Content = $"S2 = {Px} / {W2SinApp2} = {state.S2} mph" },
        new FormulaStep { Label = "S1 FORMULA",            Content = "S1 = ( Py − W2 × S2 × cos β2 ) / W1" },
        new FormulaStep { Label = "W2 × S2 × cos β2",      Content = $"W2 × S2 × cos β2 = {state.W2} × {state.S2} × {CosApp2} = {W2S2CosApp2}" },
        new FormulaStep { Label = "SOLVE S1",              Content = $"S1 = ( {Py} − {W2S2CosApp2} ) / {state.W1} = {state.S1} mph" },
        new FormulaStep { Label = "VEHICLE 2 VELOCITY",    Content = $"V2 = S2 × (22 / 15) = {state.S2} × 1.4667 = {state.V2} fps" },
        new FormulaStep { Label = "VEHICLE 1 VELOCITY",    Content = $"V1 = S1 × (22 / 15) = {state.S1} × 1.4667 = {state.V1} fps" },
        new FormulaStep { Label = "VEH 1 PRE-IMPACT MOMENTUM", Content = $"W1 × S1 = {state.W1} × {state.S1} = {W1S1}" },
        new FormulaStep { Label = "VEH 2 PRE-IMPACT MOMENTUM", Content = $"W2 × S2 = {state.W2} × {state.S2} = {W2S2}" },
        new FormulaStep { Label = "VEH 2 X-MOMENTUM AT IMPACT", Content = $"W2 × S2 × sin β2 = {state.W2} × {state.S2} × {SinApp2} = {ImpactP2x}" },
    ];

    // Vehicle 1 components
    private decimal P1x => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180.0)), 4);
    /// <summary>
    /// Converts degrees to radians and does the trig in double, then casts back to decimal and
    /// rounds to 4 places. For example, w1 = 3000, sf1 = 20 and α1 = 30° give P1x ≈ 30000 and P1y =
    /// 51961.5242. The cast throws OverflowException if the double product is outside decimal's
    /// range.
    /// </summary>
    private decimal P1y => Math.Round((decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180.0)), 4);

    // Vehicle 2 components
    private decimal P2x => Math.Round((decimal)((double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180.0)), 4);
    /// <summary>
    /// Same conversion as vehicle 1, using vehicle 2's weight, speed and departure angle.
    /// </summary>
    private decimal P2y => Math.Round((decimal)((double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180.0)), 4);

    // Resultants
    private decimal Px => Math.Round(P1x + P2x, 4);
    /// <summary>
    /// Each access re-evaluates the component properties below it, so every render recomputes the
    /// whole chain.
    /// </summary>
    private decimal Py => Math.Round(P1y + P2y, 4);
    private decimal PxSq => Math.Round(Px * Px, 4);
    private decimal PySq => Math.Round(Py * Py, 4);
    /// <summary>
    /// The square is summed in decimal, the root is taken in double, and the result is rounded back
    /// to 4 places.
    /// </summary>
    private decimal TotalMag => Math.Round((decimal)Math.Sqrt((double)(PxSq + PySq)), 4);

    // S2 denominator
    private decimal SinApp2 => Math.Round((decimal)Math.Sin((double)state.App2Deg * Math.PI / 180.0), 6);
    /// <summary>
    /// These are rounded to 6 places rather than 4. At β2 = 90° the cosine (about 6e-17) rounds to
    /// 0 and the sine to 1.000000.
    /// </summary>
    private decimal CosApp2 => Math.Round((decimal)Math.Cos((double)state.App2Deg * Math.PI / 180.0), 6);
    /// <summary>
    /// Display-only denominator; Formulate's guard tests its own unrounded sine instead.
    /// </summary>
    private decimal W2SinApp2 => Math.Round(state.W2 * SinApp2, 4);

    // S1 computation
    private decimal W2S2CosApp2 => Math.Round(state.W2 * state.S2 * CosApp2, 4);

    // Momentum computations
    private decimal W1S1 => Math.Round(state.W1 * state.S1, 4);
    /// <summary>
    /// Products of the inputs and the calculator's speeds in mph, not in fps.
    /// </summary>
    private decimal W2S2 => Math.Round(state.W2 * state.S2, 4);
    private decimal ImpactP2x => Math.Round(state.W2 * state.S2 * SinApp2, 4);

    /// <summary>
    /// Called after every field edit and every accepted drop, and it writes only S1, S2, V1 and V2.
    /// The working properties read the inputs directly, so they update even when the guard zeroes
    /// the results.
    /// </summary>
    private void Formulate()
    {
        // Guard: need valid inputs before calculating
        double rad   = (double)state.App2Deg * Math.PI / 180.0;
        // β2 = 0° or 180° trips the guard: sin(π) in double is about 1.2e-16, which is below
        // 1e-10.
        double sinApp2 = Math.Sin(rad);
        // Skips recalculation when either weight is zero or sin β2 is within 1e-10 of zero,
        // because S2 divides by W2 × sin β2 and S1 divides by W1. When it returns, S1, S2, V1 and
        // V2 are reset to 0, which marks them as not calculated.
        if (state.W1 == 0m || state.W2 == 0m || Math.Abs(sinApp2) < 1e-10)
        {
            state.S1 = 0;
            state.S2 = 0;
            state.V1 = 0;
            state.V2 = 0;
            return;
        }

        // The angles are passed in degrees exactly as stored. Zero speeds or departure angles are
        // not guarded and still reach the calculator.
        var (s1, s2, v1, v2) = calc.Calculate(
            state.W1,   state.Sf1,  state.Dep1Deg,
            state.W2,   state.Sf2,  state.Dep2Deg, state.App2Deg);

        state.S1 = s1;
        state.S2 = s2;
        state.V1 = v1;
        state.V2 = v2;
    }

    /// <summary>
    /// The same pattern runs for every input. A mouse-up counts as a drop only while a drag is
    /// active and the dragged value is a decimal; the value is then written, the drag is ended and
    /// the results are recalculated. Any other mouse-up does nothing.
    /// </summary>
    private void OnDropW1(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.W1 = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropSf1(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.Sf1 = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep1Deg(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.Dep1Deg = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropW2(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.W2 = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropSf2(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.Sf2 = value; dragService.EndDrag(); Formulate(); } }
    private void OnDropDep2Deg(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.Dep2Deg = value; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// Writes the approach angle, which is the value Formulate's guard tests through its sine.
    /// </summary>
    private void OnDropApp2Deg(MouseEventArgs e) { if (dragService.IsDragging && dragService.CurrentValue is decimal value) { state.App2Deg = value; dragService.EndDrag(); Formulate(); } }
}
