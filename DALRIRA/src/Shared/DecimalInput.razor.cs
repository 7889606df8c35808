/*
 * Renders a plain text input bound two-way to a decimal, and keeps its own text buffer so that
 * partial entries are not replaced by the parsed number, for example "1." staying as "1." rather
 * than becoming "1". The parent's Value comes in through OnParametersSet. The buffer is rewritten
 * only when that value differs from the last one tracked. HandleInput and HandleBlur update the
 * tracked value before they notify the parent, so the value echoed back on re-render matches it
 * and leaves the text alone. Blur trims a trailing dot and resets text that will not parse to
 * zero.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Shared;

public class DecimalInput : ComponentBase
{
    [Parameter] public decimal Value { get; set; }
    [Parameter] public EventCallback<decimal> ValueChanged { get; set; }
    [Parameter] public EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs> MouseUp { get; set; }
    [Parameter] public string? AriaLabel { get; set; }

    /// <summary>
    /// Last value seen from either the parent or this input; a parent Value equal to it is treated
    /// as already shown.
    /// </summary>
    private decimal _lastExternal;
    private string _text = "0";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "text");
        builder.AddAttribute(2, "inputmode", "decimal");
        builder.AddAttribute(3, "value", _text);
        builder.AddAttribute(4, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleInput));
        builder.AddAttribute(5, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, HandleMouseUp));
        builder.AddAttribute(6, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleBlur));
        builder.AddAttribute(7, "aria-label", AriaLabel);
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        // Example: the user types "2.", 2 is sent up and tracked, and the parent passes back 2, so
        // the text keeps its dot.
        if (Value != _lastExternal)
        {
            _lastExternal = Value;
            // Invariant culture keeps '.' as the separator, which matches the parse in the
            // handlers.
            _text = Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    private async Task HandleInput(ChangeEventArgs e)
    {
        var newText = e.Value?.ToString() ?? "";

        // If displaying "0" and the user typed one character after it, drop the leading zero
        if (_text == "0" && newText.Length == 2 && newText[0] == '0')
            newText = newText[1..]; // keep the character the user typed, drop the "0"

        _text = newText;
        // Text that does not parse, such as "-", stays in the box, but the parent is not notified
        // and keeps its last valid value.
        if (decimal.TryParse(_text, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var val))
        {
            _lastExternal = val; // prevent Razor re-render from overwriting in-progress entry
            await ValueChanged.InvokeAsync(val);
        }
    }

    private Task HandleMouseUp(Microsoft.AspNetCore.Components.Web.MouseEventArgs e) =>
        MouseUp.InvokeAsync(e);

    private async Task HandleBlur()
    {
        // On success the parent already received this value during input, so blur only tidies the
        // text.
        if (decimal.TryParse(_text, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var val))
        {
            // "3." parses as 3, so only the display changes to "3".
            if (_text.EndsWith("."))
                _text = _text.TrimEnd('.');
            _lastExternal = val;
        }
        else
        {
            // reset to zero
            _text = "0";
            // Tracked before the callback so the zero coming back from the parent does not trigger
            // a second text rewrite.
            _lastExternal = 0;
            await ValueChanged.InvokeAsync(0m);
        }
    }
}
