using Bunit;
using DataProvider.Services;

namespace DALRIRA.Tests.UI;

public class StartTests
{
    [Fact]
    public void Main_shows_only_the_licence_page_while_unlicensed()
    {
        using var ctx = new AppTestContext();
        Assert.False(ctx.Get<LicenseService>().IsLicensed);

        var main = ctx.Render<Main>();

        Assert.Contains("Software Activation Required", main.Markup);
        Assert.Empty(main.FindAll("nav"));
    }
}
