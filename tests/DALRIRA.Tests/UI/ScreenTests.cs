using Bunit;
using DALRIRA.Features.ReleaseNotes;
using DALRIRA.Pages;

namespace DALRIRA.Tests.UI;

/// <summary>The screens behind the licence gate, rendered directly.</summary>
public class ScreenTests
{
    [Fact]
    public void Release_notes_list_every_release()
    {
        using var ctx = new AppTestContext();
        var page = ctx.Render<ReleaseNotes>();

        foreach (var release in ReleaseNotesData.Releases)
            Assert.Contains(release.Version, page.Markup);
    }
}
