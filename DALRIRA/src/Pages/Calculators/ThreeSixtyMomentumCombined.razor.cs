/*
 * Renders a Blazor page that takes two vehicle weights, two post-impact speeds, two departure
 * angles and vehicle 2's approach angle. It shows both pre-impact speeds, the momentum components
 * and a numbered step-by-step working. Inputs live in a state object fetched from the active tab
 * in OnInitialized. Each typed or dropped value is written into that state and then Formulate
 * runs, which asks the calculator for S1, S2, V1 and V2 and stores them back. Momentum components
 * and check values are expression-bodied properties recomputed from the state on every render.
 * Save buttons pass a result, the raw inputs and a text copy of the steps to the saved-variables
 * service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Services;
using DataProvider.Models;
using Calculators.Momentum;
using Calculators;
using DALRIRA.Shared;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// Routable component with no Razor markup. BuildRenderTree writes every frame by hand, so each
    /// call site needs a sequence number that stays the same across renders for diffing to match
    /// frames.
    /// </summary>
    [Route("/ThreeSixtyMomentumCombined")]
    public class ThreeSixtyMomentumCombined : ComponentBase
    {
        /// <summary>
        /// Injected before OnInitialized runs; default! only silences the nullable warning. The
        /// drag service supplies the value dropped onto an input field.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;
        /// <summary>
        /// Used both to find the state this page binds to and to title and tag saved results.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = default!;

        /// <summary>
        /// Assigned in OnInitialized, which runs before the first BuildRenderTree, so every render
        /// can read it. Holds the seven inputs and the last S1, S2, V1 and V2 written by Formulate.
        /// </summary>
        private ThreeSixtyMomentumCombinedState state = default!;
        /// <summary>
        /// One calculator per component instance, and only Formulate calls it.
        /// </summary>
        private readonly ThreeSixtyMomentumCombinedCalc calc = new();

        /// <summary>
        /// Rebuilds the whole page from state on each render. Results, momentum components and step
        /// text are all read from the state at that moment, so any re-render refreshes them
        /// together.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "360° Momentum");
            builder.CloseComponent();

            // ── Inputs and results ──
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row g-4");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-lg-6");
            // Each RenderField call gets its own sequence number, 9 to 15, and opens a region
            // inside, so its inner frames can reuse 0 to 11 without clashing.
            builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
            // The setter lambda writes the typed value into state, and RenderField then calls
            // Formulate so the results follow each edit. The matching OnDrop handler does the same
            // for a dragged value.
            RenderField(builder, 9,  "Weight Veh 1 (lbs)",             "w1", state.W1,      v => state.W1 = v,      OnDropW1);
            RenderField(builder, 10, "After Impact Speed Veh 1 (mph)", "v3", state.Sf1,     v => state.Sf1 = v,     OnDropSf1);
            RenderField(builder, 11, "Depart Angle Veh 1 (°)",         "θ",  state.Dep1Deg, v => state.Dep1Deg = v, OnDropDep1Deg);
            RenderField(builder, 12, "Weight Veh 2 (lbs)",             "w2", state.W2,      v => state.W2 = v,      OnDropW2);
            RenderField(builder, 13, "After Impact Speed Veh 2 (mph)", "v4", state.Sf2,     v => state.Sf2 = v,     OnDropSf2);
            RenderField(builder, 14, "Depart Angle Veh 2 (°)",         "φ",  state.Dep2Deg, v => state.Dep2Deg = v, OnDropDep2Deg);
            RenderField(builder, 15, "Approach Angle Veh 2 (°)",       "ψ",  state.App2Deg, v => state.App2Deg = v, OnDropApp2Deg);
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-lg-6");
            builder.AddMarkupContent(22, "<div class=\"calc-card-label\">Result</div>");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "calc-result-formula");
            builder.AddAttribute(25, "role", "status");
            builder.AddAttribute(26, "aria-live", "polite");
            // Static formula text only; the numbers shown below come from state and the properties
            // at the end of the class.
            builder.AddMarkupContent(27, "<div class=\"formula-line\">v2 = ( w1 × v3 × sin θ ) / ( w2 × sin ψ ) + ( v4 × sin φ ) / sin ψ</div>");
            builder.AddMarkupContent(28, "<div class=\"formula-line\">v1 = ( v3 × cos θ ) + ( w2 × v4 × cos φ ) / w1 − ( w2 × v2 × cos ψ ) / w1</div>");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "formula-line result-line");
            builder.AddContent(31, "v1 = ");
            // Zero is the not-calculated marker, so a zero speed shows "?". Formulate resets S1 to
            // 0 when a weight is zero or sin ψ is near zero, and a calculated speed of exactly 0
            // also displays "?".
            builder.AddContent(32, state.S1 == 0 ? "?" : state.S1 + " mph");
            builder.AddContent(33, " \u00A0 v2 = ");
            builder.AddContent(34, state.S2 == 0 ? "?" : state.S2 + " mph");
            builder.CloseElement();

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "formula-line result-line");
            builder.AddContent(37, "V1 = ");
            builder.AddContent(38, state.V1 == 0 ? "?" : state.V1 + " fps");
            builder.AddContent(39, " \u00A0 V2 = ");
            builder.AddContent(40, state.V2 == 0 ? "?" : state.V2 + " fps");
            builder.CloseElement();

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "formula-line result-line");
            builder.AddContent(43, "P1x = ");
            // P1x and P1y depend only on the inputs. They sit behind the S1 check, so they show
            // "?" whenever Formulate skipped the calculation.
            builder.AddContent(44, state.S1 == 0 ? "?" : P1x.ToString("G"));
            builder.AddContent(45, " \u00A0 P1y = ");
            builder.AddContent(46, state.S1 == 0 ? "?" : P1y.ToString("G"));
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "formula-line result-line");
            builder.AddContent(49, "P2x = ");
            // Vehicle 2's components are gated on S2 instead of S1.
            builder.AddContent(50, state.S2 == 0 ? "?" : P2x.ToString("G"));
            builder.AddContent(51, " \u00A0 P2y = ");
            builder.AddContent(52, state.S2 == 0 ? "?" : P2y.ToString("G"));
            builder.CloseElement();

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "formula-line result-line");
            builder.AddContent(55, "Px = ");
            // Px, Py and P include vehicle 2 terms but follow the S1 check.
            builder.AddContent(56, state.S1 == 0 ? "?" : Px.ToString("G"));
            builder.AddContent(57, " \u00A0 Py = ");
            builder.AddContent(58, state.S1 == 0 ? "?" : Py.ToString("G"));
            builder.AddContent(59, " \u00A0 P = ");
            builder.AddContent(60, state.S1 == 0 ? "?" : TotalMag.ToString("G"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "d-flex gap-2 flex-wrap");
            // Each lambda reads the state when the button is clicked, not when it was rendered, so
            // the saved value is the current result.
            RenderSaveButton(builder, 63, "Save v1", () => SaveResult("Veh 1 Speed", state.S1));
            RenderSaveButton(builder, 64, "Save V1", () => SaveResult("Veh 1 Velocity", state.V1));
            RenderSaveButton(builder, 65, "Save v2", () => SaveResult("Veh 2 Speed", state.S2));
            RenderSaveButton(builder, 66, "Save V2", () => SaveResult("Veh 2 Velocity", state.V2));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // ── Step-by-step working ──
            builder.OpenElement(70, "div");
            // Sections use sequence numbers 300 to 307 and steps 201 to 243. These are distinct
            // from the 0 to 74 used above, so every call site keeps its own number.
            builder.AddAttribute(71, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(72, "<div class=\"calc-card-label\">Step-by-Step</div>");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "pemdas-steps");

            RenderSection(builder, 300, "VEHICLE 2 PRE-IMPACT SPEED (v2)");
            RenderStep(builder, 201, 1, "FORMULA", "v2 = ( w1 × v3 × sin θ ) / ( w2 × sin ψ ) + ( v4 × sin φ ) / sin ψ");
            // Substitution text shows the raw inputs. The trailing note records that vehicle 1's
            // approach direction is the 0° reference for the angles.
            RenderStep(builder, 202, 2, "SUBSTITUTE KNOWN VALUES", $"w1 = {state.W1}, v3 = {state.Sf1}, θ = {state.Dep1Deg}°, w2 = {state.W2}, v4 = {state.Sf2}, φ = {state.Dep2Deg}°, ψ = {state.App2Deg}° \u00A0 (α = 0°, veh 1 approach reference)");
            RenderStep(builder, 203, 3, "EVALUATE", $"v2 = ( {state.W1} × {state.Sf1} × sin {state.Dep1Deg}° ) / ( {state.W2} × sin {state.App2Deg}° ) + ( {state.Sf2} × sin {state.Dep2Deg}° ) / sin {state.App2Deg}°");
            // The RESULT shows state.S2 from Formulate. The EVALUATE line above is only displayed
            // text and is never computed here.
            RenderStep(builder, 204, 4, "RESULT", $"v2 = {state.S2} mph", true);

            RenderSection(builder, 301, "VEHICLE 1 PRE-IMPACT SPEED (v1)");
            RenderStep(builder, 205, 5, "FORMULA", "v1 = ( v3 × cos θ ) + ( w2 × v4 × cos φ ) / w1 − ( w2 × v2 × cos ψ ) / w1");
            // v1 needs v2 from step 4, which is why the v2 section comes first.
            RenderStep(builder, 206, 6, "SUBSTITUTE KNOWN VALUES", $"v3 = {state.Sf1}, θ = {state.Dep1Deg}°, w2 = {state.W2}, v4 = {state.Sf2}, φ = {state.Dep2Deg}°, w1 = {state.W1}, v2 = {state.S2} (from step 4), ψ = {state.App2Deg}°");
            RenderStep(builder, 207, 7, "EVALUATE", $"v1 = ( {state.Sf1} × cos {state.Dep1Deg}° ) + ( {state.W2} × {state.Sf2} × cos {state.Dep2Deg}° ) / {state.W1} − ( {state.W2} × {state.S2} × cos {state.App2Deg}° ) / {state.W1}");
            RenderStep(builder, 208, 8, "RESULT", $"v1 = {state.S1} mph", true);

            RenderSection(builder, 302, "POST-IMPACT MOMENTUM COMPONENTS");
            RenderStep(builder, 209, 9, "KNOWN VALUES", $"w1 = {state.W1} lbs \u00A0 v3 = {state.Sf1} mph \u00A0 θ = {state.Dep1Deg}° \u00A0\u00A0 w2 = {state.W2} lbs \u00A0 v4 = {state.Sf2} mph \u00A0 φ = {state.Dep2Deg}° \u00A0 ψ = {state.App2Deg}°");
            // The text names the inputs, while the value shown in the next step comes from the P1x
            // property.
            RenderStep(builder, 210, 10, "VEH 1 — X COMPONENT", $"P1x = w1 × v3 × sin θ = {state.W1} × {state.Sf1} × sin {state.Dep1Deg}°");
            RenderStep(builder, 211, 11, "RESULT", $"P1x = {P1x}", true);
            RenderStep(builder, 212, 12, "VEH 1 — Y COMPONENT", $"P1y = w1 × v3 × cos θ = {state.W1} × {state.Sf1} × cos {state.Dep1Deg}°");
            RenderStep(builder, 213, 13, "RESULT", $"P1y = {P1y}", true);
            RenderStep(builder, 214, 14, "VEH 2 — X COMPONENT", $"P2x = w2 × v4 × sin φ = {state.W2} × {state.Sf2} × sin {state.Dep2Deg}°");
            RenderStep(builder, 215, 15, "RESULT", $"P2x = {P2x}", true);
            RenderStep(builder, 216, 16, "VEH 2 — Y COMPONENT", $"P2y = w2 × v4 × cos φ = {state.W2} × {state.Sf2} × cos {state.Dep2Deg}°");
            RenderStep(builder, 217, 17, "RESULT", $"P2y = {P2y}", true);

            RenderSection(builder, 303, "RESULTANT MOMENTUM");
            RenderStep(builder, 218, 18, "RESULTANT X", $"Px = P1x + P2x = {P1x} + {P2x}");
            RenderStep(builder, 219, 19, "RESULT", $"Px = {Px}", true);
            RenderStep(builder, 220, 20, "RESULTANT Y", $"Py = P1y + P2y = {P1y} + {P2y}");
            RenderStep(builder, 221, 21, "RESULT", $"Py = {Py}", true);
            // The magnitude step needs markup for the radical signs, so it uses the RenderFragment
            // overload. Its sequence numbers restart at 0 because AddContent with a fragment opens
            // a new region.
            RenderStep(builder, 222, 22, "TOTAL MAGNITUDE", b =>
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
            });
            // Example: with PxSq and PySq both 3.6e9, TotalMag is √7.2e9, about 84852.81.
            RenderStep(builder, 223, 23, "RESULT", $"P = {TotalMag}", true);

            RenderSection(builder, 304, "VEHICLE 2 PRE-IMPACT SPEED — VECTOR CHECK");
            // Dividing Px by w2 × sin ψ gives the step-1 formula term by term: w1 v3 sin θ / (w2
            // sin ψ) + v4 sin φ / sin ψ. The result shown is still state.S2, not the quotient of
            // the displayed numbers.
            RenderStep(builder, 224, 24, "FORMULA", "v2 = Px / ( w2 × sin ψ )");
            RenderStep(builder, 225, 25, "DENOMINATOR", $"w2 × sin ψ = {state.W2} × {SinApp2}");
            RenderStep(builder, 226, 26, "RESULT", $"w2 × sin ψ = {W2SinApp2}", true);
            RenderStep(builder, 227, 27, "SOLVE v2", $"v2 = {Px} / {W2SinApp2}");
            RenderStep(builder, 228, 28, "RESULT", $"v2 = {state.S2} mph", true);

            RenderSection(builder, 305, "VEHICLE 1 PRE-IMPACT SPEED — VECTOR CHECK");
            // Multiplying step 5 by w1 gives w1 v1 = w1 v3 cos θ + w2 v4 cos φ − w2 v2 cos ψ,
            // which is Py − w2 v2 cos ψ. That rearrangement yields this form.
            RenderStep(builder, 229, 29, "FORMULA", "v1 = ( Py − w2 × v2 × cos ψ ) / w1");
            RenderStep(builder, 230, 30, "w2 × v2 × cos ψ", $"w2 × v2 × cos ψ = {state.W2} × {state.S2} × {CosApp2}");
            RenderStep(builder, 231, 31, "RESULT", $"w2 × v2 × cos ψ = {W2S2CosApp2}", true);
            RenderStep(builder, 232, 32, "SOLVE v1", $"v1 = ( {Py} − {W2S2CosApp2} ) / {state.W1}");
            RenderStep(builder, 233, 33, "RESULT", $"v1 = {state.S1} mph", true);

            // The 1.466 factor appears only as text. V1 and V2 come from state as set by
            // Formulate.
            RenderSection(builder, 306, "VELOCITY CONVERSIONS (fps = mph × 1.466)");
            RenderStep(builder, 234, 34, "VEHICLE 2 VELOCITY", $"V2 = v2 × 1.466 = {state.S2} × 1.466");
            RenderStep(builder, 235, 35, "RESULT", $"V2 = {state.V2} fps", true);
            RenderStep(builder, 236, 36, "VEHICLE 1 VELOCITY", $"V1 = v1 × 1.466 = {state.S1} × 1.466");
            RenderStep(builder, 237, 37, "RESULT", $"V1 = {state.V1} fps", true);

            RenderSection(builder, 307, "VECTOR SUM ANALYSIS");
            // W1S1 and W2S2 multiply by the stored speeds, so they are 0 whenever Formulate
            // skipped the calculation.
            RenderStep(builder, 238, 38, "VEH 1 PRE-IMPACT MOMENTUM", $"w1 × v1 = {state.W1} × {state.S1}");
            RenderStep(builder, 239, 39, "RESULT", $"w1 × v1 = {W1S1}", true);
            RenderStep(builder, 240, 40, "VEH 2 PRE-IMPACT MOMENTUM", $"w2 × v2 = {state.W2} × {state.S2}");
            RenderStep(builder, 241, 41, "RESULT", $"w2 × v2 = {W2S2}", true);
            RenderStep(builder, 242, 42, "VEH 2 X-MOMENTUM AT IMPACT", $"w2 × v2 × sin ψ = {state.W2} × {state.S2} × {SinApp2}");
            RenderStep(builder, 243, 43, "RESULT", $"w2 × v2 × sin ψ = {ImpactP2x}", true);

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one labelled DecimalInput plus its symbol. ValueChanged applies setValue first and
        /// then Formulate, so Formulate reads the new value. Because the callback is created with
        /// this as its receiver, the component re-renders after it returns. MouseUp on the input
        /// goes to the field's drop handler.
        /// </summary>
        private void RenderField(RenderTreeBuilder builder, int sequence, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "field");
            // The label is written as raw markup; the labels passed in are constant strings.
            builder.AddMarkupContent(2, $"<label class=\"calc-field-label\">{label}</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(5);
            builder.AddComponentParameter(6, "Value", value);
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
            builder.AddComponentParameter(8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
            builder.AddComponentParameter(9, "AriaLabel", label);
            builder.CloseComponent();
            builder.AddContent(10, " ");
            builder.AddMarkupContent(11, $"<span class=\"variable-symbol\">{symbol}</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps the action in an EventCallback bound to this component, so a click also triggers a
        /// re-render. The region lets the inner numbers 0 to 2 repeat for each button.
        /// </summary>
        private void RenderSaveButton(RenderTreeBuilder builder, int sequence, string text, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddContent(2, text);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// A section heading is a single markup frame, so it needs no region.
        /// </summary>
        private static void RenderSection(RenderTreeBuilder builder, int sequence, string title)
            => builder.AddMarkupContent(sequence, $"<div class=\"pemdas-section-label\">{title}</div>");

        /// <summary>
        /// The string overload wraps the text in a fragment. AddContent with a string renders it as
        /// text, so symbols such as × and √ need no escaping.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, string content, bool isResult = false)
            => RenderStep(builder, sequence, number, label, b => b.AddContent(0, content), isResult);

        /// <summary>
        /// Shared layout for every step: number badge, label and a formula box. isResult adds the
        /// "result" class to highlight answer lines.
        /// </summary>
        private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label, RenderFragment content, bool isResult = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pemdas-step");
            builder.AddMarkupContent(2, $"<div class=\"step-number\">{number}</div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "step-content");
            builder.AddMarkupContent(5, $"<div class=\"step-label\">{label}</div>");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", isResult ? "formula-box result" : "formula-box");
            builder.AddContent(8, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void Formulate()
        {
            // Converts ψ from degrees to radians. For example, ψ = 90° gives sin 1, which is well
            // clear of the guard below.
            double sinA2 = Math.Sin((double)state.App2Deg * Math.PI / 180.0);
            // Both pre-impact formulas divide by w1 and by w2 × sin ψ, so the calculation is
            // skipped when either weight is zero or sin ψ is within 1e-10 of zero. ψ = 0° gives
            // sin 0, and ψ = 180° gives about 1.2e-16 in double, so both are skipped. On a skip,
            // S1, S2, V1 and V2 are reset to 0, which marks them as not calculated.
            if (state.W1 == 0 || state.W2 == 0 || Math.Abs(sinA2) < 1e-10)
            {
                state.S1 = 0;
                state.S2 = 0;
                state.V1 = 0;
                state.V2 = 0;
                return;
            }

            // Results are stored only after the guard passes. The tuple is read in the order s1,
            // s2, v1, v2, matching the state fields it fills.
            var (s1, s2, v1, v2) = calc.Calculate(state.W1, state.Sf1, state.Dep1Deg, state.W2, state.Sf2, state.Dep2Deg, state.App2Deg);
            state.S1 = s1;
            state.S2 = s2;
            state.V1 = v1;
            state.V2 = v2;
        }

        /// <summary>
        /// Looks up the state the active tab keeps under the ECalcType name of this calculator.
        /// With no active page, a fresh state is held only by this component. Formulate is not
        /// called here, so the first render shows whatever S1, S2, V1 and V2 the state already
        /// holds.
        /// </summary>
        protected override void OnInitialized()
        {
            state = TabManager.GetActivePage()?.GetOrCreateState<ThreeSixtyMomentumCombinedState>(
                DataProvider.ECalcType.ThreeSixtyMomentumCombined.ToString())
                ?? new ThreeSixtyMomentumCombinedState();
        }

        /// <summary>
        /// Saves the named value together with the seven inputs as strings under short keys, plus a
        /// text copy of the steps built at this moment, so the saved working matches the value
        /// being saved.
        /// </summary>
        private void SaveResult(string varName, decimal value)
        {
            var pathNodes = new Dictionary<string, string>
            {
                ["w1"]   = state.W1.ToString("G"),
                ["sf1"]  = state.Sf1.ToString("G"),
                ["dep1"] = state.Dep1Deg.ToString("G"),
                ["w2"]   = state.W2.ToString("G"),
                ["sf2"]  = state.Sf2.ToString("G"),
                ["dep2"] = state.Dep2Deg.ToString("G"),
                ["app2"] = state.App2Deg.ToString("G"),
            };
            // When there is no active page, the title falls back to "360° Momentum" and the tab
            // state is passed as null.
            savedVariables.Add($"{TabManager.GetActivePage()?.Title ?? "360° Momentum"}", varName, value, TabManager.GetActivePage()?.TabState, pathNodes, BuildSteps());
        }

        /// <summary>
        /// Plain-text twin of the on-page step list, in the same order. Labels that would repeat
        /// carry v2 or v1 prefixes, and the magnitude step is written as √( … ) text because no
        /// markup is used. A change to one list should be mirrored in the other.
        /// </summary>
        private List<FormulaStep> BuildSteps()
        {
            return new List<FormulaStep>
            {
                // v2 — pre-impact speed of Vehicle 2
                new() { Label = "v2 FORMULA",                    Content = "v2 = ( w1 × v3 × sin θ ) / ( w2 × sin ψ ) + ( v4 × sin φ ) / sin ψ" },
                new() { Label = "v2 SUBSTITUTE KNOWN VALUES",    Content = $"w1={state.W1}, v3={state.Sf1}, θ={state.Dep1Deg}°, w2={state.W2}, v4={state.Sf2}, φ={state.Dep2Deg}°, ψ={state.App2Deg}° (α=0°, veh 1 approach reference)" },
                new() { Label = "v2 EVALUATE",                   Content = $"v2 = ( {state.W1} × {state.Sf1} × sin {state.Dep1Deg}° ) / ( {state.W2} × sin {state.App2Deg}° ) + ( {state.Sf2} × sin {state.Dep2Deg}° ) / sin {state.App2Deg}°" },
                new() { Label = "v2 RESULT",                     Content = $"v2 = {state.S2} mph" },

                // v1 — pre-impact speed of Vehicle 1
                new() { Label = "v1 FORMULA",                    Content = "v1 = ( v3 × cos θ ) + ( w2 × v4 × cos φ ) / w1 − ( w2 × v2 × cos ψ ) / w1" },
                new() { Label = "v1 SUBSTITUTE KNOWN VALUES",    Content = $"v3={state.Sf1}, θ={state.Dep1Deg}°, w2={state.W2}, v4={state.Sf2}, φ={state.Dep2Deg}°, w1={state.W1}, v2={state.S2} (from prior step), ψ={state.App2Deg}°" },
                new() { Label = "v1 EVALUATE",                   Content = $"v1 = ( {state.Sf1} × cos {state.Dep1Deg}° ) + ( {state.W2} × {state.Sf2} × cos {state.Dep2Deg}° ) / {state.W1} − ( {state.W2} × {state.S2} × cos {state.App2Deg}° ) / {state.W1}" },
                new() { Label = "v1 RESULT",                     Content = $"v1 = {state.S1} mph" },

                // Momentum components
                new() { Label = "KNOWN VALUES",                  Content = $"w1={state.W1} lbs, v3={state.Sf1} mph, θ={state.Dep1Deg}°, w2={state.W2} lbs, v4={state.Sf2} mph, φ={state.Dep2Deg}°, ψ={state.App2Deg}°" },

                new() { Label = "VEH 1 — X COMPONENT",          Content = $"P1x = w1 × v3 × sin θ = {state.W1} × {state.Sf1} × sin {state.Dep1Deg}°" },
                new() { Label = "RESULT",                        Content = $"P1x = {P1x}" },

                new() { Label = "VEH 1 — Y COMPONENT",          Content = $"P1y = w1 × v3 × cos θ = {state.W1} × {state.Sf1} × cos {state.Dep1Deg}°" },
                new() { Label = "RESULT",                        Content = $"P1y = {P1y}" },

                new() { Label = "VEH 2 — X COMPONENT",          Content = $"P2x = w2 × v4 × sin φ = {state.W2} × {state.Sf2} × sin {state.Dep2Deg}°" },
                new() { Label = "RESULT",                        Content = $"P2x = {P2x}" },

                new() { Label = "VEH 2 — Y COMPONENT",          Content = $"P2y = w2 × v4 × cos φ = {state.W2} × {state.Sf2} × cos {state.Dep2Deg}°" },
                new() { Label = "RESULT",                        Content = $"P2y = {P2y}" },

                new() { Label = "RESULTANT X",                   Content = $"Px = P1x + P2x = {P1x} + {P2x}" },
                new() { Label = "RESULT",                        Content = $"Px = {Px}" },

                new() { Label = "RESULTANT Y",                   Content = $"Py = P1y + P2y = {P1y} + {P2y}" },
                new() { Label = "RESULT",                        Content = $"Py = {Py}" },

                new() { Label = "TOTAL MAGNITUDE",               Content = $"P = √( Px² + Py² ) = √( {PxSq} + {PySq} )" },
                new() { Label = "RESULT",                        Content = $"P = {TotalMag}" },

                // v2 — vector check
                new() { Label = "v2 FORMULA (VECTOR CHECK)",     Content = "v2 = Px / ( w2 × sin ψ )" },
                new() { Label = "v2 DENOMINATOR",                Content = $"w2 × sin ψ = {state.W2} × {SinApp2}" },
                new() { Label = "RESULT",                        Content = $"w2 × sin ψ = {W2SinApp2}" },
                new() { Label = "SOLVE v2 (VECTOR CHECK)",       Content = $"v2 = {Px} / {W2SinApp2}" },
                new() { Label = "RESULT",                        Content = $"v2 = {state.S2} mph" },

                // v1 — vector check
                new() { Label = "v1 FORMULA (VECTOR CHECK)",     Content = "v1 = ( Py − w2 × v2 × cos ψ ) / w1" },
                new() { Label = "w2 × v2 × cos ψ",               Content = $"w2 × v2 × cos ψ = {state.W2} × {state.S2} × {CosApp2}" },
                new() { Label = "RESULT",                        Content = $"w2 × v2 × cos ψ = {W2S2CosApp2}" },
                new() { Label = "SOLVE v1 (VECTOR CHECK)",       Content = $"v1 = ( {Py} − {W2S2CosApp2} ) / {state.W1}" },
                new() { Label = "RESULT",                        Content = $"v1 = {state.S1} mph" },

                // V1 and V2 in fps
                new() { Label = "VEHICLE 2 VELOCITY",            Content = $"V2 = v2 × 1.466 = {state.S2} × 1.466" },
                new() { Label = "RESULT",                        Content = $"V2 = {state.V2} fps" },

                new() { Label = "VEHICLE 1 VELOCITY",            Content = $"V1 = v1 × 1.466 = {state.S1} × 1.466" },
                new() { Label = "RESULT",                        Content = $"V1 = {state.V1} fps" },

                // Vector sums at point of impact
                new() { Label = "VEH 1 PRE-IMPACT MOMENTUM",    Content = $"w1 × v1 = {state.W1} × {state.S1}" },
                new() { Label = "RESULT",                        Content = $"w1 × v1 = {W1S1}" },

                new() { Label = "VEH 2 PRE-IMPACT MOMENTUM",    Content = $"w2 × v2 = {state.W2} × {state.S2}" },
                new() { Label = "RESULT",                        Content = $"w2 × v2 = {W2S2}" },

                new() { Label = "VEH 2 X-MOMENTUM AT IMPACT",   Content = $"w2 × v2 × sin ψ = {state.W2} × {state.S2} × {SinApp2}" },
                new() { Label = "RESULT",                        Content = $"w2 × v2 × sin ψ = {ImpactP2x}" },
            };
        }

        /// <summary>
        /// Each drop handler acts only while a drag is in progress and carries a value, so a plain
        /// mouse-up on the field is ignored. It stores the value, ends the drag and then
        /// recalculates.
        /// </summary>
        private void OnDropW1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.W1 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropSf1(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Sf1 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropDep1Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Dep1Deg = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropW2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.W2 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropSf2(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Sf2 = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropDep2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.Dep2Deg = v; dragService.EndDrag(); Formulate(); } }
        private void OnDropApp2Deg(MouseEventArgs _) { if (dragService.IsDragging && dragService.CurrentValue is { } v) { state.App2Deg = v; dragService.EndDrag(); Formulate(); } }

        // ── Post-impact momentum components ──
        // Px = w1 v3 sin θ + w2 v4 sin φ
        // Py = w1 v3 cos θ + w2 v4 cos φ
        private decimal P1x => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.Sf1 * Math.Sin((double)state.Dep1Deg * Math.PI / 180.0)));
        /// <summary>
        /// Each component converts degrees to radians and multiplies weight, post-impact speed and
        /// the sine (x) or cosine (y) in double, then casts to decimal for Truncate2. For w1 =
        /// 3000, v3 = 20 and θ = 0°, P1x = 0 and P1y = 60000. At θ = 90°, cos is about 6.1e-17 in
        /// double, so P1y starts near 3.7e-12 rather than 0 before truncation.
        /// </summary>
        private decimal P1y => MathUtil.Truncate2((decimal)((double)state.W1 * (double)state.Sf1 * Math.Cos((double)state.Dep1Deg * Math.PI / 180.0)));
        /// <summary>
        /// Example: w2 = 4000, v4 = 15, φ = 90°. Math.Sin of π/2 is exactly 1 in double, so P2x =
        /// 60000, while P2y is a tiny leftover from cos near 90°.
        /// </summary>
        private decimal P2x => MathUtil.Truncate2((decimal)((double)state.W2 * (double)state.Sf2 * Math.Sin((double)state.Dep2Deg * Math.PI / 180.0)));
        private decimal P2y => MathUtil.Truncate2((decimal)((double)state.W2 * (double)state.Sf2 * Math.Cos((double)state.Dep2Deg * Math.PI / 180.0)));

        /// <summary>
        /// The sums use the already truncated components and are truncated again. With the examples
        /// above, Px = 0 + 60000 = 60000 and Py is 60000 plus the near-zero P2y.
        /// </summary>
        private decimal Px => MathUtil.Truncate2(P1x + P2x);
        private decimal Py => MathUtil.Truncate2(P1y + P2y);
        /// <summary>
        /// Squares are taken in decimal, whose maximum is about 7.9e28. The multiplication throws
        /// OverflowException once |Px| or |Py| exceeds about 2.8e14.
        /// </summary>
        private decimal PxSq => MathUtil.Truncate2(Px * Px);
        private decimal PySq => MathUtil.Truncate2(Py * Py);
        /// <summary>
        /// The square root runs in double on the truncated squares, and the result is cast back to
        /// decimal.
        /// </summary>
        private decimal TotalMag => MathUtil.Truncate2((decimal)Math.Sqrt((double)(PxSq + PySq)));

        // ── Step helpers for vector check, velocity conversions and vector sums ──
        private decimal SinApp2   => MathUtil.Truncate4((decimal)Math.Sin((double)state.App2Deg * Math.PI / 180.0));
        /// <summary>
        /// ψ's sine and cosine go through Truncate4 rather than Truncate2. The check steps
        /// therefore multiply by a shortened trig value, not the double sine Formulate's guard
        /// uses.
        /// </summary>
        private decimal CosApp2   => MathUtil.Truncate4((decimal)Math.Cos((double)state.App2Deg * Math.PI / 180.0));
        /// <summary>
        /// Denominator of the v2 vector check. It is only displayed and never used to divide.
        /// </summary>
        private decimal W2SinApp2 => MathUtil.Truncate2(state.W2 * SinApp2);
        /// <summary>
        /// Uses state.S2, so it reflects the last Formulate and is 0 when that calculation was
        /// skipped.
        /// </summary>
        private decimal W2S2CosApp2 => MathUtil.Truncate2(state.W2 * state.S2 * CosApp2);
        private decimal W1S1 => MathUtil.Truncate2(state.W1 * state.S1);
        private decimal W2S2 => MathUtil.Truncate2(state.W2 * state.S2);
        /// <summary>
        /// By the step-24 formula, w2 × v2 × sin ψ equals Px, so this line can be compared with Px.
        /// Truncation of S2 and SinApp2 can make the two differ slightly.
        /// </summary>
        private decimal ImpactP2x => MathUtil.Truncate2(state.W2 * state.S2 * SinApp2);
    }
}
