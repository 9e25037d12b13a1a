using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

public class SettingsTests
{
    [Fact]
    public async Task StatusIsTrueWhileTheServerIsUpAndThrowsOnceItIsDown()
    {
        WebApplication server = await StandIn.StartAsync();
        Assert.True(await ApiClient.CheckStatusAsync());

        // Once the server is stopped and disposed nothing listens, and CheckStatusAsync throws
        // instead of returning false.
        await server.StopAsync();
        await server.DisposeAsync();
        await Assert.ThrowsAnyAsync<Exception>(() => ApiClient.CheckStatusAsync());
    }

    [Fact]
    public void OnlyANewerValidVersionIsTakenAndIsUpdateAvailableFollows()
    {
        // 1.10.0 beats 1.9.9, so the parts are compared as numbers and not as text.
        Assert.Equal("1.10.0", ValidationPatterns.NewerVersion("1.10.0", "1.9.9"));
        Assert.Equal("1.2.3", ValidationPatterns.NewerVersion("1.2.2", "1.2.3"));
        Assert.Equal("1.2.3", ValidationPatterns.NewerVersion("1.2.3", "1.2.3"));
        // Two-part and four-part strings are not valid, so the current version is kept.
        Assert.Equal("1.2.3", ValidationPatterns.NewerVersion("2.0", "1.2.3"));
        Assert.Equal("1.2.3", ValidationPatterns.NewerVersion("2.0.0.1", "1.2.3"));

        string own = AppPaths.GetTargetVersion();
        Assert.False(AppPaths.IsUpdateAvailable());
        AppPaths.SetTargetVersion(ValidationPatterns.NewerVersion("99.0.0", AppPaths.GetTargetVersion()));
        Assert.True(AppPaths.IsUpdateAvailable());
        // The target version is shared settings state, so it is put back for later tests.
        AppPaths.SetTargetVersion(own);
    }
}
