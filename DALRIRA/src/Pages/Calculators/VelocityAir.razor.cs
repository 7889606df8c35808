/*
 * Builds a Blazor calculator page by hand with RenderTreeBuilder. It computes an airborne velocity
 * from a horizontal distance, a vertical drop and a grade ratio, using V = 4.01 × d × √(1 + m²) /
 * √(h + d × m). Inputs live in a VelocityAirState taken from the active tab. Every typed value,
 * select change or drag-drop writes into that state and then calls Formulate, which sets either an
 * error message or a new Velocity. BuildRenderTree shows either the error or the result with a
 * step-by-step breakdown, both drawn from the same computed properties. AddVariable sends the
 * result, its inputs and those steps to SavedVariablesService.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider;
using DataProvider.Services;
using DataProvider.Models;
using DALRIRA.Shared;
using Calculators.Airborne;

namespace DALRIRA.Pages.Calculators;

[Route("/VelocityAir")]
public class VelocityAir : ComponentBase
{
    /// <summary>
    /// Inserted as raw markup, so it must stay valid HTML. Its nested sqrt spans copy the structure
    /// RenderSqrt builds, so the heading formula and the steps share one style.
    /// </summary>
    private const string FormulaMarkup =
        "V = 4.01 × d × <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 1 + m² </span></span>" +
        " / <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> h + d × m </span></span>";

    /// <summary>
    /// The first eight hex characters of a new GUID make the label ids unique to this instance, so
    /// each aria-labelledby points at its own span when several instances are on a page.
    /// </summary>
    private string _id = Guid.NewGuid().ToString("N")[..8];
    private string LandingLabelId => $"velocityair-landing-label-{_id}";
    private string TakeoffLabelId => $"velocityair-takeoff-label-{_id}";

    [Inject] private DataProvider.Services.VariableDragService dragService { get; set; } = default!;
    [Inject] private DataProvider.Services.SavedVariablesService savedVariables { get; set; } = default!;
    [Inject] private ITabManager TabManager { get; set; } = null!;

    private VelocityAirState state = default!;
    private VelocityAirCalc calc = new VelocityAirCalc();
    private string? errorMessage = null;

    /// <summary>
    /// Takes the sign from the takeoff select. For example, GradeRatio 0.1 with downhill chosen
    /// gives −0.1.
    /// </summary>
    private decimal SignedM => state.TakeoffUphill ? state.GradeRatio : -state.GradeRatio;
    /// <summary>
    /// Takes the sign from the landing select. For example, Drop 10 with "lands higher" chosen
    /// gives −10.
    /// </summary>
    private decimal SignedH => state.LandsLower ? state.Drop : -state.Drop;

    /// <summary>'d' while no distance is entered; otherwise the distance value.</summary>
    private string DisplayD => state.Distance == 0 ? "d" : state.Distance.ToString();

    /// <summary>The signed grade ratio once entered; otherwise 'm', or '−m' when taking off downhill.</summary>
    private string DisplayM
    {
        get
        {
            // Tests the unsigned input, so an unentered zero shows the symbol instead of "0".
            if (state.GradeRatio != 0) return SignedM.ToString();
            return state.TakeoffUphill ? "m" : "−m";
        }
    }

    /// <summary>The signed drop once entered; otherwise 'h', or '−h' when landing higher than takeoff.</summary>
    private string DisplayH
    {
        get
        {
            // Tests the unsigned input, so an unentered zero shows the symbol instead of "0".
            if (state.Drop != 0) return SignedH.ToString();
            return state.LandsLower ? "h" : "−h";
        }
    }

    // Step-by-step computed values
    private decimal MSquared => state.GradeRatio * state.GradeRatio;
    /// <summary>
    /// Goes through double because decimal has no square root, so the result has only double
    /// precision. MSquared uses the unsigned ratio, since squaring drops the sign anyway.
    /// </summary>
    private decimal Sqrt1PlusMSq => (decimal)Math.Sqrt((double)(1m + MSquared));
    /// <summary>
    /// Uses the same radicand that Formulate checks. For example, d = 100, h = 10, uphill m = 0.1,
    /// landing lower: 10 + 100 × 0.1 = 20.
    /// </summary>
    private decimal HplusDM => SignedH + state.Distance * SignedM;
    /// <summary>
    /// Shows 0 for a non-positive radicand. Math.Sqrt would return NaN there, and casting NaN to
    /// decimal throws. This matters for the empty form, where steps still render with HplusDM = 0.
    /// </summary>
    private decimal SqrtDenom => HplusDM > 0 ? (decimal)Math.Sqrt((double)HplusDM) : 0m;
    /// <summary>
    /// With d = 100 and m = 0.1 this is 4.01 × 100 × √1.01, about 403.0. Step 6 would then show it
    /// divided by √20, about 4.47.
    /// </summary>
    private decimal NumeratorProd => 4.01m * state.Distance * Sqrt1PlusMSq;

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match nodes between renders. Each
    /// helper opens a region, so its own numbering can restart at 0 without clashing with these.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormulaHeading>(0);
        builder.AddComponentParameter(1, "Title", "Airborne Velocity (Angled Surface)");
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dark-card calc-inputs-card");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "row g-4");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-lg-6");
        builder.AddMarkupContent(8, "<div class=\"calc-card-label\">Variables</div>");
        // Each setter stores the typed value and recalculates at once. The drop handler fills the
        // field from a dragged saved variable.
        RenderVariableField(builder, 9, "Horizontal Distance (ft)", "d", state.Distance,
            v => { state.Distance = v; Formulate(); }, OnDropDistance);
        RenderVariableField(builder, 10, "Vertical Drop (ft)", "h", state.Drop,
            v => { state.Drop = v; Formulate(); }, OnDropDrop);
        RenderVariableField(builder, 11, "Grade Ratio (decimal)", "m", state.GradeRatio,
            v => { state.GradeRatio = v; Formulate(); }, OnDropGradeRatio);
        // The first option of each select maps to true, so the current flag chooses which option
        // is marked selected.
        RenderSelectField(builder, 12, "Landing Height", LandingLabelId, OnLandingChanged,
            state.LandsLower, "Lands Lower (+h)", "Lands Higher (−h)");
        RenderSelectField(builder, 13, "Takeoff Grade", TakeoffLabelId, OnTakeoffChanged,
            state.TakeoffUphill, "Uphill (+d)", "Downhill (−d)");
        builder.CloseElement();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "col-lg-6");
        builder.AddMarkupContent(16, "<div class=\"calc-card-label\">Result</div>");
        // An error replaces both the result and the Save button, so a failed calculation cannot be
        // saved.
        if (errorMessage != null)
        {
            builder.OpenComponent<CalcErrorBanner>(17);
            builder.AddComponentParameter(18, "Message", errorMessage);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "calc-result-formula");
            builder.AddAttribute(21, "role", "status");
            builder.AddAttribute(22, "aria-live", "polite");
            builder.AddMarkupContent(23, $"<div class=\"formula-line\">{FormulaMarkup}</div>");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "formula-line result-line");
            builder.AddContent(26, $"V = {state.Velocity}");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddVariable));
            builder.AddContent(29, "Save Variable");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // The step breakdown is hidden whenever there is an error, matching the result panel.
        if (errorMessage == null)
        {
            builder.OpenRegion(30);
            RenderSteps(builder);
            builder.CloseRegion();
        }
    }

    /// <summary>
    /// Renders one labelled DecimalInput with its variable symbol next to it. The region keeps the
    /// inner sequence numbers local to this call.
    /// </summary>
    private void RenderVariableField(RenderTreeBuilder builder, int sequence, string label, string symbol,
        decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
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
        // Created with this component as receiver, so the page re-renders after the setter has run
        // Formulate.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<decimal>(this, setValue));
        // Releasing the mouse over the input finishes a variable drag through the given drop
        // handler.
        builder.AddComponentParameter(10, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
        builder.AddComponentParameter(11, "AriaLabel", label);
        builder.CloseComponent();
        builder.AddContent(12, " ");
        builder.OpenElement(13, "span");
        builder.AddAttribute(14, "class", "variable-symbol");
        builder.AddContent(15, symbol);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a two-option select. Option values are the strings "true" and "false", which
    /// OnLandingChanged and OnTakeoffChanged compare against.
    /// </summary>
    private void RenderSelectField(RenderTreeBuilder builder, int sequence, string label, string labelId,
        Action<ChangeEventArgs> onChange, bool firstSelected, string firstText, string secondText)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "calc-field-label");
        builder.AddAttribute(4, "id", labelId);
        builder.AddContent(5, label);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "calc-field-row");
        builder.OpenElement(8, "select");
        builder.AddAttribute(9, "aria-labelledby", labelId);
        builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, onChange));
        builder.OpenElement(11, "option");
        builder.AddAttribute(12, "value", "true");
        // A false boolean attribute is left out by Blazor, so only one option carries selected.
        builder.AddAttribute(13, "selected", firstSelected);
        builder.AddContent(14, firstText);
        builder.CloseElement();
        builder.OpenElement(15, "option");
        builder.AddAttribute(16, "value", "false");
        builder.AddAttribute(17, "selected", !firstSelected);
        builder.AddContent(18, secondText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders eight steps, each substituting one more computed value. Steps 2–4 use the Display
    /// strings, so symbols appear until values are entered. Later steps show the computed numbers.
    /// </summary>
    private void RenderSteps(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dark-card calc-step-card");
        builder.AddMarkupContent(2, "<div class=\"calc-card-label\">Step-by-Step</div>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pemdas-steps");

        RenderStep(builder, 5, 1, "FORMULA", b => b.AddMarkupContent(0, FormulaMarkup));
        RenderStep(builder, 6, 2, "SUBSTITUTE", b =>
        {
            b.AddContent(0, $"V = 4.01 × {DisplayD} × ");
            RenderSqrt(b, 1, $" 1 + {DisplayM}² ");
            b.AddContent(2, " / ");
            RenderSqrt(b, 3, $"{DisplayH} + {DisplayD} × {DisplayM}");
        });
        RenderStep(builder, 7, 3, "EVALUATE m²", b =>
        {
            b.AddContent(0, $"V = 4.01 × {DisplayD} × ");
            RenderSqrt(b, 1, $" 1 + {MSquared}");
            b.AddContent(2, " / ");
            RenderSqrt(b, 3, $"{DisplayH} + {DisplayD} × {DisplayM}");
        });
        RenderStep(builder, 8, 4, "EVALUATE h + d × m", b =>
        {
            b.AddContent(0, $"V = 4.01 × {DisplayD} × ");
            RenderSqrt(b, 1, $" 1 + {MSquared}");
            b.AddContent(2, " / ");
            RenderSqrt(b, 3, HplusDM.ToString());
        });
        RenderStep(builder, 9, 5, "EVALUATE √( 1 + m² )", b =>
        {
            b.AddContent(0, $"V = 4.01 × {DisplayD} × {Sqrt1PlusMSq} / ");
            RenderSqrt(b, 1, HplusDM.ToString());
        });
        RenderStep(builder, 10, 6, "EVALUATE √( h + d × m )",
            b => b.AddContent(0, $"V = 4.01 × {DisplayD} × {Sqrt1PlusMSq} / {SqrtDenom}"));
        RenderStep(builder, 11, 7, "MULTIPLY NUMERATOR",
            b => b.AddContent(0, $"V = {NumeratorProd} / {SqrtDenom}"));
        RenderStep(builder, 12, 8, "DIVIDE — RESULT",
            b => b.AddContent(0, $"V = {state.Velocity}"), "formula-box result");

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps a formula fragment in a numbered step. The boxClass argument lets the final step use
    /// the result style.
    /// </summary>
    private static void RenderStep(RenderTreeBuilder builder, int sequence, int number, string label,
        RenderFragment formula, string boxClass = "formula-box")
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
        builder.AddAttribute(11, "class", boxClass);
        builder.AddContent(12, formula);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds content as text rather than markup, so the values are escaped. The spans match the sqrt
    /// structure in FormulaMarkup.
    /// </summary>
    private static void RenderSqrt(RenderTreeBuilder builder, int sequence, string content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "sqrt-wrapper");
        builder.AddMarkupContent(2, "<span class=\"sqrt-symbol\">√</span>");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "sqrt-content");
        builder.AddContent(5, content);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The order of checks matters. The impossible direction combination is reported even on an
    /// empty form. An empty form is then accepted as "no result" before the radicand check, which
    /// would otherwise reject its zero. On an error, Velocity keeps its previous value but stays
    /// hidden.
    /// </summary>
    private void Formulate()
    {
        if (!state.TakeoffUphill && !state.LandsLower)
        {
            errorMessage = "Taking off downhill and landing higher than the takeoff point is not physically possible. Please check your inputs.";
            return;
        }
        // An empty form clears the error without recalculating, and the velocity is reset so it
        // matches the empty inputs.
        if (state.Distance == 0m && state.Drop == 0m && state.GradeRatio == 0m)
        {
            errorMessage = null;
            state.Velocity = default;
            return;
        }
        // For example, d = 100, downhill m = 0.2, h = 10 landing lower gives 10 − 20 = −10, which
        // is rejected.
        if (SignedH + state.Distance * SignedM <= 0m)
        {
            errorMessage = "The value under the square root (h + d × m) is zero or negative. Please check your inputs.";
            return;
        }
        errorMessage = null;
        // The calculator receives the signed h and m, so the selects affect the result and not
        // just the display.
        state.Velocity = calc.Calculate(state.Distance, SignedH, SignedM);
    }

    /// <summary>
    /// State is looked up in the active tab's store, keyed by the enum name, so the inputs come
    /// back when the page is revisited in that tab. With no active page a fresh state is used.
    /// Formulate runs so errorMessage and Velocity match the restored inputs before the first
    /// render.
    /// </summary>
    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<VelocityAirState>(ECalcType.VELOCITY_AIR.ToString())
                ?? new VelocityAirState();
        Formulate();
    }

    /// <summary>
    /// Saves under the tab title, or "Calculator" if there is no active page. The inputs are stored
    /// signed under "d", "h" and "gr" in "G" format, together with the plain-text steps.
    /// </summary>
    private void AddVariable()
    {
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "Velocity",
            state.Velocity,
            TabManager.GetActivePage()?.TabState,
            new()
            {
                ["d"] = state.Distance.ToString("G"),
                ["h"] = SignedH.ToString("G"),
                ["gr"] = SignedM.ToString("G")
            },
            BuildSteps());
    }

    /// <summary>
    /// A plain-text copy of the rendered steps. It uses signed numbers directly instead of the
    /// Display placeholders, and writes "√( )" text instead of sqrt markup.
    /// </summary>
    private List<FormulaStep> BuildSteps() => new()
    {
        new FormulaStep { Label = "FORMULA",           Content = "V = 4.01 × d × √( 1 + m² ) / √( h + d × m )" },
        new FormulaStep { Label = "SUBSTITUTE",        Content = $"V = 4.01 × {state.Distance} × √( 1 + {SignedM}² ) / √( {SignedH} + {state.Distance} × {SignedM} )" },
        new FormulaStep { Label = "EVALUATE m²",       Content = $"V = 4.01 × {state.Distance} × √( 1 + {MSquared} ) / √( {SignedH} + {state.Distance} × {SignedM} )" },
        new FormulaStep { Label = "EVALUATE h + d × m",Content = $"V = 4.01 × {state.Distance} × √( 1 + {MSquared} ) / √( {HplusDM} )" },
        new FormulaStep { Label = "EVALUATE √( 1 + m² )",Content = $"V = 4.01 × {state.Distance} × {Sqrt1PlusMSq} / √( {HplusDM} )" },
        new FormulaStep { Label = "EVALUATE √( h + d × m )",Content = $"V = 4.01 × {state.Distance} × {Sqrt1PlusMSq} / {SqrtDenom}" },
        new FormulaStep { Label = "MULTIPLY NUMERATOR", Content = $"V = {NumeratorProd} / {SqrtDenom}" },
        new FormulaStep { Label = "DIVIDE — RESULT",    Content = $"V = {state.Velocity}" },
    };

    private void OnLandingChanged(ChangeEventArgs e)
    {
        // Any value other than "true", including null, counts as landing higher.
        state.LandsLower = e.Value?.ToString() == "true";
        Formulate();
    }

    private void OnTakeoffChanged(ChangeEventArgs e)
    {
        // Any value other than "true", including null, counts as downhill.
        state.TakeoffUphill = e.Value?.ToString() == "true";
        Formulate();
    }

    private void OnDropDistance(MouseEventArgs args)
    {
        // A mouse-up without an active drag, or with a non-decimal value, changes nothing.
        // Otherwise the drag is ended before recalculating.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Distance = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropDrop(MouseEventArgs args)
    {
        // Same drop rule as OnDropDistance, applied to the vertical drop.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Drop = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropGradeRatio(MouseEventArgs args)
    {
        // Same drop rule as OnDropDistance, applied to the unsigned grade ratio.
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.GradeRatio = val;
            dragService.EndDrag();
            Formulate();
        }
    }
}
