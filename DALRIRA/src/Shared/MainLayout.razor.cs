/*
 * Builds the application shell around every routed page: an optional update banner, a header with
 * logo, version, navigation and license countdown, the update modal and the page body. On
 * initialization it subscribes to project changes. If the license has an expiry date, it also
 * starts a one-second timer that re-checks the license and re-renders the countdown. It then asks
 * the update service whether a release newer than the running version exists, and opens the modal
 * when one is found. Dispose detaches the project handler and stops the timer.
 */
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DataProvider.Services;

namespace DALRIRA.Shared;

public class MainLayout : Microsoft.AspNetCore.Components.LayoutComponentBase, IDisposable
{
    [Inject] private UpdateCheckService UpdateCheckService { get; set; } = default!;
    [Inject] private LicenseService LicenseService { get; set; } = default!;
    [Inject] private ProjectsService projService { get; set; } = default!;
    [Inject] private VehicleService vehicleService { get; set; } = default!;
    [Inject] private SavedVariablesService savedVariables { get; set; } = default!;

    /// <summary>
    /// The informational version with any build metadata after '+' dropped, so "1.4.2+abc" shows as
    /// "1.4.2". "0.0.0" is used when the attribute is absent. The value is both displayed in the
    /// header and passed to the update check.
    /// </summary>
    private static readonly string CurrentVersion =
        (System.Reflection.Assembly.GetExecutingAssembly()
             .GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>()
             ?.InformationalVersion ?? "0.0.0")
        .Split('+')[0];

    /// <summary>
    /// Created only when the license has an expiry date at initialization, and disposed in Dispose.
    /// </summary>
    private System.Threading.Timer? _timer;
    /// <summary>
    /// Set by the update check, set again by the banner button and cleared by the modal's
    /// OnDismiss. The modal renders only while this is true and an update is known.
    /// </summary>
    private bool _showUpdateModal;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page");
        builder.AddMarkupContent(3, "<h1 class=\"visually-hidden\">DALRIRA Traffic Accident Reconstruction Calculators</h1>\n    ");
        builder.AddMarkupContent(4, "<a href=\"#main-content\" class=\"skip-link\">Skip to main content</a>");

        // The banner stays visible after the modal is dismissed, so the user can reopen the modal
        // from it.
        if (UpdateCheckService.AvailableUpdate is not null)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "update-available-row");
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "update-available-btn");
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _showUpdateModal = true; }));
            builder.AddContent(12, "Update Available");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(13, "header");
        builder.AddAttribute(14, "class", "main-top-bar");
        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "container-fluid");
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "row");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "col-md-4");
        builder.AddMarkupContent(25, "<div id=\"logo\"><img src=\"images/logo.png\" alt=\"DALRIRA logo\"></div>\n                    ");
        builder.AddMarkupContent(26, "<div class=\"nav-built-by\"><p>Built by</p>\n                        <img src=\"images/dorsabex-logo.png\" class=\"nav-builtby-logo\" alt=\"Dorsabex++\"></div>\n                    ");
        builder.OpenElement(27, "span");
        builder.AddAttribute(28, "class", "nav-version");
        builder.AddContent(30, "v");
        builder.AddContent(31, CurrentVersion);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(32, "\n\n                ");

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "col-md-8");
        builder.OpenElement(36, "nav");
        builder.AddAttribute(37, "class", "top-row glazed px-4");
        builder.AddAttribute(38, "aria-label", "Main navigation");
        builder.AddMarkupContent(40, "<a href=\"/\">Home</a>\n                        ");
        builder.AddMarkupContent(41, "<a href=\"/Projects\">Projects</a>\n                        ");
        builder.AddMarkupContent(42, "<a href=\"/Calculators\">Calculators</a>\n                        ");
        builder.AddMarkupContent(43, "<a href=\"/FormulaSuggestion\">Formula Suggestion</a>\n                        ");
        builder.AddMarkupContent(44, "<a href=\"/ReleaseNotes\">Release Notes</a>");
        // Re-evaluated on every render, so the label, value and colour class refresh on each timer
        // tick.
        if (LicenseService.ExpiryDate.HasValue)
        {
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "license-countdown " + GetCountdownClass());
            builder.OpenElement(48, "span");
            builder.AddAttribute(49, "class", "countdown-label");
            builder.AddContent(51, GetCountdownLabel());
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n                                ");
            builder.OpenElement(53, "span");
            builder.AddAttribute(54, "class", "countdown-value");
            builder.AddContent(56, GetCountdownText());
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Checking AvailableUpdate as well keeps the modal from rendering with a null Info.
        if (_showUpdateModal && UpdateCheckService.AvailableUpdate is not null)
        {
            builder.OpenComponent<UpdateAvailableModal>(57);
            builder.AddComponentParameter(58, "Info", UpdateCheckService.AvailableUpdate);
            builder.AddComponentParameter(59, "OnDismiss", EventCallback.Factory.Create(this, () => { _showUpdateModal = false; }));
            builder.CloseComponent();
        }

        builder.OpenElement(60, "main");
        builder.AddAttribute(61, "id", "main-content");
        builder.AddAttribute(62, "class", "main-content");
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "container-fluid");
        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "row");
        builder.AddContent(70, Body);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Runs before OnInitializedAsync, so the subscription and timer exist before the update check
    /// is awaited. The timer fires immediately (due time 0) and then every 1000 ms.
    /// </summary>
    protected override void OnInitialized()
    {
        projService.OnChangeCurrentProject += OnProjectChanged;
        if (LicenseService.ExpiryDate.HasValue)
        {
            _timer = new System.Threading.Timer(OnTick, null, 0, 1000);
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // If the check yields, the first render shows no banner. The component renders again when
        // the check completes, showing the banner and modal if an update was found.
        await UpdateCheckService.CheckAsync(CurrentVersion);
        if (UpdateCheckService.AvailableUpdate is not null)
            _showUpdateModal = true;
    }

    /// <summary>
    /// Timer callbacks run on a thread-pool thread outside the renderer's context, so the re-render
    /// is marshalled through InvokeAsync.
    /// </summary>
    private void OnTick(object? _)
    {
        LicenseService.CheckExpiredAndRevoke();
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Clears the current vehicle and saved variables so data from the previous project is not
    /// carried into the new one. InvokeAsync is used because the event may be raised outside the
    /// renderer's context.
    /// </summary>
    void OnProjectChanged()
    {
        vehicleService.CurrentVehicle = null;
        savedVariables.Clear();
        InvokeAsync(StateHasChanged);
    }

    private string GetCountdownLabel()
    {
        if (!LicenseService.ExpiryDate.HasValue) return "LICENSE EXPIRES";
        // Compares UTC calendar dates only. An expiry dated yesterday gives -1 and the "GRACE
        // PERIOD" label, while the expiry day itself gives 0 and still reads "LICENSE EXPIRES".
        double daysToExpiry = (LicenseService.ExpiryDate.Value.Date - DateTime.UtcNow.Date).TotalDays;
        return daysToExpiry < 0 ? "GRACE PERIOD" : "LICENSE EXPIRES";
    }

    private string GetCountdownText()
    {
        if (!LicenseService.ExpiryDate.HasValue) return "";

        // Counts down to midnight after the expiry day, then, once that has passed, to midnight
        // seven days later, which ends the grace period. Example: expiry day D and now D-2 at
        // 20:55:55 give target D+1 00:00, with 2 days 3 h 4 m 5 s left, shown as "2d 03:04:05".
        DateTime endOfDay = LicenseService.ExpiryDate.Value.Date.AddDays(1);
        DateTime now = DateTime.UtcNow;
        DateTime target = now < endOfDay
            ? endOfDay
            : LicenseService.ExpiryDate.Value.Date.AddDays(8);

        TimeSpan t = target - now;

        // Reached only after the grace-period target has passed.
        if (t <= TimeSpan.Zero) return "EXPIRED";

        // Whole days are truncated. Hours, minutes and seconds are the remaining components, each
        // padded to two digits.
        int days = (int)t.TotalDays;
        int hours = t.Hours;
        int minutes = t.Minutes;
        int seconds = t.Seconds;

        return $"{days}d {hours:D2}:{minutes:D2}:{seconds:D2}";
    }

    /// <summary>
    /// Uses the same UTC date difference as GetCountdownLabel. For example, 10 days left gives
    /// "countdown--warning", and 31 or more gives "countdown--ok".
    /// </summary>
    private string GetCountdownClass()
    {
        if (!LicenseService.ExpiryDate.HasValue) return "";
        double daysToExpiry = (LicenseService.ExpiryDate.Value.Date - DateTime.UtcNow.Date).TotalDays;
        if (daysToExpiry < 0) return "countdown--critical"; // grace period
        if (daysToExpiry < 8) return "countdown--critical"; // <= 7 days
        if (daysToExpiry < 31) return "countdown--warning";  // <= 30 days
        return "countdown--ok";
    }

    /// <summary>
    /// Unsubscribing stops the project service from calling back into a disposed layout. The timer
    /// exists only when an expiry date was present at initialization.
    /// </summary>
    public void Dispose()
    {
        projService.OnChangeCurrentProject -= OnProjectChanged;
        _timer?.Dispose();
    }
}
