/*
 * Runs a coefficient of friction calculator that evaluates one of nine formulas, chosen by a
 * string key from "1" to "9". OnInitialized loads a CoFMainState from the active tab page and
 * calls Formulate. Every later change writes into that same state object and calls Formulate again
 * before the re-render, whether it is a typed value, a dropped variable, or a formula or direction
 * switch. BuildRenderTree draws only the selected formula's fields, the result line and the live
 * working from BuildDisplaySteps. Save Variable hands the result, its inputs and the BuildSteps
 * working to the saved variables service. Use Solution pushes the result to a bound parent through
 * CoefficientOfFrictionChanged.
 */
namespace DALRIRA.Pages.Calculators;

/// <summary>
/// The page can be reached directly at /CoFMain, and the two Parameter properties further down also
/// let an enclosing component bind to its result.
/// </summary>
[Microsoft.AspNetCore.Components.Route("/CoFMain")]
public class CoFMain : Microsoft.AspNetCore.Components.ComponentBase
{

    /// <summary>
    /// The select option values are the 1-based positions in this array, "1" to "9". These keys
    /// must stay in line with the switches in BuildRenderTree, ResultFormulaLine,
    /// BuildDisplaySteps, Formulate, AddVariable and BuildSteps.
    /// </summary>
    private static readonly string[] FormulaOptions =
    {
        "f = f × n",
        "f = µ ± m",
        "f = µ × n",
        "f = [(µ × n) ± m]",
        "f = [(µ × Cos(Θ)) ± Sin(Θ)]",
        "f = [(µ1 × n1) + (µ2 × n2)]",
        "f = [(µ1 × n1) + (µ2 × n2) ± m]",
        "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ)",
        "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ) ± m"
    };

    /// <summary>
    /// Builds the markup by hand with a fixed sequence number for each source position. The option
    /// loop reuses 16 to 19 for every option, and the diff pairs those repeats in order.
    /// FormulaOptions is a static array that no code here changes, so on each render every option
    /// is matched with itself.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // The shared heading component receives only its Title parameter.
        builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Coefficient of Friction Adjustments");
        builder.CloseComponent();

        // The inputs card holds a two-column row, with the variables on the left and the result
        // and buttons on the right.
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        // Variables column
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");

        // In the formula selector field, the change handler sets SelectedFormula and recomputes.
        // The callback is created with this as receiver, so the page re-renders after the handler
        // returns.
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "field");
        builder.AddMarkupContent(11, "<label class=\"calc-field-label\">Formula</label>");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "calc-field-row");
        builder.OpenElement(14, "select");
        builder.AddAttribute(15, "onchange",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnFormulaChanged));
        // Option values come from the index plus one, so index 3 yields value "4" with the text "f
        // = [(µ × n) ± m]". Reordering FormulaOptions would put the wrong text beside each key
        // that the switches handle.
        for (int i = 0; i < FormulaOptions.Length; i++)
        {
            string value = (i + 1).ToString();
            builder.OpenElement(16, "option");
            builder.AddAttribute(17, "value", value);
            // The selected flag is set on each option so a restored or changed SelectedFormula is
            // reflected in the select.
            builder.AddAttribute(18, "selected", state.SelectedFormula == value);
            // The option text keeps the literal ± from FormulaOptions, while the result header
            // swaps in the actual sign.
            builder.AddContent(19, FormulaOptions[i]);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The toggle is evaluated on every render. Switching to a formula without a ± term removes
        // the select, but IsUphill keeps its value for when a grade formula is chosen again.
        if (ShowGradeToggle)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "field");
            builder.AddMarkupContent(22, "<label class=\"calc-field-label\">Grade Direction</label>");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "calc-field-row");
            builder.OpenElement(25, "select");
            // OnUphillChanged treats only the string "true" as uphill, which is exactly the value
            // of the first option below.
            builder.AddAttribute(26, "onchange",
                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnUphillChanged));
            builder.OpenElement(27, "option");
            builder.AddAttribute(28, "value", "true");
            // Exactly one of the two options is flagged as selected, taken from IsUphill, so the
            // select shows the stored direction after the state is restored.
            builder.AddAttribute(29, "selected", state.IsUphill);
            builder.AddContent(30, "Uphill");
            builder.CloseElement();
            builder.OpenElement(31, "option");
            builder.AddAttribute(32, "value", "false");
            builder.AddAttribute(33, "selected", !state.IsUphill);
            builder.AddContent(34, "Downhill");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // These open the Grade and GradeAngleDegrees helper calculators as tabs linked to the
        // active page.
        System.Action openGrade = () => AddChildTab<Grade>("Grade");
        // Both lambdas are built on every render but run AddChildTab only when a link is clicked.
        // The active page is therefore looked up at click time, not during rendering.
        System.Action openGradeAngle = () => AddChildTab<GradeAngleDegrees>("Grade Angle");

        // Each formula gets fixed, distinct sequence numbers for its fields, so switching formulas
        // replaces regions instead of diffing unrelated inputs together.
        switch (state.SelectedFormula)
        {
            // Each case passes a state field's value, a setter lambda for that field, its drop
            // handler, and the symbol that AddVariable also uses as its key. All four must refer
            // to the same field, or display, editing and saving drift apart.
            case "1":
                // Formula 1 reads f as an input (state.F) and the output is also called f, so the
                // field symbol and the result line share the letter.
                RenderField(builder, 40, "Braking Coefficient of Friction (decimal)", state.F, v => state.F = v, OnDropF, "f");
                RenderField(builder, 41, "Braking Efficiency (decimal)", state.N, v => state.N = v, OnDropN, "n");
                break;
            case "2":
                RenderField(builder, 42, "Level Coefficient of Friction (decimal)", state.Mu, v => state.Mu = v, OnDropMu, "µ");
                // Grade fields in formulas 2, 4, 7 and 9 pass openGrade and the link text, so each
                // shows a Calculate Grade link beside its input.
                RenderField(builder, 43, "Grade (decimal)", state.Grade, v => state.Grade = v, OnDropGrade, "m", "Calculate Grade", openGrade);
                break;
            case "3":
                RenderField(builder, 44, "Level Coefficient of Friction (decimal)", state.Mu, v => state.Mu = v, OnDropMu, "µ");
                RenderField(builder, 45, "Braking Efficiency (decimal)", state.N, v => state.N = v, OnDropN, "n");
                break;
            case "4":
                RenderField(builder, 46, "Level Coefficient of Friction (decimal)", state.Mu, v => state.Mu = v, OnDropMu, "µ");
                RenderField(builder, 47, "Braking Efficiency (decimal)", state.N, v => state.N = v, OnDropN, "n");
                RenderField(builder, 48, "Grade (decimal)", state.Grade, v => state.Grade = v, OnDropGrade, "m", "Calculate Grade", openGrade);
                break;
            case "5":
                RenderField(builder, 49, "Level Coefficient of Friction (decimal)", state.Mu, v => state.Mu = v, OnDropMu, "µ");
                // Θ is typed in degrees. Formulate and the trig display properties do their own
                // conversion to radians.
                RenderField(builder, 50, "Angle (degrees)", state.Theta, v => state.Theta = v, OnDropTheta, "Θ", "Calculate Grade Angle", openGradeAngle);
                break;
            case "6":
                // Formulas 6 and 7 read the same Mu1, N1, Mu2 and N2 fields, so values typed under
                // one are already filled in after switching to the other.
                RenderField(builder, 51, "Level CoF — Surface 1 (decimal)", state.Mu1, v => state.Mu1 = v, OnDropMu1, "µ1");
                RenderField(builder, 52, "Braking Efficiency — Surface 1 (decimal)", state.N1, v => state.N1 = v, OnDropN1, "n1");
                RenderField(builder, 53, "Level CoF — Surface 2 (decimal)", state.Mu2, v => state.Mu2 = v, OnDropMu2, "µ2");
                RenderField(builder, 54, "Braking Efficiency — Surface 2 (decimal)", state.N2, v => state.N2 = v, OnDropN2, "n2");
                break;
            case "7":
                RenderField(builder, 55, "Level CoF — Surface 1 (decimal)", state.Mu1, v => state.Mu1 = v, OnDropMu1, "µ1");
                RenderField(builder, 56, "Braking Efficiency — Surface 1 (decimal)", state.N1, v => state.N1 = v, OnDropN1, "n1");
                RenderField(builder, 57, "Level CoF — Surface 2 (decimal)", state.Mu2, v => state.Mu2 = v, OnDropMu2, "µ2");
                RenderField(builder, 58, "Braking Efficiency — Surface 2 (decimal)", state.N2, v => state.N2 = v, OnDropN2, "n2");
                RenderField(builder, 59, "Grade (decimal)", state.Grade, v => state.Grade = v, OnDropGrade, "m", "Calculate Grade", openGrade);
                break;
            // Formulas 8 and 9 share the wheel and angle fields, and 9 adds only the grade field.
            case "8":
            case "9":
                // The eight wheel inputs write MuLF through NRR, which Formulate and WheelSum
                // combine in the same order: left front, right front, left rear, right rear.
                RenderField(builder, 60, "Left Front CoF (decimal)", state.MuLF, v => state.MuLF = v, OnDropMuLF, "µlf");
                RenderField(builder, 61, "Left Front Braking Efficiency (decimal)", state.NLF, v => state.NLF = v, OnDropNLF, "nlf");
                RenderField(builder, 62, "Right Front CoF (decimal)", state.MuRF, v => state.MuRF = v, OnDropMuRF, "µrf");
                RenderField(builder, 63, "Right Front Braking Efficiency (decimal)", state.NRF, v => state.NRF = v, OnDropNRF, "nrf");
                RenderField(builder, 64, "Left Rear CoF (decimal)", state.MuLR, v => state.MuLR = v, OnDropMuLR, "µlr");
                RenderField(builder, 65, "Left Rear Braking Efficiency (decimal)", state.NLR, v => state.NLR = v, OnDropNLR, "nlr");
                RenderField(builder, 66, "Right Rear CoF (decimal)", state.MuRR, v => state.MuRR = v, OnDropMuRR, "µrr");
                RenderField(builder, 67, "Right Rear Braking Efficiency (decimal)", state.NRR, v => state.NRR = v, OnDropNRR, "nrr");
                RenderField(builder, 68, "Angle (degrees)", state.Theta, v => state.Theta = v, OnDropTheta, "Θ", "Calculate Grade Angle", openGradeAngle);
                // Switching between 8 and 9 keeps regions 60 to 68 in place and only adds or
                // removes region 69 for the grade.
                if (state.SelectedFormula == "9")
                    RenderField(builder, 69, "Grade (decimal)", state.Grade, v => state.Grade = v, OnDropGrade, "m", "Calculate Grade", openGrade);
                break;
        }
        builder.CloseElement();

        // Result column
        builder.OpenElement(70, "div");
        // The result column holds the header line, the numeric result and the two action buttons.
        builder.AddAttribute(71, "class", "col-lg-6");
        builder.AddMarkupContent(72, "<div class=\"calc-card-label\">Result</div>");
        builder.OpenElement(73, "div");
        builder.AddAttribute(74, "class", "calc-result-formula");
        // The header line is null only for a formula key outside "1" to "9", in which case the
        // page skips it and shows only the result line.
        string? formulaLine = ResultFormulaLine;
        if (formulaLine != null)
        {
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "formula-line");
            builder.AddContent(77, formulaLine);
            builder.CloseElement();
        }
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "formula-line result-line");
        builder.AddContent(80, "f = ");
        // The result line always prints state.Result. With a needed input left at zero it shows a
        // number such as 0, while the last working step shows "?".
        builder.AddContent(81, state.Result);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(82, "button");
        builder.AddAttribute(83, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddVariable));
        builder.AddContent(84, "Save Variable");
        builder.CloseElement();

        // The button appears only when a parent bound CoefficientOfFrictionChanged and the result
        // is non-zero. A result of exactly zero, including for an unknown formula, hides it.
        if (CoefficientOfFrictionChanged.HasDelegate && state.Result != 0m)
        {
            // Use Solution hands the current Result to the bound parent and then shows a short
            // confirmation beside the button.
            builder.OpenElement(85, "button");
            builder.AddAttribute(86, "onclick",
                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, UseSolution));
            builder.AddContent(87, "Use Solution");
            builder.CloseElement();
            // UseSolution sets this flag for 2.5 seconds, so the note is visible only in that
            // window after a click.
            if (_solutionApplied)
            {
                builder.OpenElement(88, "span");
                builder.AddAttribute(89, "class", "solution-applied-msg");
                builder.AddContent(90, "✓ Applied to ");
                // _parentTabTitle holds the parent page title read at the last click, or "parent
                // formula" if there was none.
                builder.AddContent(91, _parentTabTitle);
                builder.CloseElement();
            }
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Step-by-step card
        builder.OpenElement(92, "div");
        // The working card below the inputs lists each step with its number, label and content.
        builder.AddAttribute(93, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(94, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "pemdas-steps");
        // The working is rebuilt on every render from the current state. An unknown formula key
        // yields an empty list, so no steps are drawn at all.
        var steps = BuildDisplaySteps();
        for (int i = 0; i < steps.Count; i++)
        {
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "pemdas-step");
            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "class", "step-number");
            // Step numbers are 1-based list positions, so inserting a step into a case renumbers
            // every later step of that case.
            builder.AddContent(101, (i + 1).ToString());
            builder.CloseElement();
            builder.AddContent(102, " ");
            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "class", "step-content");
            builder.OpenElement(105, "div");
            builder.AddAttribute(106, "class", "step-label");
            builder.AddContent(107, steps[i].Label);
            builder.CloseElement();
            builder.OpenElement(108, "div");
            // The last step is styled as the result box, so each case's list must end with its
            // result step.
            builder.AddAttribute(109, "class", i == steps.Count - 1 ? "formula-box result" : "formula-box");
            builder.AddContent(110, steps[i].Content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Draws one labelled DecimalInput for a single state field. value is a copy of the field taken
    /// at render time, and setValue is the only way an edit gets back into state. Each call must
    /// therefore pair a field's value with that same field's setter and drop handler, or the input
    /// would show one field while editing another.
    /// </summary>
    private void RenderField(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder, int sequence,
        string label, decimal value, System.Action<decimal> setValue,
        System.Action<Microsoft.AspNetCore.Components.Web.MouseEventArgs> onDrop, string symbol,
        string? buttonText = null, System.Action? buttonClick = null)
    {
        // Each field gets its own region so the inner sequence numbers 0 to 19 start fresh per
        // field, and the diff keeps fields apart even though every call reuses the same inner
        // numbers.
        builder.OpenRegion(sequence);
        // Inside the region, the inner numbers are fixed positions. The link's numbers simply do
        // not appear when no button is passed, which the diff handles as an added or removed
        // element.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "calc-field-label");
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "calc-field-row variable-drop");
        // DecimalInput gets the current value plus two callbacks: ValueChanged for typed edits and
        // MouseUp for drops.
        builder.OpenComponent<DALRIRA.Shared.DecimalInput>(7);
        builder.AddComponentParameter(8, "Value", value);
        builder.AddComponentParameter(9, "ValueChanged",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
        // Releasing the mouse over the input calls the field's drop handler, which fills the field
        // from a dragged variable if one is active.
        builder.AddComponentParameter(10, "MouseUp",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, onDrop));
        builder.CloseComponent();
        builder.AddContent(11, " ");
        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "variable-symbol");
        // The symbol matches the one used in the working and as the saved variable key, for
        // example "µ1" or "nrr".
        builder.AddContent(14, symbol);
        builder.CloseElement();
        // The link needs both text and an action, so passing only one of them draws no link.
        if (buttonText != null && buttonClick != null)
        {
            builder.AddContent(15, " ");
            builder.OpenElement(16, "a");
            builder.AddAttribute(17, "class", "btn");
            builder.AddAttribute(18, "onclick",
                Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, buttonClick));
            builder.AddContent(19, buttonText);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds the header above the result. It resembles FormulaOptions, but ± is replaced by the
    /// current sign: formula 4 going downhill reads "f = [(µ × n) − m]". Formulas 8 and 9 shorten
    /// the four wheel terms to Σ(µ×n).
    /// </summary>
    private string? ResultFormulaLine => state.SelectedFormula switch
    {
        "1" => "f = f × n",
        "2" => $"f = µ {PlusOrMinus} m",
        "3" => "f = µ × n",
        "4" => $"f = [(µ × n) {PlusOrMinus} m]",
        "5" => $"f = [(µ × Cos(Θ)) {PlusOrMinus} Sin(Θ)]",
        "6" => "f = [(µ1 × n1) + (µ2 × n2)]",
        "7" => $"f = [(µ1×n1) + (µ2×n2) {PlusOrMinus} m]",
        "8" => "f = Σ(µ×n) × Sin(Θ)",
        "9" => $"f = Σ(µ×n) × Sin(Θ) {PlusOrMinus} m",
        _ => null
    };

    /// <summary>
    /// Shows "?" instead of the computed number when the caller decides a needed input is still
    /// zero.
    /// </summary>
    private string Outcome(bool unknown) => "f = " + (unknown ? "?" : state.Result.ToString());

    /// <summary>
    /// Builds the live on-screen working. Unlike BuildSteps, it shows symbols for zero inputs and
    /// "?" as the result until the inputs tested by each case are non-zero. Each case tests only
    /// some of its inputs. For instance, 6 checks µ1 and µ2 but not n1 or n2.
    /// </summary>
    private System.Collections.Generic.List<DataProvider.Models.FormulaStep> BuildDisplaySteps()
    {
        // The angle symbol or value is built once here and reused in the step strings of formulas
        // 5, 8 and 9.
        string theta = V(state.Theta, "Θ");
        // Builds the wheel terms for formulas 8 and 9, with each zero shown by its symbol. With
        // MuLF 0.7, NLF 1 and the rest zero, it reads "0.7×1 + µrf×nrf + µlr×nlr + µrr×nrr".
        string wheels = $"{V(state.MuLF, "µlf")}×{V(state.NLF, "nlf")} + {V(state.MuRF, "µrf")}×{V(state.NRF, "nrf")} + " +
                        $"{V(state.MuLR, "µlr")}×{V(state.NLR, "nlr")} + {V(state.MuRR, "µrr")}×{V(state.NRR, "nrr")}";
        // Intermediate values such as MuTimesN, Product1, SinTheta or WheelSum are always printed
        // as numbers. With µ left at 0, formula 4 shows 0 in its EVALUATE step while its final
        // step shows "?".
        return state.SelectedFormula switch
        {
            "1" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = f × n" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {V(state.F, "f")} × {V(state.N, "n")}" },
                new DataProvider.Models.FormulaStep { Label = "MULTIPLY — RESULT", Content = Outcome(state.F == 0m || state.N == 0m) },
            },
            "2" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = µ ± m" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {V(state.Mu, "µ")} {PlusOrMinus} {V(state.Grade, "m")}" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = Outcome(state.Mu == 0m || state.Grade == 0m) },
            },
            "3" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = µ × n" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {V(state.Mu, "µ")} × {V(state.N, "n")}" },
                new DataProvider.Models.FormulaStep { Label = "MULTIPLY — RESULT", Content = Outcome(state.Mu == 0m || state.N == 0m) },
            },
            "4" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ × n) ± m]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({V(state.Mu, "µ")} × {V(state.N, "n")}) {PlusOrMinus} {V(state.Grade, "m")}]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE (µ × n)", Content = $"f = [{MuTimesN} {PlusOrMinus} {V(state.Grade, "m")}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = Outcome(state.Mu == 0m || state.N == 0m || state.Grade == 0m) },
            },
            "5" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ × Cos(Θ)) ± Sin(Θ)]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({V(state.Mu, "µ")} × Cos({theta}°)) {PlusOrMinus} Sin({theta}°)]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE TRIG FUNCTIONS", Content = $"f = [({V(state.Mu, "µ")} × {CosTheta}) {PlusOrMinus} {SinTheta}]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE (µ × Cos(Θ))", Content = $"f = [{MuTimesCos} {PlusOrMinus} {SinTheta}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = Outcome(state.Mu == 0m || state.Theta == 0m) },
            },
            "6" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ1 × n1) + (µ2 × n2)]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({V(state.Mu1, "µ1")} × {V(state.N1, "n1")}) + ({V(state.Mu2, "µ2")} × {V(state.N2, "n2")})]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE PRODUCTS", Content = $"f = [{Product1} + {Product2}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD — RESULT", Content = Outcome(state.Mu1 == 0m || state.Mu2 == 0m) },
            },
            "7" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ1 × n1) + (µ2 × n2) ± m]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({V(state.Mu1, "µ1")} × {V(state.N1, "n1")}) + ({V(state.Mu2, "µ2")} × {V(state.N2, "n2")}) {PlusOrMinus} {V(state.Grade, "m")}]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE PRODUCTS", Content = $"f = [{Product1} + {Product2} {PlusOrMinus} {V(state.Grade, "m")}]" },
                new DataProvider.Models.FormulaStep { Label = "SUM PRODUCTS", Content = $"f = [{SumProducts} {PlusOrMinus} {V(state.Grade, "m")}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT GRADE — RESULT", Content = Outcome(state.Mu1 == 0m || state.Mu2 == 0m || state.Grade == 0m) },
            },
            "8" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ)" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = ({wheels}) × Sin({theta}°)" },
                new DataProvider.Models.FormulaStep { Label = $"EVALUATE Sin({theta}°)", Content = $"Sin({theta}°) = {SinTheta}" },
                new DataProvider.Models.FormulaStep { Label = "SUM WHEEL PRODUCTS", Content = $"Σ(µi × ni) = {WheelSum}" },
                new DataProvider.Models.FormulaStep { Label = "MULTIPLY × Sin(Θ) — RESULT", Content = Outcome(state.Theta == 0m) },
            },
            "9" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ) ± m" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = ({wheels}) × Sin({theta}°) {PlusOrMinus} {V(state.Grade, "m")}" },
                new DataProvider.Models.FormulaStep { Label = $"EVALUATE Sin({theta}°)", Content = $"Sin({theta}°) = {SinTheta}" },
                new DataProvider.Models.FormulaStep { Label = "SUM WHEEL PRODUCTS", Content = $"Σ(µi × ni) = {WheelSum}" },
                new DataProvider.Models.FormulaStep { Label = "APPLY GRADE", Content = $"f = {WheelSumTimesSin} {PlusOrMinus} {V(state.Grade, "m")}" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = Outcome(state.Theta == 0m || state.Grade == 0m) },
            },
            _ => new()
        };
    }

    /// <summary>
    /// The direction select appears only for formulas 2, 4, 5, 7 and 9, which are the ones with a ±
    /// term. Formulas 6 and 8 have none.
    /// </summary>
    private bool ShowGradeToggle
    {
        get
        {
            string formula = state.SelectedFormula;
            bool condition;
            // Formula 9 is tested on its own branch. "4" gives true, "6" and "8" give false, and
            // any key outside 1 to 9 also gives false, which hides the select.
            if (!(formula == "2" || formula == "4" || formula == "5" || formula == "7"))
                condition = formula == "9";
            else
                condition = true;
            return condition;
        }
    }

    // Computed trig display values
    private decimal CosTheta => System.Math.Round((decimal)System.Math.Cos((double)state.Theta * System.Math.PI / 180.0), 4);
    /// <summary>
    /// Θ in degrees becomes radians in double, and the sine or cosine comes back as a decimal
    /// rounded to 4 places. Θ of 30 gives Sin about 0.5 and Cos about 0.866.
    /// </summary>
    private decimal SinTheta => System.Math.Round((decimal)System.Math.Sin((double)state.Theta * System.Math.PI / 180.0), 4);
    /// <summary>
    /// Uses the already rounded CosTheta, so the shown product can differ in the last place from
    /// Formulate, which multiplies by the unrounded cosine.
    /// </summary>
    private decimal MuTimesCos => System.Math.Round(state.Mu * CosTheta, 4);
    /// <summary>
    /// µ of 0.7 and n of 0.85 give 0.595, the value shown in the EVALUATE step of formula 4.
    /// </summary>
    private decimal MuTimesN => System.Math.Round(state.Mu * state.N, 4);
    /// <summary>
    /// Product1 and Product2 are the per-surface products shown in the EVALUATE PRODUCTS step of
    /// formulas 6 and 7.
    /// </summary>
    private decimal Product1 => System.Math.Round(state.Mu1 * state.N1, 4);
    private decimal Product2 => System.Math.Round(state.Mu2 * state.N2, 4);
    /// <summary>
    /// Sums the already rounded products, so the value shown can differ from the unrounded sum
    /// inside Formulate in the last place.
    /// </summary>
    private decimal SumProducts => System.Math.Round(Product1 + Product2, 4);
    /// <summary>
    /// Sums the four unrounded wheel products before rounding, which matches the bracket that
    /// Formulate multiplies by the sine.
    /// </summary>
    private decimal WheelSum => System.Math.Round(
        state.MuLF * state.NLF + state.MuRF * state.NRF +
        state.MuLR * state.NLR + state.MuRR * state.NRR, 4);
    /// <summary>
    /// Multiplies two rounded values, so it may differ in the last place from Formulate, which uses
    /// the unrounded sine.
    /// </summary>
    private decimal WheelSumTimesSin => System.Math.Round(WheelSum * SinTheta, 4);
    /// <summary>
    /// The minus here is the Unicode minus sign, not an ASCII hyphen, in both the displayed and
    /// saved working.
    /// </summary>
    private string PlusOrMinus => state.IsUphill ? "+" : "−";

    /// <summary>
    /// A zero input is shown by its symbol instead of "0", so a field left at zero reads as unknown
    /// in the displayed working. A real zero entry therefore looks unset too.
    /// </summary>
    private static string V(decimal val, string sym) =>
        val == 0m ? sym : val.ToString("G");

    /// <summary>
    /// State is fetched from the active tab page under the CoFMain key, so reopening the tab
    /// restores earlier inputs. A fresh state is used when there is no active page. Formulate runs
    /// at once, so a restored state shows a current result.
    /// </summary>
    protected override void OnInitialized()
    {
        // A state held by the page keeps its inputs across reopenings. The fallback new state
        // lives only in this component, so its inputs are lost when the component is discarded.
        state = this.TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.CoFMainState>(DataProvider.ECalcType.COF_MAIN.ToString()) ?? new DataProvider.Models.CoFMainState();
        Formulate();
    }

    /// <summary>
    /// Switching formula changes only the key and leaves all inputs in state. A µ typed under
    /// formula 3 is therefore already filled in when formula 4 is chosen.
    /// </summary>
    private void OnFormulaChanged(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        // A null select value falls back to formula "1".
        state.SelectedFormula = e.Value?.ToString() ?? "1";
        // Recomputing here makes the new formula's result ready before the re-render, so the
        // result line never shows the previous formula's value.
        Formulate();
    }

    private void OnUphillChanged(Microsoft.AspNetCore.Components.ChangeEventArgs e)
    {
        // Only the exact string "true" means uphill, and anything else counts as downhill.
        state.IsUphill = e.Value?.ToString() == "true";
        // Direction changes Result only for formulas with a ± term. For formula 6 or 8, grade_sign
        // is not used, so Result stays the same.
        Formulate();
    }

    /// <summary>
    /// Recomputes state.Result from the inputs of the selected formula only, rounded to 4 places.
    /// Every input change, formula switch, direction switch and drop calls this, so Result always
    /// matches what is shown. An unknown formula key gives 0.
    /// </summary>
    private void Formulate()
    {
        // Θ is entered in degrees and converted to radians for Math.Sin and Math.Cos, e.g. 30°
        // gives about 0.5236 rad and Sin ≈ 0.5.
        double rad = (double)state.Theta * System.Math.PI / 180.0;
        // Uphill adds the grade and downhill subtracts it. For formula 2 with µ 0.7 and m 0.05,
        // uphill gives 0.75 and downhill 0.65.
        int grade_sign = state.IsUphill ? 1 : -1;
        // Formula 1 with f 0.8 and n 0.9 gives 0.72. Formula 5 with µ 0.7 and Θ 30 gives about
        // 0.6062 + 0.5 = 1.1062 uphill and 0.1062 downhill. Formula 8 with four wheels of 0.7 × 1
        // and Θ 30 gives about 2.8 × 0.5 = 1.4. Formula 5 multiplies µ by the cosine in double and
        // converts once, and it converts the sine separately. Very large inputs can make the
        // decimal arithmetic throw OverflowException.
        state.Result = state.SelectedFormula switch
        {
            "1" => System.Math.Round(state.F * state.N, 4),
            "2" => System.Math.Round(state.Mu + grade_sign * state.Grade, 4),
            "3" => System.Math.Round(state.Mu * state.N, 4),
            "4" => System.Math.Round(state.Mu * state.N + grade_sign * state.Grade, 4),
            "5" => System.Math.Round((decimal)((double)state.Mu * System.Math.Cos(rad))
                                        + grade_sign * (decimal)System.Math.Sin(rad), 4),
            "6" => System.Math.Round(state.Mu1 * state.N1 + state.Mu2 * state.N2, 4),
            "7" => System.Math.Round(state.Mu1 * state.N1 + state.Mu2 * state.N2
                                        + grade_sign * state.Grade, 4),
            "8" => System.Math.Round((state.MuLF * state.NLF + state.MuRF * state.NRF
                                        + state.MuLR * state.NLR + state.MuRR * state.NRR)
                                        * (decimal)System.Math.Sin(rad), 4),
            "9" => System.Math.Round((state.MuLF * state.NLF + state.MuRF * state.NRF
                                        + state.MuLR * state.NLR + state.MuRR * state.NRR)
                                        * (decimal)System.Math.Sin(rad)
                                        + grade_sign * state.Grade, 4),
            _ => 0m
        };
    }

    /// <summary>
    /// Saves the result with only the inputs the current formula uses, keyed by their display
    /// symbols, so a saved variable lists exactly the fields shown.
    /// </summary>
    private void AddVariable()
    {
        // Keys are the symbols the fields show. Formula 8 adds Θ after the wheel pairs, and 9 adds
        // m as well. An unknown key saves an empty dictionary alongside a result of 0 and an empty
        // working list.
        var variables = state.SelectedFormula switch
        {
            "1" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "f", state.F.ToString("G") }, { "n", state.N.ToString("G") }
            },
            "2" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µ", state.Mu.ToString("G") }, { "m", state.Grade.ToString("G") }
            },
            "3" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µ", state.Mu.ToString("G") }, { "n", state.N.ToString("G") }
            },
            "4" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µ", state.Mu.ToString("G") }, { "n", state.N.ToString("G") },
                { "m", state.Grade.ToString("G") }
            },
            "5" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µ", state.Mu.ToString("G") }, { "Θ", state.Theta.ToString("G") }
            },
            "6" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µ1", state.Mu1.ToString("G") }, { "n1", state.N1.ToString("G") },
                { "µ2", state.Mu2.ToString("G") }, { "n2", state.N2.ToString("G") }
            },
            "7" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µ1", state.Mu1.ToString("G") }, { "n1", state.N1.ToString("G") },
                { "µ2", state.Mu2.ToString("G") }, { "n2", state.N2.ToString("G") },
                { "m", state.Grade.ToString("G") }
            },
            "8" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µlf", state.MuLF.ToString("G") }, { "nlf", state.NLF.ToString("G") },
                { "µrf", state.MuRF.ToString("G") }, { "nrf", state.NRF.ToString("G") },
                { "µlr", state.MuLR.ToString("G") }, { "nlr", state.NLR.ToString("G") },
                { "µrr", state.MuRR.ToString("G") }, { "nrr", state.NRR.ToString("G") },
                { "Θ", state.Theta.ToString("G") }
            },
            "9" => new System.Collections.Generic.Dictionary<string, string>
            {
                { "µlf", state.MuLF.ToString("G") }, { "nlf", state.NLF.ToString("G") },
                { "µrf", state.MuRF.ToString("G") }, { "nrf", state.NRF.ToString("G") },
                { "µlr", state.MuLR.ToString("G") }, { "nlr", state.NLR.ToString("G") },
                { "µrr", state.MuRR.ToString("G") }, { "nrr", state.NRR.ToString("G") },
                { "Θ", state.Theta.ToString("G") }, { "m", state.Grade.ToString("G") }
            },
            _ => new System.Collections.Generic.Dictionary<string, string>()
        };
        // Falls back to the title "Calculator" when there is no active page.
        savedVariables.Add(this.TabManager.GetActivePage()?.Title ?? "Calculator", "CoF",
            state.Result, this.TabManager.GetActivePage()?.TabState, variables,
            BuildSteps());
    }

    /// <summary>
    /// Builds the working stored with a saved variable. It prints raw input values, including
    /// zeros, and the real Result, instead of the symbol and "?" placeholders of the live display.
    /// </summary>
    private System.Collections.Generic.List<DataProvider.Models.FormulaStep> BuildSteps() =>
        state.SelectedFormula switch
        {
            "1" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = f × n" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.F} × {state.N}" },
                new DataProvider.Models.FormulaStep { Label = "MULTIPLY — RESULT", Content = $"f = {state.Result}" },
            },
            "2" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = µ ± m" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.Mu} {PlusOrMinus} {state.Grade}" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" },
            },
            "3" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = µ × n" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = {state.Mu} × {state.N}" },
                new DataProvider.Models.FormulaStep { Label = "MULTIPLY — RESULT", Content = $"f = {state.Result}" },
            },
            "4" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ × n) ± m]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu} × {state.N}) {PlusOrMinus} {state.Grade}]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE (µ × n)", Content = $"f = [{MuTimesN} {PlusOrMinus} {state.Grade}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" },
            },
            "5" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ × Cos(Θ)) ± Sin(Θ)]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu} × Cos({state.Theta}°)) {PlusOrMinus} Sin({state.Theta}°)]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE TRIG FUNCTIONS", Content = $"f = [({state.Mu} × {CosTheta}) {PlusOrMinus} {SinTheta}]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE (µ × Cos(Θ))", Content = $"f = [{MuTimesCos} {PlusOrMinus} {SinTheta}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" },
            },
            "6" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ1 × n1) + (µ2 × n2)]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu1} × {state.N1}) + ({state.Mu2} × {state.N2})]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE PRODUCTS", Content = $"f = [{Product1} + {Product2}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD — RESULT", Content = $"f = {state.Result}" },
            },
            "7" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = [(µ1 × n1) + (µ2 × n2) ± m]" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = [({state.Mu1} × {state.N1}) + ({state.Mu2} × {state.N2}) {PlusOrMinus} {state.Grade}]" },
                new DataProvider.Models.FormulaStep { Label = "EVALUATE PRODUCTS", Content = $"f = [{Product1} + {Product2} {PlusOrMinus} {state.Grade}]" },
                new DataProvider.Models.FormulaStep { Label = "SUM PRODUCTS", Content = $"f = [{SumProducts} {PlusOrMinus} {state.Grade}]" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT GRADE — RESULT", Content = $"f = {state.Result}" },
            },
            "8" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ)" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = ({state.MuLF}×{state.NLF} + {state.MuRF}×{state.NRF} + {state.MuLR}×{state.NLR} + {state.MuRR}×{state.NRR}) × Sin({state.Theta}°)" },
                new DataProvider.Models.FormulaStep { Label = $"EVALUATE Sin({state.Theta}°)", Content = $"Sin({state.Theta}°) = {SinTheta}" },
                new DataProvider.Models.FormulaStep { Label = "SUM WHEEL PRODUCTS", Content = $"Σ(µi × ni) = {WheelSum}" },
                new DataProvider.Models.FormulaStep { Label = "MULTIPLY × Sin(Θ) — RESULT", Content = $"f = {state.Result}" },
            },
            "9" => new()
            {
                new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "f = (µlf×nlf + µrf×nrf + µlr×nlr + µrr×nrr) × Sin(Θ) ± m" },
                new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES", Content = $"f = ({state.MuLF}×{state.NLF} + {state.MuRF}×{state.NRF} + {state.MuLR}×{state.NLR} + {state.MuRR}×{state.NRR}) × Sin({state.Theta}°) {PlusOrMinus} {state.Grade}" },
                new DataProvider.Models.FormulaStep { Label = $"EVALUATE Sin({state.Theta}°)", Content = $"Sin({state.Theta}°) = {SinTheta}" },
                new DataProvider.Models.FormulaStep { Label = "SUM WHEEL PRODUCTS", Content = $"Σ(µi × ni) = {WheelSum}" },
                new DataProvider.Models.FormulaStep { Label = "APPLY GRADE", Content = $"f = {WheelSumTimesSin} {PlusOrMinus} {state.Grade}" },
                new DataProvider.Models.FormulaStep { Label = "ADD/SUBTRACT — RESULT", Content = $"f = {state.Result}" },
            },
            _ => new()
        };

    /// <summary>
    /// Opens a child tab rendering TComponent with no parameters, linked to the current page so
    /// that the child's Use Solution can name this page as its parent.
    /// </summary>
    private void AddChildTab<TComponent>(string title)
        where TComponent : Microsoft.AspNetCore.Components.IComponent
    {
        // The fragment opens TComponent without any parameters, so the child tab starts from its
        // own state and is not bound to any field on this page.
        Microsoft.AspNetCore.Components.RenderFragment content = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.CloseComponent();
        };
        this.TabManager.AddLinkedTab(this.TabManager.GetActivePage(), title, content);
    }

    [Microsoft.AspNetCore.Components.Parameter]
    public decimal CoefficientOfFriction { get; set; }

    [Microsoft.AspNetCore.Components.Parameter]
    public Microsoft.AspNetCore.Components.EventCallback<decimal> CoefficientOfFrictionChanged { get; set; }

    /// <summary>
    /// True only during the 2.5 second window after a Use Solution click. It drives the "Applied
    /// to" note.
    /// </summary>
    private bool _solutionApplied;
    /// <summary>
    /// Default text for the note, used until a click finds a parent page title.
    /// </summary>
    private string _parentTabTitle = "parent formula";

    /// <summary>
    /// Passes the result to the parent binding, then shows the "Applied to" note for 2.5 seconds.
    /// StateHasChanged is needed after each flag change because the delay keeps the handler from
    /// finishing, so the automatic re-render would come only at the end.
    /// </summary>
    private async System.Threading.Tasks.Task UseSolution()
    {
        // The parent title is read at click time, and "parent formula" is used when the active
        // page has no parent.
        _parentTabTitle = this.TabManager.GetActivePage()?.ParentPage?.Title ?? "parent formula";
        // The parent callback is awaited before the note appears. If it throws, the flag is never
        // set and no note is shown.
        await CoefficientOfFrictionChanged.InvokeAsync(state.Result);
        _solutionApplied = true;
        StateHasChanged();
        // The delay is awaited rather than blocking, so the page keeps handling input while the
        // note is visible.
        await System.Threading.Tasks.Task.Delay(2500);
        _solutionApplied = false;
        StateHasChanged();
    }

    /// <summary>
    /// Drop handlers take a value only while a drag is active and the dragged value is a decimal.
    /// Any other drop is ignored and leaves the drag in place. EndDrag runs before Formulate so the
    /// drag ends even if the new value changes the result.
    /// </summary>
    private void OnDropF(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.F = v; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// µ is read by formulas 2 to 5, so a value dropped here carries over between them.
    /// </summary>
    private void OnDropMu(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Mu = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropN(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.N = v; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// Grade is read by formulas 2, 4, 7 and 9, so a dropped grade is reused by each of them.
    /// </summary>
    private void OnDropGrade(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Grade = v; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// A dropped Θ is taken as degrees, the same as a typed value.
    /// </summary>
    private void OnDropTheta(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Theta = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropMu1(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Mu1 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropN1(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.N1 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropMu2(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.Mu2 = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropN2(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.N2 = v; dragService.EndDrag(); Formulate(); } }
    /// <summary>
    /// The eight wheel handlers from here down feed only formulas 8 and 9.
    /// </summary>
    private void OnDropMuLF(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuLF = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropNLF(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NLF = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropMuRF(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuRF = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropNRF(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NRF = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropMuLR(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuLR = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropNLR(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NLR = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropMuRR(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.MuRR = v; dragService.EndDrag(); Formulate(); } }
    private void OnDropNRR(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
    { if (dragService.IsDragging && dragService.CurrentValue is decimal v) { state.NRR = v; dragService.EndDrag(); Formulate(); } }

    /// <summary>
    /// Holds the drag in progress. Drop handlers read IsDragging and CurrentValue and call EndDrag
    /// once a value is taken.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private DataProvider.Services.VariableDragService dragService { get; set; }

    /// <summary>
    /// Receives the saved results through Add in AddVariable.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private DataProvider.Services.SavedVariablesService savedVariables { get; set; }
    /// <summary>
    /// Supplies the active page for the state lookup, the saved variable title, the parent title in
    /// UseSolution and the child tabs.
    /// </summary>
    [Microsoft.AspNetCore.Components.Inject]
    private ITabManager TabManager { get; set; }
    /// <summary>
    /// Starts as a fresh state so it is never null before OnInitialized replaces it with the page's
    /// state.
    /// </summary>
    private DataProvider.Models.CoFMainState state = new DataProvider.Models.CoFMainState();
}
