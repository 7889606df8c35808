/*
 * Holds one tab's content and state. The content renders only while the tab manager reports this
 * page as active, and a per-tab dictionary of state objects is handed out by key through
 * GetOrCreateState.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Shared
{
    public class TabPage : ComponentBase
    {
        [Inject] private ITabManager TabManager { get; set; } = default!;
        [Parameter] public RenderFragment ChildContent { get; set; } = default!;
        [Parameter] public string? Title { get; set; }
        [Parameter] public TabPage? ParentPage { get; set; } = default!;
        [Parameter] public List<TabPage> ChildPages { get; set; } = new();
        [Parameter] public bool IsChild { get; set; }
        public Dictionary<string, object> TabState { get; } = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (TabManager.GetActivePage() == this)
            {
                builder.AddContent(0, ChildContent);
            }
        }

        public T GetOrCreateState<T>(string key) where T : new()
        {
            // If the key holds an object of another type, it is replaced by a new T rather than
            // returning null or throwing.
            if (TabState.TryGetValue(key, out var obj) && obj is T typed)
                return typed;

            var created = new T();
            TabState[key] = created;
            return created;
        }
    }
}
