/*
 * Gates the whole app on license state. While LicenseService reports no license, only LicensePage
 * renders. Once it reports one, a Router resolves pages from this assembly inside MainLayout. The
 * component subscribes to the service's status event when initialized and unsubscribes on dispose.
 * It re-renders when the status changes or when the license page signals activation.
 */
using DataProvider.Services;
using DALRIRA.Pages;
using DALRIRA.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System.Reflection;

namespace DALRIRA
{
    public class Main : ComponentBase, IDisposable
    {
        [Inject] private LicenseService LicenseService { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // IsLicensed is read on every render, so a re-render after activation switches to the
            // router with no other state to update.
            if (!LicenseService.IsLicensed)
            {
                builder.OpenComponent<LicensePage>(0);
                // The callback runs StateHasChanged on this component, which re-evaluates the gate
                // above.
                builder.AddComponentParameter(1, "OnLicenseActivated", EventCallback.Factory.Create(this, HandleLicenseActivated));
                builder.CloseComponent();
                // Returning here keeps the router and every page out of the tree until a license
                // is active.
                return;
            }

            // RouteView renders the matched page, using MainLayout when the page names no layout.
            // FocusOnNavigate then moves focus to the first h1 after each navigation.
            RenderFragment<RouteData> found = routeData => foundBuilder =>
            {
                foundBuilder.OpenComponent<RouteView>(5);
                foundBuilder.AddComponentParameter(6, "RouteData", routeData);
                foundBuilder.AddComponentParameter(7, "DefaultLayout", typeof(MainLayout));
                foundBuilder.CloseComponent();
                foundBuilder.OpenComponent<FocusOnNavigate>(9);
                foundBuilder.AddComponentParameter(10, "RouteData", routeData);
                foundBuilder.AddComponentParameter(11, "Selector", "h1");
                foundBuilder.CloseComponent();
            };

            RenderFragment notFound = notFoundBuilder =>
            {
                // Unmatched addresses still get MainLayout around the alert.
                notFoundBuilder.OpenComponent<LayoutView>(13);
                notFoundBuilder.AddComponentParameter(14, "Layout", typeof(MainLayout));
                notFoundBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.AddMarkupContent(16, "<p role=\"alert\">Sorry, there's nothing at this address.</p>");
                }));
                notFoundBuilder.CloseComponent();
            };

            builder.OpenComponent<Router>(2);
            // The router finds routable components, such as CalculatorsPage, by scanning this
            // assembly.
            builder.AddComponentParameter(3, "AppAssembly", typeof(Main).Assembly);
            builder.AddAttribute(4, "Found", found);
            builder.AddAttribute(12, "NotFound", notFound);
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            LicenseService.OnStatusChanged += HandleStatusChanged;
        }

        private void HandleLicenseActivated()
        {
            StateHasChanged();
        }

        private void HandleStatusChanged()
        {
            // InvokeAsync runs StateHasChanged on the renderer's dispatcher, because the event may
            // be raised from a thread other than the one that renders.
            InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            // The service is a singleton, so without this the handler would keep calling a
            // disposed component.
            LicenseService.OnStatusChanged -= HandleStatusChanged;
        }
    }
}
