/*
 * Checks that selecting a game updates the banner and the install panel, and that signing in and
 * out sets and clears ownership.
 */
using Launcher.Contracts.Catalog;
using Xunit;

namespace Launcher.Tests;

public class MainViewModelTests
{
    [Fact]
    public async Task SelectingAGameShowsItsBannerAndHandsItToTheInstallPanel()
    {
        using var host = new LauncherHost();
        var main = host.CreateMain();
        await host.SignInOwningAsync(main, "arpg");
        // The assertions below expect Load to select the first entry.
        main.GameList.Load(new[]
        {
            new GameCatalogEntry { GameId = "arpg", BannerImageUrl = "https://cdn.test/arpg.png", HomepageUrl = "https://arpg.test" },
            new GameCatalogEntry { GameId = "turnrpg", BannerImageUrl = "https://cdn.test/turnrpg.png", HomepageUrl = "https://turnrpg.test" },
        });

        Assert.Equal("https://cdn.test/arpg.png", main.Banner.BannerImageUrl);
        // Signed in and owning arpg, so installing is allowed.
        Assert.True(main.InstallPanel.InstallCommand.CanExecute(null));

        main.GameList.SelectedGame = main.GameList.Games[1];
        Assert.Equal("https://cdn.test/turnrpg.png", main.Banner.BannerImageUrl);
        Assert.Equal("https://turnrpg.test", main.Banner.HomepageUrl);
        // turnrpg was not granted, so the panel refuses it.
        Assert.False(main.InstallPanel.InstallCommand.CanExecute(null));
    }

    [Fact]
    public async Task SignInMarksOwnedGamesAndSignOutClearsThem()
    {
        using var host = new LauncherHost();
        var main = host.CreateMain();

        // A cancelled dialog changes nothing.
        await main.Account.LoginCommand.ExecuteAsync(null);
        // NextSession is still null, so the dialog answers with no session.
        Assert.False(main.Account.IsLoggedIn);

        await host.SignInOwningAsync(main, "turnrpg");
        // No display name was given at registration, so the backend used the random login id as
        // the user name.
        Assert.Equal($"로그인됨 ({host.NextSession!.UserName})", main.Account.StatusMessage);
        // Only turnrpg was granted, so only the second entry is owned.
        Assert.Equal(new[] { false, true }, main.GameList.Games.Select(g => g.IsOwned));

        main.Account.LogoutCommand.Execute(null);
        Assert.Equal("로그인이 필요합니다", main.Account.StatusMessage);
        Assert.All(main.GameList.Games, g => Assert.False(g.IsOwned));
    }
}
