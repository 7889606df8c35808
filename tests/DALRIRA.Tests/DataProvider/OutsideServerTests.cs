/*
 * Integration tests resolve services from the app's real container and run the update check, the
 * installer download and its verification, VIN decoding and the licence mail against servers whose
 * addresses come from environment variables. Setting stops a test early with a clear message when
 * a variable is missing. Each update test first calls OfferedUpdate to obtain an UpdateInfo.
 */
using DataProvider.Contracts;
using DataProvider.Models;
using DataProvider.Services;
using Microsoft.Extensions.DependencyInjection;

namespace DALRIRA.Tests.DataProvider;

/// <summary>
/// The services that reach outside servers, as MauiProgram registers them, against the stand-ins
/// that .ci/run starts: stubs/Servers (DALRIRA_UPDATE_MANIFEST_URL, DALRIRA_VPIC_BASE_URL) and
/// stubs/smtp.sh (DALRIRA_SMTP_HOST, DALRIRA_SMTP_PORT, SSL_CERT_DIR, and DALRIRA_SMTP_MAILBOX for
/// the file it writes). The services read these settings once per process, so they are set before
/// the test run.
/// </summary>
public class OutsideServerTests
{
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test builds its own app
    /// container.
    /// </summary>
    private readonly IServiceProvider _services = MauiProgram.CreateMauiApp().Services;

    private static string Setting(string name) =>
        Environment.GetEnvironmentVariable(name)
        ?? throw new InvalidOperationException($"{name} is not set: start the stand-ins and set it as .ci/run does.");

    private async Task<UpdateInfo> OfferedUpdate()
    {
        Setting("DALRIRA_UPDATE_MANIFEST_URL");
        var check = _services.GetRequiredService<UpdateCheckService>();
        // "0.0.1" is low enough that the served version must be newer, so an offer is expected.
        await check.CheckAsync("0.0.1");
        return Assert.IsType<UpdateInfo>(check.AvailableUpdate);
    }

    [Fact]
    public async Task The_update_check_offers_only_a_newer_version()
    {
        var offered = await OfferedUpdate();
        Assert.NotEmpty(offered.Notes);

        var served = Version.Parse(offered.Version);
        // Checks the served version itself and one minor step above it, for example "2.3" and then
        // "2.4" when 2.3 is served. Neither is older than the served version, so no offer may
        // appear.
        foreach (var current in new[] { offered.Version, $"{served.Major}.{served.Minor + 1}" })
        {
            // A typed client is made anew for each resolve, so this check starts with no offer.
            var check = _services.GetRequiredService<UpdateCheckService>();
            await check.CheckAsync(current);
            Assert.Null(check.AvailableUpdate);
        }
    }

    [Fact]
    public async Task The_offered_installer_is_downloaded_and_verified()
    {
        var info = await OfferedUpdate();
        var install = _services.GetRequiredService<UpdateInstallService>();
        var progress = 0.0;
        install.ProgressChanged += p => progress = p;

        var path = await install.DownloadAndVerifyAsync(info);

        Assert.Equal(info.FileSizeBytes, new FileInfo(path).Length);
        // The last progress report must be exactly 1.0, which marks completion.
        Assert.Equal(1.0, progress);
    }

    [Fact]
    public async Task An_installer_whose_SHA256_differs_is_deleted()
    {
        var info = await OfferedUpdate();
        info.Sha256 = new string('0', 64);
        var install = _services.GetRequiredService<UpdateInstallService>();

        // A hash mismatch must throw and must also remove the downloaded installer from the temp
        // folder.
        await Assert.ThrowsAsync<InvalidOperationException>(() => install.DownloadAndVerifyAsync(info));
        Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), $"NORBERELCalcs-Setup_{info.Version}.exe")));
    }

    [Fact]
    public async Task The_VIN_decoder_maps_the_vPIC_answer()
    {
        Setting("DALRIRA_VPIC_BASE_URL");
        var result = await _services.GetRequiredService<IVinDecoderService>().DecodeVinAsync("1HGCM82633A004352");

        Assert.Equal(("HONDA", "2003", "", ""), (result!.Make, result.ModelYear, result.Model, result.Trim));
    }

    [Fact]
    public async Task A_licence_request_is_mailed_and_starts_the_cooldown()
    {
        var mailbox = Setting("DALRIRA_SMTP_MAILBOX");
        var machineCode = _services.GetRequiredService<LicenseService>().GetFormattedMachineCode();
        // The mailbox length is recorded first, so only text appended by this send is searched.
        var before = File.ReadAllText(mailbox).Length;
        // EmailService is called statically, so its cooldown is shared across the whole process.
        Assert.False(EmailService.IsOnCooldown());

        await EmailService.SendLicenseRequestAsync("Ada", "Byron", "ada@example.org", "County Police", "555-0100", "1 Main St", machineCode);

        Assert.Contains(machineCode, File.ReadAllText(mailbox)[before..]);
        Assert.True(EmailService.IsOnCooldown());
    }
}
