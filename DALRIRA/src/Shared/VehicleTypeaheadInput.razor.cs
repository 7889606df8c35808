/*
 * Provides a text input with a filtered suggestion list drawn from AllItems, marked up as an ARIA
 * combobox. Typing reports the raw text through ValueChanged and refilters the list. Focusing
 * refilters from the current Value, and blur or Escape closes the list. Arrow keys move a
 * highlighted index, and Enter or a mouse press picks an item and reports it through ValueChanged.
 * The parent owns Value, so the input shows only what the parent passes back.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Shared;

public class VehicleTypeaheadInput : ComponentBase
{
    private bool _showDropdown = false;
    /// <summary>
    /// -1 means no option is highlighted. Typing, blur, Escape and selection reset it.
    /// </summary>
    private int _activeIndex = -1;
    private List<string> _filtered = [];

    [Parameter] public string Label { get; set; } = "";
    [Parameter] public string Placeholder { get; set; } = "";
    [Parameter] public string Value { get; set; } = "";
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public List<string> AllItems { get; set; } = [];

    /// <summary>
    /// A fresh GUID per instance keeps listbox and option ids unique when several inputs share a
    /// page. Option ids append the row index to this prefix.
    /// </summary>
    private readonly string _listboxId = $"va-listbox-{Guid.NewGuid():N}";
    private string _optionIdPrefix => _listboxId + "-opt-";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "va-typeahead-wrap");
        if (!string.IsNullOrWhiteSpace(Label))
        {
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "cds-label");
            builder.AddContent(4, Label);
            builder.CloseElement();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "va-typeahead");
        builder.OpenElement(7, "input");
        builder.AddAttribute(8, "type", "text");
        builder.AddAttribute(9, "class", "form-control cds-input");
        builder.AddAttribute(10, "placeholder", Placeholder);
        builder.AddAttribute(11, "value", Value);
        builder.AddAttribute(12, "role", "combobox");
        // Matches the condition that renders the list, so assistive technology sees the input as
        // expanded only when options are shown.
        builder.AddAttribute(13, "aria-expanded", _showDropdown && _filtered.Count > 0 ? "true" : "false");
        builder.AddAttribute(14, "aria-haspopup", "listbox");
        builder.AddAttribute(15, "aria-autocomplete", "list");
        builder.AddAttribute(16, "aria-controls", _listboxId);
        // A null value leaves the attribute out when nothing is highlighted.
        builder.AddAttribute(17, "aria-activedescendant", _activeIndex >= 0 ? $"{_optionIdPrefix}{_activeIndex}" : null);
        builder.AddAttribute(18, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
        builder.AddAttribute(19, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocus));
        builder.AddAttribute(20, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlur));
        builder.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
        builder.AddAttribute(22, "autocomplete", "off");
        builder.CloseElement();

        if (_showDropdown && _filtered.Count > 0)
        {
            builder.OpenElement(23, "ul");
            builder.AddAttribute(24, "class", "va-dropdown");
            builder.AddAttribute(25, "role", "listbox");
            builder.AddAttribute(26, "id", _listboxId);
            for (int index = 0; index < _filtered.Count; index++)
            {
                string item = _filtered[index];
                bool isActive = index == _activeIndex;
                builder.OpenElement(27, "li");
                builder.AddAttribute(28, "class", isActive ? "va-active" : "");
                builder.AddAttribute(29, "role", "option");
                builder.AddAttribute(30, "id", $"{_optionIdPrefix}{index}");
                builder.AddAttribute(31, "aria-selected", isActive ? "true" : "false");
                // Preventing the default mousedown keeps focus in the input, so the blur handler
                // does not close the list before the press is handled. Selection therefore happens
                // on mousedown rather than click.
                builder.AddEventPreventDefaultAttribute(32, "onmousedown", true);
                // item is declared inside the loop body, so each option's lambda captures its own
                // string.
                builder.AddAttribute(33, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () => { SelectItem(item); }));
                builder.AddContent(34, item);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void OnInput(ChangeEventArgs e)
    {
        // Filtering uses the typed text directly, because Value is not updated until the parent
        // passes it back.
        string val = e.Value?.ToString() ?? "";
        ValueChanged.InvokeAsync(val);
        RefreshFilter(val);
        _showDropdown = _filtered.Count > 0;
        _activeIndex = -1;
    }

    private void OnFocus(FocusEventArgs _)
    {
        RefreshFilter(Value);
        _showDropdown = _filtered.Count > 0;
    }

    private void OnBlur(FocusEventArgs _)
    {
        _showDropdown = false;
        _activeIndex = -1;
    }

    /// <summary>
    /// Keys are ignored while the list is closed. ArrowDown stops at the last option and ArrowUp at
    /// the first; from -1, either key highlights index 0. With three options and index 2, ArrowDown
    /// stays at 2.
    /// </summary>
    private void OnKeyDown(KeyboardEventArgs e)
    {
        if (!_showDropdown) return;
        switch (e.Key)
        {
            case "ArrowDown":
                _activeIndex = Math.Min(_activeIndex + 1, _filtered.Count - 1);
                break;
            case "ArrowUp":
                _activeIndex = Math.Max(_activeIndex - 1, 0);
                break;
            case "Enter":
                // Enter with nothing highlighted picks the first option.
                string? pick = _activeIndex >= 0 && _activeIndex < _filtered.Count
                    ? _filtered[_activeIndex]
                    : _filtered.Count > 0 ? _filtered[0] : null;
                if (pick != null) SelectItem(pick);
                break;
            case "Escape":
                _showDropdown = false;
                _activeIndex = -1;
                break;
        }
    }

    /// <summary>
    /// The list closes but _filtered is kept; the next focus or input rebuilds it.
    /// </summary>
    private void SelectItem(string item)
    {
        ValueChanged.InvokeAsync(item);
        _showDropdown = false;
        _activeIndex = -1;
    }

    /// <summary>
    /// Fills _filtered with at most 60 items. Blank input keeps AllItems' order. Otherwise it keeps
    /// items containing the text, ignoring case, with prefix matches first and then alphabetical
    /// order. Example: "for" over Comfort, Forest and Ford gives Ford, Forest, Comfort.
    /// </summary>
    private void RefreshFilter(string filter)
    {
        if (AllItems.Count == 0)
        {
            _filtered = [];
            return;
        }

        if (string.IsNullOrWhiteSpace(filter))
        {
            _filtered = AllItems.Take(60).ToList();
            return;
        }

        // In descending order true sorts ahead of false, so items starting with the filter come
        // before items that only contain it.
        _filtered = AllItems
            .Where(i => i.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
            .OrderByDescending(i => i.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
            .ThenBy(i => i, StringComparer.OrdinalIgnoreCase)
            .Take(60)
            .ToList();

        // Don't show dropdown if single exact match already selected
        if (_filtered.Count == 1 &&
            string.Equals(_filtered[0], filter, StringComparison.OrdinalIgnoreCase))
        {
            _filtered = [];
        }
    }
}
