/*
 * Re-renders this component whenever the license service reports a status change. It subscribes at
 * initialization and unsubscribes on disposal.
 */
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using DALRIRA.Shared;
using DALRIRA.Pages;

namespace DALRIRA;

public partial class Main : IDisposable
{
    [Inject] 
    LicenseService LicenseService { get; set; }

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
        // InvokeAsync runs StateHasChanged on the component's dispatcher, so the re-render still
        // works when the event is raised outside that context.
        InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        // The service is registered as a singleton, so without this removal it would keep a
        // reference to the disposed component and keep calling it.
        LicenseService.OnStatusChanged -= HandleStatusChanged;
    }
}
