/*
 * Blazor code-behind for a license page that shows this machine's code from LicenseService and
 * activates a key that is typed, chosen from a file or dropped on the page. Each path stores the
 * text in _keyInput and calls HandleActivate, which raises OnLicenseActivated on success. A second
 * view sends contact details plus the machine code through EmailService as a license request.
 * After the first render a script drop handler is given a reference to this component, and
 * DisposeAsync removes it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;

namespace DALRIRA.Pages;

public partial class LicensePage : IAsyncDisposable
{
    [Inject] private IJSRuntime JS { get; set; } = default!;
    [Inject] private DataProvider.Services.LicenseService LicenseService { get; set; } = default!;

    [Parameter] public EventCallback OnLicenseActivated { get; set; }

    private string _machineCode = "";
    private string _keyInput = "";
    private string _error = "";
    private string _sendError = "";
    private bool _working = false;
    private bool _copied = false;
    private bool _showRequestForm = false;
    private bool _onCooldown = false;

    // Request form field values
    private string _firstName = "";
    private string _lastName = "";
    private string _contactEmail = "";
    private string _agency = "";
    private string _phone = "";
    private string _address = "";
    private bool _sending = false;
    private bool _requestSent = false;

    private DotNetObjectReference<LicensePage>? _dropRef;

    protected override void OnInitialized()
    {
        _machineCode = LicenseService.GetFormattedMachineCode();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The reference is kept so DisposeAsync can release it; the script uses it to call
            // HandleDroppedActivation.
            _dropRef = DotNetObjectReference.Create(this);
            await JS.InvokeVoidAsync("registerLicenseDropHandler", _dropRef);
        }
    }

    public async ValueTask DisposeAsync()
    {
        // The script handler is removed before the reference it was given is released.
        await JS.InvokeVoidAsync("unregisterLicenseDropHandler");
        _dropRef?.Dispose();
    }

    [JSInvokable]
    public async Task HandleDroppedActivation(string content)
    {
        _keyInput = content;
        // A call from script gets no automatic re-render, so the page is refreshed here to show
        // the dropped text and again after activation finishes.
        StateHasChanged();
        await HandleActivate();
        StateHasChanged();
    }

    private async Task CopyMachineCode()
    {
        // Clipboard errors are swallowed, so _copied stays false and nothing is shown.
        try
        {
            await JS.InvokeVoidAsync("navigator.clipboard.writeText", _machineCode);
            _copied = true;
            StateHasChanged();
            await Task.Delay(2000);
            _copied = false;
        }
        catch { }
    }

    private async Task TriggerFileOpen()
    {
        await JS.InvokeVoidAsync("triggerLicenseFileOpen", "license-file-input");
    }

    private async Task HandleFileSelected(InputFileChangeEventArgs e)
    {
        var file = e.File;
        if (file == null) return;
        // Reads are capped at 512,000 bytes, so a larger file makes the read fail.
        using var reader = new System.IO.StreamReader(file.OpenReadStream(512_000));
        _keyInput = (await reader.ReadToEndAsync()).Trim();
        await HandleActivate();
    }

    private async Task HandleActivate()
    {
        _error = "";
        _working = true;
        StateHasChanged();

        // Activate runs synchronously, so it is moved off the render thread while the working
        // state shows.
        var (success, error) = await Task.Run(() => LicenseService.Activate(_keyInput));

        _working = false;

        if (success)
        {
            await OnLicenseActivated.InvokeAsync();
        }
        else
        {
            // A failure with a null message falls back to a generic text.
            _error = error ?? "Activation failed.";
        }
    }

    private bool CanSubmitRequest() =>
        !string.IsNullOrWhiteSpace(_firstName) &&
        !string.IsNullOrWhiteSpace(_lastName) &&
        !string.IsNullOrWhiteSpace(_contactEmail) &&
        !string.IsNullOrWhiteSpace(_agency) &&
        !string.IsNullOrWhiteSpace(_phone) &&
        !string.IsNullOrWhiteSpace(_address);

    private void ShowRequestForm()
    {
        // Cooldown is checked only when the form opens.
        _onCooldown = DataProvider.Services.EmailService.IsOnCooldown();
        _showRequestForm = true;
    }

    private void GoBack()
    {
        // Typed field values are kept, so reopening the form shows them again.
        _showRequestForm = false;
        _requestSent = false;
        _sendError = "";
        _onCooldown = false;
    }

    private async Task HandleRequestSubmit()
    {
        _sendError = "";
        _sending = true;
        StateHasChanged();
        try
        {
            await DataProvider.Services.EmailService.SendLicenseRequestAsync(
                _firstName, _lastName, _contactEmail,
                _agency, _phone, _address, _machineCode);
            _requestSent = true;
        }
        catch (Exception ex)
        {
            // The form stays open with the exception message so the user can retry.
            _sendError = $"Failed to send: {ex.Message}";
        }
        finally
        {
            _sending = false;
        }
    }
}
