/*
 * Runs installs through the real view models and services against the in-process backend, and
 * checks the delta rule on its own. The tests cover an install followed by an in-place update,
 * refusal, cancellation and a failing download, and hand-made manifests.
 */
using Launcher.Contracts.Catalog;
using Launcher.Deployment.Services;
using Xunit;

namespace Launcher.Tests;

public class InstallTests
{
    [Fact]
    public async Task InstallPutsTheFilesOnDiskAndInstallingAgainUpdatesInPlace()
    {
        var content = Directory.CreateTempSubdirectory().FullName;
        // The folder name must equal the channel's enum name, since that name forms the content
        // URL.
        var channel = Directory.CreateDirectory(Path.Combine(content, "arpg", "Test")).FullName;
        File.WriteAllText(Path.Combine(channel, "kept.txt"), "v1");
        File.WriteAllText(Path.Combine(channel, "changed.txt"), "v1");
        File.WriteAllText(Path.Combine(channel, "removed.txt"), "v1");
        using var host = new LauncherHost(content);
        var main = host.CreateMain();
        await host.SignInOwningAsync(main, "arpg");
        await main.InstallPanel.InstallCommand.ExecuteAsync(null);
        // The picker answered with PickedFolder, so that is where the files went.
        var installPath = host.PickedFolder!;
        Assert.Equal("v1", File.ReadAllText(Path.Combine(installPath, "removed.txt")));
        Assert.True(main.GameList.Games[0].IsInstalled);
        Assert.False(main.GameList.Games[1].IsInstalled);
        // A new MainViewModel builds a new InstallRegistry that rereads the file, so the install
        // is remembered.
        Assert.True(host.CreateMain().GameList.Games[0].IsInstalled);

        File.WriteAllText(Path.Combine(channel, "changed.txt"), "v2");
        File.Delete(Path.Combine(channel, "removed.txt"));
        // An unchanged file is not downloaded again, so a local edit of it stays.
        File.WriteAllText(Path.Combine(installPath, "kept.txt"), "local");
        // A null answer would cancel, so this second install can only succeed by reusing the
        // registered folder.
        host.PickedFolder = null;
        await main.InstallPanel.InstallCommand.ExecuteAsync(null);

        Assert.Equal("설치 완료", main.InstallPanel.StatusMessage);
        Assert.Equal("v2", File.ReadAllText(Path.Combine(installPath, "changed.txt")));
        Assert.Equal("local", File.ReadAllText(Path.Combine(installPath, "kept.txt")));
        // Deleted because the saved manifest listed it and the new one does not.
        Assert.False(File.Exists(Path.Combine(installPath, "removed.txt")));
        Directory.Delete(content, true);
    }

    [Fact]
    public async Task InstallIsRefusedWithoutSessionOrWhenCancelledOrFailing()
    {
        using var host = new LauncherHost();
        var main = host.CreateMain();
        // No session yet, so CanInstall is false.
        Assert.False(main.InstallPanel.InstallCommand.CanExecute(null));
        await host.SignInOwningAsync(main, "arpg");

        var folder = host.PickedFolder;
        host.PickedFolder = null;
        await main.InstallPanel.InstallCommand.ExecuteAsync(null);
        // Cancelling sets no status text and registers nothing.
        Assert.Equal(string.Empty, main.InstallPanel.StatusMessage);
        Assert.False(main.GameList.Games[0].IsInstalled);

        // The stand-in has no Stable content for arpg, so the download fails.
        host.PickedFolder = folder;
        // This catalog offers arpg only on Stable, so the manifest request goes to the
        // arpg/Stable/manifest.json route.
        main.GameList.Load(new[] { new GameCatalogEntry { GameId = "arpg", AvailableChannels = { EReleaseChannel.Stable } } });
        await main.InstallPanel.InstallCommand.ExecuteAsync(null);
        // The HttpRequestException from the manifest fetch names the status, and the panel shows
        // its message.
        Assert.Contains("404", main.InstallPanel.StatusMessage);
        Assert.False(main.GameList.Games[0].IsInstalled);
    }

    [Fact]
    public void PatchDeltaDownloadsNewAndChangedFilesAndDeletesRemovedOnes()
    {
        var installed = new GameManifest(new[] { new ManifestFile("same", "1"), new ManifestFile("changed", "1"), new ManifestFile("removed", "1") });
        var target = new GameManifest(new[] { new ManifestFile("same", "1"), new ManifestFile("changed", "2"), new ManifestFile("new", "1") });

        var delta = new PatchDeltaCalculator().Calculate(installed, target);

        // same keeps its hash and is skipped; the order follows the target list.
        Assert.Equal(new[] { "changed", "new" }, delta.ToDownload.Select(f => f.Path));
        Assert.Equal(new[] { "removed" }, delta.ToDelete);
        // With nothing installed, all three target files are fetched.
        Assert.Equal(3, new PatchDeltaCalculator().Calculate(null, target).ToDownload.Count);
    }
}
