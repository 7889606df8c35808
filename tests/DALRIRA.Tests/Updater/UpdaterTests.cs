namespace DALRIRA.Tests.Updater;

public class UpdaterTests
{
    /// <summary>
    /// An install counts only when the installed file's major.minor.build is the release tag's; a
    /// tag that is not a version can't be checked and is trusted.
    /// </summary>
    [Theory]
    [InlineData("v1.4.2", "1.4.2.0", true)]
    [InlineData("1.4.2", "1.4.3.0", false)]
    [InlineData("1.4.2", null, false)]
    [InlineData("nightly-build", "0.9.0.0", true)]
    public void NumericPartMatches_compares_the_release_tag(string expected, string? installed, bool matches)
    {
        Assert.Equal(matches, global::Program.NumericPartMatches(expected, installed));
    }
}
