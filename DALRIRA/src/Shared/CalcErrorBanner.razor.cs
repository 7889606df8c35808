using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Shared;

/// <summary>
/// Shows why a calculator could not compute its result. Renders nothing while Message is empty.
/// </summary>
public class CalcErrorBanner : ComponentBase
{
    [Parameter] public string? Message { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrEmpty(Message))
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "calc-error-banner");
        builder.AddAttribute(2, "role", "alert");
        builder.AddContent(3, Message);
        builder.CloseElement();
    }
}
