/*
 * Text input with a filtered suggestion dropdown, used as a controlled component. The parent
 * supplies Value and AllItems, and every edit or selection is reported through ValueChanged. The
 * component itself keeps only the dropdown's visibility, the highlighted row and the current
 * filtered list. Focus and typing rebuild the filtered list, arrow keys move the highlight, and
 * Enter or a mouse press picks an item and closes the dropdown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DALRIRA.Shared
{
    public class VehicleTypeaheadInput : ComponentBase
    {
        [Parameter] public string Label { get; set; } = "";
        [Parameter] public string Placeholder { get; set; } = "";
        [Parameter] public string Value { get; set; } = "";
        [Parameter] public EventCallback<string> ValueChanged { get; set; }
        [Parameter] public List<string> AllItems { get; set; } = new();

        private bool _showDropdown;
        /// <summary>
        /// Highlighted row in _filtered; -1 means nothing is highlighted.
        /// </summary>
        private int _activeIndex = -1;
        private List<string> _filtered = new();

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "va-typeahead-wrap");
            if (!string.IsNullOrWhiteSpace(Label))
            {
                __builder.OpenElement(2, "label");
                __builder.AddAttribute(3, "class", "cds-label");
                __builder.AddContent(4, Label);
                __builder.CloseElement();
            }

            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "va-typeahead");

            __builder.OpenElement(7, "input");
            __builder.AddAttribute(8, "type", "text");
            __builder.AddAttribute(9, "class", "form-control cds-input");
            __builder.AddAttribute(10, "placeholder", Placeholder);
            __builder.AddAttribute(11, "value", Value);
            __builder.AddAttribute(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInput));
            __builder.AddAttribute(13, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocus));
            __builder.AddAttribute(14, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlur));
            __builder.AddAttribute(15, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            __builder.AddAttribute(16, "autocomplete", "off");
            __builder.CloseElement();

            // The dropdown needs both the open flag and at least one match.
            if (_showDropdown && _filtered.Count > 0)
            {
                __builder.OpenElement(17, "ul");
                __builder.AddAttribute(18, "class", "va-dropdown");
                for (int index = 0; index < _filtered.Count; index++)
                {
                    var item = _filtered[index];
                    var isActive = index == _activeIndex;
                    __builder.OpenElement(19, "li");
                    __builder.AddAttribute(20, "class", isActive ? "va-active" : "");
                    // Preventing the default mousedown keeps focus in the input, so OnBlur doesn't
                    // hide the list before the selection registers. That is also why selection
                    // happens on mousedown rather than click.
                    __builder.AddEventPreventDefaultAttribute(21, "onmousedown", true);
                    __builder.AddAttribute(22, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectItem(item)));
                    __builder.AddContent(23, item);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Filters on the text just typed rather than Value, because the parent has not yet pushed
        /// the new value back when this runs. The highlight is reset because row positions change.
        /// </summary>
        private void OnInput(ChangeEventArgs e)
        {
            var val = e.Value?.ToString() ?? "";
            ValueChanged.InvokeAsync(val);
            RefreshFilter(val);
            _showDropdown = _filtered.Count > 0;
            _activeIndex = -1;
        }

        private void OnFocus(FocusEventArgs _)
        {
            // Filters on the current Value so focusing an already filled input offers matching
            // items straight away.
            RefreshFilter(Value);
            _showDropdown = _filtered.Count > 0;
        }

        private void OnBlur(FocusEventArgs _)
        {
            _showDropdown = false;
            _activeIndex = -1;
        }

        /// <summary>
        /// Keys are ignored while the dropdown is hidden. ArrowDown from -1 lands on row 0 and
        /// stops at the last row, so with 3 rows five presses give 2. ArrowUp stops at 0, so once a
        /// row is highlighted the arrow keys never return to -1.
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
                    // Enter with no highlighted row picks the first match.
                    var pick = _activeIndex >= 0 && _activeIndex < _filtered.Count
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
        /// Reports the picked text to the parent and closes the dropdown; the input shows it once
        /// the parent updates Value.
        /// </summary>
        private void SelectItem(string item)
        {
            ValueChanged.InvokeAsync(item);
            _showDropdown = false;
            _activeIndex = -1;
        }

        /// <summary>
        /// A blank filter yields the first 60 items in their given order. Otherwise matches are
        /// case-insensitive substrings, with prefix matches first, then sorted ignoring case,
        /// capped at 60. For example, "for" over "Oxford", "Ford", "FORCE" gives "FORCE", "Ford",
        /// "Oxford".
        /// </summary>
        private void RefreshFilter(string filter)
        {
            if (AllItems.Count == 0) { _filtered = new(); return; }
            if (string.IsNullOrWhiteSpace(filter))
            {
                _filtered = AllItems.Take(60).ToList();
                return;
            }
            _filtered = AllItems
                .Where(i => i.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderByDescending(i => i.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                .ThenBy(i => i, StringComparer.OrdinalIgnoreCase)
                .Take(60)
                .ToList();
            // Hide dropdown when current text already exactly matches a single result
            if (_filtered.Count == 1 && string.Equals(_filtered[0], filter, StringComparison.OrdinalIgnoreCase))
                _filtered = new();
        }
    }
}
