/*
 * Renders the application's outer page layout: a top bar with logo, navigation links and, when the
 * license has an expiry date, a live countdown, plus a content area that hosts the routed page's
 * Body. On initialization it subscribes to project changes and, if an expiry date exists, starts a
 * one-second timer. Each tick checks the license and re-renders so the countdown text and colour
 * class refresh. Dispose undoes both the subscription and the timer.
 */
using System;
using DataProvider.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DALRIRA.Shared
{
    public class MainLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// Added as an attribute on every element this component writes, so Blazor's CSS isolation
        /// matches the scoped stylesheet rules to these elements.
        /// </summary>
        private const string CssScope = "b-r256croxtc";

        [Inject] private LicenseService LicenseService { get; set; } = default!;
        [Inject] private ProjectsService projService { get; set; } = default!;
        [Inject] private VehicleService vehicleService { get; set; } = default!;
        [Inject] private SavedVariablesService savedVariables { get; set; } = default!;

        private System.Threading.Timer? _timer;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals for each source position, including inside the
            // conditional block, so Blazor's diffing can match frames between renders whether or
            // not the countdown is present.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page");
            builder.AddAttribute(2, CssScope);

            // Top bar
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "main-top-bar");
            builder.AddAttribute(5, CssScope);
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container-fluid");
            builder.AddAttribute(8, CssScope);
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row");
            builder.AddAttribute(11, CssScope);

            builder.AddMarkupContent(12,
                "<div class=\"col-md-4\" b-r256croxtc><div id=\"logo\" b-r256croxtc><img src=\"images/logo.png\" b-r256croxtc></div>\n" +
                "                    <div class=\"nav-built-by\" b-r256croxtc><p b-r256croxtc>Built by</p>\n" +
                "                        <img src=\"images/dorsabex-logo.png\" class=\"nav-builtby-logo\" alt=\"Dorsabex++\" b-r256croxtc></div>\n" +
                "                    <span class=\"nav-version\" b-r256croxtc>v0.16.5</span></div>\n\n                ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-md-8");
            builder.AddAttribute(15, CssScope);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "top-row glazed px-4");
            builder.AddAttribute(18, CssScope);

            builder.AddMarkupContent(19, "<a href=\"/\" b-r256croxtc>Home</a>\n                        ");
            builder.AddMarkupContent(20, "<a href=\"/Projects\" b-r256croxtc>Projects</a>\n                        ");
            builder.AddMarkupContent(21, "<a href=\"/Calculators\" b-r256croxtc>Calculators</a>\n                        ");
            builder.AddMarkupContent(22, "<a href=\"/FormulaSuggestion\" b-r256croxtc>Formula Suggestion</a>\n                        ");
            builder.AddMarkupContent(23, "<a href=\"/Settings\" b-r256croxtc>Settings</a>\n                        ");
            builder.AddMarkupContent(24, "<a href=\"/ReleaseNotes\" b-r256croxtc>Release Notes</a>");

            // The countdown block is left out entirely when no expiry date is known, so all three
            // countdown helpers run only when ExpiryDate has a value.
            if (LicenseService.ExpiryDate.HasValue)
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "license-countdown " + GetCountdownClass());
                builder.AddAttribute(27, CssScope);

                builder.OpenElement(28, "span");
                builder.AddAttribute(29, "class", "countdown-label");
                builder.AddAttribute(30, CssScope);
                builder.AddContent(31, GetCountdownLabel());
                builder.CloseElement();

                builder.AddMarkupContent(32, "\n                                ");

                builder.OpenElement(33, "span");
                builder.AddAttribute(34, "class", "countdown-value");
                builder.AddAttribute(35, CssScope);
                builder.AddContent(36, GetCountdownText());
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement(); // top-row
            builder.CloseElement(); // col-md-8
            builder.CloseElement(); // row
            builder.CloseElement(); // container-fluid
            builder.CloseElement(); // main-top-bar

            builder.AddMarkupContent(37, "\n\n    ");

            // Page body
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "main-content");
            builder.AddAttribute(40, CssScope);
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "container-fluid");
            builder.AddAttribute(43, CssScope);
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "row");
            builder.AddAttribute(46, CssScope);
            // Body is the routed page content supplied through LayoutComponentBase.
            builder.AddContent(47, Body);
            builder.CloseElement(); // row
            builder.CloseElement(); // container-fluid
            builder.CloseElement(); // main-content

            builder.CloseElement(); // page
        }

        protected override void OnInitialized()
        {
            projService.OnChangeCurrentProject += OnProjectChanged;
            if (LicenseService.ExpiryDate.HasValue)
            {
                // The timer is created only here, so the per-second refresh exists only if an
                // expiry date is known at initialization; it fires immediately (due time 0) and
                // then every 1000 ms.
                _timer = new System.Threading.Timer(OnTick, null, 0, 1000);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the re-render is marshalled through InvokeAsync onto
        /// the renderer's context instead of calling StateHasChanged directly.
        /// </summary>
        private void OnTick(object? _)
        {
            LicenseService.CheckExpiredAndRevoke();
            _ = InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// A project switch resets the selected vehicle and the saved variables, then re-renders
        /// the layout.
        /// </summary>
        private void OnProjectChanged()
        {
            vehicleService.CurrentVehicle = null;
            savedVariables.Clear();
            _ = InvokeAsync(StateHasChanged);
        }

        private string GetCountdownLabel()
        {
            if (!LicenseService.ExpiryDate.HasValue) return "LICENSE EXPIRES";
            // Both sides are truncated to calendar dates, so the difference is a whole number of
            // days; it goes negative from the first UTC day after the expiry date.
            var remaining = LicenseService.ExpiryDate.Value.Date - DateTime.UtcNow.Date;
            return remaining.TotalDays < 0 ? "GRACE PERIOD" : "LICENSE EXPIRES";
        }

        private string GetCountdownText()
        {
            if (!LicenseService.ExpiryDate.HasValue) return "";

            var now    = DateTime.UtcNow;
            // The countdown first targets midnight at the end of the expiry day; once that passes
            // it switches to seven days later. Example: expiry on the 10th, now the 10th 12:00
            // gives "0d 12:00:00"; now the 11th 06:00 retargets the 18th 00:00 and gives "6d
            // 18:00:00".
            var target = LicenseService.ExpiryDate.Value.Date.AddDays(1);
            if (now >= target)
                target = LicenseService.ExpiryDate.Value.Date.AddDays(8);

            var t = target - now;
            // Reached once the end of the seventh day after expiry has passed.
            if (t <= TimeSpan.Zero) return "EXPIRED";

            // TotalDays is truncated to whole days, while Hours, Minutes and Seconds are the
            // remaining components, zero-padded to two digits.
            int dd = (int)t.TotalDays;
            int hh = t.Hours;
            int mm = t.Minutes;
            int ss = t.Seconds;
            return $"{dd}d {hh:D2}:{mm:D2}:{ss:D2}";
        }

        private string GetCountdownClass()
        {
            if (!LicenseService.ExpiryDate.HasValue) return "";
            var remaining = LicenseService.ExpiryDate.Value.Date - DateTime.UtcNow.Date;
            // A negative day count (the period after expiry) and fewer than 8 days both map to the
            // critical style. Example: 5 days gives critical, 20 gives warning, 31 or more gives
            // ok.
            if (remaining.TotalDays < 0)  return "countdown--critical";
            if (remaining.TotalDays < 8)  return "countdown--critical";
            if (remaining.TotalDays < 31) return "countdown--warning";
            return "countdown--ok";
        }

        public void Dispose()
        {
            // Unsubscribing stops the project service from calling back into a component that has
            // been removed; the timer is null when no expiry date was present at initialization.
            projService.OnChangeCurrentProject -= OnProjectChanged;
            _timer?.Dispose();
        }
    }
}
