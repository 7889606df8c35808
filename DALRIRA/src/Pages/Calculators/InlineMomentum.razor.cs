/*
 * Solves an inline (same-line) two-vehicle momentum problem for vehicle 1's pre-impact speed V1,
 * from W1, W2, V2, V3, V4 and a rear-end or head-on mode. On startup the inputs are taken from the
 * active tab page's state, or from a fresh one if there is none. Each edit, drag-drop or mode
 * switch writes into that state and then calls Formulate, which asks the calculator for V1. The
 * hand-built render tree shows the result, and an eight-step breakdown is built from products
 * computed locally. SaveResult stores V1 together with the inputs and a text copy of those steps.
 */
using System;
using System.Collections.Generic;
using DataProvider;
using DataProvider.Models;
using DataProvider.Services;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Calculators.InLineMomentum;

namespace DALRIRA.Pages.Calculators
{
	[Route("/InlineMomentum")]
	public class InlineMomentum : ComponentBase
	{
		[Inject] private VariableDragService dragService { get; set; } = default!;
		[Inject] private SavedVariablesService savedVariables { get; set; } = default!;
		[Inject] private ITabManager TabManager { get; set; } = default!;
		/// <summary>
		/// Assigned in OnInitialized, keyed by the calculator type's name on the active page; if
		/// there is no active page, the component works on a private instance that no tab holds.
		/// </summary>
		private InlineMomentumState state = default!;
		/// <summary>
		/// One calculator per component instance; only Formulate uses it.
		/// </summary>
		private InlineMomentumCalc calc = new();

		/// <summary>
		/// The three products and the numerator are recomputed from the current state on every
		/// read, so the step breakdown always reflects the latest inputs.
		/// </summary>
		private decimal W1V3 => state.W1 * state.V3;
		private decimal W2V4 => state.W2 * state.V4;
		private decimal W2V2 => state.W2 * state.V2;
		/// <summary>
		/// Example: W1=3000, V3=20, W2=2500, V4=30, V2=10 gives products 60000, 75000 and 25000, so
		/// rear end is 60000+75000−25000=110000 (V1≈36.67) and head on is 60000−75000+25000=10000
		/// (V1≈3.33).
		/// </summary>
		private decimal Numerator => state.IsHeadOn ? W1V3 - W2V4 + W2V2 : W1V3 + W2V4 - W2V2;

		protected override void OnInitialized()
		{
			// GetOrCreateState is only reached when an active page exists; otherwise the
			// null-conditional yields null and a new state is used.
			state = TabManager.GetActivePage()?.GetOrCreateState<InlineMomentumState>(nameof(ECalcType.InlineMomentum)) ?? new InlineMomentumState();
		}

		/// <summary>
		/// Sequence numbers are fixed literals so the renderer can match frames between renders;
		/// each branch of a mode-dependent if uses its own numbers (97/98, 119/120, 128/129), so
		/// switching mode swaps frames rather than rewriting one.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<FormulaHeading>(0);
			builder.AddComponentParameter(1, "Title", "Inline Momentum");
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
			builder.AddMarkupContent(12, "<label class=\"calc-field-label\">Collision Type</label>\n                ");
			builder.OpenElement(13, "div");
			builder.AddAttribute(14, "class", "cv-mode-toggle");
			builder.OpenElement(15, "button");
			// Only one of the two buttons carries the active class, based on the current mode.
			builder.AddAttribute(16, "class", "cv-mode-btn " + (!state.IsHeadOn ? "cv-mode-active" : ""));
			// The mode is changed before Formulate runs, so V1 is recomputed with the new sign
			// convention; an EventCallback bound to this makes the component re-render after the
			// handler.
			builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { state.IsHeadOn = false; Formulate(); }));
			builder.AddContent(18, "Rear End");
			builder.CloseElement();
			builder.AddMarkupContent(19, "\n                    ");
			builder.OpenElement(20, "button");
			builder.AddAttribute(21, "class", "cv-mode-btn " + (state.IsHeadOn ? "cv-mode-active" : ""));
			builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { state.IsHeadOn = true; Formulate(); }));
			builder.AddContent(23, "Head On");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(24, "\n            ");
			// RenderVariableField takes sequence numbers seq through seq+11, so the next literal
			// must be seq+12 (25 → 37, 38 → 50, and so on); changing the helper's frame count
			// means shifting these numbers.
			RenderVariableField(builder, 25, "Weight Veh 1 (lbs)", "w1", state.W1, v => state.W1 = v, OnDropW1);
			builder.AddMarkupContent(37, "\n            ");
			RenderVariableField(builder, 38, "Weight Veh 2 (lbs)", "w2", state.W2, v => state.W2 = v, OnDropW2);
			builder.AddMarkupContent(50, "\n            ");
			RenderVariableField(builder, 51, "Pre-Impact Speed Veh 2 (mph)", "V2", state.V2, v => state.V2 = v, OnDropV2);
			builder.AddMarkupContent(63, "\n            ");
			RenderVariableField(builder, 64, "Post-Impact Speed Veh 1 (mph)", "V3", state.V3, v => state.V3 = v, OnDropV3);
			builder.AddMarkupContent(76, "\n            ");
			RenderVariableField(builder, 77, "Post-Impact Speed Veh 2 (mph)", "V4", state.V4, v => state.V4 = v, OnDropV4);
			builder.CloseElement();

			builder.AddMarkupContent(89, "\n        ");
			builder.OpenElement(90, "div");
			builder.AddAttribute(91, "class", "col-lg-6");
			builder.AddMarkupContent(92, "<div class=\"calc-card-label\">Result</div>\n            ");
			builder.OpenElement(93, "div");
			builder.AddAttribute(94, "class", "calc-result-formula");
			builder.AddAttribute(95, "role", "status");
			builder.AddAttribute(96, "aria-live", "polite");
			if (state.IsHeadOn)
				builder.AddMarkupContent(97, "<div class=\"formula-line\">V1 = [ W1×V3 − W2×V4 + W2×V2 ] / W1</div>");
			else
				builder.AddMarkupContent(98, "<div class=\"formula-line\">V1 = [ W1×V3 + W2×V4 − W2×V2 ] / W1</div>");
			builder.OpenElement(99, "div");
			builder.AddAttribute(100, "class", "formula-line result-line");
			builder.AddContent(101, "V1 = ");
			// A "?" is shown when W1 is zero because Formulate skips the calculation then, leaving
			// V1 at whatever was computed before.
			builder.AddContent(102, state.W1 == 0 ? "?" : state.V1.ToString() + " mph");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(103, "\n            ");
			builder.OpenElement(104, "button");
			// The save button is always rendered; SaveResult itself ignores clicks while W1 is
			// zero.
			builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveResult));
			builder.AddContent(106, "Save V1");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(107, "\n");
			builder.OpenElement(108, "div");
			builder.AddAttribute(109, "class", "dark-card calc-step-card");
			builder.AddMarkupContent(110, "<div class=\"calc-card-label\">Step-by-Step</div>\n    ");
			builder.OpenElement(111, "div");
			builder.AddAttribute(112, "class", "pemdas-steps");

			builder.OpenElement(113, "div");
			builder.AddAttribute(114, "class", "pemdas-step");
			builder.AddMarkupContent(115, "<div class=\"step-number\">1</div>\n            ");
			builder.OpenElement(116, "div");
			builder.AddAttribute(117, "class", "step-content");
			builder.AddMarkupContent(118, "<div class=\"step-label\">MOMENTUM CONSERVATION</div>");
			if (state.IsHeadOn)
				builder.AddMarkupContent(119, "<div class=\"formula-box\">(W1)(V1) − (W2)(V2) = (W1)(V3) − (W2)(V4)</div>");
			else
				builder.AddMarkupContent(120, "<div class=\"formula-box\">(W1)(V1) + (W2)(V2) = (W1)(V3) + (W2)(V4)</div>");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(121, "\n        ");
			builder.OpenElement(122, "div");
			builder.AddAttribute(123, "class", "pemdas-step");
			builder.AddMarkupContent(124, "<div class=\"step-number\">2</div>\n            ");
			builder.OpenElement(125, "div");
			builder.AddAttribute(126, "class", "step-content");
			builder.AddMarkupContent(127, "<div class=\"step-label\">REARRANGE FOR V1</div>");
			if (state.IsHeadOn)
				builder.AddMarkupContent(128, "<div class=\"formula-box\">V1 = [ W1×V3 − W2×V4 + W2×V2 ] / W1</div>");
			else
				builder.AddMarkupContent(129, "<div class=\"formula-box\">V1 = [ W1×V3 + W2×V4 − W2×V2 ] / W1</div>");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(130, "\n        ");
			builder.OpenElement(131, "div");
			builder.AddAttribute(132, "class", "pemdas-step");
			builder.AddMarkupContent(133, "<div class=\"step-number\">3</div>\n            ");
			builder.OpenElement(134, "div");
			builder.AddAttribute(135, "class", "step-content");
			builder.AddMarkupContent(136, "<div class=\"step-label\">KNOWN VALUES</div>\n                ");
			builder.OpenElement(137, "div");
			builder.AddAttribute(138, "class", "formula-box");
			builder.AddContent(139, "W1 = ");
			builder.AddContent(140, state.W1);
			builder.AddContent(141, " lbs \u00A0 W2 = ");
			builder.AddContent(142, state.W2);
			builder.AddContent(143, " lbs \u00A0 V2 = ");
			builder.AddContent(144, state.V2);
			builder.AddContent(145, " mph \u00A0 V3 = ");
			builder.AddContent(146, state.V3);
			builder.AddContent(147, " mph \u00A0 V4 = ");
			builder.AddContent(148, state.V4);
			builder.AddContent(149, " mph");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(150, "\n        ");
			// RenderProductStep uses seq through seq+13, hence the gaps 151 → 165 → 166 → 180 →
			// 181 → 195.
			RenderProductStep(builder, 151, 4, "W1 × V3", state.W1, state.V3, W1V3);
			builder.AddMarkupContent(165, "\n        ");
			RenderProductStep(builder, 166, 5, "W2 × V4", state.W2, state.V4, W2V4);
			builder.AddMarkupContent(180, "\n        ");
			RenderProductStep(builder, 181, 6, "W2 × V2", state.W2, state.V2, W2V2);

			builder.AddMarkupContent(195, "\n        ");
			builder.OpenElement(196, "div");
			builder.AddAttribute(197, "class", "pemdas-step");
			builder.AddMarkupContent(198, "<div class=\"step-number\">7</div>\n            ");
			builder.OpenElement(199, "div");
			builder.AddAttribute(200, "class", "step-content");
			builder.AddMarkupContent(201, "<div class=\"step-label\">NUMERATOR</div>");
			// Both branches render the same three products and differ only in the signs; their
			// sequence ranges (202–211 and 212–221) do not overlap.
			if (state.IsHeadOn)
			{
				builder.OpenElement(202, "div");
				builder.AddAttribute(203, "class", "formula-box");
				builder.AddMarkupContent(204, "W1×V3 − W2×V4 + W2×V2 = ");
				builder.AddContent(205, W1V3);
				builder.AddMarkupContent(206, " − ");
				builder.AddContent(207, W2V4);
				builder.AddContent(208, " + ");
				builder.AddContent(209, W2V2);
				builder.AddContent(210, " = ");
				builder.AddContent(211, Numerator);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(212, "div");
				builder.AddAttribute(213, "class", "formula-box");
				builder.AddMarkupContent(214, "W1×V3 + W2×V4 − W2×V2 = ");
				builder.AddContent(215, W1V3);
				builder.AddContent(216, " + ");
				builder.AddContent(217, W2V4);
				builder.AddMarkupContent(218, " − ");
				builder.AddContent(219, W2V2);
				builder.AddContent(220, " = ");
				builder.AddContent(221, Numerator);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(222, "\n        ");
			builder.OpenElement(223, "div");
			builder.AddAttribute(224, "class", "pemdas-step");
			builder.AddMarkupContent(225, "<div class=\"step-number\">8</div>\n            ");
			builder.OpenElement(226, "div");
			builder.AddAttribute(227, "class", "step-content");
			builder.AddMarkupContent(228, "<div class=\"step-label\">SOLVE V1</div>\n                ");
			builder.OpenElement(229, "div");
			builder.AddAttribute(230, "class", "formula-box result");
			builder.AddContent(231, "V1 = ");
			// The numerator and divisor are always shown, even with W1 at zero; only the quotient
			// becomes "?".
			builder.AddContent(232, Numerator);
			builder.AddContent(233, " / ");
			builder.AddContent(234, state.W1);
			builder.AddContent(235, " = ");
			// The shown V1 comes from the calculator rather than from Numerator / W1 computed
			// here.
			builder.AddContent(236, state.W1 == 0 ? "?" : state.V1.ToString());
			builder.AddContent(237, " mph");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Renders one labelled DecimalInput with its symbol. Typed values pass through setValue,
		/// and then Formulate runs. The MouseUp callback carries the field's drop handler, so
		/// releasing a dragged variable over the input fills it in.
		/// </summary>
		private void RenderVariableField(RenderTreeBuilder builder, int seq, string label, string symbol, decimal value, Action<decimal> setValue, Action<MouseEventArgs> onDrop)
		{
			builder.OpenElement(seq, "div");
			builder.AddAttribute(seq + 1, "class", "field");
			builder.AddMarkupContent(seq + 2, $"<label class=\"calc-field-label\">{label}</label>\n                ");
			builder.OpenElement(seq + 3, "div");
			builder.AddAttribute(seq + 4, "class", "calc-field-row variable-drop");
			builder.OpenComponent<DecimalInput>(seq + 5);
			builder.AddComponentParameter(seq + 6, "Value", value);
			// setValue is a lambda that writes one state property; Formulate is called after it so
			// V1 sees the new value.
			builder.AddComponentParameter(seq + 7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, v => { setValue(v); Formulate(); }));
			builder.AddComponentParameter(seq + 8, "MouseUp", EventCallback.Factory.Create<MouseEventArgs>(this, onDrop));
			builder.AddComponentParameter(seq + 9, "AriaLabel", label);
			builder.CloseComponent();
			builder.AddContent(seq + 10, " ");
			builder.AddMarkupContent(seq + 11, $"<span class=\"variable-symbol\">{symbol}</span>");
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Renders one numbered step of the form "name = left × right = product"; the caller passes
		/// a product already computed from the same two factors.
		/// </summary>
		private void RenderProductStep(RenderTreeBuilder builder, int seq, int number, string name, decimal left, decimal right, decimal product)
		{
			builder.OpenElement(seq, "div");
			builder.AddAttribute(seq + 1, "class", "pemdas-step");
			builder.AddMarkupContent(seq + 2, $"<div class=\"step-number\">{number}</div>\n            ");
			builder.OpenElement(seq + 3, "div");
			builder.AddAttribute(seq + 4, "class", "step-content");
			builder.AddMarkupContent(seq + 5, $"<div class=\"step-label\">{name}</div>\n                ");
			builder.OpenElement(seq + 6, "div");
			builder.AddAttribute(seq + 7, "class", "formula-box");
			builder.AddMarkupContent(seq + 8, $"{name} = ");
			builder.AddContent(seq + 9, left);
			builder.AddMarkupContent(seq + 10, " × ");
			builder.AddContent(seq + 11, right);
			builder.AddContent(seq + 12, " = ");
			builder.AddContent(seq + 13, product);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// With W1 at zero the division for V1 is avoided; V1 keeps its previous value, which is
		/// why the render and SaveResult check W1 instead of trusting V1.
		/// </summary>
		private void Formulate()
		{
			if (state.W1 == 0) return;
			// The calculator receives the raw inputs and the mode, not the locally computed
			// numerator.
			state.V1 = calc.Calculate(state.W1, state.W2, state.V2, state.V3, state.V4, state.IsHeadOn);
		}
		private void SaveResult() { 
			// With W1 at zero V1 is stale, so nothing is saved.
			if (state.W1 == 0) return;
			// The inputs are stored under their symbol names, formatted with the general "G"
			// format.
			var vars = new Dictionary<string, string>() { { "W1", state.W1.ToString("G") }, { "W2", state.W2.ToString("G") }, { "V2", state.V2.ToString("G") }, { "V3", state.V3.ToString("G") }, { "V4", state.V4.ToString("G") } };
			// The entry name is the active tab's title, or "Inline Momentum" when there is none,
			// plus the mode in parentheses. The tab state passed along is null when no page is
			// active.
			savedVariables.Add($"{TabManager.GetActivePage()?.Title ?? "Inline Momentum"}{(state.IsHeadOn ? " (Head On)" : " (Rear End)")}", "V1", state.V1, TabManager.GetActivePage()?.TabState, vars, BuildSteps());
		}

		/// <summary>
		/// A drop counts only while a drag is active and carries a value. If the value is null, the
		/// method returns before EndDrag, so the drag stays active. The other four drop handlers
		/// repeat this logic and differ only in the property they set.
		/// </summary>
		private void OnDropW1(MouseEventArgs e)
		{
			if (!dragService.IsDragging) return;
			var v = dragService.CurrentValue;
			if (v is null) return;
			state.W1 = v.Value;
			// The drag is ended only after the value has been stored, and V1 is recomputed
			// afterwards.
			dragService.EndDrag();
			Formulate();
		}
		private void OnDropW2(MouseEventArgs e)
		{
			if (!dragService.IsDragging) return;
			var v = dragService.CurrentValue;
			if (v is null) return;
			state.W2 = v.Value;
			dragService.EndDrag();
			Formulate();
		}
		private void OnDropV2(MouseEventArgs e)
		{
			if (!dragService.IsDragging) return;
			var v = dragService.CurrentValue;
			if (v is null) return;
			state.V2 = v.Value;
			dragService.EndDrag();
			Formulate();
		}
		private void OnDropV3(MouseEventArgs e)
		{
			if (!dragService.IsDragging) return;
			var v = dragService.CurrentValue;
			if (v is null) return;
			state.V3 = v.Value;
			dragService.EndDrag();
			Formulate();
		}
		private void OnDropV4(MouseEventArgs e)
		{
			if (!dragService.IsDragging) return;
			var v = dragService.CurrentValue;
			if (v is null) return;
			state.V4 = v.Value;
			dragService.EndDrag();
			Formulate();
		}

		/// <summary>
		/// Gives the same eight steps as the rendered breakdown, as label/content strings, but with
		/// ordinary spaces in the known-values line. The last step uses the calculator's V1. It is
		/// only called from SaveResult, after the W1 check, so the value is never the stale one.
		/// </summary>
		private List<FormulaStep> BuildSteps() {
			return new List<FormulaStep> { new FormulaStep { Label = "MOMENTUM CONSERVATION", Content = state.IsHeadOn ? "(W1)(V1) − (W2)(V2) = (W1)(V3) − (W2)(V4)" : "(W1)(V1) + (W2)(V2) = (W1)(V3) + (W2)(V4)" }, new FormulaStep { Label = "REARRANGE FOR V1", Content = state.IsHeadOn ? "V1 = [ W1×V3 − W2×V4 + W2×V2 ] / W1" : "V1 = [ W1×V3 + W2×V4 − W2×V2 ] / W1" }, new FormulaStep { Label = "KNOWN VALUES", Content = $"W1 = {state.W1} lbs   W2 = {state.W2} lbs   V2 = {state.V2} mph   V3 = {state.V3} mph   V4 = {state.V4} mph" }, new FormulaStep { Label = "W1 × V3", Content = $"W1 × V3 = {state.W1} × {state.V3} = {W1V3}" }, new FormulaStep { Label = "W2 × V4", Content = $"W2 × V4 = {state.W2} × {state.V4} = {W2V4}" }, new FormulaStep { Label = "W2 × V2", Content = $"W2 × V2 = {state.W2} × {state.V2} = {W2V2}" }, new FormulaStep { Label = "NUMERATOR", Content = state.IsHeadOn ? $"W1×V3 − W2×V4 + W2×V2 = {W1V3} − {W2V4} + {W2V2} = {Numerator}" : $"W1×V3 + W2×V4 − W2×V2 = {W1V3} + {W2V4} − {W2V2} = {Numerator}" }, new FormulaStep { Label = "SOLVE V1", Content = $"V1 = {Numerator} / {state.W1} = {state.V1} mph" } };
		}
	}
}
