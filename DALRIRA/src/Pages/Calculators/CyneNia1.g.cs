#pragma warning disable 1591

namespace DALRIRA.Pages.Calculators
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using DALRIRA;
    using DALRIRA.Shared;
    using DataProvider.Services;
    #line 3 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
    using DataProvider.Models;
    
    #line default
    #line hidden
    #nullable enable
    
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/CyneNia1")]
    public partial class CyneNia1 : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        [Microsoft.AspNetCore.Components.InjectAttribute] VariableDragService dragService { get; set; } = default!;
        [Microsoft.AspNetCore.Components.InjectAttribute] SavedVariablesService savedVariables { get; set; } = default!;
        [Microsoft.AspNetCore.Components.InjectAttribute] ITabManager TabManager { get; set; } = default!;
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "CyneNia Vehicle 1");
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\r\n\r\n");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "row g-4");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "col-lg-6");
            __builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n            ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "field");
            __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Coefficient of Friction (decimal)</label>\r\n                ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(15);
            __builder.AddComponentParameter(16, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(state.CoF));
            __builder.AddComponentParameter(17, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, 
          #nullable restore
          #line 10 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                             v => { state.CoF = v; Formulate(); }

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(18, "MouseUp", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
          #nullable restore
          #line 11 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                          OnDropCoF

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(19, "AriaLabel", "Coefficient of Friction (decimal)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">f</span>\r\n                    ");
            __builder.OpenElement(22, "a");
            __builder.AddAttribute(23, "class", "btn");
            __builder.AddAttribute(24, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
            #nullable restore
#line 13 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                             () => AddChildTab<CoFMain>("Coefficient of Friction")

#line default
#line hidden
#nullable disable
            ));
            __builder.AddContent(25, "Calculate Coefficient of Friction");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(26, "\r\n            ");
            __builder.OpenElement(27, "div");
            __builder.AddAttribute(28, "class", "field");
            __builder.AddMarkupContent(29, "<label class=\"calc-field-label\">Distance (ft)</label>\r\n                ");
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(32);
            __builder.AddComponentParameter(33, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(state.Distance));
            __builder.AddComponentParameter(34, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, 
          #nullable restore
          #line 20 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                             v => { state.Distance = v; Formulate(); }

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(35, "MouseUp", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
          #nullable restore
          #line 21 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                          OnDropDistance

          #line default
          #line hidden
          #nullable disable
            )));
            __builder.AddComponentParameter(36, "AriaLabel", "Distance (ft)");
            __builder.CloseComponent();
            __builder.AddContent(37, " ");
            __builder.AddMarkupContent(38, "<span class=\"variable-symbol\">d</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(39, "\r\n        ");
            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "class", "col-lg-6");
            __builder.AddMarkupContent(42, "<div class=\"calc-card-label\">Result</div>");
#nullable restore
#line 27 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
             if (errorMessage != null)
            {

#line default
#line hidden
#nullable disable
                __builder.OpenComponent<DALRIRA.Shared.CalcErrorBanner>(43);
                __builder.AddComponentParameter(44, "Message", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(
#nullable restore
#line 29 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                       errorMessage

#line default
#line hidden
#nullable disable
                ));
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(45, "div");
                __builder.AddAttribute(46, "class", "calc-result-formula");
                __builder.AddAttribute(47, "role", "status");
                __builder.AddAttribute(48, "aria-live", "polite");
                __builder.AddMarkupContent(49, "<div class=\"formula-line\"></div>\r\n                    ");
                __builder.OpenElement(50, "div");
                __builder.AddAttribute(51, "class", "formula-line result-line");
                __builder.AddMarkupContent(52, "ΔV1 = ");
                __builder.AddContent(53, 
#nullable restore
#line 38 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                                                                                                  state.CyneNia1

#line default
#line hidden
#nullable disable
                );
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(54, "\r\n                ");
                __builder.OpenElement(55, "button");
                __builder.AddAttribute(56, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 39 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                          AddVariable

#line default
#line hidden
#nullable disable
                ));
                __builder.AddContent(57, "Save Variable");
                __builder.CloseElement();
            }

#line default
#line hidden
#nullable disable
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
#nullable restore
#line 47 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
     if (errorMessage == null)
    {

#line default
#line hidden
#nullable disable
            __builder.OpenElement(58, "div");
            __builder.AddAttribute(59, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(60, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            __builder.OpenElement(61, "div");
            __builder.AddAttribute(62, "class", "pemdas-steps");
            __builder.AddMarkupContent(63, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">ΔV1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> 64.4 × f × d </span></span></div></div></div>\r\n        ");
            __builder.OpenElement(64, "div");
            __builder.AddAttribute(65, "class", "pemdas-step");
            __builder.AddMarkupContent(66, "<div class=\"step-number\">2</div>\r\n            ");
            __builder.OpenElement(67, "div");
            __builder.AddAttribute(68, "class", "step-content");
            __builder.AddMarkupContent(69, "<div class=\"step-label\">SUBSTITUTE KNOWN VALUES</div>\r\n                ");
            __builder.OpenElement(70, "div");
            __builder.AddAttribute(71, "class", "formula-box");
            __builder.AddMarkupContent(72, "ΔV1 = ");
            __builder.OpenElement(73, "span");
            __builder.AddAttribute(74, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(75, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(76, "span");
            __builder.AddAttribute(77, "class", "sqrt-content");
            __builder.AddMarkupContent(78, " 64.4 × ");
            __builder.AddContent(79, 
#nullable restore
#line 57 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                          state.CoF == 0m ? "f" : state.CoF.ToString()

#line default
#line hidden
#nullable disable
            );
            __builder.AddMarkupContent(80, " × ");
            __builder.AddContent(81, 
#nullable restore
#line 57 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                                                                                                                                                     state.Distance == 0m ? "d" : state.Distance.ToString()

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(82, "\r\n        ");
            __builder.OpenElement(83, "div");
            __builder.AddAttribute(84, "class", "pemdas-step");
            __builder.AddMarkupContent(85, "<div class=\"step-number\">3</div>\r\n            ");
            __builder.OpenElement(86, "div");
            __builder.AddAttribute(87, "class", "step-content");
            __builder.AddMarkupContent(88, "<div class=\"step-label\">EVALUATE INSIDE THE RADICAL</div>\r\n                ");
            __builder.OpenElement(89, "div");
            __builder.AddAttribute(90, "class", "formula-box");
            __builder.AddMarkupContent(91, "ΔV1 = ");
            __builder.OpenElement(92, "span");
            __builder.AddAttribute(93, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(94, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(95, "span");
            __builder.AddAttribute(96, "class", "sqrt-content");
            __builder.AddContent(97, 
#nullable restore
#line 66 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                  RadicalInner

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(98, "\r\n        ");
            __builder.OpenElement(99, "div");
            __builder.AddAttribute(100, "class", "pemdas-step");
            __builder.AddMarkupContent(101, "<div class=\"step-number\">4</div>\r\n            ");
            __builder.OpenElement(102, "div");
            __builder.AddAttribute(103, "class", "step-content");
            __builder.AddMarkupContent(104, "<div class=\"step-label\">TAKE THE SQUARE ROOT — RESULT</div>\r\n                ");
            __builder.OpenElement(105, "div");
            __builder.AddAttribute(106, "class", "formula-box result");
            __builder.AddMarkupContent(107, "ΔV1 = ");
            __builder.AddContent(108, 
#nullable restore
#line 70 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
                  state.CyneNia1

#line default
#line hidden
#nullable disable
            );
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
#nullable restore
#line 73 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
    }

#line default
#line hidden
#nullable disable
        }
        #pragma warning restore 1998
#nullable restore
#line 76 "Pages/Calculators/ChangeVelocityScalar/CyneNia1.razor"
       
    private DataProvider.Models.CyneNia1State state = null!;
    private string? errorMessage;
    private global::Calculators.ChangeVelocityScalar.CyneNia1Calc calc = new();

    private void Formulate()
    {
        if (state.CoF == 0 && state.Distance == 0)
        {
            errorMessage = null;
            return;
        }

        if (RadicalInner < 0)
        {
            errorMessage = "Cannot take the square root of a negative number. Please check your inputs.";
            return;
        }

        errorMessage = null;
        state.CyneNia1 = calc.Calculate(state.CoF, state.Distance);
    }

    protected override void OnInitialized()
    {
        state = TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.CyneNia1State>(nameof(DataProvider.ECalcType.DELTA_V1))
            ?? new DataProvider.Models.CyneNia1State();
        Formulate();
    }

    private void AddVariable()
    {
        savedVariables.Add(
            TabManager.GetActivePage()?.Title ?? "Calculator",
            "CyneNia 1",
            state.CyneNia1,
            TabManager.GetActivePage()?.TabState,
            new Dictionary<string, string>
            {
                { "f", state.CoF.ToString("G") },
                { "d", state.Distance.ToString("G") },
            },
            BuildSteps());
    }

    private List<DataProvider.Models.FormulaStep> BuildSteps() =>
    [
        new DataProvider.Models.FormulaStep { Label = "FORMULA", Content = "ΔV1 = √( 64.4 × f × d )" },

        new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE KNOWN VALUES",
        Content = $"ΔV1 = √( 64.4 × {state.CoF} × {state.Distance} )" },
        new DataProvider.Models.FormulaStep { Label = "EVALUATE INSIDE THE RADICAL", Content = $"ΔV1 = √( {RadicalInner} )" },
        new DataProvider.Models.FormulaStep { Label = "TAKE THE SQUARE ROOT — RESULT", Content = $"ΔV1 = {state.CyneNia1}" },
    ];

    private void OnDropCoF(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.CoF = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private void OnDropDistance(MouseEventArgs _)
    {
        if (dragService.IsDragging && dragService.CurrentValue is decimal val)
        {
            state.Distance = val;
            dragService.EndDrag();
            Formulate();
        }
    }

    private decimal RadicalInner => 64.4m * state.CoF * state.Distance;

    private void AddChildTab<TComponent>(string title) where TComponent : IComponent
    {
        RenderFragment childContent = builder =>
        {
            builder.OpenComponent(0, typeof(TComponent));
            builder.AddAttribute(1, "CoefficientOfFriction", state.CoF);
            builder.AddAttribute(2, "CoefficientOfFrictionChanged", EventCallback.Factory.Create<decimal>(this, v => { state.CoF = v; Formulate(); }));
            builder.CloseComponent();
        };
        TabManager.AddLinkedTab(TabManager.GetActivePage(), title, childContent);
    }

    #line default
    #line hidden
#nullable disable
    }
}
#pragma warning restore 1591
