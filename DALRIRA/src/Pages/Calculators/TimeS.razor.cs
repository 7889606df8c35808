/*
 * Renders a time calculator entirely in C# through BuildRenderTree. Three DecimalInput fields edit
 * Speed1, Speed2 and CoF in a TimeSState fetched in OnInitialized. Every edit, drop or child-tab
 * update writes that state and calls Formulate, which stores TimeSCalc's result in TimeS. The
 * result card and the four step boxes then read state on each render, showing symbols or "?" for
 * inputs still at zero. The Save Variable button hands the inputs and BuildSteps text to
 * SavedVariablesService, and the friction link opens a linked CoFMain tab that feeds its value
 * back.
 */
using DataProvider;
using DataProvider.Helpers;
using DataProvider.Models;
using DALRIRA.Shared;
using Calculators.Time;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// There are no parameters, so every input comes from the fields, drops or the child tab.
    /// </summary>
    [Route("/TimeS")]
    public class TimeS : ComponentBase
    {
        private readonly TimeSCalc calc = new TimeSCalc();
        /// <summary>
        /// Assigned only in OnInitialized, which Blazor runs before the first BuildRenderTree, so
        /// rendering reads it without a null check.
        /// </summary>
        private TimeSState state;

        [Inject] private VariableDragService dragService { get; set; }
        [Inject] private SavedVariablesService savedVariables { get; set; }
        [Inject] private ITabManager TabManager { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals, each used once and rising through the method,
        /// because Blazor's diff matches frames by them; computing them or reusing one would break
        /// that matching. AddMarkupContent inserts raw HTML, while AddContent text is encoded.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormulaHeading>(0);
            builder.AddComponentParameter(1, "Title", "Time from Speed Change and Friction");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row g-4");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-lg-6");
            builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "field");
            builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Initial Speed (mph)</label>\n                ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            // Value, ValueChanged, MouseUp and AriaLabel must match DecimalInput's parameter
            // names; ValueChanged writes Speed1 and recalculates, and MouseUp completes a variable
            // drag onto the field.
            builder.OpenComponent<DecimalInput>(15);
            builder.AddComponentParameter(16, "Value", state.Speed1);
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Speed1 = v;
                Formulate();
            }));
            builder.AddComponentParameter(18, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSpeed1));
            builder.AddComponentParameter(19, "AriaLabel", "Initial Speed (mph)");
            builder.CloseComponent();
            builder.AddContent(20, " ");
            builder.AddMarkupContent(21, "<span class=\"variable-symbol\">S1</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n            ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "field");
            builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Final Speed (mph)</label>\n                ");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(28);
            builder.AddComponentParameter(29, "Value", state.Speed2);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.Speed2 = v;
                Formulate();
            }));
            builder.AddComponentParameter(31, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropSpeed2));
            builder.AddComponentParameter(32, "AriaLabel", "Final Speed (mph)");
            builder.CloseComponent();
            builder.AddContent(33, " ");
            builder.AddMarkupContent(34, "<span class=\"variable-symbol\">S2</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\n            ");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "field");
            builder.AddMarkupContent(38, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\n                ");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "calc-field-row variable-drop");
            builder.OpenComponent<DecimalInput>(41);
            // Same wiring for f; a zero entered here makes Formulate clear TimeS.
            builder.AddComponentParameter(42, "Value", state.CoF);
            builder.AddComponentParameter(43, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v =>
            {
                state.CoF = v;
                Formulate();
            }));
            builder.AddComponentParameter(44, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, OnDropCoF));
            builder.AddComponentParameter(45, "AriaLabel", "Coefficient of Friction (decimal)");
            builder.CloseComponent();
            builder.AddContent(46, " ");
            builder.AddMarkupContent(47, "<span class=\"variable-symbol\">f</span>\n                    ");
            builder.OpenElement(48, "a");
            builder.AddAttribute(49, "class", "btn");
            // Opens a CoFMain tab through AddChildTab; the value that tab reports comes back into
            // state.CoF.
            builder.AddAttribute<MouseEventArgs>(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => AddChildTab<CoFMain>("Coefficient of Friction")));
            builder.AddContent(51, "Calculate Coefficient of Friction");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n        ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "col-lg-6");
            builder.AddMarkupContent(55, "<div class=\"calc-card-label\">Result</div>\n            ");
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "calc-result-formula");
            builder.AddAttribute(58, "role", "status");
            builder.AddAttribute(59, "aria-live", "polite");
            builder.AddMarkupContent(60, "<div class=\"formula-line\">t = 0.0455 × ( S1 - S2 ) / f</div>\n                ");
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "formula-line result-line");
            builder.AddContent(63, "t = ");
            // Uses the same zero test as the fourth step below, so the result card and the last
            // step show the same text.
            builder.AddContent(64, state.Speed1 == 0 || state.CoF == 0 ? "?" : state.TimeS.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(65, "\n            ");
            builder.OpenElement(66, "button");
            // Saves the current TimeS even while the card shows "?", such as 0 after f was
            // cleared.
            builder.AddAttribute<MouseEventArgs>(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(68, "Save Variable");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(69, "\n");

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "dark-card calc-step-card");
            builder.AddMarkupContent(72, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "pemdas-steps");
            // Step one is static markup; only steps two to four depend on state.
            builder.AddMarkupContent(75, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">t = 0.0455 × ( S1 - S2 ) / f</div></div></div>\n        ");

            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "pemdas-step");
            builder.AddMarkupContent(78, "<div class=\"step-number\">2</div>\n            ");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "step-content");
            builder.AddMarkupContent(81, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "formula-box");
            builder.AddMarkupContent(84, "t = 0.0455 × ( ");
            // Each input at zero shows its symbol instead of a number: S1 = 40, S2 = 0, f = 0.7
            // renders t = 0.0455 × ( 40 - S2 ) / 0.7.
            builder.AddContent(85, state.Speed1 == 0 ? "S1" : state.Speed1.ToString());
            builder.AddContent(86, " - ");
            builder.AddContent(87, state.Speed2 == 0 ? "S2" : state.Speed2.ToString());
            builder.AddContent(88, " ) / ");
            builder.AddContent(89, state.CoF == 0 ? "f" : state.CoF.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(90, "\n        ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "pemdas-step");
            builder.AddMarkupContent(93, "<div class=\"step-number\">3</div>\n            ");
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "step-content");
            builder.AddMarkupContent(96, "<div class=\"step-label\">EVALUATE PARENTHESES (S1 - S2)</div>\n                ");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "formula-box");
            builder.AddMarkupContent(99, "t = 0.0455 × ");
            // Only S1 is tested here, so with S1 = 40 and S2 = 0 this shows 40, and with S2 = 50
            // it shows -10.
            builder.AddContent(100, state.Speed1 == 0 ? "?" : DeltaS.ToString());
            builder.AddContent(101, " / ");
            builder.AddContent(102, state.CoF == 0 ? "f" : state.CoF.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(103, "\n        ");

            builder.OpenElement(104, "div");
            builder.AddAttribute(105, "class", "pemdas-step");
            builder.AddMarkupContent(106, "<div class=\"step-number\">4</div>\n            ");
            builder.OpenElement(107, "div");
            builder.AddAttribute(108, "class", "step-content");
            builder.AddMarkupContent(109, "<div class=\"step-label\">MULTIPLY — RESULT</div>\n                ");
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "formula-box result");
            builder.AddContent(112, "t = ");
            builder.AddContent(113, state.Speed1 == 0 || state.CoF == 0 ? "?" : state.TimeS.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Keyed by ECalcType.TIME_S; without an active page a fresh TimeSState is used that no
            // page holds.
            state = TabManager.GetActivePage()?
                .GetOrCreateState<TimeSState>(ECalcType.TIME_S.ToString())
                ?? new TimeSState();
        }

        private void Formulate()
        {
            // Only a zero CoF is skipped, because f is the divisor. A zero Speed1 is still
            // calculated but displayed as "?". When this returns early, TimeS is cleared to zero,
            // so no old result stays in state until f is set again.
            if (state.CoF == 0) { state.TimeS = 0; return; }
            state.TimeS = calc.Calculate(state.Speed1, state.Speed2, state.CoF);
        }

        /// <summary>
        /// Title falls back to "Calculator"; inputs are saved under S_1, S_2 and f in the "G"
        /// format alongside the text steps.
        /// </summary>
        private void AddVariable() =>
            savedVariables.Add(
                TabManager.GetActivePage()?.Title ?? "Calculator",
                "Time",
                state.TimeS,
                TabManager.GetActivePage()?.TabState,
                new Dictionary<string, string>
                {
                    ["S_1"] = state.Speed1.ToString("G"),
                    ["S_2"] = state.Speed2.ToString("G"),
                    ["f"] = state.CoF.ToString("G"),
                },
                BuildSteps());

        /// <summary>
        /// Unlike the rendered steps, these interpolate raw values, so zero inputs appear as 0
        /// rather than as symbols or "?".
        /// </summary>
        private List<FormulaStep> BuildSteps() => new()
        {
            new FormulaStep { Label = "FORMULA", Content = "t = 0.0455 × ( S1 - S2 ) / f" },
            new FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"t = 0.0455 × ( {state.Speed1} - {state.Speed2} ) / {state.CoF}" },
            new FormulaStep { Label = "EVALUATE PARENTHESES (S1 - S2)", Content = $"t = 0.0455 × {DeltaS} / {state.CoF}" },
            new FormulaStep { Label = "MULTIPLY — RESULT", Content = $"t = {state.TimeS}" },
        };

        /* ---- Linked child tab ---- */

        private void AddChildTab<TComponent>(string title)
            where TComponent : IComponent
        {
            // The fragment reads state.CoF each time it renders, and its callback writes the
            // child's value back and calls Formulate; TComponent must accept CoefficientOfFriction
            // and CoefficientOfFrictionChanged.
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

            // GetActivePage() is passed as the parent even when it returns null.
            TabManager.AddLinkedTab(TabManager.GetActivePage(), title, content);
        }

        private void OnDropSpeed1(MouseEventArgs _)
        {
            // Mouse-ups with no drag are ignored, and a dragged value that is not a decimal leaves
            // state and the drag as they were; only a decimal drop ends the drag and recalculates.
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
            // Same drop rule as OnDropSpeed1, writing Speed2.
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
            // Same drop rule, writing CoF; dropping 0 clears TimeS through Formulate.
            if (!dragService.IsDragging) return;
            if (dragService.CurrentValue is decimal val)
            {
                state.CoF = val;
                dragService.EndDrag();
                Formulate();
            }
        }

        /// <summary>
        /// Used by step three and BuildSteps; for example 40 - 15 gives 25.
        /// </summary>
        private decimal DeltaS => state.Speed1 - state.Speed2;
    }
}
