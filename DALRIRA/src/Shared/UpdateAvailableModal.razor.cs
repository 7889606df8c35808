/*
 * Shows a dialog for an available update with its version and notes, offering to dismiss it or
 * install it. Choosing Update downloads and verifies the package through UpdateInstallService,
 * whose ProgressChanged events drive a progress bar. The package path is then handed to the
 * updater launch, which exits the app. A failure shows its message and re-enables the buttons.
 * Dismissal, by button or Escape, only invokes the parent's OnDismiss. A script focus trap is
 * enabled after the first render and disabled on disposal.
 */
using System.Globalization;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace DALRIRA.Shared;

public class UpdateAvailableModal : Microsoft.AspNetCore.Components.ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// While true, both buttons are disabled and Escape is ignored.
    /// </summary>
    private bool _isUpdating;
    private string _statusText = "";
    /// <summary>
    /// Download fraction from 0 to 1, as reported by the install service.
    /// </summary>
    private double _progress;
    /// <summary>
    /// When set, its message replaces both the progress view and the introductory text.
    /// </summary>
    private string? _errorMessage;

    [Parameter] public UpdateInfo Info { get; set; } = default!;
    [Parameter] public EventCallback OnDismiss { get; set; }

    [Inject] private IJSRuntime JS { get; set; } = default!;
    [Inject] private UpdateInstallService UpdateInstallService { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "update-modal-backdrop");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "update-modal");
        builder.AddAttribute(4, "id", "update-modal-dialog");
        builder.AddAttribute(5, "role", "dialog");
        builder.AddAttribute(6, "aria-modal", "true");
        builder.AddAttribute(7, "aria-labelledby", "update-modal-title");
        builder.AddAttribute(8, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnModalKeyDown));
        builder.AddMarkupContent(9, "<div class=\"update-modal-title\" id=\"update-modal-title\">New Update Available</div>\n        ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "update-modal-version");
        builder.AddContent(12, "Version ");
        builder.AddContent(13, Info.Version);
        builder.CloseElement();

        if (_errorMessage != null)
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "update-modal-error");
            builder.AddAttribute(16, "role", "alert");
            builder.AddContent(17, _errorMessage);
            builder.CloseElement();
        }
        else if (_isUpdating)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "update-modal-status");
            builder.AddAttribute(20, "role", "status");
            builder.AddContent(21, _statusText);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n            ");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "update-modal-progress-track");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "update-modal-progress-fill");
            // Scales the fraction to a percentage with invariant formatting, so the CSS always
            // uses a dot as decimal separator. For example, 0.425 becomes "width:42.5%".
            builder.AddAttribute(27, "style", "width:" + (_progress * 100).ToString(CultureInfo.InvariantCulture) + "%");
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(28, "<div class=\"update-modal-info\">The app will automatically download, install, and reopen. You may see a Windows permission prompt during installation.</div>");
        }

        builder.OpenElement(29, "ul");
        builder.AddAttribute(30, "class", "update-modal-notes");
        foreach (string note in Info.Notes)
        {
            builder.OpenElement(31, "li");
            builder.AddContent(32, note);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(33, "\n        ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "update-modal-actions");
        builder.OpenElement(36, "button");
        builder.AddAttribute(37, "class", "update-modal-btn update-modal-btn--dismiss");
        // Removing the dialog is left to the parent; this component does not hide itself.
        builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDismiss));
        builder.AddAttribute(39, "disabled", _isUpdating);
        builder.AddContent(40, "Don't Update");
        builder.CloseElement();
        builder.AddMarkupContent(41, "\n            ");
        builder.OpenElement(42, "button");
        builder.AddAttribute(43, "class", "update-modal-btn update-modal-btn--update");
        builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartUpdate));
        builder.AddAttribute(45, "disabled", _isUpdating);
        builder.AddContent(46, "Update");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Paired with the removal in DisposeAsync.
        UpdateInstallService.ProgressChanged += OnProgressChanged;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The trap targets the dialog's id and is enabled only once. A script error is swallowed
        // so the dialog still works without it.
        if (!firstRender) return;
        try
        {
            await JS.InvokeVoidAsync("dviModalFocusTrap.enable", "update-modal-dialog");
        }
        catch (JSException)
        {
            // Best-effort: modal should still work without focus trap.
        }
    }

    private Task OnModalKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Escape" && !_isUpdating)
            return OnDismiss.InvokeAsync();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Clearing the error and setting _isUpdating first means a retry after a failure starts from
    /// the progress view. The event callback re-renders once the handler yields at the download
    /// await.
    /// </summary>
    private async Task StartUpdate()
    {
        _errorMessage = null;
        _isUpdating = true;
        _statusText = "Downloading update...";
        _progress = 0;

        try
        {
            string zipPath = await UpdateInstallService.DownloadAndVerifyAsync(Info);
            _statusText = "Installing update, the app will restart...";
            // Renders the installing message before LaunchUpdaterAndExit is called.
            StateHasChanged();
            UpdateInstallService.LaunchUpdaterAndExit(zipPath, Info.Version);
        }
        catch (Exception ex)
        {
            // Any exception from download, verification or launch ends up here. Clearing
            // _isUpdating re-enables both buttons, so the user can retry or dismiss.
            _errorMessage = $"Update failed: {ex.Message}";
            _isUpdating = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Progress may be reported outside the renderer's context, so the re-render goes through
    /// InvokeAsync. The percentage is truncated, so 0.999 shows "99%".
    /// </summary>
    private void OnProgressChanged(double progress)
    {
        _progress = progress;
        _statusText = $"Downloading update... {(int)(progress * 100)}%";
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Unsubscribes first so no further progress callbacks reach a disposed component. A lost
    /// connection while disabling the focus trap is ignored.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        UpdateInstallService.ProgressChanged -= OnProgressChanged;
        try
        {
            await JS.InvokeVoidAsync("dviModalFocusTrap.disable");
        }
        catch (JSDisconnectedException)
        {
            // Circuit gone; nothing to do.
        }
    }
}
