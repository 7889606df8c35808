/*
 * Draws a horizontal progress bar for a multi-step wizard. The bar has one circle and label per
 * entry in StepTitles, with connectors between them. Steps before CurrentStep show a check mark,
 * the current step is highlighted, and later steps show their 1-based number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Shared
{
    public class WizardStepBar : ComponentBase
    {
        /// <summary>
        /// Zero-based index of the active step. A negative value marks every step upcoming; a value
        /// at or past the end marks every step done, with no label highlighted.
        /// </summary>
        [Parameter] public int CurrentStep { get; set; }
        [Parameter] public string[] StepTitles { get; set; } = Array.Empty<string>();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "wsb-bar d-flex align-items-start justify-content-center mb-4 pt-2");
            for (int step = 0; step < StepTitles.Length; step++)
            {
                // With three titles and CurrentStep 1, step 0 is done, step 1 is active showing
                // "2", and step 2 is upcoming showing "3".
                var isDone = step < CurrentStep;
                var isActive = step == CurrentStep;

                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "d-flex flex-column align-items-center wsb-step");

                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "wsb-circle " + (isDone ? "wsb-done" : isActive ? "wsb-active" : "wsb-upcoming"));
                if (isDone)
                {
                    __builder.AddMarkupContent(6, "<span>&#10003;</span>");
                }
                else
                {
                    __builder.OpenElement(7, "span");
                    __builder.AddContent(8, step + 1);
                    __builder.CloseElement();
                }
                __builder.CloseElement();

                __builder.AddMarkupContent(9, "\n            ");
                __builder.OpenElement(10, "div");
                __builder.AddAttribute(11, "class", "wsb-label mt-2 " + (isActive ? "wsb-label-on" : "wsb-label-off"));
                __builder.AddContent(12, StepTitles[step]);
                __builder.CloseElement();

                __builder.CloseElement();

                // A connector follows every step but the last, so n titles give n - 1 connectors.
                // A connector is marked done when the step to its left is done.
                if (step < StepTitles.Length - 1)
                {
                    __builder.OpenElement(13, "div");
                    __builder.AddAttribute(14, "class", "wsb-connector " + (step < CurrentStep ? "wsb-connector-done" : ""));
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }
    }
}
