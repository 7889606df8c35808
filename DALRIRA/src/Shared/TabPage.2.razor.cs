/*
 * Describes one tab: its title, content fragment, parent and child links, and a per-tab state bag.
 * ITabManager decides which page is active. When rendered directly, a page outputs its
 * ChildContent only while it is the manager's active page, and nothing otherwise.
 */
using Microsoft.AspNetCore.Components;

namespace DALRIRA.Shared
{
    public class TabPage : ComponentBase
    {
        [Inject]
        private ITabManager TabManager { get; set; } = null!;

        [Parameter]
        public RenderFragment ChildContent { get; set; } = null!;

        [Parameter]
        public string Title { get; set; } = null!;

        [Parameter]
        public TabPage ParentPage { get; set; } = null!;

        [Parameter]
        public bool IsChild { get; set; } = false;

        [Parameter]
        public List<TabPage> ChildPages { get; set; } = new List<TabPage>();

        /// <summary>
        /// Gets state that lives for the lifetime of this tab. Survives the host
        /// component being recreated by Blazor's diffing algorithm.
        /// </summary>
        public Dictionary<string, object> TabState { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Returns the value stored under key if it is a T. Otherwise it creates a new T and stores
        /// it, replacing any entry of another type. For example, a string under "x" is overwritten
        /// by GetOrCreateState&lt;List&lt;int&gt;&gt;("x").
        /// </summary>
        public T GetOrCreateState<T>(string key) where T : new()
        {
            if (TabState.TryGetValue(key, out var existing) && existing is T typed)
                return typed;
            var created = new T();
            TabState[key] = created;
            return created;
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            var activePage = TabManager.GetActivePage();
            if (activePage == this)
            {
                __builder.AddContent(0, ChildContent);
            }
        }
    }
}
