/*
 * Draws a horizontal step indicator with one circle and label per title, using CurrentStep as a
 * zero-based index. Earlier steps show a check mark, the current step is highlighted, and later
 * steps show their one-based number. A connector follows every step but the last and is marked
 * done when the step before it is earlier than CurrentStep. Example: three titles with CurrentStep
 * 1 give a check, an active "2" and an upcoming "3", and only the first connector is done.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Shared;

public class WizardStepBar : ComponentBase
{
    [Parameter] public int CurrentStep { get; set; }
    [Parameter] public string[] StepTitles { get; set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "wsb-bar d-flex align-items-start justify-content-center mb-4 pt-2");
        for (int i = 0; i < StepTitles.Length; i++)
        {
            // A CurrentStep at or beyond the title count marks every step done, and a negative one
            // marks none.
            int step = i;
            bool done = step < CurrentStep;
            bool active = step == CurrentStep;

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex flex-column align-items-center wsb-step");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "wsb-circle " + (done ? "wsb-done" : active ? "wsb-active" : "wsb-upcoming"));
            if (done)
            {
                builder.AddMarkupContent(6, "<span>&#10003;</span>");
            }
            else
            {
                builder.OpenElement(7, "span");
                builder.AddContent(8, step + 1);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(9, "\n            ");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "wsb-label mt-2 " + (active ? "wsb-label-on" : "wsb-label-off"));
            builder.AddContent(12, StepTitles[step]);
            builder.CloseElement();
            builder.CloseElement();

            if (step < StepTitles.Length - 1)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "wsb-connector " + (step < CurrentStep ? "wsb-connector-done" : ""));
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }
}
