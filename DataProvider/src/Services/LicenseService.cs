/*
 * Decides whether this Windows machine holds a valid activation for one product. Activate checks a
 * pasted "payload.signature" key for its signature, product, machine and expiry, then stores the
 * key text in the licenses folder. CheckLicense later rereads that stored key through the same
 * checks plus a clock-rollback test, and on success writes an encrypted cache token.
 * CheckExpiredAndRevoke drops an in-memory licence once its expiry is more than GracePeriodDays
 * past and raises OnStatusChanged.
 */
using System.Runtime.Versioning;
using System.Text;
using System.Text.Json;
using DataProvider.Helpers;
using DataProvider.Models;
using Microsoft.Win32;

namespace DataProvider.Services;

[SupportedOSPlatform("windows")]
public sealed class LicenseService
{
    private const string ProductId = "norberel_calcs";
    /// <summary>
    /// Days a key stays valid after its expiry date; with 7, an expiry on day 10 passes through day
    /// 17 and fails on day 18.
    /// </summary>
    public const int GracePeriodDays = 7;

    // Cache token location: %APPDATA%\HexacomHub\cache\<ProductId>.token.
    private static readonly string CacheDir = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "DorsabexHub", "cache");

    private static readonly string LicenseDir = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "DorsabexHub", "licenses");

    /// <summary>
    /// Computed once, then reused by every machine comparison and by the cache key.
    /// </summary>
    private string? _fingerprint;

    public bool IsLicensed { get; private set; }
    public DateTime? ExpiryDate { get; private set; }
    public bool LicenseExpired { get; private set; }

    public event Action? OnStatusChanged;

    public string GetFingerprint() =>
        _fingerprint ??= MachineIdentityHelper.GetFingerprint();

    public string GetFormattedMachineCode() =>
        MachineIdentityHelper.GetFormattedMachineCode(GetFingerprint());

    public void CheckLicense()
    {
        // ValidateActivation may set this back to true when the stored key is past its grace
        // window; IsLicensed is replaced wholesale, and no event is raised.
        LicenseExpired = false;
        _ = GetFingerprint();

        IsLicensed = ValidateActivation();
    }

    /// <summary>
    /// Checks whether a previously valid activation has fully expired past
    /// its grace window and revokes it; intended to be called by a background
    /// heartbeat so an already-running session notices, not just cold starts.
    /// </summary>
    public void CheckExpiredAndRevoke()
    {
        if (!IsLicensed || ExpiryDate == null) return;

        // Only dates are compared, so the time of day on either side never moves the cutoff.
        if ((ExpiryDate.Value.Date - DateTime.UtcNow.Date).TotalDays < -GracePeriodDays)
        {
            LicenseExpired = true;
            IsLicensed = false;
            ExpiryDate = null;
            OnStatusChanged?.Invoke();
        }
    }

    public (bool ok, string? error) Activate(string licenseKey)
    {
        licenseKey = licenseKey.Trim();

        var parts = licenseKey.Split('.');
        // Base64 has no dots, so a valid key splits into exactly two parts.
        if (parts.Length != 2) return (false, "Invalid license key format.");

        byte[] payloadBytes;
        byte[] signature;
        try
        {
            payloadBytes = Convert.FromBase64String(parts[0]);
            signature = Convert.FromBase64String(parts[1]);
        }
        catch
        {
            return (false, "Invalid license key.");
        }

        // The signature covers the raw payload bytes, so JSON is parsed only after those bytes are
        // verified.
        if (!LicenseCrypto.VerifyActivationSignature(payloadBytes, signature))
            return (false, "Invalid license key.");

        ActivationPayload? payload;
        try
        {
            payload = JsonSerializer.Deserialize<ActivationPayload>(payloadBytes);
        }
        catch
        {
            return (false, "Invalid license key.");
        }

        if (payload == null || payload.Product != ProductId)
            return (false, "This key is for a different product.");

        // Dashes and letter case in the key's machine field are ignored; the fingerprint itself is
        // compared as-is, ordinally.
        if (!string.Equals(payload.Machine.Replace("-", "").ToLowerInvariant(),
                           GetFingerprint(), StringComparison.Ordinal))
            return (false, "This key was issued for a different machine.");

        // DateTime.TryParse here uses the current culture, unlike the round-trip parsing of stored
        // timestamps.
        if (!DateTime.TryParse(payload.Expiry, out var expiry))
            return (false, "Invalid expiry date in key.");

        var hardExpiry = expiry.Date;
        if (hardExpiry < DateTime.UtcNow.Date.AddDays(-GracePeriodDays))
            return (false, "This license key has expired.");

        // Activation does not run the clock-rollback test or write the cache token; both happen on
        // the next CheckLicense.
        Directory.CreateDirectory(LicenseDir);
        File.WriteAllText(Path.Combine(LicenseDir, $"{ProductId}.activation"), licenseKey);

        ExpiryDate = expiry;
        IsLicensed = true;
        return (true, null);
    }

    /// <summary>
    /// Repeats Activate's checks on the stored key text, returning false with no message on any
    /// failure; only the expiry failure sets LicenseExpired.
    /// </summary>
    private bool ValidateActivation()
    {
        var path = Path.Combine(LicenseDir, $"{ProductId}.activation");
        if (!File.Exists(path))
            return false;

        string raw;
        try
        {
            raw = File.ReadAllText(path).Trim();
        }
        catch
        {
            return false;
        }

        var parts = raw.Split('.');
        if (parts.Length != 2)
            return false;

        byte[] payloadBytes;
        byte[] signature;
        try
        {
            payloadBytes = Convert.FromBase64String(parts[0]);
            signature = Convert.FromBase64String(parts[1]);
        }
        catch
        {
            return false;
        }

        if (!LicenseCrypto.VerifyActivationSignature(payloadBytes, signature))
            return false;

        ActivationPayload? payload;
        try
        {
            payload = JsonSerializer.Deserialize<ActivationPayload>(payloadBytes);
        }
        catch
        {
            return false;
        }

        if (payload == null || payload.Product != ProductId)
            return false;

        if (!string.Equals(payload.Machine.Replace("-", "").ToLowerInvariant(),
                           GetFingerprint(), StringComparison.Ordinal))
            return false;

        // Runs after the signature and machine checks, so LastValidated is only stamped for a key
        // that passed them.
        if (!CheckClockRollback())
            return false;

        if (!DateTime.TryParse(payload.Expiry, out var expiry))
            return false;

        if ((expiry.Date - DateTime.UtcNow.Date).TotalDays < -GracePeriodDays)
        {
            LicenseExpired = true;
            return false;
        }

        ExpiryDate = expiry;
        WriteCacheToken(payload);
        return true;
    }

    /// <summary>
    /// Fails when the clock is more than 60 seconds behind the last recorded validation, or earlier
    /// than kernel32.dll's creation time. With a stored 12:00:00, 11:59:30 passes and 11:58:59
    /// fails. Registry or file errors are swallowed and count as a pass.
    /// </summary>
    private static bool CheckClockRollback()
    {
        var now = DateTime.UtcNow;
        try
        {
            using var key = Registry.CurrentUser.CreateSubKey(
                @"SOFTWARE\DorsabexHub\norberel_calcs");
            var stored = key.GetValue("LastValidated") as string;
            if (stored != null
                && DateTime.TryParse(stored, null,
                    System.Globalization.DateTimeStyles.RoundtripKind, out var prev)
                && now < prev.AddSeconds(-60))
                return false;

            var kernelDll = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.System),
                "kernel32.dll");
            if (File.Exists(kernelDll)
                && now < File.GetCreationTimeUtc(kernelDll))
                return false;

            // Stamped only after both tests pass, so a rolled-back clock never overwrites the
            // later stamp.
            key.SetValue("LastValidated", now.ToString("o"));
        }
        catch { }

        return true;
    }

    // 'gcm1.' + base64(encrypted payload) framing marks the token format.
    private void WriteCacheToken(ActivationPayload activation)
    {
        // Any failure here leaves no token and is swallowed; IsLicensed has already been decided.
        try
        {
            var hardExpiry = DateTime.Parse(activation.Expiry);
            // True when the expiry date has passed but ValidateActivation still accepted the key
            // within the grace window.
            var inGrace = (hardExpiry.Date - DateTime.UtcNow.Date).TotalDays < 0;
            var innerPayload = new
            {
                product = ProductId,
                valid = true,
                expiry = activation.Expiry,
                grace = inGrace,
                product_id = ProductId,
                cached_at = DateTime.UtcNow.ToString("o"),
                server_expiry = DateTime.UtcNow.AddDays(30).ToString("o"),
                tier = activation.Tier,
            };
            var plaintext = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(innerPayload));
            // The cache key comes from the machine fingerprint, tying the token's encryption to
            // this machine's identity.
            var cacheKey = LicenseCrypto.DeriveCacheKey(GetFingerprint());
            var encrypted = LicenseCrypto.EncryptWithAes(plaintext, cacheKey);

            Directory.CreateDirectory(CacheDir);
            var tokenPath = Path.Combine(CacheDir, $"{ProductId}.token");
            File.WriteAllText(tokenPath, "gcm1." + Convert.ToBase64String(encrypted));
        }
        catch { }
    }
}
