#pragma warning disable 1591

namespace DALRIRA.Pages.Calculators
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using DALRIRA;
    using DALRIRA.Shared;
    using DataProvider.Services;
    #line 3 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
    using DataProvider.Models;
    
    #line default
    #line hidden
    #nullable enable
    
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/CyneNia2S")]
    public partial class CyneNia2S : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        [Microsoft.AspNetCore.Components.InjectAttribute] VariableDragService dragService { get; set; } = default!;
        [Microsoft.AspNetCore.Components.InjectAttribute] SavedVariablesService savedVariables { get; set; } = default!;
        [Microsoft.AspNetCore.Components.InjectAttribute] ITabManager TabManager { get; set; } = default!;
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "CyneNia Vehicle 2 (from Speed)");
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\n\n");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "row g-4");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "col-lg-6");
            __builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\n            ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "field");
            __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Weight 1 (lbs)</label>\n                ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(15);
            __builder.AddComponentParameter(16, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(state.W1));
            __builder.AddComponentParameter(17, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, 
          #nullable restore
          #line 10 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                             v => { state.W1 = v; Formulate(); }

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(18, "MouseUp", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
          #nullable restore
          #line 11 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                          OnDropW1

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(19, "AriaLabel", "Weight 1 (lbs)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">w1</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\n            ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "field");
            __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Weight 2 (lbs)</label>\n                ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(28);
            __builder.AddComponentParameter(29, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(state.W2));
            __builder.AddComponentParameter(30, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, 
          #nullable restore
          #line 14 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                             v => { state.W2 = v; Formulate(); }

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(31, "MouseUp", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
          #nullable restore
          #line 15 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                          OnDropW2

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(32, "AriaLabel", "Weight 2 (lbs)");
            __builder.CloseComponent();
            __builder.AddContent(33, " ");
            __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">w2</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(35, "\n            ");
            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "field");
            __builder.AddMarkupContent(38, "<label class=\"calc-field-label\">Delta-S 1 (mph)</label>\n                ");
            __builder.OpenElement(39, "div");
            __builder.AddAttribute(40, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(41);
            __builder.AddComponentParameter(42, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(state.DeltaS1));
            __builder.AddComponentParameter(43, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, 
          #nullable restore
          #line 18 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                             v => { state.DeltaS1 = v; Formulate(); }

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(44, "MouseUp", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
          #nullable restore
          #line 19 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                          OnDropDeltaS1

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(45, "AriaLabel", "Delta-S 1 (mph)");
            __builder.CloseComponent();
            __builder.AddContent(46, " ");
            __builder.AddMarkupContent(47, "<span class=\"variable-symbol\">ΔS1</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\n        ");
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "class", "col-lg-6");
            __builder.AddMarkupContent(51, "<div class=\"calc-card-label\">Result</div>\n            ");
            __builder.OpenElement(52, "div");
            __builder.AddAttribute(53, "class", "calc-result-formula");
            __builder.AddAttribute(54, "role", "status");
            __builder.AddAttribute(55, "aria-live", "polite");
            __builder.AddMarkupContent(56, "<div class=\"formula-line\">ΔV2 = ( w1 × ΔS1 × 1.466 ) / w2</div>\n                ");
            __builder.OpenElement(57, "div");
            __builder.AddAttribute(58, "class", "formula-line result-line");
            __builder.AddMarkupContent(59, "ΔV2 = ");
            __builder.AddContent(60, 
#nullable restore
#line 27 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                                                                                           state.CyneNia2

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(61, "\n            ");
            __builder.OpenElement(62, "button");
            __builder.AddAttribute(63, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 28 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                      AddVariable

#line default
#line hidden
#nullable disable
            ));
            __builder.AddContent(64, "Save Variable");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(65, "\n");
            __builder.OpenElement(66, "div");
            __builder.AddAttribute(67, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(68, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
            __builder.OpenElement(69, "div");
            __builder.AddAttribute(70, "class", "pemdas-steps");
            __builder.AddMarkupContent(71, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\n                <div class=\"formula-box\">ΔV2 = ( w1 × ΔS1 × 1.466 ) / w2</div></div></div>\n        ");
            __builder.OpenElement(72, "div");
            __builder.AddAttribute(73, "class", "pemdas-step");
            __builder.AddMarkupContent(74, "<div class=\"step-number\">2</div>\n            ");
            __builder.OpenElement(75, "div");
            __builder.AddAttribute(76, "class", "step-content");
            __builder.AddMarkupContent(77, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\n                ");
            __builder.OpenElement(78, "div");
            __builder.AddAttribute(79, "class", "formula-box");
            __builder.AddMarkupContent(80, "ΔV2 = ( ");
            __builder.AddContent(81, 
#nullable restore
#line 36 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
            state.W1 == 0m ? "w1" : state.W1.ToString()

#line default
#line hidden
#nullable disable
            );
            __builder.AddMarkupContent(82, " × ");
            __builder.AddContent(83, 
#nullable restore
#line 36 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                                                      state.DeltaS1 == 0m ? "ΔS1" : state.DeltaS1.ToString()

#line default
#line hidden
#nullable disable
            );
            __builder.AddMarkupContent(84, " × 1.466 ) / ");
            __builder.AddContent(85, 
#nullable restore
#line 36 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                                                                                                                       state.W2 == 0m ? "w2" : state.W2.ToString()

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(86, "\n        ");
            __builder.OpenElement(87, "div");
            __builder.AddAttribute(88, "class", "pemdas-step");
            __builder.AddMarkupContent(89, "<div class=\"step-number\">3</div>\n            ");
            __builder.OpenElement(90, "div");
            __builder.AddAttribute(91, "class", "step-content");
            __builder.AddMarkupContent(92, "<div class=\"step-label\">EVALUATE NUMERATOR (w1 × ΔS1 × 1.466)</div>\n                ");
            __builder.OpenElement(93, "div");
            __builder.AddAttribute(94, "class", "formula-box");
            __builder.AddMarkupContent(95, "ΔV2 = ");
            __builder.AddContent(96, 
#nullable restore
#line 45 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                  Numerator

#line default
#line hidden
#nullable disable
            );
            __builder.AddContent(97, " / ");
            __builder.AddContent(98, 
#nullable restore
#line 45 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                                                     state.W2 == 0m ? "w2" : state.W2.ToString()

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(99, "\n        ");
            __builder.OpenElement(100, "div");
            __builder.AddAttribute(101, "class", "pemdas-step");
            __builder.AddMarkupContent(102, "<div class=\"step-number\">4</div>\n            ");
            __builder.OpenElement(103, "div");
            __builder.AddAttribute(104, "class", "step-content");
            __builder.AddMarkupContent(105, "<div class=\"step-label\">DIVIDE — RESULT</div>\n                ");
            __builder.OpenElement(106, "div");
            __builder.AddAttribute(107, "class", "formula-box result");
            __builder.AddMarkupContent(108, "ΔV2 = ");
            __builder.AddContent(109, 
#nullable restore
#line 55 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
                  state.CyneNia2

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
#nullable restore
#line 58 "Pages/Calculators/ChangeVelocityScalar/CyneNia2S.razor"
       
    private DataProvider.Models.CyneNia2SState state = null!;
    private global::Calculators.ChangeVelocityScalar.CyneNia2SCalc calc = new();

    private void Formulate()
    {
        if (state.W2 == 0) return;
        state.CyneNia2 = calc.Calculate(state.W1, state.W2, state.DeltaS1);
    }

    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.CyneNia2SState>(nameof(DataProvider.ECalcType.CYNENIA_2S))
            ?? new DataProvider.Models.CyneNia2SState();
    }

    private void AddVariable()
    {
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "CyneNia 2",
            state.CyneNia2,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "W_1",  state.W1.ToString("G")     },
                { "ΔS_1", state.DeltaS1.ToString("G") },
                { "W_2",  state.W2.ToString("G")     },
            },
            BuildSteps());
    }

    private List<DataProvider.Models.FormulaStep> BuildSteps() =>
    [
        new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "ΔV2 = ( w1 × ΔS1 × 1.466 ) / w2" },
        new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
        Content = $"ΔV2 = ( {state.W1} × {state.DeltaS1} × 1.466 ) / {state.W2}" },
        new DataProvider.Models.FormulaStep { Label = "EVALUATE NUMERATOR (w1 × ΔS1 × 1.466)",
        Content = $"ΔV2 = {Numerator} / {state.W2}" },
        new DataProvider.Models.FormulaStep { Label = "DIVIDE — RESULT", Content = $"ΔV2 = {state.CyneNia2}" },
    ];

    private decimal Numerator => state.W1 * state.DeltaS1 * 1.4666666666666666666666666667m;

    private void OnDropW1(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.W1 = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropW2(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.W2 = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropDeltaS1(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.DeltaS1 = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    #line default
    #line hidden
#nullable disable
    }
}
#pragma warning restore 1591
