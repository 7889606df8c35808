/*
 * Renders a calculator page at /SpeedVeh1 that takes five decimal inputs (pxt, pyt, p2x, p2y, w1),
 * shows the result of the S1 formula with an eight-step breakdown, and lets the user save the
 * result as a named variable. All inputs and the computed Speed live in one SpeedVeh1State object
 * taken from the active tab in OnInitialized, which therefore has to run before the first render.
 * Every edit writes one field of that state and then calls Formulate, which asks SpeedVeh1Calc for
 * the new Speed. An edit is either a value typed into a DecimalInput or a value dropped from
 * VariableDragService on mouse-up. The step cards read the state directly and through a chain of
 * private intermediate properties at the end of the class, and BuildSteps turns the same values
 * into text for SavedVariablesService.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using DataProvider.Services;
namespace DALRIRA.Pages.Calculators
{
    /// <summary>
    /// The route makes this component reachable at /SpeedVeh1; it takes no route or query
    /// parameters, so every input comes from the tab state or from user edits.
    /// </summary>
    [Route("/SpeedVeh1")]
    public class SpeedVeh1 : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Holds every input and the last computed Speed. The null! only silences the nullable
        /// warning; the field stays null until OnInitialized assigns it, and every render, callback
        /// and helper below dereferences it without a check, so nothing may read it earlier.
        /// </summary>
        private DataProvider.Models.SpeedVeh1State state = null!;

        /// <summary>
        /// Builds three groups: the five input fields in the left column, the result panel with the
        /// save button in the right column, and the step card below. The integer passed to each
        /// builder call is the sequence number Blazor uses to match frames between renders, so each
        /// number must stay tied to its position and keep increasing in source order when elements
        /// are added or moved.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<DALRIRA.Shared.FormulaHeading>(0);
            __builder.AddComponentParameter(1, "Title", "Speed Vehicle 1 (Vector Analysis)");
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\r\n\r\n");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "dark-card calc-inputs-card");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "row g-4");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "col-lg-6");
            __builder.AddMarkupContent(9, "<div class=\"calc-card-label\">Variables</div>\r\n    ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "field");
            __builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Total Px (lb·mph)</label>\r\n            ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(15);
            // The input is bound one way from state.PxTotal, and the ValueChanged callback below
            // writes back. The callback is created with this as its receiver, so Blazor re-renders
            // this component after it runs, and the result and step cards show the new Speed
            // without an explicit StateHasChanged.
            __builder.AddComponentParameter(16, "Value", state.PxTotal);
            __builder.AddComponentParameter(17, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, v => { state.PxTotal = v; Formulate(); }));
            // MouseUp makes the field a drop target for a dragged variable. The other four inputs
            // repeat this pattern, each wired to its own OnDrop handler and state field.
            __builder.AddComponentParameter(18, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropPxTotal));
            __builder.AddComponentParameter(19, "AriaLabel", "Total Px (lb·mph)");
            __builder.CloseComponent();
            __builder.AddContent(20, " ");
            // The symbol shown beside each field is the same key AddVariable uses for that field
            // when saving.
            __builder.AddMarkupContent(21, "<span class=\"variable-symbol\">pxt</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n    ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "field");
            __builder.AddMarkupContent(25, "<label class=\"calc-field-label\">Total Py (lb·mph)</label>\r\n            ");
            __builder.OpenElement(26, "div");
            __builder.AddAttribute(27, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(28);
            __builder.AddComponentParameter(29, "Value", state.PyTotal);
            __builder.AddComponentParameter(30, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, v => { state.PyTotal = v; Formulate(); }));
            __builder.AddComponentParameter(31, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropPyTotal));
            __builder.AddComponentParameter(32, "AriaLabel", "Total Py (lb·mph)");
            __builder.CloseComponent();
            __builder.AddContent(33, " ");
            __builder.AddMarkupContent(34, "<span class=\"variable-symbol\">pyt</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(35, "\r\n    ");
            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "field");
            __builder.AddMarkupContent(38, "<label class=\"calc-field-label\">P2x (lb·mph)</label>\r\n            ");
            __builder.OpenElement(39, "div");
            __builder.AddAttribute(40, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(41);
            __builder.AddComponentParameter(42, "Value", state.P2x);
            __builder.AddComponentParameter(43, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, v => { state.P2x = v; Formulate(); }));
            __builder.AddComponentParameter(44, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropP2x));
            __builder.AddComponentParameter(45, "AriaLabel", "P2x (lb·mph)");
            __builder.CloseComponent();
            __builder.AddContent(46, " ");
            __builder.AddMarkupContent(47, "<span class=\"variable-symbol\">p2x</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(48, "\r\n    ");
            __builder.OpenElement(49, "div");
            __builder.AddAttribute(50, "class", "field");
            __builder.AddMarkupContent(51, "<label class=\"calc-field-label\">P2y (lb·mph)</label>\r\n            ");
            __builder.OpenElement(52, "div");
            __builder.AddAttribute(53, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(54);
            __builder.AddComponentParameter(55, "Value", state.P2y);
            __builder.AddComponentParameter(56, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, v => { state.P2y = v; Formulate(); }));
            __builder.AddComponentParameter(57, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropP2y));
            __builder.AddComponentParameter(58, "AriaLabel", "P2y (lb·mph)");
            __builder.CloseComponent();
            __builder.AddContent(59, " ");
            __builder.AddMarkupContent(60, "<span class=\"variable-symbol\">p2y</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(61, "\r\n    ");
            __builder.OpenElement(62, "div");
            __builder.AddAttribute(63, "class", "field");
            __builder.AddMarkupContent(64, "<label class=\"calc-field-label\">Weight 1 (lbs)</label>\r\n            ");
            __builder.OpenElement(65, "div");
            __builder.AddAttribute(66, "class", "calc-field-row variable-drop");
            __builder.OpenComponent<DALRIRA.Shared.DecimalInput>(67);
            __builder.AddComponentParameter(68, "Value", state.W1);
            __builder.AddComponentParameter(69, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<decimal>(this, v => { state.W1 = v; Formulate(); }));
            __builder.AddComponentParameter(70, "MouseUp", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnDropW1));
            __builder.AddComponentParameter(71, "AriaLabel", "Weight 1 (lbs)");
            __builder.CloseComponent();
            __builder.AddContent(72, " ");
            __builder.AddMarkupContent(73, "<span class=\"variable-symbol\">w1</span>");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(74, "\r\n        ");
            __builder.OpenElement(75, "div");
            __builder.AddAttribute(76, "class", "col-lg-6");
            __builder.AddMarkupContent(77, "<div class=\"calc-card-label\">Result</div>\r\n            ");
            __builder.OpenElement(78, "div");
            __builder.AddAttribute(79, "class", "calc-result-formula");
            // role=status with aria-live=polite makes assistive technology announce the result
            // line when an edit changes it.
            __builder.AddAttribute(80, "role", "status");
            __builder.AddAttribute(81, "aria-live", "polite");
            __builder.AddMarkupContent(82, "<div class=\"formula-line\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div>\r\n                ");
            __builder.OpenElement(83, "div");
            __builder.AddAttribute(84, "class", "formula-line result-line");
            __builder.AddContent(85, "S1 = ");
            // When w1 is 0 the line shows ? in place of state.Speed, whatever Formulate stored.
            // Any other w1, negative ones included, shows Speed formatted by decimal.ToString() in
            // the current culture.
            __builder.AddContent(86, state.W1 == 0 ? "?" : state.Speed.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(87, "\r\n            ");
            __builder.OpenElement(88, "button");
            // Saving does not check w1, so a Speed is stored even while the page displays ?.
            __builder.AddAttribute(89, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddVariable));
            __builder.AddContent(90, "Save Variable");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(91, "\r\n");
            __builder.OpenElement(92, "div");
            __builder.AddAttribute(93, "class", "dark-card calc-step-card");
            __builder.AddMarkupContent(94, "<div class=\"calc-card-label\">Step-by-Step</div>\r\n    ");
            __builder.OpenElement(95, "div");
            __builder.AddAttribute(96, "class", "pemdas-steps");
            __builder.AddMarkupContent(97, "<div class=\"pemdas-step\"><div class=\"step-number\">1</div>\r\n            <div class=\"step-content\"><div class=\"step-label\">FORMULA</div>\r\n                <div class=\"formula-box\">S1 = <span class=\"sqrt-wrapper\"><span class=\"sqrt-symbol\">√</span><span class=\"sqrt-content\"> (Px − P2x)² + (Py − P2y)² </span></span> / w1</div></div></div>\r\n        ");
            __builder.OpenElement(98, "div");
            __builder.AddAttribute(99, "class", "pemdas-step");
            __builder.AddMarkupContent(100, "<div class=\"step-number\">2</div>\r\n            ");
            __builder.OpenElement(101, "div");
            __builder.AddAttribute(102, "class", "step-content");
            __builder.AddMarkupContent(103, "<div class=\"step-label\">SUBSTITUTE</div>\r\n                ");
            __builder.OpenElement(104, "div");
            __builder.AddAttribute(105, "class", "formula-box");
            __builder.AddContent(106, "S1 = ");
            __builder.OpenElement(107, "span");
            __builder.AddAttribute(108, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(109, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(110, "span");
            __builder.AddAttribute(111, "class", "sqrt-content");
            __builder.AddContent(112, " (");
            // The SUBSTITUTE step echoes the raw state values in formula order, Px then P2x and Py
            // then P2y, so each difference in steps 3 and 4 can be checked against it.
            __builder.AddContent(113, state.PxTotal);
            __builder.AddMarkupContent(114, " − ");
            __builder.AddContent(115, state.P2x);
            __builder.AddMarkupContent(116, ")² + (");
            __builder.AddContent(117, state.PyTotal);
            __builder.AddMarkupContent(118, " − ");
            __builder.AddContent(119, state.P2y);
            __builder.AddMarkupContent(120, ")² ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddContent(121, " / ");
            __builder.AddContent(122, state.W1);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(123, "\r\n        ");
            __builder.OpenElement(124, "div");
            __builder.AddAttribute(125, "class", "pemdas-step");
            __builder.AddMarkupContent(126, "<div class=\"step-number\">3</div>\r\n            ");
            __builder.OpenElement(127, "div");
            __builder.AddAttribute(128, "class", "step-content");
            __builder.AddMarkupContent(129, "<div class=\"step-label\">COMPUTE X DIFFERENCE (Px − P2x)</div>\r\n                ");
            __builder.OpenElement(130, "div");
            __builder.AddAttribute(131, "class", "formula-box");
            __builder.AddContent(132, "P1x = ");
            // Steps 3 to 7 show the local intermediates, not values returned by SpeedVeh1Calc. For
            // pxt 100, p2x 40, pyt 80 and p2y 0 they read P1x 60, P1y 80, P1x² 3600, P1y² 6400,
            // radical 10000 and square root 100. With w1 2, the displayed formula gives 50.
            __builder.AddContent(133, P1x);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(134, "\r\n        ");
            __builder.OpenElement(135, "div");
            __builder.AddAttribute(136, "class", "pemdas-step");
            __builder.AddMarkupContent(137, "<div class=\"step-number\">4</div>\r\n            ");
            __builder.OpenElement(138, "div");
            __builder.AddAttribute(139, "class", "step-content");
            __builder.AddMarkupContent(140, "<div class=\"step-label\">COMPUTE Y DIFFERENCE (Py − P2y)</div>\r\n                ");
            __builder.OpenElement(141, "div");
            __builder.AddAttribute(142, "class", "formula-box");
            __builder.AddContent(143, "P1y = ");
            __builder.AddContent(144, P1y);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(145, "\r\n        ");
            __builder.OpenElement(146, "div");
            __builder.AddAttribute(147, "class", "pemdas-step");
            __builder.AddMarkupContent(148, "<div class=\"step-number\">5</div>\r\n            ");
            __builder.OpenElement(149, "div");
            __builder.AddAttribute(150, "class", "step-content");
            __builder.AddMarkupContent(151, "<div class=\"step-label\">EVALUATE EXPONENTS</div>\r\n                ");
            __builder.OpenElement(152, "div");
            __builder.AddAttribute(153, "class", "formula-box");
            __builder.AddMarkupContent(154, "P1x² = ");
            // P1xSq and P1ySq are properties, so each reference here and in step 6 recomputes the
            // product from state.
            __builder.AddContent(155, P1xSq);
            __builder.AddMarkupContent(156, ", &nbsp; P1y² = ");
            __builder.AddContent(157, P1ySq);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(158, "\r\n        ");
            __builder.OpenElement(159, "div");
            __builder.AddAttribute(160, "class", "pemdas-step");
            __builder.AddMarkupContent(161, "<div class=\"step-number\">6</div>\r\n            ");
            __builder.OpenElement(162, "div");
            __builder.AddAttribute(163, "class", "step-content");
            __builder.AddMarkupContent(164, "<div class=\"step-label\">ADD INSIDE RADICAL</div>\r\n                ");
            __builder.OpenElement(165, "div");
            __builder.AddAttribute(166, "class", "formula-box");
            __builder.AddContent(167, P1xSq);
            __builder.AddContent(168, " + ");
            __builder.AddContent(169, P1ySq);
            __builder.AddContent(170, " = ");
            __builder.AddContent(171, RadicalInner);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(172, "\r\n        ");
            __builder.OpenElement(173, "div");
            __builder.AddAttribute(174, "class", "pemdas-step");
            __builder.AddMarkupContent(175, "<div class=\"step-number\">7</div>\r\n            ");
            __builder.OpenElement(176, "div");
            __builder.AddAttribute(177, "class", "step-content");
            __builder.AddMarkupContent(178, "<div class=\"step-label\">EVALUATE SQUARE ROOT</div>\r\n                ");
            __builder.OpenElement(179, "div");
            __builder.AddAttribute(180, "class", "formula-box");
            __builder.OpenElement(181, "span");
            __builder.AddAttribute(182, "class", "sqrt-wrapper");
            __builder.AddMarkupContent(183, "<span class=\"sqrt-symbol\">√</span>");
            __builder.OpenElement(184, "span");
            __builder.AddAttribute(185, "class", "sqrt-content");
            __builder.AddContent(186, RadicalInner);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddContent(187, " = ");
            // SqrtVal is computed through double, so its last digits can differ from a value
            // computed entirely in decimal.
            __builder.AddContent(188, SqrtVal);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(189, "\r\n        ");
            __builder.OpenElement(190, "div");
            __builder.AddAttribute(191, "class", "pemdas-step");
            __builder.AddMarkupContent(192, "<div class=\"step-number\">8</div>\r\n            ");
            __builder.OpenElement(193, "div");
            __builder.AddAttribute(194, "class", "step-content");
            __builder.AddMarkupContent(195, "<div class=\"step-label\">DIVIDE BY w1 — RESULT</div>\r\n                ");
            __builder.OpenElement(196, "div");
            __builder.AddAttribute(197, "class", "formula-box result");
            __builder.AddContent(198, "S1 = ");
            // The final step repeats the w1 guard from the result panel, so both places switch to
            // ? together.
            __builder.AddContent(199, state.W1 == 0 ? "?" : state.Speed.ToString());
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Recomputes state.Speed from the five inputs through SpeedVeh1Calc. Both the ValueChanged
        /// lambdas and the drop handlers call it after each single-field change, and nothing else
        /// here writes Speed. Speed stays current only because every write path ends with this
        /// call, and OnInitialized does not call it, so a reused state shows whatever Speed it
        /// already held.
        /// </summary>
        private void Formulate()
        {
            state.Speed = calc.Calculate(state.PxTotal, state.PyTotal, state.P2x, state.P2y, state.W1);
        }

        /// <summary>
        /// Shared drag state read by the OnDrop handlers; a handler ends the drag only when it
        /// accepts the dragged value.
        /// </summary>
        [Inject] private VariableDragService dragService { get; set; } = null!;
        /// <summary>
        /// Receives the saved result, its inputs and its steps from AddVariable.
        /// </summary>
        [Inject] private SavedVariablesService savedVariables { get; set; } = null!;
        /// <summary>
        /// The calculator instance is created per component instead of injected, and Formulate is
        /// its only caller here.
        /// </summary>
        private global::Calculators.VectorSumAnalysis.SpeedVeh1Calc calc = new();

        /// <summary>
        /// Supplies the active page, which provides the state object in OnInitialized and the title
        /// and TabState in AddVariable.
        /// </summary>
        [Inject] private ITabManager TabManager { get; set; } = null!;

        /// <summary>
        /// Runs once before the first render, which is why BuildRenderTree can dereference state
        /// without a check. The state is looked up on the active page under the key
        /// ECalcType.SpeedVeh1.ToString(). If there is no active page, or the lookup yields null, a
        /// new SpeedVeh1State is used, and only this component instance references it.
        /// </summary>
        override protected void OnInitialized()
        {
            state = this.TabManager.GetActivePage()?.GetOrCreateState<DataProvider.Models.SpeedVeh1State>(DataProvider.ECalcType.SpeedVeh1.ToString()) ?? new DataProvider.Models.SpeedVeh1State();
        }
        private void AddVariable()
        {
            // Saves the current Speed under the name Speed, labelled with the active page title or
            // Calculator when there is no active page, in which case TabState is passed as null.
            // The inputs are stored as strings keyed by the symbols shown beside the fields,
            // formatted with G in the current culture, so the decimal separator follows that
            // culture. The steps come from BuildSteps at the moment of saving.
            savedVariables.Add(
                this.TabManager.GetActivePage()?.Title ?? "Calculator",
                "Speed",
                state.Speed,
                this.TabManager.GetActivePage()?.TabState,
                new System.Collections.Generic.Dictionary<string, string>
                {
                    { "pxt", state.PxTotal.ToString("G") },
                    { "pyt", state.PyTotal.ToString("G") },
                    { "p2x", state.P2x.ToString("G") },
                    { "p2y", state.P2y.ToString("G") },
                    { "w1",  state.W1.ToString("G") }
                },
                BuildSteps());
        }
        /// <summary>
        /// Produces text versions of the eight rendered step cards, with the same labels in the
        /// same order, so a saved variable carries its derivation. Values are interpolated in the
        /// current culture. Unlike the page, the last step prints state.Speed even when w1 is 0
        /// instead of showing ?.
        /// </summary>
        private List<DataProvider.Models.FormulaStep> BuildSteps() => new()
        {
            new DataProvider.Models.FormulaStep { Label = "FORMULA",    Content = "S1 = √( (Px − P2x)² + (Py − P2y)² ) / w1" },
            new DataProvider.Models.FormulaStep { Label = "SUBSTITUTE", Content = $"S1 = √( ({state.PxTotal} − {state.P2x})² + ({state.PyTotal} − {state.P2y})² ) / {state.W1}" },
            new DataProvider.Models.FormulaStep { Label = "COMPUTE X DIFFERENCE (Px − P2x)", Content = $"P1x = {P1x}" },
            new DataProvider.Models.FormulaStep { Label = "COMPUTE Y DIFFERENCE (Py − P2y)", Content = $"P1y = {P1y}" },
            new DataProvider.Models.FormulaStep { Label = "EVALUATE EXPONENTS", Content = $"P1x² = {P1xSq}, P1y² = {P1ySq}" },
            new DataProvider.Models.FormulaStep { Label = "ADD INSIDE RADICAL", Content = $"{P1xSq} + {P1ySq} = {RadicalInner}" },
            new DataProvider.Models.FormulaStep { Label = "EVALUATE SQUARE ROOT", Content = $"√( {RadicalInner} ) = {SqrtVal}" },
            new DataProvider.Models.FormulaStep { Label = "DIVIDE BY w1 — RESULT", Content = $"S1 = {state.Speed}" },
        };
        /// <summary>
        /// Applies a dropped value to PxTotal only when a drag is in progress and its value is a
        /// boxed decimal. A boxed int or double fails the pattern, so the drop is ignored and the
        /// drag keeps running. The field is set first, then the drag is ended, and then Formulate
        /// recomputes Speed; the other four handlers follow the same order for their own fields.
        /// </summary>
        private void OnDropPxTotal(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            { state.PxTotal = v; dragService.EndDrag(); Formulate(); }
        }
        /// <summary>
        /// Same rule as OnDropPxTotal, writing PyTotal.
        /// </summary>
        private void OnDropPyTotal(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            { state.PyTotal = v; dragService.EndDrag(); Formulate(); }
        }
        /// <summary>
        /// Same rule as OnDropPxTotal, writing P2x.
        /// </summary>
        private void OnDropP2x(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            { state.P2x = v; dragService.EndDrag(); Formulate(); }
        }
        /// <summary>
        /// Same rule as OnDropPxTotal, writing P2y.
        /// </summary>
        private void OnDropP2y(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            { state.P2y = v; dragService.EndDrag(); Formulate(); }
        }
        /// <summary>
        /// Same rule as OnDropPxTotal, writing W1, which also decides whether the result shows a
        /// number or ?.
        /// </summary>
        private void OnDropW1(Microsoft.AspNetCore.Components.Web.MouseEventArgs _)
        {
            if (dragService.IsDragging && dragService.CurrentValue is decimal v)
            { state.W1 = v; dragService.EndDrag(); Formulate(); }
        }

        // Step preview intermediates
        private decimal P1x    => state.PxTotal - state.P2x;
        /// <summary>
        /// P1x and P1y are the differences shown in steps 3 and 4. They are recomputed from state
        /// on every access, so they never lag behind an edit and do not depend on Formulate. A
        /// subtraction throws OverflowException only if the difference leaves the decimal range.
        /// </summary>
        private decimal P1y    => state.PyTotal - state.P2y;
        /// <summary>
        /// Squaring in decimal throws OverflowException once a difference exceeds about 2.8e14 in
        /// magnitude, because the square would pass decimal.MaxValue of about 7.9e28; the exception
        /// would surface while rendering or while building steps.
        /// </summary>
        private decimal P1xSq  => P1x * P1x;
        private decimal P1ySq  => P1y * P1y;
        /// <summary>
        /// A sum of two squares is never negative, so SqrtVal never receives a negative number. The
        /// sum can still overflow if the two squares together pass decimal.MaxValue.
        /// </summary>
        private decimal RadicalInner => P1xSq + P1ySq;
        /// <summary>
        /// The root is taken in double and cast back to decimal, so the result keeps only double
        /// precision. For RadicalInner 10000 it returns exactly 100, while an irrational root such
        /// as that of 2 comes back rounded to the digits the double carried.
        /// </summary>
        private decimal SqrtVal => (decimal)Math.Sqrt((double)RadicalInner);
    }
}
