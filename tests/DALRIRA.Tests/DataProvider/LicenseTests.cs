using DataProvider.Services;

namespace DALRIRA.Tests.DataProvider;

public class LicenseTests
{
    [Fact]
    public void CheckLicense_runs_and_leaves_the_app_unlicensed()
    {
        var license = new LicenseService();

        license.CheckLicense();

        Assert.False(license.IsLicensed);
        Assert.False(license.LicenseExpired);
        // Eight dash-joined groups of eight hex digits, even with no WMI to read the hardware from.
        Assert.Matches("^([0-9A-F]{8}-){7}[0-9A-F]{8}$", license.GetFormattedMachineCode());
    }

    public static TheoryData<string, string> RefusedKeys => new()
    {
        // Not "payload.signature".
        { "ABCD-EFGH-IJKL", "Invalid license key format." },
        // The payload "{}" with a signature of the right length that the public key does not verify.
        { "e30=." + Convert.ToBase64String(new byte[256]), "Invalid license key." },
        // Two parts, but not base64.
        { "not base64!.%%%", "Invalid license key." },
    };

    [Theory, MemberData(nameof(RefusedKeys))]
    public void Activate_refuses_a_bad_key(string key, string message)
    {
        var license = new LicenseService();

        Assert.Equal((false, message), license.Activate(key));
        Assert.False(license.IsLicensed);
    }
}
